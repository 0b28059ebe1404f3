/*
 * Builds and swaps the 3D character models shown behind the UI. These are the skin-panel avatar
 * with a gun and a trail on each palm, a single gun for the gun panel, a cloned avatar for the
 * result screen, and fully dressed avatars for boss suits. Models come from the config assets read
 * in Awake, and the current selections come from SkinMgr indices. A body change runs SkinModeMove,
 * which plays an out animation on the old avatar and an in animation on the new one, then destroys
 * the old avatar after the in animation's length. avatarControl points at the most recently built
 * skin-panel avatar, and the gun and trail builders attach to its palm nodes.
 */
using System.Collections;
using UnityEngine;

public class UIShowModeSys : MonoBehaviour
{
    #region 给UI界面的父节点配置好摄像机（方便UIWindowRes进行控制）
    /// <summary>
    /// Assigned in Awake. Callers reach the system through this.
    /// </summary>
    public static UIShowModeSys Instance;
    //皮肤配置文件
    private GunListConfig _gunListConfig;
    private PlayerModeListConfig _playerModeListConfig;
    private TrailListConfig _trailList;
    [Header("皮肤界面")]
    public Transform mainModeTras;
    [Header("九宫格")]
    public Transform lootParentTrans;
    public GameObject lootPlayerMode;
    [Header("角色Mode")]
    public GameObject playerMode;
    [Header("枪ModeL")]
    private GameObject gunModeL;
    [Header("枪ModeR")]
    private GameObject gunModeR;
    [Header("Trail_L")]
    private GameObject trail_L;
    [Header("Trail_R")]
    private GameObject trail_R;
    private AvatarControl avatarControl;
    [Header("枪支界面模型")]
    public Transform gunTransParent;
    public GameObject _gunMode;
    public GameObject upLevelEffect;
    [Header("结算界面")]
    public Transform resultTransParent;
    public GameObject resultMode;
    #endregion

    #region 一些重置
    private GameObject beforeMode;
    private GameObject newMode;
    public GameObject beforegunModeL;
    private GameObject beforegunModeR;
    private GameObject beforetrail_L;
    private GameObject beforetrail_R;
    private AvatarControl oldAvatarC;
    private float curTime;
    private float totalTime = 1;
    #endregion

    /// <summary>
    /// Reads its configs from Launch.Instance, so Launch must be initialized before this component
    /// awakes.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _gunListConfig = Launch.Instance.ScriptableObjectAssetsCtr._gunListConfig;
        _playerModeListConfig = Launch.Instance.ScriptableObjectAssetsCtr._playerModeListConfig;
        _trailList = Launch.Instance.ScriptableObjectAssetsCtr._trailListConfig;
    }
    private void Start()
    {

    }
    public void SetSkinMode()
    {
        if (playerMode != null)
        {
            Destroy(playerMode);
        }
        playerMode = SetPlayerModeComponent();
    }
    /// <summary>
    /// createPos is local to mainModeTras. avatarControl is pointed at the new model before guns and
    /// trails are built, because they hang from its palm nodes.
    /// </summary>
    private GameObject SetPlayerModeComponent(Vector3 createPos = new Vector3())
    {
        int modeIndex = SkinMgr.Instance.GetPlayerModeIndex;
        string modeName = SkinMgr.Instance.GetPlayModeInfo(modeIndex).modeName;
        // The returned object is owned from here on: it is reparented below, and this class
        // destroys it later.
        GameObject mode = _playerModeListConfig.GetMode(modeName);
        mode.transform.SetParent(mainModeTras);
        // Defaults to the origin. SetPlayerModeAction passes five units to the left, and
        // SkinModeMove later snaps the model back to the origin.
        mode.transform.localPosition = createPos;
        mode.transform.localScale = Vector3.one;
        avatarControl = mode.GetComponent<AvatarControl>();
        avatarControl.MaterialControl();
        SetGunModeComponent();
        SetTrailComponent();
        return mode;
    }

    private void SetGunModeComponent()
    {
        if (gunModeL != null)
        {
            Destroy(gunModeL);
        }
        if (gunModeR != null)
        {
            Destroy(gunModeR);
        }
        int modeIndex = SkinMgr.Instance.GetGunModeIndex;
        GunInfo gunInfo = SkinMgr.Instance.GetGunInfo(modeIndex);
        gunModeL = _gunListConfig.GetGunMode(gunInfo.gunName);
        gunModeL.transform.SetParent(avatarControl.palmLNode);
        gunModeL.transform.localPosition = Vector3.zero;
        // The left gun is flipped 180° about X so it mirrors the right gun, which keeps identity
        // rotation. The same pair of rotations is repeated in RevertBeforePlayer and
        // CreateBossSuitTrail.
        gunModeL.transform.localRotation = Quaternion.Euler(new Vector3(180, 0, 0));
        gunModeR = _gunListConfig.GetGunMode(gunInfo.gunName);
        gunModeR.transform.SetParent(avatarControl.palmRNode);
        gunModeR.transform.localPosition = Vector3.zero;
        gunModeR.transform.localRotation = Quaternion.identity;
    }
    private void SetTrailComponent()
    {

        if (trail_L != null)
        {
            Destroy(trail_L);
        }
        if (trail_R != null)
        {
            Destroy(trail_R);
        }
        // The trail is taken from SkinMgr's current selection, and the same trail asset is built
        // for both palms.
        int modeIndex = SkinMgr.Instance.GetTrailIndex;

        TrailInfo trailInfo = SkinMgr.Instance.GetTrailingInfo(modeIndex);
        trail_L = _trailList.GetMode(trailInfo.trailName);
        trail_L.transform.SetParent(avatarControl.palmLNode);
        trail_L.transform.localPosition = Vector3.zero;
        trail_L.transform.localRotation = Quaternion.identity;
        trail_R = _trailList.GetMode(trailInfo.trailName);
        trail_R.transform.SetParent(avatarControl.palmRNode);
        trail_R.transform.localPosition = Vector3.zero;
        trail_R.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// index picks the gun shown on the gun panel only. The avatar's guns are rebuilt from
    /// SkinMgr's selected gun index, and avatarControl must already be set.
    /// </summary>
    public void SetGunPanelMode(int index)
    {
        if (_gunMode != null)
        {
            Destroy(_gunMode);
        }
        GunInfo gunInfo = SkinMgr.Instance.GetGunInfo(index);
        _gunMode = _gunListConfig.GetGunMode(gunInfo.gunName);
        _gunMode.transform.SetParent(gunTransParent);
        _gunMode.transform.localPosition = Vector3.zero;
        _gunMode.transform.localEulerAngles = Vector3.zero;
        _gunMode.transform.localScale = Vector3.one;
        SetGunModeComponent();
    }

    /// <summary>
    /// 克隆之前皮肤界面的mode来播放胜利或者失败动作
    /// </summary>
    private void SetResultPanelMode()
    {
        // The skin model is rebuilt first so the clone reflects the current selection. Instantiate
        // copies it together with its attached guns and trails.
        SetSkinMode();
        if (resultMode != null)
        {
            Destroy(resultMode);
        }

        resultMode = Instantiate(playerMode, resultTransParent);
        resultMode.transform.localPosition = Vector3.zero;
        resultMode.transform.localEulerAngles = Vector3.zero;
        resultMode.transform.localScale = Vector3.one;
    }

    public void PlayResultModeAnimation(bool isPassLevel)
    {
        SetResultPanelMode();
        // The clone has its own AvatarControl, so its animation does not affect the skin-panel
        // model.
        AvatarControl avatar = resultMode.GetComponent<AvatarControl>();
        if (isPassLevel)
        {
            avatar.PlayAnimation_ChangingRole("Victory");
        }
        else
        {
            avatar.PlayAnimation_ChangingRole("Failure");
        }
        avatar.MaterialControl();
    }

    /// <summary>
    /// A body change is animated through SetPlayerModeAction. Gun and trail changes rebuild in
    /// place on the current avatar and replay the "ChangingRole" animation.
    /// </summary>
    public void SetSinComponent(SkinBaseItem.SkinType _skinType)
    {
        switch (_skinType)
        {
            case SkinBaseItem.SkinType.PlayBody:
                SetPlayerModeAction();
                break;
            case SkinBaseItem.SkinType.Gun:
                SetGunModeComponent();
                avatarControl.PlayAnimation_ChangingRole("ChangingRole");
                break;
            case SkinBaseItem.SkinType.Trailing:
                SetTrailComponent();
                avatarControl.PlayAnimation_ChangingRole("ChangingRole");
                break;
        }
    }

    #region 播放器移动切换动画

    /// <summary>
    /// 玩家切换皮肤动画
    /// </summary>
    private void SetPlayerModeAction()
    {
        // A swap still running ends at once, and its incoming model becomes the outgoing one.
        if (newMode != null)
        {
            // StopAllCoroutines stops every coroutine on this component, not just SkinModeMove.
            StopAllCoroutines();
            playerMode = newMode;
        }
        // Must run before SetPlayerModeComponent. Building the new avatar destroys the current gun
        // and trail objects, so the copies made here are what keep the outgoing avatar dressed.
        RevertBeforePlayer();
        // During the transition playerMode is null and newMode holds the incoming avatar until
        // SkinModeMove finishes.
        playerMode = null;
        newMode = SetPlayerModeComponent(Vector3.left * 5);
        StartCoroutine(SkinModeMove());
    }
    private void RevertBeforePlayer()
    {
        if (beforeMode != null)
        {
            // Any outgoing avatar still left from an earlier swap is removed first.
            Destroy(beforeMode);
        }
        beforeMode = playerMode;
        oldAvatarC = beforeMode.GetComponent<AvatarControl>();
        beforegunModeL = Instantiate(gunModeL, oldAvatarC.palmLNode);
        beforegunModeL.transform.localPosition = Vector3.zero;
        beforegunModeL.transform.localRotation = Quaternion.Euler(new Vector3(180, 0, 0));

        beforegunModeR = Instantiate(gunModeR, oldAvatarC.palmRNode);
        beforegunModeR.transform.localPosition = Vector3.zero;
        beforegunModeR.transform.localRotation = Quaternion.identity;

        beforetrail_L = Instantiate(trail_L, oldAvatarC.palmLNode);
        beforetrail_L.transform.localPosition = Vector3.zero;
        beforetrail_L.transform.localRotation = Quaternion.identity;
        beforetrail_R = Instantiate(trail_R, oldAvatarC.palmRNode);
        beforetrail_R.transform.localPosition = Vector3.zero;
        beforetrail_R.transform.localRotation = Quaternion.identity;
    }
    /// <summary>
    /// 皮肤切换动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator SkinModeMove()
    {
        // totalTime becomes the length returned for the in animation. It sets both how long input
        // is masked and how long the coroutine waits.
        totalTime = newMode.GetComponent<AvatarControl>().PlayAnimation_ChangingRole_UpVersion("ChangeRole_In");
        newMode.transform.localPosition = Vector3.zero;
        oldAvatarC.PlayAnimation_ChangingRole_UpVersion("ChangeRole_Out");
       
        // Blocks UI events for the same duration as the swap.
        MaskDynamicMgr.Instance.SetEventMaskActive(totalTime);

        yield return new WaitForSeconds(totalTime);
        playerMode = newMode;
        // The outgoing avatar's gun and trail copies are its children, so they are destroyed with
        // it.
        Destroy(beforeMode);
        newMode = null;
    }
    #endregion

    #region 返回锁定的佩戴服饰的Mode
    /// <summary>
    /// Builds a separate dressed avatar from the ids in dataId rather than SkinMgr's current
    /// selection, and leaves this class's fields untouched. The avatar is returned without a parent
    /// or position, and its AvatarControl comes back through avatarCtr.
    /// </summary>
    public GameObject CreateBossSuitTrail(SkinDataId dataId,ref AvatarControl avatarCtr)
    {
        //第一步获取avatarMode
        string modeName = SkinMgr.Instance.GetPlayModeInfo(dataId.playBodyID).modeName;
        GameObject mode = _playerModeListConfig.GetMode(modeName);
        avatarCtr = mode.GetComponent<AvatarControl>();

        //第二步获取左右手枪支
        GunInfo gunInfo = SkinMgr.Instance.GetGunInfo(dataId.gunID);
        GameObject gunLeftMode = _gunListConfig.GetGunMode(gunInfo.gunName);
        gunLeftMode.transform.SetParent(avatarCtr.palmLNode);
        gunLeftMode.transform.localPosition = Vector3.zero;
        gunLeftMode.transform.localRotation = Quaternion.Euler(new Vector3(180, 0, 0));
        GameObject gunRightMode = _gunListConfig.GetGunMode(gunInfo.gunName);
        gunRightMode.transform.SetParent(avatarCtr.palmRNode);
        gunRightMode.transform.localPosition = Vector3.zero;
        gunRightMode.transform.localRotation = Quaternion.identity;

        //第三步获取左右拖尾
        TrailInfo trailInfo = SkinMgr.Instance.GetTrailingInfo(dataId.trailingID);
        GameObject trailLeftMode = _trailList.GetMode(trailInfo.trailName);
        trailLeftMode.transform.SetParent(avatarCtr.palmLNode);
        trailLeftMode.transform.localPosition = Vector3.zero;
        trailLeftMode.transform.localRotation = Quaternion.identity;
        GameObject trailRightMode = _trailList.GetMode(trailInfo.trailName);
        trailRightMode.transform.SetParent(avatarCtr.palmRNode);
        trailRightMode.transform.localPosition = Vector3.zero;
        trailRightMode.transform.localRotation = Quaternion.identity;

        avatarCtr.MaterialControl();
        return mode;
    }
    #endregion
}

/*
 * Builds the visible character from SkinMgr's current selections: the model under this object,
 * then one gun and one trail in each palm of that model. OnEnable rebuilds everything, while
 * SetSinComponent rebuilds one part after a selection changes. The character must be built first,
 * because guns and trails are parented to the palm nodes of the AvatarControl it stores.
 * Rebuilding the character therefore also rebuilds guns and trails. Each rebuild destroys the
 * objects previously held in the public fields.
 */
using UnityEngine;

public class SkinSys : MonoBehaviour {
    public static SkinSys Instance;


    [Header("角色Mode")]
    public GameObject playerMode;

    [Header("枪ModeL")]
    public GameObject gunModeL;

    [Header("枪ModeR")]
    public GameObject gunModeR;

    [Header("Trail_L")]
    public GameObject trail_L;
    [Header("Trail_R")]
    public GameObject trail_R;

    private PlayerModeListConfig _playerModeList;
    private GunListConfig _gunModeList;
    private TrailListConfig _trailList;
    private AvatarControl avatarControl;

    public Weapon weapon;

    void Awake () {
        // The last awakened instance wins. Awake runs before OnEnable, so the list configs are set
        // before the first InitData.
        Instance = this;

        _playerModeList = Launch.Instance.ScriptableObjectAssetsCtr._playerModeListConfig;
        _gunModeList = Launch.Instance.ScriptableObjectAssetsCtr._gunListConfig;
        _trailList = Launch.Instance.ScriptableObjectAssetsCtr._trailListConfig;
    }
    void OnEnable()
    {
        InitData();
    }
    public void InitData()
    {
        SetSinComponent(SkinBaseItem.SkinType.PlayBody);
    }
    public void SetSinComponent(SkinBaseItem.SkinType _skinType)
    {
        if (_skinType == SkinBaseItem.SkinType.PlayBody)
            SetPlayerModeComponent();
        else if (_skinType == SkinBaseItem.SkinType.Gun)
            SetGunModeComponent();
        else if (_skinType == SkinBaseItem.SkinType.Trailing)
            SetTrailComponent();
    }
    /// <summary>
    /// Must run first, because the guns and trails attach to this avatar's palm nodes. The gun or
    /// trail setup leaves avatarControl null if no character has been built yet.
    /// </summary>
    public void SetPlayerModeComponent()
    {
        // Unity's Destroy takes effect at the end of the frame, so the old model briefly exists
        // beside the new one. An object assigned in the Inspector is destroyed on the first build.
        if (playerMode != null)
            Destroy(playerMode);

        int curModeIndex = SkinMgr.Instance.GetPlayerModeIndex;
        string curPlayerModName = SkinMgr.Instance.GetPlayModeInfo(curModeIndex).modeName;
        // Looked up by the configured modeName of the selected index and placed at this object's
        // origin.
        playerMode = _playerModeList.GetMode(curPlayerModName);
        playerMode.transform.SetParent(transform);
        playerMode.transform.localPosition = Vector3.zero;
        AvatarControl _avatarControl = playerMode.GetComponent<AvatarControl>();
		_avatarControl.anim.CrossFade("Show_01", 0.1f);
        // Kept for the gun and trail setup below and for ChangeModeAni, which all read its palm
        // nodes or animation.
        avatarControl = _avatarControl;
        //给所有Animator设置paly器
        PlayerController.Instance.SetSkin(_avatarControl);

        _avatarControl.MaterialControl(true);
        
		// Rebuilt so that both attach to the new avatar's palm nodes.
		SetGunModeComponent();
		SetTrailComponent();
    }
    public void SetGunModeComponent()
    {
        if (gunModeL != null)
            Destroy(gunModeL);
        if (gunModeR != null)
            Destroy(gunModeR);

		int curGunModeIndex = SkinMgr.Instance.GetGunModeIndex;
		GunInfo curGunModInfo = SkinMgr.Instance.GetGunInfo(curGunModeIndex);
		// The weapon gets the selected gun's bullet before the models are placed. The gun model is
		// requested once per hand, and the left one is turned 180° about X.
		weapon.InitData(_gunModeList.GetBulletMode(curGunModInfo.bulletName));

		gunModeL = _gunModeList.GetGunMode(curGunModInfo.gunName);
        gunModeL.transform.SetParent(avatarControl.palmLNode);
        gunModeL.transform.localPosition = Vector3.zero;
        gunModeL.transform.localRotation = Quaternion.Euler(new Vector3(180f,0f,0f));


        gunModeR = _gunModeList.GetGunMode(curGunModInfo.gunName);
        gunModeR.transform.SetParent(avatarControl.palmRNode);
        gunModeR.transform.localPosition = Vector3.zero;
        gunModeR.transform.localRotation = Quaternion.identity;
    }

    public void SetTrailComponent()
    {
        if (trail_L != null)
            Destroy(trail_L);

        if (trail_R != null)
            Destroy(trail_R);
        
        int curTrailIndex = SkinMgr.Instance.GetTrailIndex;
        TrailInfo curTrailInfo = SkinMgr.Instance.GetTrailingInfo(curTrailIndex);

        // Requested once per hand by trailName and placed at each palm node with no rotation.
        trail_L = _trailList.GetMode(curTrailInfo.trailName);
        trail_L.transform.SetParent(avatarControl.palmLNode);
        trail_L.transform.localPosition = Vector3.zero;
        trail_L.transform.localRotation = Quaternion.identity;

        trail_R = _trailList.GetMode(curTrailInfo.trailName);
        trail_R.transform.SetParent(avatarControl.palmRNode);
        trail_R.transform.localPosition = Vector3.zero;
        trail_R.transform.localRotation = Quaternion.identity;
        // Trails are shown as soon as they are built. SetTrailState needs both trail objects to
        // exist.
        SetTrailState (true);
    }

    public void SetTrailState(bool isShow)
    {
        trail_L.SetActive (isShow);
        trail_R.SetActive (isShow);
    }

    public void ChangeModeAni()
    {
        // Needs the avatar built first, since avatarControl is only set by SetPlayerModeComponent.
        avatarControl.PlayAnimation_ChangingRole("ChangingRole");
    }

}

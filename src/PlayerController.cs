using UnityEngine;

/// <summary>
/// The running player. While the game is playing and it runs, it moves forward along z at speed
/// and fires the weapon SkinSys built every SkinMgr.GetInstanceShootSpeed() seconds. The stage
/// outcomes stop it and play the matching animation on the avatar SkinSys gave it.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    [HideInInspector]
    public Transform mTrans;

    [Header("奔跑速度")]
    public float speed = 10f;

    [Header("三发子弹的夹角")]
    public float intervalAngle = 15f;

    [Header("升级特效")]
    public GameObject upGradeEffectPrefab;
    public float upGradeEffectTime = 2f;

    [Header("动画")]
    public string runAni = "Run";
    public string dieAni = "Die";
    public string victoryAni = "Victory";
    public string idleAni = "Show_01";

    private AvatarControl avatarControl;
    private bool isRunning;
    private float shootTimer;

    /// <summary>
    /// While set, every shot fires two more bullets at ±intervalAngle. It lasts until the player
    /// goes back home.
    /// </summary>
    public bool IsAddBulletBuff { get; set; }

    private void Awake()
    {
        Instance = this;
        mTrans = transform;
        // Triggers on the road only answer to the Player layer.
        gameObject.layer = Layer.Player;
    }

    private void Update()
    {
        if (!isRunning || !GameMgr.Instance.isPlaying)
        {
            return;
        }
        mTrans.position += Vector3.forward * speed * Time.deltaTime;
        shootTimer += Time.deltaTime;
        float interval = SkinMgr.Instance.GetInstanceShootSpeed();
        if (shootTimer >= interval)
        {
            shootTimer -= interval;
            SkinSys.Instance.weapon.Fire();
        }
    }

    /// <summary>
    /// Called by SceneControl.StartGame: sets off from the start point with the camera following.
    /// </summary>
    public void StartRunning()
    {
        mTrans.position = SceneGen.Instance.StartPosTransform.position;
        Run();
    }

    private void Run()
    {
        isRunning = true;
        shootTimer = 0f;
        PlayAni(runAni);
        CameraFollow.Instance.SetCameraState(CameraFollow.State.normal);
        CameraFollow.Instance.SetFollowState(true);
    }

    private void Stop(string ani)
    {
        isRunning = false;
        PlayAni(ani);
    }

    private void PlayAni(string state)
    {
        if (avatarControl != null)
        {
            avatarControl.PlayAnimation_ChangingRole(state);
        }
    }

    /// <summary>
    /// Stops with the victory animation; the camera frames the end point until GoBackHomeData.
    /// </summary>
    public void CrossFinishLine()
    {
        Stop(victoryAni);
        CameraFollow.Instance.isCrossLine = true;
    }

    /// <summary>
    /// "Victory" when the boss dies, "Failure" when it runs away.
    /// </summary>
    public void KillBoss(string ani)
    {
        Stop(ani);
    }

    public void Die()
    {
        Stop(dieAni);
        SoundSys.Instance.PlaySoundByType(SoundType.Die);
    }

    /// <summary>
    /// Puts the player on the nearest revive point of the current road at or behind it (the start
    /// point when there is none) and frames it with the revive camera for the countdown.
    /// </summary>
    public void RevertPlayerPosition()
    {
        Transform best = null;
        float z = mTrans.position.z;
        foreach (Transform point in SceneGen.Instance.roadRevivePos)
        {
            if (point != null && point.position.z <= z && (best == null || point.position.z > best.position.z))
            {
                best = point;
            }
        }
        mTrans.position = (best != null ? best : SceneGen.Instance.StartPosTransform).position;
        PlayAni(idleAni);
        CameraFollow.Instance.SetCameraState(CameraFollow.State.revive);
        CameraFollow.Instance.CameraInitTransform();
    }

    /// <summary>
    /// Uses up the stage's one revival and runs on from where RevertPlayerPosition put the player.
    /// </summary>
    public void Revive()
    {
        SceneControl.Instance.revivalNum++;
        GameMgr.Instance.isPlaying = true;
        Run();
    }

    /// <summary>
    /// Back on the start point, idle, without the bullet buff, with the camera at its home pose.
    /// </summary>
    public void GoBackHomeData()
    {
        isRunning = false;
        IsAddBulletBuff = false;
        mTrans.position = SceneGen.Instance.StartPosTransform.position;
        PlayAni(idleAni);
        CameraFollow.Instance.isCrossLine = false;
        CameraFollow.Instance.GoBackHome();
    }

    /// <summary>
    /// Keeps the new model's avatar for the animations; a model swapped in mid-run runs at once.
    /// </summary>
    public void SetSkin(AvatarControl avatar)
    {
        avatarControl = avatar;
        if (isRunning)
        {
            PlayAni(runAni);
        }
    }

    /// <summary>
    /// Plays the upgrade effect on the player; it follows the player and goes after
    /// upGradeEffectTime seconds.
    /// </summary>
    public void CreateUpGradeEffect()
    {
        if (upGradeEffectPrefab == null)
        {
            return;
        }
        GameObject effect = Instantiate(upGradeEffectPrefab, mTrans);
        effect.transform.localPosition = Vector3.zero;
        effect.SetActive(true);
        Destroy(effect, upGradeEffectTime);
    }

    /// <summary>
    /// At the top of a climb (EndClimbingTrigger, possibly more than once): back to the run
    /// animation and the normal camera.
    /// </summary>
    public void EndClimbing()
    {
        if (!isRunning)
        {
            return;
        }
        PlayAni(runAni);
        CameraFollow.Instance.SetCameraState(CameraFollow.State.normal);
    }
}

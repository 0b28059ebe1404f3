/*
 * Drives a third-person camera. While following is on and the game is playing, Update smooth-damps
 * the camera to a point above and behind camTarget and eases its pitch toward rotateX.
 * SetCameraState copies one of four serialized parameter sets into the live distance, height,
 * smoothness and rotateX fields, and Awake applies the normal set before Update reads them. Once
 * isCrossLine is set, a finish-line mode runs every frame regardless of the follow flags. A
 * coroutine moves the camera between menu poses and shares the same velocity fields as following.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CameraParameter
{
    public float distance;
    public float height;
    public float smoothness;
    public float rotateX;
}

public class CameraFollow : MonoBehaviour
{

    public float distance;
    public float height;
    public float smoothness;
    public float rotateX ;

    [Header("正常模式下参数")]
    public CameraParameter normalParameter;
    [Header("起跳模式下参数")]
    public CameraParameter jumpParameter;

    [Header("往下跳模式参数")]
    public CameraParameter jumpDowmParameter;
    [Header("复活模式参数")]
    public CameraParameter reviveParameter;

    public Transform camTarget;
    /// <summary>
    /// SmoothDamp velocity state carried between frames. CleanSmoothDamp zeroes it when following
    /// resumes, so an old velocity does not kick the camera.
    /// </summary>
    Vector3 velocity;
    float velocityF;

    public static CameraFollow Instance;

    private bool isFollow;

    [Header("抵达终点时相机位置")]
    public Transform endTransform;


    Vector3 positionOffset;
    //标记是否达到终点线
    public bool isCrossLine;

    void Awake()
    {
        Instance = this;
        SetCameraState(State.normal);
    }
    public void SetFollowState(bool flag)
    {
        isFollow = flag;
        if (flag)
        {
            CleanSmoothDamp();
        }
    }
    void Update()
    {
        UpdateCrossLineCameraMove();
        if (!isFollow) return;
        if (!GameMgr.Instance.isPlaying) return;
        if (!camTarget) return;

        Vector3 targetPos = Vector3.zero;
        targetPos.x = camTarget.position.x;
        targetPos.y = camTarget.position.y + height;
        targetPos.z = camTarget.position.z - distance;

        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothness);
        // Only pitch is damped, and yaw and roll are always set to zero.
        transform.rotation = Quaternion.Euler(Vector3.right * Mathf.SmoothDamp(transform.localEulerAngles.x, rotateX, ref velocityF, smoothness));
    }

    /// <summary>
    /// Snaps straight to the follow pose with no damping, and needs camTarget to be set.
    /// </summary>
    public void CameraInitTransform()
    {
        Vector3 targetPos = Vector3.zero;
        targetPos.x = camTarget.position.x;
        targetPos.y = camTarget.position.y + height;
        targetPos.z = camTarget.position.z - distance;


        transform.position = targetPos;
        transform.rotation = Quaternion.Euler(Vector3.right * rotateX);
    }

    public enum State
    {
        normal,
        springUp,
        specialSpringUp,
        revive
    }
    //切换相机模式
    public void SetCameraState(State state)
    {
        if (state == State.normal)
        {
            distance = normalParameter.distance;
            height = normalParameter.height;
            smoothness = normalParameter.smoothness;
            rotateX = normalParameter.rotateX;
        }
        else if (state == State.springUp)
        {
            distance = jumpParameter.distance;
            height = jumpParameter.height;
            smoothness = jumpParameter.smoothness;
            rotateX = jumpParameter.rotateX;
        }
        else if (state == State.specialSpringUp)
        {
            distance = jumpDowmParameter.distance;
            height = jumpDowmParameter.height;
            smoothness = jumpDowmParameter.smoothness;
            rotateX = jumpDowmParameter.rotateX;
        }
        else if (state == State.revive)
        {
            distance = reviveParameter.distance;
            height = reviveParameter.height;
            smoothness = reviveParameter.smoothness;
            rotateX = reviveParameter.rotateX;
        }
    }

    void CleanSmoothDamp()
    {
        velocity = Vector3.zero;
    }

    public void SetCameraEnabled(bool flag)
    {
        GetComponent<Camera>().enabled = flag;
    }

    //过线时相机的位置偏移
    void UpdateCrossLineCameraMove()
    {
        if (!isCrossLine) return;
        // positionOffset is the target minus the end point, so the target minus the offset is just
        // endTransform.position. A Lerp factor of 2.5 is clamped to 1, so the camera is placed on
        // the end point every frame. LookAt runs first, so it aims from the previous frame's
        // position.
        positionOffset = camTarget.transform.position - endTransform.position;
        transform.LookAt(camTarget);
        transform.position = Vector3.Lerp(transform.position, camTarget.transform.position - positionOffset, 2.5f);
    }

    [Header("初始位置")]
    public Transform orgPos;

    [Header("枪支界面相机位置")]
    public Transform cameraPos;

    float moveTimer;
    Coroutine _cameraCorotinue;
    public void GoBackHome()
    {
        transform.position = orgPos.position;
        transform.rotation = orgPos.rotation;
        SetFollowState(false);
    }
    public void GoGunPanel()
    {
        // Stopping the running move first keeps two coroutines from fighting over the shared
        // velocity fields.
        if (_cameraCorotinue != null)
            StopCoroutine(_cameraCorotinue);
        _cameraCorotinue = StartCoroutine(ChangePanelCameraPos(cameraPos));
    }
    public void GoMainPanel()
    {
        if (_cameraCorotinue != null)
            StopCoroutine(_cameraCorotinue);
        _cameraCorotinue = StartCoroutine(ChangePanelCameraPos(orgPos));
    }

    IEnumerator ChangePanelCameraPos(Transform targetTrans)
    {
        moveTimer = 0;
        // Waits one frame before moving. The loop then runs until about one second of deltaTime
        // has added up, and it aims the pitch at rotateX rather than at the target's rotation.
        yield return null;
        while (moveTimer < 1)
        {
            moveTimer += Time.deltaTime;
            transform.position = Vector3.SmoothDamp(transform.position, targetTrans.position, ref velocity, smoothness);
            transform.rotation = Quaternion.Euler(Vector3.right * Mathf.SmoothDamp(transform.localEulerAngles.x, rotateX, ref velocityF, smoothness));
            yield return null;
        }
    }
}

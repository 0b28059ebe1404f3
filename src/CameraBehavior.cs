/*
 * Shakes the camera by jittering its viewport rect for a set time. VibrateCamera starts or
 * restarts a shake, Update applies a new random offset each frame, and EndCameraVibration restores
 * the full-screen rect when the timer runs out.
 */
using DG.Tweening;
using UnityEngine;

public class CameraBehavior : MonoBehaviour
{
    public static CameraBehavior Instance;

    public Camera camera;

    #region 震动
    private float VibrationTimer;
    private bool IsVibrating;

    [Header("相机震动基准数值")]
    public float BaseVibrateAmplitude = 0.01f;
    private float CurrentVibrateCoeff = 1;

    #endregion

    float speed = 10;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateCameraVibration();
    }


    void UpdateCameraVibration()
    {
        if (!IsVibrating)
            return;

        // Each axis offset lies in [-range/2, range/2). With the base 0.01 and a coefficient of 2,
        // the viewport moves up to 0.01 either way.
        float range = BaseVibrateAmplitude * CurrentVibrateCoeff;
        float _x = (Random.value - 0.5f) * range;
        float _y = (Random.value - 0.5f) * range;
        camera.rect = new Rect(_x, _y, 1, 1);
        VibrationTimer -= Time.deltaTime;
        if (VibrationTimer <= 0)
            EndCameraVibration();
    }
    private void EndCameraVibration()
    {
        IsVibrating = false;
        VibrationTimer = 0;
        camera.rect = new Rect(0, 0, 1, 1);
    }
    /// <summary>
    /// Replaces any shake in progress rather than adding to it.
    /// </summary>
    public void VibrateCamera(float VibrateCoeff, float VibrateSeconds)
    {
        IsVibrating = true;
        CurrentVibrateCoeff = VibrateCoeff;
        VibrationTimer = VibrateSeconds;
    }
}

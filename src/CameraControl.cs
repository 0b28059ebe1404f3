using UnityEngine;

/// <summary>
/// Switches between the main camera and the map camera by turning their objects on and off, so
/// the map camera's OnEnable runs each time the map opens.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public static CameraControl Instance;

    [Header("主摄像机")]
    public Camera mainCamera;
    [Header("地图摄像机")]
    public Camera mapCamera;

    private void Awake()
    {
        Instance = this;
    }

    public void ChangeCamera(CameraShowType type)
    {
        mainCamera.gameObject.SetActive(type == CameraShowType.Main);
        mapCamera.gameObject.SetActive(type == CameraShowType.Map);
    }
}

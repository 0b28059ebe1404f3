using UnityEngine;

/// <summary>
/// Blocks input for a while by showing a full-screen mask. The mask must be another object (a
/// child is fine), since this behaviour keeps counting while it shows.
/// </summary>
public class MaskDynamicMgr : MonoBehaviour
{
    public static MaskDynamicMgr Instance;

    [Header("屏蔽点击的遮罩")]
    public GameObject eventMask;

    private float _timer;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the mask for time seconds of scaled time. A shorter call while it shows does not cut
    /// it short.
    /// </summary>
    public void SetEventMaskActive(float time)
    {
        _timer = Mathf.Max(_timer, time);
        eventMask.SetActive(_timer > 0);
    }

    /// <summary>
    /// Seconds the mask still shows, 0 when hidden.
    /// </summary>
    public float WaitTimer()
    {
        return _timer;
    }

    private void Update()
    {
        if (_timer <= 0)
        {
            return;
        }
        _timer -= Time.deltaTime;
        if (_timer <= 0)
        {
            _timer = 0;
            eventMask.SetActive(false);
        }
    }
}

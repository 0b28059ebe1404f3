using UnityEngine;

/// <summary>
/// Pulses the video button while the component is enabled (MainWindow turns it on with the gift box
/// effect). It runs on unscaled time, so an ad pause does not freeze it, and disabling it puts the
/// button back to its own size.
/// </summary>
public class VedioButtonAnimation : MonoBehaviour
{
    [Header("缩放幅度")]
    public float amplitude = 0.1f;

    [Header("周期（秒）")]
    public float period = 1f;

    private Vector3 baseScale;
    private bool hasBaseScale;
    private float timer;

    private void OnEnable()
    {
        if (!hasBaseScale)
        {
            baseScale = transform.localScale;
            hasBaseScale = true;
        }
        timer = 0f;
    }

    private void OnDisable()
    {
        if (hasBaseScale)
        {
            transform.localScale = baseScale;
        }
    }

    private void Update()
    {
        timer += Time.unscaledDeltaTime;
        // Grows first: with amplitude 0.1 the scale swings between 0.9 and 1.1 of the base size.
        transform.localScale = baseScale * (1f + amplitude * Mathf.Sin(timer * 2f * Mathf.PI / period));
    }
}

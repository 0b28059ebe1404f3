// Stand-in for TweenScale, the scale tween component the windows hold (an NGUI-style tweener):
// while enabled it scales its transform from `from` to `to` and back (ping-pong, one way per
// `duration` seconds of Time.deltaTime); when disabled it stops and puts the scale back to `from`.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = new Vector3(1.2f, 1.2f, 1.2f);
    public float duration = 0.25f;
    float time;

    void OnEnable() { time = 0; }

    void Update()
    {
        time += Time.deltaTime;
        float c = duration > 0 ? time / duration % 2f : 1f;
        float f = c > 1f ? 2f - c : c;
        transform.localScale = from + (to - from) * f;
    }

    void OnDisable() { transform.localScale = from; }
}

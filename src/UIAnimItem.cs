using UnityEngine;

/// <summary>
/// Marks one flying icon of UIAnimPool. The pool only counts the items in flight through it; the
/// tweens themselves are driven by the pool.
/// </summary>
public class UIAnimItem : MonoBehaviour
{
}

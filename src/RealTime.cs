using UnityEngine;

/// <summary>
/// Frame time that ignores Time.timeScale, so slow motion can be timed while time is scaled.
/// </summary>
public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}

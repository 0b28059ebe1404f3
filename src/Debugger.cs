using UnityEngine;

/// <summary>
/// The game's log entry point, passed on to Unity's Debug.
/// </summary>
public static class Debugger
{
    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}

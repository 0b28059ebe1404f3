using UnityEngine;

/// <summary>
/// Drives the scene's look: the colour theme (EnvironmentMgr) and the scenery loop (ScenerySys).
/// </summary>
public class TestEnvironment : MonoBehaviour
{
    public static TestEnvironment Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Applies the next normal theme; each call moves on to the following one.
    /// </summary>
    public void InitSetEnvironment()
    {
        EnvironmentMgr.Instance.SetEnvironment();
    }

    /// <summary>
    /// 开始循环场景
    /// </summary>
    public void StartLoopEnvironment()
    {
        ScenerySys.Instance.StarMoveOnStartGameClick();
    }

    /// <summary>
    /// 停止循环场景
    /// </summary>
    public void EndLoopEnvironment()
    {
        ScenerySys.Instance.StopMoveOnResultContinueClick();
    }
}

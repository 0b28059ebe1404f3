/*
 * Drives start-up through the Game harness. Three frames are enough to print the loading
 * statistics call and hide the start scene. Thirty more frames reach the main window and its
 * starting values. Clicks only reach objects that are active at that moment.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpLoadsOverFramesThenShowsTheMainWindow()
    {
        string printed = Game.Output(() => Game.Start(frames: 3));
        Assert.Contains("uMStatistics(1, 进入加载界面)", printed);
        // After three frames the start scene object already has its own active flag off, before
        // the main window exists.
        Assert.False(GameObjectActive("sceneStart"));

        printed = Game.Output(() => Game.Frames(30));
        Assert.Contains("uMStatistics(2, 进入主界面)", printed);
        string shown = Game.Show();
        Assert.Contains("window: MainWindow", shown);
        Assert.Contains("coinT: 0", shown);
        Assert.Contains("levelInfoText: 新手引导", shown);
        Assert.Contains("powNum: 20", shown);
        Assert.Contains("giftTimeText: 开启礼盒", shown);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ClickPressesOnlyWhatIsShown()
    {
        Game.Start(); // the guide road hides the gun button
        Assert.Equal("error: click: ArgumentException: no active object named Btn_Gun", Game.Run("click Btn_Gun"));
        Assert.False(GameObjectActive("GunPanel"));

        Game.Run("click MainWindow Btn_OnStartGameClick", "frames 10");
        // Ten frames after starting, the result dialog is still inactive, so clicking it fails
        // with the same message form.
        Assert.Equal("error: click: ArgumentException: no active object named ResultDlg", Game.Run("click ResultDlg"));
        Assert.Contains("window: PlayWindow", Game.Show());
        Assert.True(GameMgr.Instance.isPlaying);
    }

    /// <summary>
    /// Reads activeSelf, the object's own flag, so an inactive parent alone does not make this
    /// false.
    /// </summary>
    static bool GameObjectActive(string name) => EngineHost.FindInScene(name).activeSelf;
}

/*
 * Plays levels end to end through the Game helpers: each test starts a run, either fresh or from a
 * prefs file written beforehand, clicks the start button, advances simulated time and sends host
 * commands ("click", "touch", "key", "send", "frames"). It then checks the captured console
 * output, the Show text dump and fields of the game's singletons. The helpers chain: StartAt
 * writes prefs and starts, Play starts a level, Finish crosses the line and waits, and GoHome
 * dismisses the result dialog. Within one test, consecutive levels share the singletons' state
 * until Game.Start resets them, and every test ends by requiring EngineHost.Exceptions to be
 * empty.
 */
using System;
using System.IO;
using System.Linq;
using ExampleHost;
using UnityEngine;
using Xunit;

/// <summary>Playing a level from the main window: start, finish, die and revive, kill gold, boss.</summary>
public class LevelTests
{
    /// <summary>A fresh start whose saved data has reached the given level (and any more "key\ttype\tvalue" lines).</summary>
    static void StartAt(int level, params string[] more)
    {
        string prefs = Path.GetTempFileName();
        // Each prefs line is key, type and value separated by tabs ("i" for an int, "s" for a
        // string); the level line comes first and the extra lines follow it.
        File.WriteAllLines(prefs, more.Prepend("Key_RunAndShooting_HeightestLevel\ti\t" + level));
        Game.Start(prefs: prefs);
    }

    static string Play(float seconds)
    {
        // Only the start click's output is captured and returned; what prints during the following
        // seconds goes to the normal console.
        string printed = Game.Output(() => Game.Run("click MainWindow Btn_OnStartGameClick"));
        Game.Seconds(seconds);
        return printed;
    }

    /// <summary>Plays a second, crosses the line (key E) and waits for the result dialog.</summary>
    static void Finish()
    {
        Play(1);
        Game.Run("key E");
        // 1.6 s is just past the 1.5 s that the death tests below measure before the result dialog
        // appears.
        Game.Seconds(1.6f);
    }

    static string GoHome()
    {
        // Dismissing the result dialog returns to the main window; the five frames let that change
        // appear before the dump is taken.
        Game.Run("click ResultDlg");
        Game.Frames(5);
        return Game.Show();
    }

    /// <summary>
    /// These read the live singletons at each use, so they follow the new objects after every
    /// Game.Start.
    /// </summary>
    static float PlayerZ => PlayerController.Instance.mTrans.position.z;
    static PlayWindow PW => PlayWindow.Instance;
    static string Progress => PlayerPrefs.GetString("Key_RunAndShooting_TaskProgress");

    [Fact]
    public void StartSpendsStaminaAndRunsTheLevel()
    {
        Game.Start();
        string printed = Play(0.5f);
        Assert.Contains("uMStatistics(3, 首次进入关卡)", printed);
        Assert.Contains("uMStartLevel(level-0)", printed);
        Assert.Contains("uMStatistics(61, 枪支使用ID61)", printed);
        // A fresh start holds 20 stamina and starting spends 3, giving 17; the finish test below
        // sees 20 again because a finish returns the 3.
        Assert.Equal(17, PowMgr.Instance.curPow);
        string shown = Game.Show();
        Assert.Contains("window: PlayWindow", shown);
        Assert.DoesNotContain("window: MainWindow", shown);
        Assert.Contains("levelText: 新手引导", shown);
        float z = PlayerZ, bar = PW.topBarSlider.value, scenery = ScenerySys.Instance.parentTrans.localPosition.z;
        Game.Seconds(1);
        // The player runs about 10 units a second; the revive tests rely on this speed to place
        // deaths before or past z 50.
        Assert.InRange(PlayerZ - z, 9.5f, 10.5f);
        Assert.True(PW.topBarSlider.value > bar + 0.09f);
        Assert.True(ScenerySys.Instance.parentTrans.localPosition.z < scenery - 90);
        Assert.Empty(EngineHost.Exceptions);

        // Under 3 stamina: the stamina dialog, nothing spent, no statistics.
        StartAt(0, "Pow\ti\t2", "PowStartTime\ts\t" + DateTime.Now);
        printed = Play(0.5f);
        Assert.DoesNotContain("uMStartLevel", printed);
        Assert.Equal(2, PowMgr.Instance.curPow);
        shown = Game.Show();
        Assert.Contains("window: MainWindow", shown);
        Assert.Contains("dialog: PowNumDlg", shown);
        Assert.Contains("powNum: 2", shown);
    }

    [Fact]
    public void FinishLevelsUpAndGoesBackHome()
    {
        StartAt(1);
        Play(1);
        // Touching FinishLine ends the level as key E does in Finish.
        string printed = Game.Output(() => { Game.Run("touch FinishLine"); Game.Seconds(1.6f); });
        Assert.Contains("Result_Victory", printed);
        Assert.Contains("uMStatistics(4, 关卡进度)", printed);
        Assert.Contains("dialog: ResultDlg", Game.Show());
        Assert.Equal(2, GameMgr.Instance.CurLevel);
        Assert.Equal(20, PowMgr.Instance.curPow);
        Assert.Equal(1, CurrencyMgr.Instance.GetKey);
        Assert.Equal("1,1;3,1;", Progress); // both Pass_Level tasks

        string shown = GoHome();
        Assert.Contains("window: MainWindow", shown);
        Assert.DoesNotContain("window: PlayWindow", shown);
        Assert.Contains("levelInfoText: 关卡 2", shown);
        Assert.Contains("dialog: UnLockGunDlg", shown);
        // One key is held, so only the first of the three key images is shown.
        Assert.Equal(new[] { true, false, false }, MainWindow.Instance.keyImages.Select(i => i.gameObject.activeSelf));
        Assert.Equal("Road_2(Clone)", SceneGen.Instance.curRoadClip.name);
        // Back home, the player stands at z 0 again on the next level's road.
        Assert.Equal(0, PlayerZ);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HomeDialogsAfterAFinishFollowKeysWinsAndFirstPass()
    {
        // The guide road: a level up but no key; the first guide tip at home.
        Game.Start();
        // Level 0 is the guide road: finishing it raises the level to 1 but gives no key.
        Finish();
        Assert.Equal(1, GameMgr.Instance.CurLevel);
        Assert.Equal(0, CurrencyMgr.Instance.GetKey);
        Assert.Contains("ForceGuideTipText: 1", GoHome());

        // The third key opens the box dialog.
        StartAt(4, "Key_RunAndShooting_Key\ti\t2");
        // Two saved keys plus the one this finish gives make three.
        Finish();
        Assert.Contains("dialog: BoxDlg", GoHome());

        // The third win opens the victory video dialog and uses the three wins up.
        StartAt(4);
        // Two earlier wins, so this finish is the third.
        SceneControl.Instance.VictoryNumber = 2;
        Finish();
        string shown = GoHome();
        Assert.Contains("dialog: VictoryVedioDlg", shown);
        Assert.DoesNotContain("dialog: BoxDlg", shown);
        Assert.Equal(0, SceneControl.Instance.VictoryNumber);

        // Replaying a passed level: +3 stamina but no key, no task, no level up, no dialog.
        StartAt(4);
        // Level 2 is below the highest level, 4, so this finish counts as a replay.
        GameMgr.Instance.SetCurLevel(2);
        Finish();
        Assert.Equal(2, GameMgr.Instance.CurLevel);
        Assert.Equal(4, GameMgr.Instance.HeightestLevel);
        Assert.Equal(20, PowMgr.Instance.curPow);
        Assert.Equal(0, CurrencyMgr.Instance.GetKey);
        Assert.Equal("", Progress);
        Assert.DoesNotContain("dialog:", GoHome());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DyingPastARevivePointOffersAVideoRevive()
    {
        StartAt(1);
        // Six seconds at about 10 units a second put the player near z 60, past the revive point
        // at z 50.
        Play(6);
        string printed = Game.Output(() => Game.Run("click SceneControl GameOver false"));
        Assert.Contains("Die", printed);
        Assert.Contains("uMStatistics(221, 复活出现)", printed);
        Game.Seconds(1);
        string shown = Game.Show();
        Assert.Matches(@"percentText: 3\d%", shown);
        // One second into the 5 s ring leaves about 1 - 1/5 = 0.8 of it.
        Assert.InRange(PW.circleImage.fillAmount, 0.7f, 0.85f);

        printed = Game.Output(() => Game.Run("click PlayWindow Btn_OnReviveClick"));
        Assert.Contains("showAd(VIDEO, 10)", printed);
        // Time stops while the ad plays, so the ring must not move during the next 2 s.
        Assert.Equal(0, Time.timeScale);
        float ring = PW.circleImage.fillAmount;
        Game.Seconds(2);
        Assert.Equal(ring, PW.circleImage.fillAmount);
        // Callback argument 1 reports a watched ad; it restores time and records the revive task
        // "2,1;".
        Game.Run("send SDKControl ShowAdCallBack 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("2,1;", Progress);

        string counted = "";
        // Up to 140 frames while the start panel shows; each countdown text is recorded once, when
        // it differs from the last one added.
        for (int i = 0; i < 140 && PW.reviveStartPanel.activeSelf; i++)
        {
            Game.Frames(1);
            if (PW.countDownText.gameObject.activeInHierarchy && !counted.EndsWith(PW.countDownText.text + ",")) counted += PW.countDownText.text + ",";
        }
        Assert.Equal("3,2,1,GO,", counted);
        Assert.False(PW.revivePanel.activeSelf);
        // The revive puts the player back at the revive point, z 50, checked to one decimal place;
        // a second later it is near 60 again.
        Assert.Equal(50, PlayerZ, 1);
        Game.Seconds(1);
        Assert.True(GameMgr.Instance.isPlaying);
        Assert.InRange(PlayerZ, 59, 61);

        // The one revive is used: a second death goes to the result dialog.
        Game.Run("click SceneControl GameOver false");
        Game.Seconds(1.6f);
        shown = Game.Show();
        Assert.DoesNotContain("percentText", shown);
        Assert.Contains("dialog: ResultDlg", shown);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DeathEndsInTheResultDialogWithoutARevive()
    {
        StartAt(1);
        // Cancel: at once.
        Play(6);
        Game.Run("click SceneControl GameOver false");
        // Three frames let the revive panel appear before it is cancelled.
        Game.Frames(3);
        Game.Run("click PlayWindow Btn_OnCancelClick");
        Assert.Contains("dialog: ResultDlg", Game.Show());
        Assert.False(PW.revivePanel.activeSelf);
        Game.Run("click ResultDlg");

        // The ring running out: after 5 s.
        Play(6);
        Game.Run("click SceneControl GameOver false");
        // The dialog is absent at 4.8 s and present at 5.2 s, which brackets the ring's 5 s.
        Game.Seconds(4.8f);
        Assert.DoesNotContain("dialog: ResultDlg", Game.Show());
        Game.Seconds(0.4f);
        Assert.Contains("dialog: ResultDlg", Game.Show());
        Assert.False(PW.revivePanel.activeSelf);
        Game.Run("click ResultDlg");

        // A failed ad: time runs again, no countdown, the ring runs out.
        Play(6);
        // All four commands run in one call; argument 0 reports an ad that was not watched.
        Game.Run("click SceneControl GameOver false", "frames 3", "click PlayWindow Btn_OnReviveClick", "send SDKControl ShowAdCallBack 0");
        Assert.Equal(1, Time.timeScale);
        Game.Seconds(5.2f);
        Assert.False(PW.reviveStartPanel.activeSelf);
        Assert.Contains("dialog: ResultDlg", Game.Show());
        // A failed ad records no revive task, unlike the "2,1;" of a watched one.
        Assert.Equal("", Progress);
        Game.Run("click ResultDlg");

        // Before the first revive point (z 50): the result dialog after 1.5 s.
        Play(2);
        Game.Run("click SceneControl GameOver false");
        Game.Seconds(1.4f);
        Assert.DoesNotContain("dialog: ResultDlg", Game.Show());
        Game.Seconds(0.2f);
        Assert.Contains("dialog: ResultDlg", Game.Show());
        Assert.False(PW.revivePanel.activeSelf);

        // Off a normal road (the guide road, revive point at 33): the same.
        Game.Start();
        // Five seconds reach about z 50, past the guide road's revive point at 33, yet the guide
        // road still offers no revive.
        Play(5);
        Game.Run("click SceneControl GameOver false");
        Game.Seconds(1.4f);
        Assert.False(PW.revivePanel.activeSelf);
        Assert.DoesNotContain("dialog: ResultDlg", Game.Show());
        Game.Seconds(0.2f);
        Assert.Contains("dialog: ResultDlg", Game.Show());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void StageRowsKeepTheMapTypeApartFromTheMonsterHpAndTheNormalStagesAreCounted()
    {
        // A tab-split stage row; the test checks that monsterHp and mapType are read from their
        // own columns.
        StageInfo row = StageInfo.Parse("4\t1\tRoad_1\tLevel 4\t9\t3\t-1\t5\t140\t-1\t0\t1".Split('\t').ToList());
        Assert.Equal(3, row.monsterHp);
        Assert.Equal(MapType.Map_1, row.mapType);
        Game.Start();
        // The stage config loaded by Launch holds 20 normal roads.
        Assert.Equal(20, Launch.Instance.ScriptableObjectAssetsCtr.stageConfig.GetNormalRoadNum());
    }

    [Fact]
    public void KillsAddTheStagesGoldOnThePlayWindow()
    {
        StartAt(10); // killEnemyGold 15
        Play(0.5f);
        Game.Run("click SceneControl AddKillNum", "click SceneControl AddKillNum");
        // Two kills at 15 gold each give 30.
        Assert.Contains("goldNumber: 30", Game.Show());
        Assert.Equal(30, SceneControl.Instance.GetCurKillAwardGold);
        Game.Seconds(1.1f);
        // After a second, the gold display's tween is running.
        Assert.True(PW.goldTween.enabled);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ResultDialogPaysTheKillGoldCountsTheOutcomeAndGoesHome()
    {
        // Two kills on the guide road at 5 gold each come to 10 gold.
        Game.Start(); // the guide road: 5 gold a kill
        Play(0.5f);
        Game.Run("click SceneControl AddKillNum", "click SceneControl AddKillNum", "key E");
        Game.Seconds(1.6f);
        Assert.Equal("Victory", UIShowModeSys.Instance.resultMode.GetComponent<AvatarControl>().anim.CurrentState);
        string printed = Game.Output(() => GoHome());
        Assert.Contains("[Audio] play ShootGold", printed);
        // Each of the 10 gold becomes its own flying coin object when the result dialog is
        // dismissed.
        Assert.Equal(10, EngineHost.SceneObjects.Count(g => g && g.name == "CoinItem(Clone)"));
        Assert.Contains("coinT: 10", Game.Show());
        Assert.Equal((1, 0), (SceneControl.Instance.VictoryNumber, SceneControl.Instance.FailureNumber));

        // A lost level pays its kills too and counts a failure; with no kills nothing flies.
        Play(0.5f);
        Game.Run("click SceneControl AddKillNum", "click SceneControl GameOver 0");
        Game.Seconds(1.6f);
        Assert.Equal("Failure", UIShowModeSys.Instance.resultMode.GetComponent<AvatarControl>().anim.CurrentState);
        // The lost level's one kill adds 5, taking the coins from 10 to 15.
        Assert.Contains("coinT: 15", GoHome());
        Assert.Equal((1, 1), (SceneControl.Instance.VictoryNumber, SceneControl.Instance.FailureNumber));
        Play(0.5f);
        Game.Run("click SceneControl GameOver 0");
        Game.Seconds(1.6f);
        // A loss with no kills plays no coin sound, and the total stays at 15.
        Assert.DoesNotContain("ShootGold", Game.Output(() => GoHome()));
        Assert.Contains("coinT: 15", Game.Show());
        Assert.Empty(EngineHost.Exceptions);
    }

    static void WaitForBoss()
    {
        // Waits up to 300 frames; Boss.Instance tests true only while a boss exists.
        for (int i = 0; i < 300 && !Boss.Instance; i++) Game.Frames(1);
        Assert.True(Boss.Instance);
    }

    [Fact]
    public void BossStageWarnsAndIsWonByShootingTheBoss()
    {
        StartAt(10);
        Play(0.5f);
        Assert.DoesNotContain("ProgressBar", Game.Show());
        string printed = Game.Output(() => Game.Run("touch WarningTrigger"));
        Assert.Contains("BossWarning", printed);
        string shown = Game.Show();
        Assert.Contains("warningText: WARNING", shown);
        Assert.Contains("BossBloodFill: 1.00", shown);
        // The warning also turns the fog red.
        Assert.Equal(new Color(0.5f, 0.1f, 0.1f), RenderSettings.fogColor);

        printed = Game.Output(WaitForBoss);
        Assert.Contains("BossEnter", printed);
        printed = Game.Output(() =>
        {
            // Twenty hits, ten frames apart. Each touch prints nothing, and each hit removes 0.05
            // of the boss bar: after 9 hits 1 - 0.45 = 0.55 (yellow), after 15 hits 0.25 (red),
            // and after 20 hits the bar is empty.
            for (int hit = 1; hit <= 20; hit++)
            {
                Game.Frames(10);
                Assert.Equal("", Game.Run("touch Bullet_1(Clone) Boss_1(Clone)"));
                Game.Frames(1);
                if (hit == 9) Assert.Equal((0.55f, Color.yellow), (PW.bossBloodImage.fillAmount, PW.bossBloodImage.color));
                if (hit == 15) Assert.Equal((0.25f, Color.red), (PW.bossBloodImage.fillAmount, PW.bossBloodImage.color));
            }
            // Time for the boss's death and the victory result dialog to follow.
            Game.Seconds(5.1f);
        });
        Assert.Contains("BossDie", printed);
        Assert.Contains("Result_Victory", printed);
        Assert.Contains("dialog: ResultDlg", Game.Show());
        Assert.Equal(11, GameMgr.Instance.CurLevel);
        Assert.Equal(0, PW.bossBloodImage.fillAmount);

        shown = GoHome();
        Assert.Contains("dialog: BossAwardDlg", shown);
        Assert.Contains("levelInfoText: 关卡 11", shown);
        Assert.False(Boss.Instance);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossRunningAwayLosesTheStage()
    {
        StartAt(10);
        Play(0.5f);
        Game.Run("touch WarningTrigger");
        WaitForBoss();
        // With no shots, the boss leaves after about 22 s, and that counts as a lost stage.
        string printed = Game.Output(() => Game.Seconds(22.1f));
        Assert.Contains("BossExit", printed);
        Assert.Contains("Result_Failure", printed);
        Assert.Contains("dialog: ResultDlg", Game.Show());
        Assert.False(SceneControl.Instance.IsCompleteStage);
        Assert.Equal(10, GameMgr.Instance.CurLevel);

        string shown = GoHome();
        Assert.DoesNotContain("BossAwardDlg", shown);
        // The level stays at 10, so the home window shows the boss level again.
        Assert.Contains("levelInfoText: Boss", shown);
        Assert.Equal(1, SceneControl.Instance.FailureNumber);
        Assert.Empty(EngineHost.Exceptions);
    }
}

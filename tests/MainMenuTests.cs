/*
 * Drives the game through the `Game` and `EngineHost` test hosts with scripted clicks, keys,
 * frames and ad callbacks, then checks the `show` text dump, printed output, saved prefs and live
 * singletons for the main menu. Timed features are tested in two ways: start times saved in a
 * prefs file are shifted back with `Earlier` to fake time spent closed, and `RealTimeUntil` runs
 * against the real clock. Each `Game.Start` rebuilds the scene from the given prefs, so a restart
 * reloads whatever the previous run saved. `Play` and `ThreeWins` chain whole rounds, and `Burst`
 * steps the engine in 2 ms slices to follow flying icons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExampleHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts its own game, and most end by checking that `EngineHost.Exceptions` stayed
/// empty, so an exception thrown in any frame fails the test.
/// </summary>
public class MainMenuTests
{
    /// <summary>Plays the current level from the main window: wins by the finish line (key E) or dies,
    /// then the result dialog's click goes home.</summary>
    static void Play(bool win) => Game.Run("click MainWindow Btn_OnStartGameClick", "frames 60",
        win ? "key E" : "click SceneControl GameOver 0", "frames 100", "click ResultDlg", "frames 2");

    /// <summary>Moves a saved start time back by the given seconds (the time the program was closed).</summary>
    static void Earlier(string prefs, string key, int seconds)
    {
        // The path must be set before the read, otherwise the get and set would go to whatever
        // prefs file is already loaded rather than the saved run's.
        PlayerPrefs.FilePath = prefs;
        // Round-trips the stored time through DateTime.Parse and ToString, so the value stays in
        // the same culture format the game reads back; for example 60 makes the game think it was
        // closed a minute longer.
        PlayerPrefs.SetString(key, (DateTime.Parse(PlayerPrefs.GetString(key)) - TimeSpan.FromSeconds(seconds)).ToString());
    }

    /// <summary>
    /// Looks the object up in the host scene by name, with no check here for a missing object.
    /// </summary>
    static GameObject Go(string name) => Host.Find(name);

    /// <summary>Runs frames for up to 5 s of real time (the countdowns follow the clock) until `show`
    /// has the line; no countdown on the way reads below 00:00.</summary>
    static void RealTimeUntil(string line)
    {
        // The Stopwatch measures wall time, not game frames, because the countdowns read the
        // system clock.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Gives up after 5000 ms; the assert after the loop then fails with the text that was last
        // shown.
        while (!Game.Show().Contains(line) && clock.ElapsedMilliseconds < 5000)
        {
            Game.Frames(1);
            // A countdown that overran zero would print something like 00:-1, so ':-' anywhere in
            // the dump means a timer went negative.
            Assert.DoesNotContain(":-", Game.Show());
            // Sleeping 20 ms lets real time pass between frames, so the roughly 3 s left in the
            // callers' setups runs out in well under the 5 s cap.
            System.Threading.Thread.Sleep(20);
        }
        // Rechecked after the loop so that a timeout fails here rather than passing silently.
        Assert.Contains(line, Game.Show());
    }

    [Fact]
    public void StaminaCountsDownAndComesBackAlsoForTimeWhileClosed()
    {
        // Game.Saved returns a prefs file path that is reused across restarts, so the shifted
        // start times persist.
        string prefs = Game.Saved();
        Game.Start(prefs: prefs);
        // A lost round leaves 17 points, and the assertions below show a point takes 120 s to come
        // back, so the timer reads 02:00 or 01:59.
        Play(win: false);
        string shown = Game.Show();
        Assert.Contains("powNum: 17", shown);
        Assert.Matches("timeText: (01:59|02:00)", shown);

        // 60 s closed: about a minute to the next point.
        Earlier(prefs, "PowStartTime", 60);
        Game.Start(prefs: prefs);
        // 120 − 60 = 60 s left, less the frame or two already run, gives 00:59 or 00:58.
        Assert.Matches("timeText: 00:5[89]", Game.Show());

        // 250 s closed: two points back, the 10 s over count toward the next one, which comes at 00:00.
        Earlier(prefs, "PowStartTime", 190);
        // The second shift brings the total to 60 + 190 = 250 s = 2 × 120 + 10, so 17 becomes 19
        // and 120 − 10 = 110 s remain, shown as 01:49 or 01:48 after real time spent in the test.
        Game.Start(prefs: prefs);
        shown = Game.Show();
        Assert.Contains("powNum: 19", shown);
        Assert.Matches("timeText: 01:4[89]", shown);
        // Another 107 s makes 357 = 2 × 120 + 117, leaving about 3 s, which RealTimeUntil then
        // waits out to reach 20.
        Earlier(prefs, "PowStartTime", 107);
        Game.Start(prefs: prefs);
        Assert.Matches("timeText: 00:0[0-3]", Game.Show());
        RealTimeUntil("powNum: 20");

        // Long closed: refills stop at 20 and the countdown ends.
        Earlier(prefs, "PowStartTime", 3600);
        Game.Start(prefs: prefs);
        shown = Game.Show();
        Assert.Contains("powNum: 20", shown);
        Assert.Contains("timeText: 已满", shown);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// At full stamina Btn_Pow opens nothing; after a loss it opens, and a failed ad (callback 0)
    /// keeps the dialog with points and time scale unchanged.
    /// </summary>
    [Fact]
    public void StaminaDialogOpensOnlyWhileRecoveringAndItsVideoAddsFive()
    {
        Game.Start();
        Game.Run("click Btn_Pow");
        Assert.DoesNotContain("PowNumDlg", Game.Show());

        Play(win: false);
        Game.Run("click Btn_Pow", "click PowNumDlg GetPowByWatchVideo", "send SDKControl ShowAdCallBack 0");
        string shown = Game.Show();
        Assert.Contains("dialog: PowNumDlg", shown);
        Assert.Contains("powNum: 17", shown);
        Assert.Equal(1, Time.timeScale);

        // Callback 1 is the success path: the video ad shows, five PowItem icons fly, and 17 + 5 =
        // 22 goes past the refill cap of 20, so the countdown shows the full label.
        string printed = Game.Output(() => Game.Run("click PowNumDlg GetPowByWatchVideo", "send SDKControl ShowAdCallBack 1", "frames 1"));
        Assert.Contains("showAd(VIDEO, 3)", printed);
        Assert.Contains("[Audio] play GoldEffect", printed);
        Assert.Equal(5, EngineHost.SceneObjects.Count(g => g && g.name == "PowItem(Clone)"));
        shown = Game.Show();
        Assert.DoesNotContain("PowNumDlg", shown);
        Assert.Contains("powNum: 22", shown);
        Assert.Contains("timeText: 已满", shown);
        // The video watch also writes this saved task progress string, which the gift test checks
        // as well.
        Assert.Equal("2,1;", PlayerPrefs.GetString("Key_RunAndShooting_TaskProgress"));
    }

    /// <summary>
    /// The gift box starts ready; a failed video leaves it so, and a successful one opens GiftDlg
    /// and starts an 80 s countdown, first read as 01:19.
    /// </summary>
    [Fact]
    public void GiftBoxVideoOpensTheGiftAndStartsTheCountdown()
    {
        string prefs = Game.Saved();
        Game.Start(prefs: prefs);
        MainWindow main = MainWindow.Instance;
        Assert.Contains("giftTimeText: 开启礼盒", Game.Show());
        Assert.True(main.boxEffectGo.activeSelf && main.vedioButton.enabled);

        string printed = Game.Output(() => Game.Run("click Btn_Gift", "send SDKControl ShowAdCallBack 0", "frames 1"));
        Assert.Contains("showAd(VIDEO, 1)", printed);
        Assert.Contains("uMStatistics(13, 时间宝箱观看)", printed);
        Assert.DoesNotContain("GiftDlg", Game.Show());
        Assert.Equal(1, Time.timeScale);

        Game.Run("click Btn_Gift", "send SDKControl ShowAdCallBack 1", "frames 1");
        string shown = Game.Show();
        Assert.Contains("dialog: GiftDlg", shown);
        Assert.Contains("giftTimeText: 01:19", shown);
        Assert.False(main.boxEffectGo.activeSelf || main.vedioButton.enabled);
        Assert.Equal("2,1;", PlayerPrefs.GetString("Key_RunAndShooting_TaskProgress"));

        // While the countdown runs, clicking the box prints nothing, so no ad is requested.
        Assert.Equal("", Game.Output(() => Game.Run("click GiftDlg", "click Btn_Gift", "frames 30")));
        Assert.Contains("giftTimeText: 01:1", Game.Show());

        // Closed 30 s: what is left of the 80 s; near its end it runs out at 00:00 and the box is ready again.
        Earlier(prefs, "keyGiftLastTime", 30);
        Game.Start(prefs: prefs);
        // 80 s minus 30 s closed leaves 50, shown as 00:49 or 00:48 after the seconds the test has
        // already used.
        Assert.Matches("giftTimeText: 00:4[89]", Game.Show());
        // 30 + 47 = 77 of 80 s, so about 3 s are left and RealTimeUntil sees the box turn ready
        // again.
        Earlier(prefs, "keyGiftLastTime", 47);
        Game.Start(prefs: prefs);
        Assert.Matches("giftTimeText: 00:0[0-3]", Game.Show());
        RealTimeUntil("giftTimeText: 开启礼盒");
        Assert.True(MainWindow.Instance.boxEffectGo.activeSelf && MainWindow.Instance.vedioButton.enabled);
    }

    [Fact]
    public void GunPanelSwapsPanelsAndShowsItsGuideOnce()
    {
        string prefs = Game.Saved();
        Game.Start(prefs: prefs);
        // F2 grants coins (10000, per the coin test) before the win, so the guide order can be
        // checked after a round.
        Game.Run("key F2");
        Play(win: true);
        Assert.Contains("ForceGuideTipText: 1", Game.Show());

        // After the first guide step is dismissed, opening the gun panel hides the race panel and
        // shows guide step 2, but only once; after a restart the saved gun-guide number is 1.
        Game.Run("click ForceGuideTip", "click Btn_Gun");
        string shown = Game.Show();
        Assert.True(Go("GunPanel").activeSelf && !Go("NormalRacePanel").activeSelf);
        Assert.Contains("tip: ForceGuideTip", shown);
        Assert.Contains("ForceGuideTipText: 2", shown);

        Game.Run("click ForceGuideTip", "click MainWindow Btn_OnCloseGunClick");
        Assert.True(!Go("GunPanel").activeSelf && Go("NormalRacePanel").activeSelf);
        Game.Run("click Btn_Gun");
        Assert.DoesNotContain("tip:", Game.Show());
        Game.Start(prefs: prefs);
        Assert.Equal(1, TaskMgr.Instance.GuideNumberGun);
    }

    /// <summary>
    /// The marker needs at least 100 gold and an owned gun below its top level, and it stays hidden
    /// right after passing while the highest level is 1.
    /// </summary>
    [Fact]
    public void GunMarkerShowsWhileAnOwnedGunBelowFullLevelIsAffordable()
    {
        Game.Start(prefs: Game.Saved(("Key_RunAndShooting_Gold", 99)));
        Assert.False(Go("GunFind").activeSelf);
        Game.Start(prefs: Game.Saved(("Key_RunAndShooting_Gold", 100), ("Key_RunAndShooting_HeightestLevel", 2)));
        Assert.Contains("GunFind: !", Game.Show());
        Game.Start(prefs: Game.Saved(("Key_RunAndShooting_Gold", 100)));
        Assert.True(Go("GunFind").activeSelf);
        Game.Run("key F2");
        Play(win: true); // just passed while the highest level is 1: hidden
        Assert.False(Go("GunFind").activeSelf);
        // In the status string "1:1,6;" the selected gun 1 is owned at level 6, which the other
        // test file shows as past full, so even 10000 gold shows no marker.
        Game.Start(prefs: Game.Saved(("Key_RunAndShooting_Gold", 10000), ("Key_Skin_GunMode_Status", "1:1,6;")));
        Assert.False(Go("GunFind").activeSelf);
    }

    [Fact]
    public void TaskMarkerFollowsTheTaskStatus()
    {
        Game.Start(prefs: Game.Saved(("Key_RunAndShooting_HeightestLevel", 1)));
        Assert.DoesNotContain("TaskFind", Game.Show());
        Play(win: true); // task 1: pass a level
        Assert.True(TaskMgr.Instance.GetCurTaskStatue());
        Assert.Contains("TaskFind: !", Game.Show());
    }

    /// <summary>
    /// A first loss shows no dialog and a second one opens GunTrialDlg previewing Gun_2 under its
    /// mode parent; a failed ad keeps the dialog open, and a successful one starts the round
    /// holding the trial gun.
    /// </summary>
    [Fact]
    public void GunTrialDialogAfterTwoFailuresStartsTheGameWithTheNextGun()
    {
        Game.Start();
        Play(win: false);
        Assert.DoesNotContain("GunTrialDlg", Game.Show());
        Play(win: false);
        Assert.Contains("dialog: GunTrialDlg", Game.Show());
        GunTrialDlg trial = Go("GunTrialDlg").GetComponent<GunTrialDlg>();
        Assert.Equal("Gun_2(Clone)", trial.mode.name);
        Assert.Same(trial.modeParent, trial.mode.transform.parent);

        Game.Run("click GunTrialDlg Btn_OnVedioTrailClick", "send SDKControl ShowAdCallBack 0");
        Assert.Contains("dialog: GunTrialDlg", Game.Show());
        string printed = Game.Output(() => Game.Run("click GunTrialDlg Btn_OnVedioTrailClick", "send SDKControl ShowAdCallBack 1", "frames 5"));
        Assert.Contains("uMStatistics(62, 枪支使用ID62)", printed);
        string shown = Game.Show();
        Assert.Contains("window: PlayWindow", shown);
        Assert.DoesNotContain("GunTrialDlg", shown);
        Assert.Equal("Gun_2(Clone)", SkinSys.Instance.gunModeL.name);

        // The result dialog ends the trial: the saved gun is in the player's hands again.
        Game.Run("frames 60", "click SceneControl GameOver 0", "frames 100", "click ResultDlg", "frames 2");
        Assert.Equal(1, SkinMgr.Instance.GetGunModeIndex);
        Assert.Equal("Gun_1(Clone)", SkinSys.Instance.gunModeL.name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GunTrialDialogNeedsANextGunButUsesUpTheFailuresAnyway()
    {
        // All seven guns are owned, so there is no next gun to offer; the two failures are still
        // reset to 0.
        Game.Start(prefs: Game.Saved(("Key_Skin_GunMode_Status", "1:1,1;2,1;3,1;4,1;5,1;6,1;7,1;")));
        Play(win: false);
        Play(win: false);
        Assert.DoesNotContain("GunTrialDlg", Game.Show());
        Assert.Equal(0, SceneControl.Instance.FailureNumber);
    }

    /// <summary>From level 13 three wins bring no gun unlock and fewer than three keys, so the third
    /// opens the victory video dialog.</summary>
    static VictoryVedioDlg ThreeWins(params (string, object)[] saved)
    {
        // The highest level is appended last, after any caller pairs, so every caller's run starts
        // from level 13.
        Game.Start(prefs: Game.Saved(saved.Append(("Key_RunAndShooting_HeightestLevel", 13)).ToArray()));
        for (int i = 0; i < 3; i++) Play(win: true);
        // Returns the component even when the dialog is closed; callers check `show` to see
        // whether it opened.
        return Go("VictoryVedioDlg").GetComponent<VictoryVedioDlg>();
    }

    [Fact]
    public void VictoryVideoDialogAfterThreeWinsGivesALockedBody()
    {
        // Trails 1–3 are owned, so the offer must be a body, one of the locked video bodies 3 or 5
        // listed in the other test file.
        VictoryVedioDlg dlg = ThreeWins(("Key_Skin_Trail_Status", "1:1,1;2,1;3,1;"));
        Assert.Contains("dialog: VictoryVedioDlg", Game.Show());
        Assert.True(dlg.modeParent.gameObject.activeSelf && !dlg.trailGo.activeSelf);
        string body = dlg.mode.name.Replace("(Clone)", "");
        Assert.Contains(body, new[] { "Body_3", "Body_5" });

        Game.Run("click VictoryVedioDlg Btn_OnVedioTrailClick", "send SDKControl ShowAdCallBack 1", "frames 1");
        Assert.DoesNotContain("VictoryVedioDlg", Game.Show());
        // Substring(5) skips the five characters of "Body_", so "Body_5" gives 5.
        int index = int.Parse(body.Substring(5));
        // After a successful video the body is owned, selected, rebuilt on SkinSys playing
        // ChangingRole, and an upgrade effect is attached under the player.
        Assert.True(SkinMgr.Instance.JudgeSkinSwitch(index, SkinBaseItem.SkinType.PlayBody));
        Assert.Equal(index, SkinMgr.Instance.GetPlayerModeIndex);
        Assert.Equal(body + "(Clone)", SkinSys.Instance.playerMode.name);
        Assert.Equal("ChangingRole", SkinSys.Instance.playerMode.GetComponent<AvatarControl>().anim.CurrentState);
        Assert.Contains(PlayerController.Instance.transform.Cast<Transform>(), t => t.name == "UpGradeEffect(Clone)");
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void VictoryVideoDialogOffersOnlyLockedVideoSkins()
    {
        // Bodies 1, 3 and 5 are owned, so the dialog falls back to a locked video trail, 2 or 3,
        // shown as an image.
        VictoryVedioDlg dlg = ThreeWins(("Key_Skin_PlayerMode_Status", "1:1,1;3,1;5,1;"));
        Assert.True(dlg.trailGo.activeSelf && !dlg.modeParent.gameObject.activeSelf);
        string trail = dlg.trailGo.GetComponent<UnityEngine.UI.Image>().sprite.name.Replace("(Clone)", "");
        Assert.Contains(trail, new[] { "Trail_2", "Trail_3" });
        Game.Run("click VictoryVedioDlg Btn_OnVedioTrailClick", "send SDKControl ShowAdCallBack 1", "frames 1");
        Assert.Equal(trail + "(Clone)", SkinSys.Instance.trail_L.name);

        // With both the bodies and the trails owned, nothing is offered, no dialog opens and the
        // win count is reset to 0.
        ThreeWins(("Key_Skin_PlayerMode_Status", "1:1,1;3,1;5,1;"), ("Key_Skin_Trail_Status", "1:1,1;2,1;3,1;"));
        Assert.DoesNotContain("VictoryVedioDlg", Game.Show());
        Assert.Equal(0, SceneControl.Instance.VictoryNumber);
    }

    [Fact]
    public void UpgradesComeFromTheGrowthTablesAndSurviveARestart()
    {
        string prefs = Game.Saved();
        Game.Start(prefs: prefs);
        PlayerDataMgr d = PlayerDataMgr.Instance;
        // Level-1 values for rate, damage and coin multiplier, each read with its percent step and
        // the gold cost of the next level.
        Assert.Equal((1.0f, 10, 100), (d.GetCurShootSpeed(), d.GetCurShootPercent(), d.GetLevelUpShootSpeedNeedCoin()));
        Assert.Equal((10, 20, 100), (d.GetCurDamage(), d.GetCurDamagePercent(), d.GetLevelUpDamageNeedCoin()));
        Assert.Equal((100, 10, 120), (d.GetMultiplierByLevel(), d.GetMultiplierPercent(), d.GetLevelUpCoinMultiplierNeedCoin()));
        // One speed, two damage and one coin upgrade give levels 2, 3 and 2, which the restart
        // below reads back from prefs.
        d.LevelUpShootSpeedLevel();
        d.LevelUpDamageLevel();
        d.LevelUpDamageLevel();
        d.LevelUpCoinMultiplier();

        Game.Start(prefs: prefs);
        d = PlayerDataMgr.Instance;
        Assert.Equal((2, 3, 2), (d.CurShootSpeedLevel, d.CurDamageLevel, d.CurCoinLevel));
        // The costs are 100 × level (200, 300) and 120 × level (240); damage rises by 20% of 10
        // per level, 10 + 2 × 2 = 14, and the multiplier by 10, to 110.
        Assert.Equal((1.1f, 200), (d.GetCurShootSpeed(), d.GetLevelUpShootSpeedNeedCoin()));
        Assert.Equal((14, 300), (d.GetCurDamage(), d.GetLevelUpDamageNeedCoin()));
        Assert.Equal((110, 240), (d.GetMultiplierByLevel(), d.GetLevelUpCoinMultiplierNeedCoin()));
    }

    /// <summary>Runs a UIAnimPool burst in small steps; every icon's last place before it goes is the
    /// target's, and the target pulses (to 1.5; from 1 s the coin icon's own tween, up to 1.2, may
    /// take it over).</summary>
    static void Burst(string method, string item, int count, GameObject target, float pulseTo)
    {
        // The click calls the named UIAnimPool method, which spawns the flying icons.
        Game.Run("click UIAnimPool " + method);
        var last = new Dictionary<GameObject, Vector3>();
        float pulse = 0;
        // A destroyed Unity object tests false, so the loop runs while any tracked icon exists; i
        // == 0 forces a first step while the map is empty, and the 1000-step cap stops after 2 s
        // of game time.
        for (int i = 0; i < 1000 && (i == 0 || last.Keys.Any(g => g)); i++)
        {
            EngineHost.Step(0.002f);
            // Overwrites each live icon's position, so after it is destroyed its entry holds the
            // last place it reached.
            foreach (GameObject g in EngineHost.SceneObjects.Where(g => g && g.name == item + "(Clone)")) last[g] = g.transform.position;
            // Keeps the largest scale the target reached during the flight.
            pulse = Math.Max(pulse, target.transform.localScale.x);
        }
        // A further 0.3 s in 2 ms steps after the last icon is gone, before the checks.
        for (int i = 0; i < 150; i++) EngineHost.Step(0.002f);
        Assert.Equal(count, last.Count);
        // Each final position must lie within 20 units of the target.
        Assert.All(last.Values, p => Assert.True(Vector3.Distance(p, target.transform.position) < 20, p + " vs " + target.transform.position));
        Assert.True(pulse >= pulseTo - 0.01f, "pulse " + pulse);
    }

    [Fact]
    public void CoinsFollowKeyF2AndFlyingIconsReachTheirTarget()
    {
        string prefs = Game.Saved();
        Game.Start(prefs: prefs);
        Game.Run("key F2");
        // F2 sets the coins to 10000; the map's gold text and a restart from the same prefs both
        // show it.
        Assert.Contains("coinT: 10000", Game.Show());
        Game.Run("click MainWindow Btn_OnMapClick");
        Assert.Contains("mapGoldText: 10000", Game.Show());
        Game.Start(prefs: prefs);
        Assert.Contains("coinT: 10000", Game.Show());

        MainWindow main = MainWindow.Instance;
        // The coin target pulses only to 1.2 because its own tween takes over from 1 s; the
        // stamina counter reaches the full 1.5.
        Burst("CreateGoldEffect", "CoinItem", 10, main.goldTween.gameObject, 1.2f);
        Assert.True(main.goldTween.enabled); // the coin icon's tween runs from 1 s to 2 s
        Burst("CreatePowNumEffect", "PowItem", 5, main.powNum.gameObject, 1.5f);
        Game.Seconds(1);
        // One more second ends the coin tween, and both targets are back at scale 1.
        Assert.False(main.goldTween.enabled);
        Assert.Equal((1f, 1f), (main.goldTween.transform.localScale.x, main.powNum.transform.localScale.x));
        Assert.Empty(EngineHost.Exceptions);
    }
}

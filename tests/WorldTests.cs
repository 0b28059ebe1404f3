/*
 * Runs the game through the Game harness (Start, Seconds, Frames and Run commands such as key,
 * click and touch) and then reads state off the singleton instances. The tests cover themes,
 * scenery scrolling, the camera, slow motion, the ad countdown, shooting, the SDK bridge and the
 * small behaviours. The harness advances 30 frames a second: at a time scale of 60 each frame adds
 * 2 s of scaled time. Time.timeScale and Application.platform are global, and the tests that
 * change them set them back before ending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ExampleHost;
using UnityEngine;
using Xunit;

/// <summary>Themes, scenery, cameras, slow motion, shooting, the SDK and the small behaviours.</summary>
public class WorldTests
{
    /// <summary>
    /// Compares through ToString, so colours and vectors match at their printed rounding rather
    /// than as exact floats.
    /// </summary>
    static string S(object v) => v.ToString();

    /// <summary>
    /// Unity's overloaded bool is false for destroyed objects, so those are dropped before the name
    /// test; every other match in SceneObjects is returned.
    /// </summary>
    static List<GameObject> Named(string name) => EngineHost.SceneObjects.Where(g => g && g.name == name).ToList();

    [Fact]
    public void KeyLTweensTheNextNormalThemeOverASecondAndCyclesKeyBAppliesTheNextBossThemeAtOnce()
    {
        Game.Start();
        Game.Seconds(1);
        EnvironmentMgr env = EnvironmentMgr.Instance;
        // c0 and c1 are the backgrounds of the first two normal theme entries, and the transitions
        // below are measured against them.
        Color c0 = env.listEnvSet[0].backGround, c1 = env.listEnvSet[1].backGround;
        Assert.Equal(S(c0), S(env.roadMaterial.color)); // the main window applied the first theme

        // Fourteen frames into the L tween, the close-up camera already shows c1. The materials,
        // fog and main camera are still between the two colours. The red-channel range only holds
        // when c1's red exceeds c0's by more than 0.1.
        Game.Run("key L", "frames 14");
        Assert.Equal(S(c1), S(env.closeUpCamera.backgroundColor));
        foreach (Color mid in new[] { env.roadMaterial.color, env.environmentMaterial_02.color, RenderSettings.fogColor, env.mainCamera.backgroundColor })
            Assert.InRange(mid.r, c0.r + 0.05f, c1.r - 0.05f);
        // The 14 frames plus 0.6 s pass one second, so all seven materials end on c1, with
        // emission at 0.3 of it.
        Game.Seconds(0.6f);
        foreach (Material m in new[] { env.roadMaterial, env.obstacleMaterial, env.obstacleMoveMaterial, env.safetyMaterial,
            env.environmentMaterial_01, env.environmentMaterial_02, env.environmentMaterial_03 })
        {
            Assert.Equal(S(c1), S(m.color));
            Assert.Equal(S(c1 * 0.3f), S(m.GetColor("_EmissionColor")));
        }
        Assert.Equal(S(c1), S(RenderSettings.fogColor));
        Assert.Equal(S(c1), S(env.mainCamera.backgroundColor));
        // Both presses come with no frames between them, so only the last target must show after
        // 1.1 s.
        Game.Run("key L", "key L");
        Game.Seconds(1.1f);
        Assert.Equal(S(c0), S(env.roadMaterial.color)); // 2, then round to 0

        // Key B has no tween, so each press is checked with no frames passing. Presses land on
        // boss entries 0, 1 and then 0 again, so the boss cycle wraps after its second entry.
        foreach (int boss in new[] { 0, 1, 0 })
        {
            Game.Run("key B");
            Color b = env.listEnvSetBoss[boss].backGround;
            Assert.Equal(S(b), S(env.roadMaterial_BOSS.color));
            Assert.True(env.safetyMaterial_BOSS.IsKeywordEnabled("_EMISSION"));
            Assert.Equal(S(b * 0.3f), S(env.environmentMaterial_03_BOSS.GetColor("_EmissionColor")));
            Assert.Equal(S(b), S(env.environmentMaterial_01_BOSS.GetColor("_HeightFogColor")));
            // The boss fog end stays at 50 for every boss entry.
            Assert.Equal(50, env.environmentMaterial_02_BOSS.GetFloat("_HeightFogEnd"));
            Assert.Equal(S(b), S(RenderSettings.fogColor));
            Assert.Equal(S(b), S(env.mainCamera.backgroundColor));
            Assert.Equal(S(b), S(env.closeUpCamera.backgroundColor));
        }

        // The big-jump texture offset scrolls down one unit per second, checked to three decimals.
        float y = env.bigJumpMaterial.mainTextureOffset.y;
        Game.Seconds(1);
        Assert.Equal(y - 1, env.bigJumpMaterial.mainTextureOffset.y, 3);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheLevelRunsTheSceneryLoopRecyclingSegmentsForwardAndTheThemesReplaceTheWallMaterials()
    {
        Game.Start();
        ScenerySys s = ScenerySys.Instance;
        Transform parent = s.parentTrans;
        // Segments lists each child's local z in child order. Walls lists the distinct material
        // sets with the name prefix stripped, so a single entry means every wall uses the same
        // set.
        string Segments() => string.Join(" ", parent.Cast<Transform>().Select(t => t.localPosition.z));
        string Walls() => string.Join(" ", s.listScenery.Select(w => string.Join(",",
            w.groupRoots.Select(g => g.GetComponentInChildren<MeshRenderer>().sharedMaterial.name.Replace("environmentMaterial", "")))).Distinct());
        // Three segments are laid 1300 apart from 0, with six scenery walls.
        Assert.Equal("0 1300 2600", Segments());
        Assert.Equal(6, s.listScenery.Count);
        Game.Run("key L");
        Assert.Equal("_01,_02,_03", Walls());
        Game.Run("key B");
        Assert.Equal("_01_BOSS,_02_BOSS,_03_BOSS", Walls());

        Game.Seconds(1);
        Assert.Equal(0, parent.localPosition.z); // still at home
        Game.Run("click MainWindow Btn_OnStartGameClick");
        // At 100 a second the parent passes -1300, so the segment at 0 falls behind and moves to
        // 3900, one length past the last. Child order stays the same; only the z changes.
        Game.Seconds(13.5f);
        Assert.InRange(parent.localPosition.z, -1350, -1300); // 100 a second back
        Assert.Equal("3900 1300 2600", Segments());
        // The finish stops the scrolling, and z holds for the next 3 s.
        Game.Run("key E");
        float z = parent.localPosition.z;
        Game.Seconds(3);
        Assert.Equal(z, parent.localPosition.z);

        // Sixty frames cover 2 s. The parent dips to exactly -30 in y and returns to its scrolled
        // position. The bottom transform dips to between -50 and -45 from its rest at -20 and ends
        // back at -20.
        s.SceneryChangeAni(30, 0.5f);
        float low = 0, bottomLow = 0;
        for (int i = 0; i < 60; i++)
        {
            Game.Frames(1);
            low = Math.Min(low, parent.localPosition.y);
            bottomLow = Math.Min(bottomLow, s.scenery_d_trans.position.y);
        }
        Assert.Equal(-30, low);
        Assert.InRange(bottomLow, -50, -45);
        Assert.Equal(S(Vector3.forward * z), S(parent.localPosition)); // the lift keeps the scrolled distance
        Assert.Equal(-20, s.scenery_d_trans.position.y);

        // Closing the result and starting again puts the segments back at 0, 1300 and 2600.
        Game.Run("click ResultDlg", "frames 5", "click MainWindow Btn_OnStartGameClick", "frames 10");
        Assert.Equal("0 1300 2600", Segments()); // the next level lays them out anew
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheCameraFollowsTheRunnerFramesTheEndAfterTheFinishAndGoesHomeAndToTheGunPanel()
    {
        Game.Start();
        Transform cam = Camera.main.transform, player = PlayerController.Instance.transform;
        CameraFollow follow = CameraFollow.Instance;
        // Checks that the camera sits on the runner's x and at the given height above it. It must
        // be between distance and distance plus 2.5 behind, with pitch in degrees.
        void Pose(float distance, float height, float pitch)
        {
            Assert.Equal(player.position.x, cam.position.x);
            Assert.Equal(player.position.y + height, cam.position.y, 2);
            Assert.InRange(player.position.z - cam.position.z, distance, distance + 2.5f); // damped at running speed
            Assert.Equal(pitch, cam.eulerAngles.x, 1);
        }
        Game.Run("click MainWindow Btn_OnStartGameClick");
        Game.Seconds(2);
        // The running state keeps 8 back, 5 up and 20 degrees; springUp reaches 10, 8 and 30
        // degrees within 2 s.
        Pose(8, 5, 20);
        follow.SetCameraState(CameraFollow.State.springUp);
        Game.Seconds(2);
        Pose(10, 8, 30);

        // Within two frames of the finish the camera jumps to endTransform and faces the player.
        // It is still there 3 s later.
        Game.Run("key E", "frames 2");
        Assert.Equal(S(follow.endTransform.position), S(cam.position));
        Assert.Equal(S((player.position - cam.position).normalized), S(cam.forward));
        Game.Seconds(3);
        Assert.Equal(S(follow.endTransform.position), S(cam.position));

        // Closing the result snaps to the orgPos pose within ten frames. GoGunPanel and
        // GoMainPanel then move between cameraPos and orgPos within 1.2 s.
        Game.Run("click ResultDlg", "frames 10");
        Assert.Equal(S(follow.orgPos.position), S(cam.position));
        Assert.Equal(S(follow.orgPos.eulerAngles), S(cam.eulerAngles));
        Game.Run("click MainCamera GoGunPanel");
        Game.Seconds(1.2f);
        Assert.Equal(S(follow.cameraPos.position), S(cam.position));
        Game.Run("click MainCamera GoMainPanel");
        Game.Seconds(1.2f);
        Assert.Equal(S(follow.orgPos.position), S(cam.position));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheCameraShakesItsViewportForTheGivenTimeAndCameraControlSwitchesMainAndMapCameras()
    {
        Game.Start();
        Camera main = Camera.main;
        // The shake offsets only the viewport origin; the width stays 1. Over 14 frames the
        // largest offset stays between 0.001 and 0.01. Sixteen frames, about 0.53 s, bring the
        // origin back to zero.
        CameraBehavior.Instance.VibrateCamera(2, 0.5f);
        float most = 0;
        for (int i = 0; i < 14; i++)
        {
            Game.Frames(1);
            most = Math.Max(most, Math.Max(Math.Abs(main.rect.x), Math.Abs(main.rect.y)));
            Assert.Equal(1, main.rect.width);
        }
        Assert.InRange(most, 0.001f, 0.01f); // within half of 0.01 x 2
        Game.Frames(2);
        Assert.Equal(S(Vector2.zero), S(new Vector2(main.rect.x, main.rect.y)));

        CameraControl cc = CameraControl.Instance;
        // Each ChangeCamera argument leaves exactly one of the two camera objects active.
        Game.Run("click CameraControl ChangeCamera Map");
        Assert.True(cc.mapCamera.gameObject.activeSelf);
        Assert.False(cc.mainCamera.gameObject.activeSelf);
        Game.Run("click CameraControl ChangeCamera Main");
        Assert.False(cc.mapCamera.gameObject.activeSelf);
        Assert.True(cc.mainCamera.gameObject.activeSelf);
    }

    [Fact]
    public void SlowMotionDrivesTimeScaleOnRealTimeThroughTheCurveAndWakesUpWithItsCallback()
    {
        Game.Start();
        SceneControl sc = SceneControl.Instance;
        // With the default curve, 1.5 s of slow-down gives a scale of 1 with 1.1 s left and 0.5
        // with 0.5 s left. At 1.6 s elapsed the scale reaches 0 and the stop flag is set.
        sc.SlowDown(1.5f);
        Game.Seconds(0.4f);
        Assert.Equal(1, Time.timeScale); // 1.1 s left, held at 1
        Game.Seconds(0.6f);
        Assert.Equal(0.5f, Time.timeScale, 3); // real time ran 1 s though scaled time ran less
        Assert.False(sc.IsScaleTimeStop);
        Game.Seconds(0.6f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(sc.IsScaleTimeStop);
        // Without an auto wake-up the scale stays 0 until WakeUp sets it to 1 at once.
        Game.Seconds(0.5f);
        Assert.Equal(0, Time.timeScale); // no wake-up asked for
        sc.WakeUp();
        Assert.Equal(1, Time.timeScale);

        int woke = 0;
        // The linear curve is read at the time left: after 1 s of 2 s, 1 s is left, giving 0.5. By
        // 1.6 s the callback has run once, the scale is back at 1 and the auto flag is cleared.
        // The callback does not run again.
        sc.SlowDown(2, AnimationCurve.Linear(0, 0, 2, 1), 0.5f, () => woke++);
        Game.Seconds(1);
        Assert.Equal(0.5f, Time.timeScale, 3); // the curve at 1 s left
        Assert.True(sc.IsAutoWakeUp);
        Assert.Equal(0, woke);
        Game.Seconds(0.6f);
        Assert.Equal(1, woke);
        Assert.Equal(1, Time.timeScale);
        Assert.False(sc.IsAutoWakeUp);
        Game.Seconds(1);
        Assert.Equal(1, woke);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AdvertsWaitForACountdownOfThreeMinutesOfScaledTime()
    {
        Game.Start();
        SceneControl sc = SceneControl.Instance;
        sc.StartCountdown();
        Assert.False(sc.IsCanShowAD);
        // Each frame now adds 2 s. After 45 frames 90 s have passed, and the repeated start does
        // not reset the count. After 44 more, 178 s have passed, short of 180; two more frames
        // reach 182.
        Time.timeScale = 60; // 2 s of scaled time a frame
        Game.Frames(45);
        sc.StartCountdown(); // a repeat call while counting does not restart it
        Game.Frames(44);
        Assert.False(sc.IsCanShowAD); // 178 s
        Game.Frames(2);
        Assert.True(sc.IsCanShowAD);
        // Starting again after the countdown finished clears the flag.
        sc.StartCountdown();
        Assert.False(sc.IsCanShowAD);
        Time.timeScale = 1;
    }

    [Fact]
    public void TheRunningPlayerFiresAtTheGunsRateAndTheBuffFiresThreeBulletsAlongTheirAngles()
    {
        Game.Start();
        List<GameObject> Bullets() => EngineHost.SceneObjects.Where(g => g && g.GetComponent<Bullet>()).ToList();
        Game.Seconds(1);
        Assert.Empty(Bullets()); // none at home
        Game.Run("click MainWindow Btn_OnStartGameClick");
        Game.Seconds(0.5f);
        List<GameObject> before = Bullets();
        int effects = Named("FireEffect(Clone)").Count;
        Game.Seconds(1.8f);
        // The expected count is 1.8 s divided by the shoot speed, rounded, so that value is the
        // seconds between shots. Each shot also spawns one FireEffect clone.
        int shots = (int)Math.Round(1.8f / SkinMgr.Instance.GetInstanceShootSpeed());
        Assert.Equal(shots, Bullets().Except(before).Count());
        Assert.Equal(effects + shots, Named("FireEffect(Clone)").Count);
        Game.Run("key E");
        before = Bullets();
        Game.Seconds(1);
        Assert.Empty(Bullets().Except(before)); // the finish stops the gun

        // With the buff, one Fire spawns three bullets at yaw 0, 15 and 345.
        PlayerController.Instance.IsAddBulletBuff = true;
        before = Bullets();
        Game.Run("click Weapon Fire");
        List<GameObject> three = Bullets().Except(before).ToList();
        Assert.Equal(new[] { 0.0, 15, 345 }, three.Select(b => Math.Round(b.transform.eulerAngles.y, 3)).OrderBy(a => a));
        Vector3[] from = three.Select(b => b.transform.position).ToArray();
        // Each bullet moves 2 units in one frame along its own yaw, which is 60 a second at 30
        // frames.
        Game.Frames(1);
        for (int i = 0; i < 3; i++)
            Assert.Equal(S(Quaternion.Euler(0, three[i].transform.eulerAngles.y, 0) * Vector3.forward * 2), S(three[i].transform.position - from[i]));
        Game.Seconds(2);
        // Each bullet is destroyed within 2 s, which Unity's bool reports as false.
        Assert.All(three, b => Assert.False(b)); // gone after their life time
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheAndroidSdkForwardsToTheJavaClassByNameAndTheIosSdkDoesNothing()
    {
        string printed = Game.Output(() =>
        {
            Game.Start();
            Game.Run("click SDKControl DoStartLevel level-3");
            // Reflection reads the private _sdk so that finish, fail and hide can be called on the
            // interface directly.
            var sdk = (SDKs.IBaseSDK)typeof(SDKControl).GetField("_sdk", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SDKControl.Instance);
            sdk.DoFinishLevel("level-3");
            sdk.DoFailLevel("level-4");
            sdk.HideAd(AdType.VIDEO);
            SDKControl.Instance.ShowAd(AdType.VIDEO, "revive", ok => { });
        });
        foreach (string call in new[] { "uMStatistics(2, 进入主界面)", "uMStartLevel(level-3)", "uMFinishLevel(level-3)",
            "uMFailLevel(level-4)", "hideAd(VIDEO)", "showAd(VIDEO, revive)" })
            Assert.Contains("[AndroidJavaClass] com.cloud.sdk.controls.SDKController." + call, printed);

        // The second start runs as iPhone, so no Java class call is printed. The finally block
        // restores Android for the tests that follow.
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            printed = Game.Output(() =>
            {
                Game.Start();
                Game.Run("click MainWindow Btn_OnStartGameClick", "frames 5", "click SDKControl DoStartLevel level-3");
            });
        }
        finally { Application.platform = RuntimePlatform.Android; }
        Assert.DoesNotContain("AndroidJavaClass", printed);
        // Play still starts on iOS; only the SDK calls vanish.
        Assert.Contains("window: PlayWindow", Game.Show());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void OnANormalRoadTheCubeRisesTheBallScrollsTheSpinnerTurnsAndEachClimbEndResetsTheCamera()
    {
        Game.StartAt(1); // level 1 is a normal road
        Transform cube = Host.Find("RaisedCube").transform, spinner = Host.Find("Spinner").transform;
        Material ball = Host.Find("ArrowBall").GetComponent<MaterialMovement>().arrowBallMaterial;
        float y = ball.mainTextureOffset.y;
        Quaternion r = spinner.localRotation;
        Game.Frames(3);
        // Over three frames the ball offset drops 0.1 and the spinner turns 30 degrees about x,
        // which is 10 per frame.
        Assert.Equal(y - 0.1f, ball.mainTextureOffset.y, 3);
        Assert.Equal(S(new Vector3(30, 0, 0)), S((Quaternion.Inverse(r) * spinner.localRotation).eulerAngles));

        Game.Run("click MainWindow Btn_OnStartGameClick");
        Game.Seconds(4.5f); // the player about 57 short of the cube
        // The cube waits at -2 until the runner is near, and it stands at 2 one second later.
        Assert.Equal(-2, cube.position.y);
        Game.Seconds(1);
        Assert.Equal(2, cube.position.y);
        // Once raised, the cube's y is pinned at 2 even after it is moved to y 0.
        cube.position = new Vector3(3, 0, 100);
        Game.Frames(1);
        Assert.Equal(2, cube.position.y); // pinned

        CameraFollow follow = CameraFollow.Instance;
        // Each EndClimbing touch after springUp restores the normal distance and rotateX; doing it
        // twice shows that it repeats.
        for (int i = 0; i < 2; i++)
        {
            follow.SetCameraState(CameraFollow.State.springUp);
            Game.Run("touch EndClimbing");
            Assert.Equal(follow.normalParameter.distance, follow.distance);
            Assert.Equal(follow.normalParameter.rotateX, follow.rotateX);
        }
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheGunPoseAlternatesEveryTwoSecondsParticlesRunOnRealTimeAndTheToolLaysTheCells()
    {
        Game.Start();
        Transform gun = Host.Find("GunPanelModel").transform;
        // In rotate mode the gun model starts at scale 2.6, pitched to 270 degrees.
        Assert.Equal(S(Vector3.one * 2.6f), S(gun.localScale));
        Assert.Equal(270, gun.localEulerAngles.x, 2);
        var turns = new List<int>();
        float last = gun.position.y;
        int dir = 0;
        for (int i = 0; i < 150; i++)
        {
            Game.Frames(1);
            int d = Math.Sign(gun.position.y - last);
            last = gun.position.y;
            // Records the frames where the vertical direction flips; the first direction found is
            // not counted as a turn.
            if (d != 0 && d != dir) { if (dir != 0) turns.Add(i); dir = d; }
        }
        Assert.True(turns.Count >= 2);
        Assert.All(turns.Zip(turns.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 60, 61)); // 2 s in frames
        Assert.InRange(last, 0.999f, 1.101f);
        // Rotate mode off sets scale 2 with the same pitch; on restores 2.6.
        Game.Run("click GunPanelModel ChoseRotateMode false");
        Assert.Equal(S(Vector3.one * 2), S(gun.localScale));
        Assert.Equal(270, gun.localEulerAngles.x, 2);
        Game.Run("click GunPanelModel ChoseRotateMode true");
        Assert.Equal(S(Vector3.one * 2.6f), S(gun.localScale));

        ParticleSystem box = Host.Find("BoxEffect").GetComponent<ParticleSystem>();
        float t = box.time;
        // The box particles run on real time: with the scale at 0 for 1 s, their time still
        // advances 1.
        Time.timeScale = 0;
        Game.Seconds(1);
        Time.timeScale = 1;
        Assert.Equal(t + 1, box.time, 3);

        // SyncGenerateRoad lays a grid of 2 by 3 cells, 3 apart in x and z, with x as the outer
        // order.
        Game.Run("click RoadCellTool SyncGenerateRoad");
        Assert.Equal("(0.00, 0.00, 0.00) (0.00, 0.00, 3.00) (0.00, 0.00, 6.00) (3.00, 0.00, 0.00) (3.00, 0.00, 3.00) (3.00, 0.00, 6.00)",
            string.Join(" ", Host.Find("RoadCellTool").transform.Cast<Transform>().Select(c => c.position)));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MainWindowButtonsOpenTheirDialogsTheDailyRaceStartsAfterItsPanelAndRestartReloadsTheScene()
    {
        Game.Start();
        // Each button opens its dialog, which is then switched off before the next button is
        // clicked.
        foreach (var (button, dlg) in new[] { ("Btn_OnSettingClick", "SettingDlg"), ("Btn_OnSignInClick", "SignInDlg"),
            ("OnSkinDlg_Click", "SkinDlag"), ("Btn_OnTaskDlgClick", "TaskDlg") })
        {
            Game.Run("click MainWindow " + button);
            Assert.Contains("dialog: " + dlg, Game.Show());
            Host.Find(dlg).SetActive(false);
        }

        // Exactly one road clip exists before. The normal race destroys it, and after one frame
        // exactly one active clip exists.
        GameObject road = EngineHost.SceneObjects.Single(g => g && g.GetComponent<RoadClip>());
        Game.Run("click MainWindow OnNormalRaceBtn_Click", "frames 1");
        Assert.False(road);
        Assert.Single(EngineHost.SceneObjects, g => g && g.GetComponent<RoadClip>() && g.activeInHierarchy);

        MainWindow main = MainWindow.Instance;
        Game.Run("click MainWindow OnDailyRaceBtn_Click");
        Assert.True(main.dailyRacePanel.activeSelf);
        Assert.False(main.normalRacePanel.activeSelf);
        // Daily start plays the panel animator backwards from its end and sets playing at once.
        // The play window replaces the main window between 0.4 and 0.6 s.
        Game.Run("click MainWindow Btn_OnDailyStartClick");
        Animator panel = main.dailyRacePanel.GetComponent<Animator>();
        Assert.True(panel.IsInPlayback);
        Assert.Equal(-1, panel.speed);
        Assert.Equal("DailyRace", panel.CurrentState);
        Assert.Equal(1, panel.CurrentNormalizedTime);
        Assert.True(GameMgr.Instance.isPlaying);
        Game.Seconds(0.4f);
        Assert.Contains("window: MainWindow", Game.Show());
        Game.Seconds(0.2f);
        Assert.Contains("window: PlayWindow", Game.Show());

        GameObject player = PlayerController.Instance.gameObject;
        // Restart destroys the player, clears playing and reloads through the loading step, back
        // to the main window within 40 frames.
        string printed = Game.Output(() => Game.Run("click PlayWindow OnRestartGame", "frames 40"));
        Assert.False(player);
        Assert.False(GameMgr.Instance.isPlaying);
        Assert.Contains("进入加载界面", printed);
        Assert.Contains("window: MainWindow", Game.Show());
        Assert.Empty(EngineHost.Exceptions);
    }
}

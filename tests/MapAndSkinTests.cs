/*
 * Tests the level map and the skin system by running scripted input through the `Game` and
 * `EngineHost` hosts and reading the map, camera and skin singletons. The map tests open the map,
 * read marker states, drag the map camera along the route points, and pick levels, which rebuilds
 * the road and returns to the home screen. The skin tests build player, gun and trail models on
 * SkinSys and UIShowModeSys, check the body-swap animation under the input mask, and check that
 * SkinMgr ownership, levels and inspect flags survive a restart from the same prefs file. Small
 * helpers turn scene state into comparable strings: sorted child names, road names, route indices
 * and quaternion checks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapAndSkinTests
{
    /// <summary>
    /// levelEvents is indexed here by the level number itself, so Marker(12) is level 12's marker.
    /// </summary>
    static LevelEventClick Marker(int level) => MapBehaviour.Instance.levelEvents[level];
    /// <summary>
    /// Reading `.material` on a MeshRenderer returns the renderer's own material instance, so the
    /// names compared are per-marker.
    /// </summary>
    static string Mat(LevelEventClick m) => m.mode.GetComponent<MeshRenderer>().material.name;
    static bool Active(string name) => EngineHost.FindInScene(name).activeInHierarchy;
    /// <summary>
    /// These read activeSelf, so they report the camera object's own flag, not whether its parents
    /// are active.
    /// </summary>
    static bool MapCamOn => CameraControl.Instance.mapCamera.gameObject.activeSelf;
    static bool MainCamOn => CameraControl.Instance.mainCamera.gameObject.activeSelf;

    /// <summary>The route point the map camera aims at (the target is the point plus a fixed offset).</summary>
    static int RouteId(Vector3 offset) => MapBehaviour.Instance.GetRoutePosition()
        .FindIndex(p => (p + offset - MapCameraFollow.Instance.camTarget).magnitude < 0.01f);

    /// <summary>
    /// Sorted child names joined with commas; the gameObject test drops children whose objects are
    /// already destroyed, so only live models are listed.
    /// </summary>
    static string Names(Transform t) => string.Join(",", t.Cast<Transform>().Where(c => c.gameObject).Select(c => c.name).OrderBy(n => n));

    /// <summary>
    /// Lists the road pieces in scene order; one name means exactly one road is built.
    /// </summary>
    static string Road() => string.Join(",", EngineHost.SceneObjects.Where(g => g && g.name.StartsWith("Road_")).Select(g => g.name));

    /// <summary>The local rotation is x degrees about x (q and -q are the same turn).</summary>
    static bool Turned(Transform t, float x)
    {
        // The dot product of two unit quaternions is ±1 only when they are the same rotation, so
        // the absolute value accepts both q and −q.
        Quaternion q = t.localRotation, e = Quaternion.Euler(x, 0, 0);
        return Mathf.Abs(Mathf.Abs(q.x * e.x + q.y * e.y + q.z * e.z + q.w * e.w) - 1) < 1e-4f;
    }

    /// <summary>
    /// Each round starts the current level, wins with key E, and closes the result dialog back to
    /// the home screen.
    /// </summary>
    static void Play(int levels)
    {
        for (int i = 0; i < levels; i++)
            Game.Run("click MainWindow Btn_OnStartGameClick", "frames 10", "key E", "frames 100", "click ResultDlg", "frames 10");
    }

    [Fact]
    public void MapButtonShowsTheMapOnTheMapCameraThatFollowsAndCloseReturns()
    {
        // StartAt(12) sets up a game at level 12, so markers 1–11 are unlocked and 13 onwards are
        // locked.
        Game.StartAt(12);
        string printed = Game.Output(() => Game.Run("click Btn_Map", "frames 60"));
        Assert.Contains("[Audio] play Button", printed);
        Assert.True(Active("MapPanel"));
        Assert.False(Active("NormalRacePanel"));
        Assert.True(MapCamOn);
        Assert.False(MainCamOn);
        Assert.Contains("mapGoldText: 0", Game.Show());
        // The camera has come to the current level's marker.
        Transform cam = MapCameraFollow.Instance.transform;
        Assert.True((cam.position - MapCameraFollow.Instance.camTarget).magnitude < 0.5f);
        // The camera target sits (0, 30, −20) from the current marker, and after 60 frames the
        // camera itself is within 0.5 of it.
        Assert.True((Marker(12).transform.position + new Vector3(0, 30, -20) - MapCameraFollow.Instance.camTarget).magnitude < 0.01f);

        Game.Run("click MainWindow Btn_OnCloseMapClick", "frames 1");
        Assert.False(Active("MapPanel"));
        Assert.True(Active("NormalRacePanel"));
        Assert.True(MainCamOn);
        Assert.False(MapCamOn);
        Assert.Contains("levelInfoText: 关卡 12", Game.Show());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Level3GuideAndMapTipShowOnceAfterCompletingLevel3()
    {
        Game.Start();
        // Three wins bring the highest level to 3, which shows guide step 3; opening the map then
        // shows the map level tip with the guide text back at 0.
        Play(3);
        Assert.Contains("ForceGuideTipText: 3", Game.Show());
        Game.Run("click ForceGuideTip", "click Btn_Map", "frames 1");
        string shown = Game.Show();
        Assert.Contains("tip: MapLevelTip", shown);
        Assert.Contains("ForceGuideTipText: 0", shown);

        // Level 2 replayed and completed (the highest stays 3): neither guide shows again.
        Game.Run("click ForceGuideTip", "click MapLevelTip", "click Level_2", "frames 20");
        Play(1);
        Assert.Equal(3, GameMgr.Instance.HeightestLevel);
        Assert.DoesNotContain("tip:", Game.Show());
        Game.Run("click Btn_Map", "frames 1");
        Assert.DoesNotContain("tip:", Game.Show());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MarkersShowLockedUnlockedCurrentBonusAndBossLevels()
    {
        Game.StartAt(12);
        Game.Run("click Btn_Map", "frames 1");
        // With level 12 current, 11 is passed and 13 is the first locked level.
        LevelEventClick cur = Marker(12), open = Marker(11), locked = Marker(13);
        Assert.Equal("Level_Current", Mat(cur));
        // The current marker is scaled to 1.3 and has the select effect on.
        Assert.Equal(1.3f, cur.transform.localScale.x, 3);
        Assert.True(cur.selectEffect.activeSelf);
        // Two digits: the second layout with the meshes of 1 and 2.
        Assert.Equal(new[] { false, true, false }, cur.digitList.Select(d => d.activeSelf));
        Assert.Equal("Digit_1,Digit_2", string.Join(",", cur.digitList[1].GetComponentsInChildren<MeshFilter>().Select(f => f.mesh.name)));
        Assert.Equal("Level_Unlocked", Mat(open));
        Assert.False(open.selectEffect.activeSelf || open.lockGo.activeSelf);
        Assert.Equal("Level_Locked", Mat(locked));
        Assert.True(locked.lockGo.activeSelf);
        Assert.DoesNotContain(locked.digitList, d => d.activeSelf);
        // Bonus level 5 is passed, so its bonus is shown broken; bonus 15 is not yet reached and
        // is shown whole.
        Assert.True(Marker(5).bonusGo_Broken.activeSelf && !Marker(5).bonusGo.activeSelf);
        Assert.True(Marker(15).bonusGo.activeSelf && !Marker(15).bonusGo_Broken.activeSelf);
        Assert.False(open.bonusGo.activeSelf || open.bonusGo_Broken.activeSelf || open.bossGo.activeSelf);
        // Boss levels 10 and 20 carry the boss models 1 and 2.
        Assert.Equal("BossMap_1(Clone)", Names(Marker(10).bossGo.transform));
        Assert.Equal("BossMap_2(Clone)", Names(Marker(20).bossGo.transform));
        // Reopening refreshes the markers without stacking boss models.
        Game.Run("click MainWindow Btn_OnCloseMapClick", "click Btn_Map", "frames 1");
        Assert.Equal("BossMap_1(Clone)", Names(Marker(10).bossGo.transform));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DraggingMovesAlongTheRouteAndReleasePullsBackInsideTheMargin()
    {
        Game.StartAt(12);
        Game.Run("click Btn_Map", "frames 1");
        // GetCurRouteId maps a level to its index in routePoints; the offset found here is used to
        // turn camera targets back into route indices.
        int start = MapBehaviour.Instance.GetCurRouteId(12), last = MapBehaviour.Instance.routePoints.Count - 1;
        Vector3 offset = MapCameraFollow.Instance.camTarget - MapBehaviour.Instance.routePoints[start].position;
        Assert.Equal(start, RouteId(offset));

        // Up 60 px at speed 0.1: six points back.
        Game.Run("mouse down 100", "mouse hold 160", "mouse up 160");
        Assert.Equal(start - 6, RouteId(offset));
        // Slowly back down, 5 px a frame: the same six points.
        Game.Run("mouse down 160");
        // The y values from 155 down to 100 in steps of 5 add up to the same 60 px as the quick
        // drag, so the camera ends back on start.
        for (int y = 155; y >= 100; y -= 5) Game.Run("mouse hold " + y);
        Game.Run("mouse up 100");
        Assert.Equal(start, RouteId(offset));
        Game.Run("mouse down 100", "mouse hold 700");
        // While the button is held the target can go past the route and is clamped at point 0; on
        // release it is pulled back to 3, inside the margin, and the far end behaves the same way
        // with last − 3.
        Assert.Equal(0, RouteId(offset));
        Game.Run("mouse up 700");
        Assert.Equal(3, RouteId(offset));
        Game.Run("mouse down 0", "mouse hold -2000");
        Assert.Equal(last, RouteId(offset));
        Game.Run("mouse up -2000", "frames 60");
        Assert.Equal(last - 3, RouteId(offset));
        // After 60 frames the camera has followed the moved target to within 0.5.
        Assert.True((MapCameraFollow.Instance.transform.position - MapCameraFollow.Instance.camTarget).magnitude < 0.5f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PickingAnUnlockedLevelSetsItRebuildsTheRoadAndReturnsHome()
    {
        Game.StartAt(12);
        // With level 12 current the home road is Road_3, and after the pick below it becomes
        // Road_2 for level 11.
        Assert.Equal("Road_3(Clone)", Road());
        Game.Run("click Btn_Map", "frames 1");
        string printed = Game.Output(() => Game.Run("click Level_11", "click Level_9", "frames 1"));
        // Only the first of the two clicks plays the button sound, so once a level is picked, the
        // click on Level_9 is ignored until the map closes.
        Assert.Single(printed.Split('\n'), l => l.Contains("[Audio] play Button"));
        Assert.Equal(11, GameMgr.Instance.CurLevel);
        Assert.Equal("Level_Current", Mat(Marker(11)));
        Assert.Equal("Level_Unlocked", Mat(Marker(12)));
        Assert.True(Active("MapPanel"));

        // The map stays open briefly after a pick; by 0.6 s the road is rebuilt, the map is closed
        // and the main camera is back.
        Game.Seconds(0.6f);
        Assert.Equal("Road_2(Clone)", Road());
        Assert.False(Active("MapPanel"));
        Assert.True(MainCamOn && !MapCamOn);
        Assert.Contains("levelInfoText: 关卡 11", Game.Show());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LockedCurrentAndPassedSpecialMarkersDoNothingButTheHighestSpecialOneIsPicked()
    {
        Game.StartAt(10);
        Game.Run("click Btn_Map", "frames 1");
        // Level 11 is locked, 10 is current and 5 is a passed bonus level, so none of them plays a
        // sound or changes the level, and the map stays open.
        string printed = Game.Output(() => Game.Run("click Level_11", "click Level_10", "click Level_5", "frames 20"));
        Assert.DoesNotContain("[Audio]", printed);
        Assert.Equal(10, GameMgr.Instance.CurLevel);
        Assert.True(Active("MapPanel"));

        Game.Run("click Level_9", "frames 20");
        Assert.Contains("levelInfoText: 关卡 9", Game.Show());
        // Reopened, the markers take clicks again; the highest level is a boss stage.
        Game.Run("click Btn_Map", "frames 1", "click Level_10", "frames 20");
        Assert.Equal(10, GameMgr.Instance.CurLevel);
        Assert.Equal("Road_Boss_1(Clone)", Road());
        Assert.Contains("levelInfoText: Boss", Game.Show());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SkinSysBuildsTheBodyWithBothGunsAndTrailsAndArmsTheWeapon()
    {
        Game.Start();
        SkinSys s = SkinSys.Instance;
        AvatarControl a = s.playerMode.GetComponent<AvatarControl>();
        // The body model is the only child of SkinSys, uses the in-game material and plays
        // Show_01.
        Assert.Equal("Body_1(Clone)", Names(s.transform));
        Assert.Equal("Body_1_Game", a.bodyRenderer.material.name);
        Assert.Equal("Show_01", a.anim.CurrentState);
        // Each palm holds a gun and a trail; the left gun is turned 180° about x and the right one
        // is not.
        Assert.Equal("Gun_1(Clone),Trail_1(Clone)", Names(a.palmLNode));
        Assert.Equal("Gun_1(Clone),Trail_1(Clone)", Names(a.palmRNode));
        Assert.True(Turned(s.gunModeL.transform, 180));
        Assert.True(Turned(s.gunModeR.transform, 0));
        Assert.True(s.trail_L.activeSelf && s.trail_R.activeSelf);
        Assert.Equal("Bullet_1", s.weapon.bulletPrefab.name);

        SkinMgr.Instance.AddSkin(3, SkinBaseItem.SkinType.Gun);
        // After gun 3 is added, the click rebuilds only the gun, which swaps the weapon's bullet
        // prefab to match while the trail stays.
        Game.Run("click SkinSys SetSinComponent Gun", "frames 1");
        Assert.Equal("Gun_3(Clone),Trail_1(Clone)", Names(a.palmLNode));
        Assert.Equal("Bullet_3", s.weapon.bulletPrefab.name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void UIShowModeSysBuildsShowcaseGunPreviewResultCloneAndBossSuit()
    {
        Game.Start();
        UIShowModeSys u = UIShowModeSys.Instance;
        // Builds the UI showcase body (with the UI material) and previews gun 3 alone in the gun
        // panel, separate from the equipped gun 1 in the palms.
        Game.Run("click UIShowModeSys SetSkinMode", "click UIShowModeSys SetGunPanelMode 3", "frames 1");
        AvatarControl a = u.playerMode.GetComponent<AvatarControl>();
        Assert.Equal("Body_1(Clone)", Names(u.mainModeTras));
        Assert.Equal("Body_1_UI", a.bodyRenderer.material.name);
        Assert.Equal("Gun_1(Clone),Trail_1(Clone)", Names(a.palmLNode));
        Assert.Equal("Gun_1(Clone),Trail_1(Clone)", Names(a.palmRNode));
        Assert.Equal("Gun_3(Clone)", Names(u.gunTransParent));

        Game.Run("click UIShowModeSys PlayResultModeAnimation 1", "frames 1");
        Assert.Equal("Victory", u.resultMode.GetComponent<AvatarControl>().anim.CurrentState);
        Game.Run("click UIShowModeSys PlayResultModeAnimation 0", "frames 1");
        Assert.Equal("Failure", u.resultMode.GetComponent<AvatarControl>().anim.CurrentState);
        // The result model is a copy of the showcase model, which is already a clone, hence the
        // doubled suffix.
        Assert.Equal("Body_1(Clone)(Clone)", Names(u.resultTransParent));
        Assert.Equal("Gun_1(Clone),Trail_1(Clone)", Names(u.resultMode.GetComponent<AvatarControl>().palmLNode));

        AvatarControl boss = null;
        // Dresses a separate body 5 with gun 6 and trail 3 and returns its AvatarControl through
        // ref; the selected body stays 1.
        GameObject suit = u.CreateBossSuitTrail(new SkinDataId(5, 6, 3), ref boss);
        Assert.Equal("Body_5(Clone)", suit.name);
        Assert.Equal("Body_5_UI", boss.bodyRenderer.material.name);
        Assert.Equal("Gun_6(Clone),Trail_3(Clone)", Names(boss.palmLNode));
        Assert.Equal("Gun_6(Clone),Trail_3(Clone)", Names(boss.palmRNode));
        Assert.True(Turned(boss.palmLNode.GetChild(0), 180));
        Assert.Equal(1, SkinMgr.Instance.GetPlayerModeIndex);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BodySwapKeepsTheOldModelDressedForItsClipUnderTheInputMask()
    {
        Game.Start();
        UIShowModeSys u = UIShowModeSys.Instance;
        Game.Run("click UIShowModeSys SetSkinMode", "frames 1");
        AvatarControl old = u.playerMode.GetComponent<AvatarControl>();
        // AddSkin adds body 3 and, since the showcase now shows body 3, also makes it the selected
        // body.
        SkinMgr.Instance.AddSkin(3, SkinBaseItem.SkinType.PlayBody);
        Game.Run("click UIShowModeSys SetSinComponent PlayBody", "frames 1");
        // During the swap both models sit under the parent: the old one plays ChangeRole_Out and
        // the new one ChangeRole_In at the local origin.
        Assert.Equal("Body_1(Clone),Body_3(Clone)", Names(u.mainModeTras));
        AvatarControl now = u.mainModeTras.GetChild(1).GetComponent<AvatarControl>();
        Assert.Equal("ChangeRole_Out", old.anim.CurrentState);
        Assert.Equal("ChangeRole_In", now.anim.CurrentState);
        Assert.Equal(Vector3.zero, now.transform.localPosition);
        // The outgoing model gets copies of the gun and trail (doubled clone names) while the
        // originals go to the new model, so both stay dressed during their clips.
        Assert.Equal("Gun_1(Clone)(Clone),Trail_1(Clone)(Clone)", Names(old.palmLNode));
        Assert.Equal("Gun_1(Clone),Trail_1(Clone)", Names(now.palmLNode));
        Assert.True(Active("EventMask"));
        // The input mask blocks clicks for the 0.8 s clip, less the one frame already run.
        Assert.Equal(0.8f - ExampleHost.Host.FrameTime, MaskDynamicMgr.Instance.WaitTimer(), 2);

        // Once the 0.8 s have passed, the old model is destroyed, the new one becomes playerMode
        // and the mask is released.
        Game.Seconds(0.8f);
        Assert.Equal("Body_3(Clone)", Names(u.mainModeTras));
        Assert.Same(now.gameObject, u.playerMode);
        Assert.False(Active("EventMask"));

        // A second body mid-swap: the incoming model goes out in its turn.
        SkinMgr.Instance.AddSkin(5, SkinBaseItem.SkinType.PlayBody);
        Game.Run("click UIShowModeSys SetSinComponent PlayBody", "frames 3");
        SkinMgr.Instance.AddSkin(3, SkinBaseItem.SkinType.PlayBody);
        Game.Run("click UIShowModeSys SetSinComponent PlayBody", "frames 1");
        Assert.Equal("Body_3(Clone),Body_5(Clone)", Names(u.mainModeTras));
        Game.Seconds(0.8f);
        Assert.Equal("Body_3(Clone)", Names(u.mainModeTras));
        Assert.Same(u.mainModeTras.GetChild(0).gameObject, u.playerMode);
        Assert.Equal("ChangeRole_In", u.playerMode.GetComponent<AvatarControl>().anim.CurrentState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SkinMgrOwnsSwitchesLevelsAndKeepsSkinsAndUnlockFlagsAcrossARestart()
    {
        // A fresh temp file gives empty prefs, so every skin starts at its default.
        string prefs = Path.GetTempFileName();
        Game.Start(prefs: prefs);
        SkinMgr m = SkinMgr.Instance;
        // Bodies 3 and 5 and trails 2 and 3 are the locked video skins at the start.
        Assert.Equal(new[] { 3, 5 }, m.GetNotUnlockPlayMode(SkinBaseItem.GetSkinType.Vedio));
        Assert.Equal(new[] { 2, 3 }, m.GetNotUnlockTrailing(SkinBaseItem.GetSkinType.Vedio));
        m.AddSkin(1, SkinBaseItem.SkinType.Gun);
        Assert.False(TaskMgr.Instance.GetCurTaskStatue()); // already owned: task 4 stays
        m.AddSkin(2, SkinBaseItem.SkinType.Gun);
        // Gaining a new gun (2) completes the current task, and AddSkin also selects it.
        Assert.True(TaskMgr.Instance.GetCurTaskStatue());
        Assert.Equal(2, m.GetCurSkinDataID.gunID);
        m.SwitchSkin(1, SkinBaseItem.SkinType.Gun);
        m.SwitchSkin(99, SkinBaseItem.SkinType.Gun); // unknown: ignored
        // The optional second argument appears to be the number of levels, 2 here, taking gun 1
        // from level 1 to 3.
        m.GunLevelUp(1, 2);
        m.GunLevelUp(5); // not owned: ignored
        GunInfoStruct g = m.GetGunInfoStruct(1);
        // Level 3 of 5: 100 * 1.2^2 = 144 gold, damage 10 + 20 * 2 / 5 = 18.
        Assert.Equal((3, 5, 144, 18, false), (g.curLevel, g.maxLevel, g.levelPay, g.curHurt, g.isFullLevel));
        Assert.Equal(18, m.GetCurHurt());
        // Gun 5 is not owned, so its level-up is ignored and it stays at level 1.
        Assert.Equal(1, m.GetGunInfoStruct(5).curLevel);
        m.AddNewUnlock(2);
        m.AddNewUnlock(3);
        m.InspectGun(3);
        m.InspectGun(4); // never unlocked: not recorded
        // Prefs are saved as tab-separated key, type and value; the value is the selected gun,
        // then id and level pairs (gun 1 at 3, gun 2 at 1).
        Assert.Contains("Key_Skin_GunMode_Status\ts\t1:1, 3;2, 1;", File.ReadAllText(prefs));

        Game.Start(prefs: prefs);
        m = SkinMgr.Instance;
        Assert.Equal(1, m.GetGunModeIndex);
        Assert.Equal(new[] { 1, 2 }, m.GetUnLockGun());
        Assert.Equal(3, m.GetGunInfoStruct(1).curLevel);
        // After the restart, gun 3, which was inspected, reads true, while 2 (never inspected) and
        // 4 (never unlocked) read false.
        Assert.Equal((false, true, false), (m.isNotInspect(2), m.isNotInspect(3), m.isNotInspect(4)));
        m.AddNewUnlock(3); // already inspected: stays so
        Assert.True(m.isNotInspect(3));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GunIsFullOnlyAboveItsMaxLevelAndUnlockAllSkinSelectsTheTopSkins()
    {
        Game.Start();
        SkinMgr m = SkinMgr.Instance;
        // Four more levels bring gun 1 to 5, its max, which is not yet full; one more makes level
        // 6, which is.
        m.GunLevelUp(1, 4);
        Assert.False(m.GetGunInfoStruct(1).isFullLevel);
        m.GunLevelUp(1);
        GunInfoStruct g = m.GetGunInfoStruct(1);
        // Damage 10 + 20 × 5 / 5 = 30; the price 100 × 1.2^5 = 248.8 is cut to 248.
        Assert.Equal((6, true, 30, 248), (g.curLevel, g.isFullLevel, g.curHurt, g.levelPay));

        // Unlocking everything selects the top skins (body 7, gun 8, trail 2), leaves no locked
        // guns or video skins, keeps gun 1's level, and completes the current task.
        m.UnlockAllSkin();
        SkinDataId id = m.GetCurSkinDataID;
        Assert.Equal((7, 8, 2), (id.playBodyID, id.gunID, id.trailingID));
        Assert.Empty(m.GetNotUnlockGun());
        Assert.Empty(m.GetNotUnlockPlayMode(SkinBaseItem.GetSkinType.Vedio));
        Assert.Empty(m.GetNotUnlockTrailing(SkinBaseItem.GetSkinType.Vedio));
        Assert.Equal(6, m.GetGunInfoStruct(1).curLevel);
        Assert.True(TaskMgr.Instance.GetCurTaskStatue());
    }
}

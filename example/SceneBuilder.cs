// The example host's scene and assets, as Unity's scene and asset files would hold them for the
// game's scripts, with blank placeholder art (prefabs, sprites, clips, materials) named as the
// tables name them. Every field is set before its object first becomes active, so before its
// Awake; sceneStart waits inactive until Launch's loading turns it on. The UI is in SceneUI.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExampleHost;

public static partial class SceneBuilder
{
    /// <summary>Avatar states the scripts play, with their clip lengths in seconds.</summary>
    static readonly (string, float)[] AvatarClips = { ("Show_01", 2f), ("Run", 0.8f), ("Die", 1.5f),
        ("Victory", 2f), ("Failure", 2f), ("ChangingRole", 1f), ("ChangeRole_In", 0.8f), ("ChangeRole_Out", 0.8f) };
    /// <summary>
    /// Cache of placeholder materials by name, so every request for the same name gets one shared
    /// instance. Build replaces it with an empty dictionary, so materials never carry over from an
    /// earlier scene.
    /// </summary>
    static Dictionary<string, Material> materials;

    /// <summary>Builds the scene (SDKControl, Launch with its assets prefab, sceneStart); returns Launch's object.</summary>
    public static GameObject Build()
    {
        // A scene load by name from game code runs the same unload, reset and rebuild as
        // Host.Build. The name passed in is ignored, so any load rebuilds this one scene.
        EngineHost.OnLoadScene = name => { Unload(); EngineHost.Reset(); Build(); };
        materials = new Dictionary<string, Material>();
        // The static bar list outlives builds, so it is emptied here to hold only the bars of the
        // scene being built.
        FilledImages.Clear();
        // Root creates each of the three objects inactive, so none of their scripts wakes before
        // the fields below are set.
        GameObject sdk = Root("SDKControl"), launchGo = Root("Launch"), sceneStart = Root("sceneStart");
        sdk.AddComponent<SDKControl>();
        Launch launch = launchGo.AddComponent<Launch>();
        launch.sceneStart = sceneStart;
        var assets = Prefab("ScriptableObjectAssetsCtr").AddComponent<ScriptableObjectAssetsCtr>();
        launch.ScriptableObjectAssetsCtrGo = assets.gameObject;
        // Launch gets the avatar clip table as plain clips, with the same names and lengths the
        // avatar animators use.
        launch.aniClips = Controller(AvatarClips).animationClips;
        // FillAssets must come before BuildWorld, because it loads stageConfig through reflection
        // and BuildWorld reads that config.
        FillAssets(assets);
        BuildWorld(sceneStart.transform, assets.stageConfig);
        // SDKControl is turned on before Launch. sceneStart is not turned on here at all.
        sdk.SetActive(true);
        launchGo.SetActive(true);
        return launchGo;
    }

    /// <summary>Destroys every root object with OnDisable/OnDestroy, as unloading a scene does.</summary>
    public static void Unload()
    {
        // Only parentless objects are destroyed, since destroying a root takes its children with
        // it. The list is copied first, so the scene collection is not changed while it is being
        // enumerated.
        foreach (GameObject go in EngineHost.SceneObjects.Where(g => g && g.transform.parent == null).ToList())
            UnityEngine.Object.DestroyImmediate(go);
    }

    /// <summary>
    /// Fills every config slot of the assets controller. It first loads the table configs, then
    /// builds the list configs from the names those tables mention.
    /// </summary>
    static void FillAssets(ScriptableObjectAssetsCtr a)
    {
        // The eight table configs, each read from its table.
        foreach (FieldInfo f in typeof(ScriptableObjectAssetsCtr).GetFields().Where(f => f.FieldType.IsSubclassOf(typeof(AbstractConfig))))
            f.SetValue(a, typeof(ConfigTables).GetMethod("Load").MakeGenericMethod(f.FieldType).Invoke(null, new object[] { null }));
        // Maps each road name to its road type, so each distinct name gets one road prefab. If
        // several stages share a name, the last stage's type wins. Stages whose GetInfo is not a
        // StageInfo are skipped.
        var roads = new Dictionary<string, RoadType>();
        for (int i = 0; i < a.stageConfig.GetStageCount(); i++)
            if (a.stageConfig.GetInfo(i) is StageInfo s) roads[s.roadName] = s.roadType;
        // Every road is a fresh prefab whose layout depends on its type, as built by Road.
        a.roadListConfig = Asset<RoadClipListConfig>(c => c.roadClipList = roads.Select(r => Road(r.Key, r.Value)).ToList());
        a._playerModeListConfig = Asset<PlayerModeListConfig>(c => c.modeList = ConfigTables.BodyNames().Select(Avatar).ToList());
        a._gunListConfig = Asset<GunListConfig>(c =>
        {
            // The gun, hit effect and die effect lists are bare prefabs named from their GunConfig
            // columns.
            c.modeList_Gun = ConfigTables.GunNames().Select(n => Prefab(n)).ToList();
            // Bullets also get a trigger collider and a Bullet component, and the list holds their
            // GameObjects.
            c.bulletList = ConfigTables.BulletNames().Select(n => Trigger<Bullet>(Prefab(n)).gameObject).ToList();
            c.hitEffectList = ConfigTables.HitEffectNames().Select(n => Prefab(n)).ToList();
            c.dieEffectList = ConfigTables.DieEffectNames().Select(n => Prefab(n)).ToList();
        });
        // Trail prefabs carry a TrailRenderer. The trail icon sprites on the next line take the
        // same names from the same column.
        a._trailListConfig = Asset<TrailListConfig>(c => c.modeList = ConfigTables.TrailNames().Select(n => Prefab(n, typeof(TrailRenderer))).ToList());
        a._trailIconListConfig = Asset<TrailIconListConfig>(c => c.modeList = ConfigTables.TrailNames().Select(n => new Sprite { name = n }).ToList());
        // Gun icons are sprites named like the gun prefabs, one per distinct name in the gun
        // column.
        a._gunIconListConfig = Asset<GunIconListConfig>(c => c.modeList = ConfigTables.GunNames().Select(n => new Sprite { name = n }).ToList());
        // One enemy prefab per MonsterType name. Prefab makes a new object on each call, so these
        // are separate objects from SceneGen's monster prefabs of the same names.
        a._enemyListConfig = Asset<EnemyListConfig>(c => c.modeList = Enum.GetNames(typeof(MonsterType)).Select(n => Prefab("Monster_" + n, typeof(BoxCollider))).ToList());
    }

    /// <summary>A road: its end and revive points; a finish line, or on boss roads the warning and
    /// the boss point; on normal roads a raised cube, a climb end, a scrolling ball and a spinner.</summary>
    static GameObject Road(string name, RoadType type)
    {
        GameObject r = Prefab(name);
        Transform t = r.transform;
        RoadClip clip = r.AddComponent<RoadClip>();
        // Road length sets where everything else sits. For example, a normal road is 150 long, so
        // its end is at z 150 and its revive points at z 50 and 100. A boss road is 300 long and
        // any other type is 100.
        float length = type == RoadType.Boss ? 300 : type == RoadType.normal ? 150 : 100;
        clip.endPosTf = Tf("End", t, Z(length));
        clip.revivePos = new[] { Tf("Revive_1", t, Z(length / 3)), Tf("Revive_2", t, Z(length * 2 / 3)) };
        if (type == RoadType.Boss)
        {
            // The warning trigger sits at z 30 and the boss point at z 80. Boss roads return here,
            // so they have no finish line.
            Trigger<WarningTrigger>(Go("WarningTrigger", t, Z(30)));
            Add<BossBehaviour>("BossPoint", t, Z(80));
            return r;
        }
        Trigger<CrossFinishLineTrigger>(Go("FinishLine", t, Z(length)));
        // Roads that are neither boss nor normal stop after the finish line, with just the end,
        // revive points and finish.
        if (type != RoadType.normal) return r;
        // The raised cube's holder sits 3 to the side and 2 below the road at z 100. The cube
        // itself is at the holder's origin.
        GameObject raised = Go("RaisedCube", t, new Vector3(3, -2, 100));
        raised.AddComponent<CubeRaised>().Cube = Go("Cube", raised.transform, default, typeof(MeshRenderer), typeof(BoxCollider));
        Trigger<EndClimbingTrigger>(Go("EndClimbing", t, Z(50)));
        Add<MaterialMovement>("ArrowBall", t, Z(70)).arrowBallMaterial = Mat("ArrowBall");
        Add<Rotation>("Spinner", t, new Vector3(-3, 1, 90));
        return r;
    }

    /// <summary>
    /// Builds a body prefab with an AvatarControl. Its animator plays the shared avatar clip table,
    /// and its body renderer sits one unit up between two palm nodes.
    /// </summary>
    static GameObject Avatar(string name)
    {
        GameObject g = Prefab(name);
        AvatarControl a = g.AddComponent<AvatarControl>();
        a.anim = Animate(g, AvatarClips);
        a.bodyRenderer = Go("Body", g.transform, Vector3.up).AddComponent<MeshRenderer>();
        a.palmLNode = Tf("Palm_L", g.transform, new Vector3(-0.5f, 1, 0.3f));
        a.palmRNode = Tf("Palm_R", g.transform, new Vector3(0.5f, 1, 0.3f));
        // Game and UI materials are named after the body, so bodies with the same name share them
        // through the material cache.
        a.gameMaterial = Mat(name + "_Game");
        a.uiMaterial = Mat(name + "_UI");
        return g;
    }

    /// <summary>sceneStart's children in activation order: managers first (the windows' OnEnable uses them), the UI last.</summary>
    static void BuildWorld(Transform root, StageConfig stages)
    {
        Add<UpdataMgr>("UpdataMgr", root);
        UIMgr uiMgr = Add<UIMgr>("UIMgr", root);
        SoundSys sound = Add<SoundSys>("SoundSys", root);
        // One 60-second background clip per BgMusicType name, in the order Enum.GetNames returns
        // them.
        sound.bgClips = Enum.GetNames(typeof(BgMusicType)).Select(n => Clip("BGM_" + n, 60)).ToArray();
        // The clip array is indexed by SoundType value, with null where no value is defined. For
        // example, values 0, 1 and 3 would give four slots with slot 2 null.
        sound.soundClips = Enumerable.Range(0, Max<SoundType>() + 1)
            .Select(i => Enum.IsDefined(typeof(SoundType), i) ? Clip(((SoundType)i).ToString(), 1) : null).ToArray();
        Add<SceneControl>("SceneControl", root);
        Add<TestEnvironment>("TestEnvironment", root);
        MaskDynamicMgr mask = Add<MaskDynamicMgr>("MaskDynamicMgr", root);
        CameraControl cameraControl = Add<CameraControl>("CameraControl", root);
        EnvironmentMgr env = Add<EnvironmentMgr>("EnvironmentMgr", root);
        ScenerySys scenery = Scenery(root);
        Gen(root, stages);
        // The road cell tool sits at z -50 and gets a 2-row by 3-column grid of a MeshRenderer
        // cell prefab.
        var cells = Add<GenerateRoadCellTool>("RoadCellTool", root, Z(-50));
        cells.cellPrefab = Prefab("RoadCell", typeof(MeshRenderer));
        cells.row = 2;
        cells.column = 3;

        // The same upgrade effect prefab goes to the player here and to UIShowModeSys below.
        GameObject upEffect = Prefab("UpGradeEffect");
        // The player's BoxCollider is the collider Host's touch command sends to OnTriggerEnter
        // when no other object is named.
        GameObject player = Go("Player", root, default, typeof(BoxCollider));
        player.AddComponent<PlayerController>().upGradeEffectPrefab = upEffect;
        SkinSys skin = Go("SkinSys", player.transform).AddComponent<SkinSys>();
        skin.weapon = Go("Weapon", player.transform).AddComponent<Weapon>();
        skin.weapon.gunFront = Tf("GunFront", skin.weapon.transform, new Vector3(0, 1, 1));
        skin.weapon.fireEffect = Prefab("FireEffect");

        // The camera home is 6 up and 10 back, tilted 20 degrees down. The main camera starts at
        // the home's pose, and orgPos keeps the home transform.
        Transform home = Tf("CameraHome", root, new Vector3(0, 6, -10));
        home.localEulerAngles = new Vector3(20, 0, 0);
        GameObject mainGo = Go("MainCamera", root, home.position);
        mainGo.tag = "MainCamera";
        mainGo.transform.rotation = home.rotation;
        Camera mainCam = mainGo.AddComponent<Camera>();
        CameraFollow follow = mainGo.AddComponent<CameraFollow>();
        // Each parameter set is distance, height, smoothness and X rotation, for normal running,
        // jumping, jumping down and reviving.
        follow.normalParameter = CamParam(8, 5, 0.1f, 20);
        follow.jumpParameter = CamParam(10, 8, 0.2f, 30);
        follow.jumpDowmParameter = CamParam(6, 10, 0.2f, 45);
        follow.reviveParameter = CamParam(10, 6, 0.1f, 25);
        follow.camTarget = player.transform;
        // CameraEnd is a child of the player, so it moves with the player.
        follow.endTransform = Tf("CameraEnd", player.transform, new Vector3(4, 4, 10));
        follow.orgPos = home;
        follow.cameraPos = Tf("CameraGunPanel", root, new Vector3(2, 3, -6));
        mainGo.AddComponent<CameraBehavior>().camera = mainCam;

        MapBehaviour map = Map(root, stages.GetStageCount());
        // The map camera is placed from route point intervalLength, which is Route_3 at local z 0
        // under the map at y -200. With the offset of 30 up and 20 back, it starts at world (0,
        // -170, -20). It then stays inactive.
        GameObject mapCamGo = Go("MapCamera", root, map.routePoints[map.intervalLength].position + new Vector3(0, 30, -20));
        mapCamGo.SetActive(false);
        MapCameraFollow mapFollow = mapCamGo.AddComponent<MapCameraFollow>();
        mapFollow.smoothness = 0.2f;
        mapFollow.rotateX = 45;
        mapFollow.speed = 0.1f;
        cameraControl.mainCamera = mainCam;
        cameraControl.mapCamera = mapCamGo.AddComponent<Camera>();

        env.mainCamera = mainCam;
        // The close-up camera is at z -54, four units behind the show-mode system and road cells
        // at z -50.
        env.closeUpCamera = Add<Camera>("CloseUpCamera", root, new Vector3(0, 2, -54));
        env.scenerySys = scenery;
        // Themes runs after the cameras and scenery are set, and fills the remaining material and
        // theme fields.
        Themes(env);

        UIShowModeSys show = Add<UIShowModeSys>("UIShowModeSys", root, Z(-50));
        show.mainModeTras = Tf("SkinModeRoot", show.transform);
        show.lootParentTrans = Tf("LootRoot", show.transform);
        show.lootPlayerMode = Prefab("LootPlayerMode");
        // The gun panel model carries a GunMoveAni and sits 2 right and 1 up of the show-mode
        // root.
        show.gunTransParent = Go("GunPanelModel", show.transform, new Vector3(2, 1, 0), typeof(GunMoveAni)).transform;
        show.upLevelEffect = upEffect;
        show.resultTransParent = Tf("ResultModeRoot", show.transform, new Vector3(-2, 0, 0));

        // The UI is built last, after every manager it is handed.
        UI(root, uiMgr, mask);
    }

    /// <summary>
    /// The scenery prefab is one segment with two walls at x -20 and x 20. Each wall has three
    /// groups, and each group holds a mesh. The live scenery list starts empty.
    /// </summary>
    static ScenerySys Scenery(Transform root)
    {
        ScenerySys s = Add<ScenerySys>("ScenerySys", root);
        s.parentTrans = Tf("SceneryParent", s.transform);
        s.scenery_d_trans = Tf("SceneryBottom", s.transform, new Vector3(0, -20, 0));
        s.listScenery = new List<Scenery>();
        s.sceneryGo = Prefab("ScenerySegment");
        s.sceneryGo.AddComponent<SceneryRoot>().listScenery = new[] { -20f, 20f }.Select(x =>
        {
            Scenery wall = Go(x < 0 ? "Wall_L" : "Wall_R", s.sceneryGo.transform, new Vector3(x, 0, 0)).AddComponent<Scenery>();
            wall.groupRoots = Enumerable.Range(1, 3).Select(i =>
            {
                Transform g = Tf("Group_" + i, wall.transform);
                Go("Mesh", g, default, typeof(MeshRenderer));
                return g;
            }).ToArray();
            return wall;
        }).ToList();
        return s;
    }

    static void Gen(Transform root, StageConfig stages)
    {
        SceneGen gen = Add<SceneGen>("SceneGen", root);
        Transform t = gen.transform;
        gen.StartPosTransform = Tf("StartPos", t);
        // listLaneTransform is a private serialized field, so it is set through Set. Lanes Lane_0
        // to Lane_2 sit at x -LaneWidth, 0 and +LaneWidth.
        Set(gen, "listLaneTransform", new[] { -1, 0, 1 }.Select(i => Go("Lane_" + (i + 1), t, new Vector3(i * SceneGen.LaneWidth, 0, 0)).transform).ToList());
        // One collider prefab per value of each enum, named with the enum value after the prefix,
        // such as Monster_ or Obstacle_.
        gen.spawnerStruct = Values<MonsterType>().Select(m => new SceneGen.MonsterStruct { type = m, prefab = Prefab("Monster_" + m, typeof(BoxCollider)) }).ToArray();
        gen.obstacleStructs = Values<ObstacleType>().Select(o => new SceneGen.ObstacleStruct { type = o, prefab = Prefab("Obstacle_" + o, typeof(BoxCollider)) }).ToArray();
        gen.propStructs = Values<PropType>().Select(p => new SceneGen.PropStruct { type = p, prefab = Prefab("Prop_" + p, typeof(BoxCollider)) }).ToArray();
        gen.dynamicRoot = Tf("DynamicRoot", t);
        // Revive positions start as an empty array, not null.
        gen.roadRevivePos = new Transform[0];
        // One boss (and boss map model) per ten levels, up to the last boss stage.
        int bosses = Enumerable.Range(0, stages.GetStageCount()).Where(i => stages.GetInfo(i)?.roadType == RoadType.Boss).Select(i => i / 10).Append(1).Max();
        // The boss count is the highest boss stage index divided by ten, and at least 1. For
        // example, boss stages at indices 9 and 29 give 0 and 2, so there are two bosses, Boss_1
        // and Boss_2, and two boss maps.
        gen.bossPrefabs = Enumerable.Range(1, bosses).Select(i =>
        {
            Boss boss = Trigger<Boss>(Prefab("Boss_" + i));
            boss.anim = Animate(boss.gameObject, ("Run", 1f), ("Die", 2f), ("RunAway", 1.5f));
            return boss.gameObject;
        }).ToArray();
        gen.bossMapPrefabs = Enumerable.Range(1, bosses).Select(i => Prefab("BossMap_" + i)).ToArray();
        gen.fireBallPrefab = Prefab("FireBall");
        gen.shockWavePrefab = Prefab("ShockWave");
    }

    /// <summary>The level map below the road: route points along z and a marker per stage from level 0.</summary>
    static MapBehaviour Map(Transform root, int stageCount)
    {
        GameObject mapGo = Go("Map", root, new Vector3(0, -200, 0));
        MapBehaviour map = mapGo.AddComponent<MapBehaviour>();
        map.firstLevel = 0;
        map.intervalLength = 3;
        // There are 2 × stageCount + 5 route points, 5 apart from z -15. For 10 stages that gives
        // 25 points from z -15 to 105, which reaches 15 beyond the last level marker at z 90.
        map.routePoints = Enumerable.Range(0, 2 * stageCount + 5).Select(i => Tf("Route_" + i, mapGo.transform, Z(5 * i - 15))).ToList();
        // Every level marker shares these three materials and the ten digit meshes Digit_0 to
        // Digit_9.
        Material[] mats = { Mat("Level_Locked"), Mat("Level_Unlocked"), Mat("Level_Current") };
        Mesh[] digits = Enumerable.Range(0, 10).Select(i => new Mesh { name = "Digit_" + i }).ToArray();
        map.levelEvents = Enumerable.Range(0, stageCount).Select(level =>
        {
            // Level markers are 10 apart along z, and each has a BoxCollider.
            Transform g = Go("Level_" + level, mapGo.transform, Z(10 * level), typeof(BoxCollider)).transform;
            LevelEventClick m = g.gameObject.AddComponent<LevelEventClick>();
            m.level = level;
            m.textMesh = Add<TextMesh>("Text", g);
            m.textMesh.text = level.ToString();
            m.mode = Go("Mode", g, default, typeof(MeshRenderer));
            m.matList = mats;
            // Digits_1 holds one digit object, Digits_2 holds two and Digits_3 holds three. Each
            // digit object has a MeshFilter.
            m.digitList = Enumerable.Range(1, 3).Select(d =>
            {
                GameObject dg = Go("Digits_" + d, g);
                for (int k = 0; k < d; k++) Go("Digit_" + k, dg.transform, default, typeof(MeshFilter));
                return dg;
            }).ToArray();
            m.meshList = digits;
            Wire(m); // lockGo, bonusGo, bonusGo_Broken, bossGo, selectEffect
            return m;
        }).ToList();
        return map;
    }

    /// <summary>Each Material field gets a material of its name; three normal and two boss themes,
    /// each a colour for every material, the fog and the camera background.</summary>
    static void Themes(EnvironmentMgr env)
    {
        // Every public Material field of EnvironmentMgr gets a cached material named after the
        // field.
        foreach (FieldInfo f in typeof(EnvironmentMgr).GetFields().Where(f => f.FieldType == typeof(Material)))
            f.SetValue(env, Mat(f.Name));
        // Three normal themes and two boss themes, each built from one base colour.
        env.listEnvSet = new[] { new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.4f, 1f), new Color(0.4f, 0.9f, 0.5f) }.Select(Theme<EnvSet>).ToList();
        env.listEnvSetBoss = new[] { new Color(0.5f, 0.1f, 0.1f), new Color(0.3f, 0.1f, 0.4f) }.Select(Theme<EnvSetBoss>).ToList();
    }

    static T Theme<T>(Color c) where T : new()
    {
        // The set is held as an object, so if T is a struct each SetValue changes the one boxed
        // copy that is returned.
        object set = new T();
        // Color fields get the base colour, and MaterialInfo fields get it as albedo with 0.3 of
        // it as emission. Every other field type gets a VerticalMaterialInfo. For example, colour
        // (0.3, 0.6, 1) gives emission (0.09, 0.18, 0.3) in its colour channels.
        foreach (FieldInfo f in typeof(T).GetFields())
            f.SetValue(set, f.FieldType == typeof(Color) ? c : f.FieldType == typeof(MaterialInfo)
                ? new MaterialInfo { albedo = c, emissionColor = c * 0.3f }
                : new VerticalMaterialInfo { emissionColor = c * 0.3f, heightFogEnd = 50, heightFogColor = c });
        return (T)set;
    }

    // ---- helpers ----
    /// <summary>Gives each still-empty public scene reference of c (a GameObject or a component, or an
    /// array of three) a new child named after the field, holding that component.</summary>
    static void Wire(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Fields that already have a value are skipped, and value-type fields count as having
            // one. Fields whose type, or element type, is neither GameObject nor a Component are
            // also skipped.
            if (f.GetValue(c) != null || (e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e))) continue;
            // Under a RectTransform the new child is a UI panel, so it stays in rect layout.
            // Otherwise it is a plain object.
            Func<string, GameObject> child = n => c.transform is RectTransform ? Panel(n, c.transform) : Go(n, c.transform);
            Func<string, object> make = n => e == typeof(GameObject) ? child(n) : child(n).AddComponent(e);
            if (!f.FieldType.IsArray) { f.SetValue(c, make(f.Name)); continue; }
            Array a = Array.CreateInstance(e, 3);
            // Array fields always get exactly three children, named after the field with _1, _2
            // and _3.
            for (int i = 0; i < 3; i++) a.SetValue(make(f.Name + "_" + (i + 1)), i);
            f.SetValue(c, a);
        }
    }

    static Vector3 Z(float z) => new Vector3(0, 0, z);
    static IEnumerable<T> Values<T>() => Enum.GetValues(typeof(T)).Cast<T>();
    /// <summary>
    /// Enum values are unboxed to int, so this works only for enums backed by int. The result sizes
    /// arrays indexed by value.
    /// </summary>
    static int Max<T>() => Enum.GetValues(typeof(T)).Cast<int>().Max();

    /// <summary>
    /// Creates a root object inactive, so it wakes only when it is turned on after its fields are
    /// set.
    /// </summary>
    static GameObject Root(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    static Transform Tf(string name, Transform parent, Vector3 pos = default) => Go(name, parent, pos).transform;

    static T Add<T>(string name, Transform parent, Vector3 pos = default) where T : Component => Go(name, parent, pos).AddComponent<T>();

    /// <summary>A child object: parented first, so no Awake runs before its fields are set.</summary>
    static GameObject Go(string name, Transform parent, Vector3 pos = default, params Type[] components)
    {
        // A RectTransform goes into the constructor so the object starts with it as its transform.
        // The other components are added only after the object is parented.
        GameObject g = new GameObject(name, components.Where(c => c == typeof(RectTransform)).ToArray());
        // Passing false keeps the local values, so localPosition below is relative to the parent.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = pos;
        foreach (Type c in components.Where(c => c != typeof(RectTransform))) g.AddComponent(c);
        return g;
    }

    /// <summary>An asset (no messages until instantiated).</summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject g = EngineHost.MakePrefab(new GameObject(name));
        foreach (Type c in components) g.AddComponent(c);
        return g;
    }

    /// <summary>
    /// The asset is named after its type, then filled by the caller.
    /// </summary>
    static T Asset<T>(Action<T> fill) where T : ScriptableObject
    {
        T c = ScriptableObject.CreateInstance<T>();
        c.name = typeof(T).Name;
        fill(c);
        return c;
    }

    /// <summary>Adds a trigger collider and the behaviour that answers it.</summary>
    static T Trigger<T>(GameObject g) where T : Component
    {
        // The collider is a trigger, so the added behaviour gets trigger messages and not
        // collisions.
        g.AddComponent<BoxCollider>().isTrigger = true;
        return g.AddComponent<T>();
    }

    static Material Mat(string name)
    {
        if (!materials.TryGetValue(name, out Material m)) materials[name] = m = new Material(name);
        return m;
    }

    /// <summary>
    /// A placeholder clip with only a name and a length.
    /// </summary>
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>
    /// Each (name, length) pair becomes one animation clip in the controller.
    /// </summary>
    static RuntimeAnimatorController Controller(params (string, float)[] clips) => new RuntimeAnimatorController
    {
        animationClips = clips.Select(c => new AnimationClip { name = c.Item1, length = c.Item2 }).ToArray(),
    };

    static Animator Animate(GameObject g, params (string, float)[] clips)
    {
        Animator a = g.AddComponent<Animator>();
        a.runtimeAnimatorController = Controller(clips);
        return a;
    }

    /// <summary>
    /// Packs one camera follow setting from four values.
    /// </summary>
    static CameraParameter CamParam(float distance, float height, float smoothness, float rotateX) =>
        new CameraParameter { distance = distance, height = height, smoothness = smoothness, rotateX = rotateX };

    /// <summary>A [SerializeField] private field, as the scene file would set it.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}

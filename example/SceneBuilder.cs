// The example host's scene and assets, as Unity's scene file and asset folder would hold them for
// the game's scripts, with blank placeholder art (prefabs, sprites, clips and materials named as
// the tables name them). Every field is filled before its object first becomes active, so before
// its Awake; sceneStart stays inactive until Launch's loading turns it on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ExampleHost
{
    public static class SceneBuilder
    {
        /// <summary>Avatar states the scripts play, with their clip lengths in seconds.</summary>
        static readonly (string, float)[] AvatarClips = { ("Show_01", 2f), ("Run", 0.8f), ("Die", 1.5f),
            ("Victory", 2f), ("Failure", 2f), ("ChangingRole", 1f), ("ChangeRole_In", 0.8f), ("ChangeRole_Out", 0.8f) };
        static Dictionary<string, Material> materials;
        /// <summary>The bars drawn by fillAmount (Show prints them).</summary>
        public static readonly List<Image> FilledImages = new List<Image>();

        /// <summary>Builds the whole scene (SDKControl, Launch with its assets, sceneStart) and returns Launch's object.</summary>
        public static GameObject Build()
        {
            EngineHost.OnLoadScene = name => { Unload(); EngineHost.Reset(); Build(); };
            materials = new Dictionary<string, Material>();
            FilledImages.Clear();
            GameObject sdk = Root("SDKControl");
            sdk.AddComponent<SDKControl>();
            GameObject launchGo = Root("Launch");
            Launch launch = launchGo.AddComponent<Launch>();
            GameObject sceneStart = Root("sceneStart");
            launch.sceneStart = sceneStart;
            var assets = Prefab("ScriptableObjectAssetsCtr").AddComponent<ScriptableObjectAssetsCtr>();
            launch.ScriptableObjectAssetsCtrGo = assets.gameObject;
            launch.aniClips = Controller(AvatarClips).animationClips;
            FillAssets(assets);
            BuildScene(sceneStart.transform, assets);
            sdk.SetActive(true);
            launchGo.SetActive(true);
            return launchGo;
        }

        /// <summary>Destroys every root object with its messages (OnDisable, OnDestroy), as unloading a scene does.</summary>
        public static void Unload()
        {
            foreach (GameObject go in EngineHost.SceneObjects.Where(g => g && g.transform.parent == null).ToList())
                UnityEngine.Object.DestroyImmediate(go);
        }

        // ---- assets ----
        static void FillAssets(ScriptableObjectAssetsCtr a)
        {
            a.stageConfig = ConfigTables.Load<StageConfig>();
            a.coinInComeGrowthConfig = ConfigTables.Load<CoinIncomeGrowthConfig>();
            a.damageGrowthConfig = ConfigTables.Load<DamageGrowthConfig>();
            a.shootSpeedGrowthConfig = ConfigTables.Load<ShootSpeedGrowthConfig>();
            a.playerModeConfig = ConfigTables.Load<PlayerModeConfig>();
            a.gunConfig = ConfigTables.Load<GunConfig>();
            a.trailConfig = ConfigTables.Load<TrailConfig>();
            a.taskConfig = ConfigTables.Load<TaskConfig>();
            var roadTypes = new Dictionary<string, RoadType>();
            for (int i = 0; i < a.stageConfig.GetStageCount(); i++)
            {
                StageInfo s = a.stageConfig.GetInfo(i);
                if (s != null) roadTypes[s.roadName] = s.roadType;
            }
            a.roadListConfig = Asset<RoadClipListConfig>(c => c.roadClipList = roadTypes.Select(r => Road(r.Key, r.Value)).ToList());
            a._playerModeListConfig = Asset<PlayerModeListConfig>(c => c.modeList = ConfigTables.BodyNames().Select(Avatar).ToList());
            a._gunListConfig = Asset<GunListConfig>(c =>
            {
                c.modeList_Gun = ConfigTables.GunNames().Select(n => Prefab(n)).ToList();
                c.bulletList = ConfigTables.BulletNames().Select(Bullet).ToList();
                c.hitEffectList = ConfigTables.HitEffectNames().Select(n => Prefab(n)).ToList();
                c.dieEffectList = ConfigTables.DieEffectNames().Select(n => Prefab(n)).ToList();
            });
            a._trailListConfig = Asset<TrailListConfig>(c => c.modeList = ConfigTables.TrailNames().Select(n => Prefab(n, typeof(TrailRenderer))).ToList());
            a._trailIconListConfig = Asset<TrailIconListConfig>(c => c.modeList = ConfigTables.TrailNames().Select(n => new Sprite { name = n }).ToList());
            a._gunIconListConfig = Asset<GunIconListConfig>(c => c.modeList = ConfigTables.GunNames().Select(n => new Sprite { name = n }).ToList());
            a._enemyListConfig = Asset<EnemyListConfig>(c => c.modeList = Enum.GetNames(typeof(MonsterType)).Select(n => Prefab("Monster_" + n, typeof(BoxCollider))).ToList());
        }

        static T Asset<T>(Action<T> fill) where T : ScriptableObject
        {
            T c = ScriptableObject.CreateInstance<T>();
            c.name = typeof(T).Name;
            fill(c);
            return c;
        }

        /// <summary>A road: RoadClip with its end and revive points; a finish line, or on boss roads the warning and the boss point; a few obstacles on normal roads.</summary>
        static GameObject Road(string name, RoadType type)
        {
            GameObject r = Prefab(name);
            Transform t = r.transform;
            RoadClip clip = r.AddComponent<RoadClip>();
            float length = type == RoadType.Boss ? 300 : type == RoadType.normal ? 150 : 100;
            clip.endPosTf = Go("End", t, Z(length)).transform;
            clip.revivePos = new[] { Go("Revive_1", t, Z(length / 3)).transform, Go("Revive_2", t, Z(length * 2 / 3)).transform };
            if (type == RoadType.Boss)
            {
                Trigger<WarningTrigger>("WarningTrigger", t, Z(30));
                Go("BossPoint", t, Z(80)).AddComponent<BossBehaviour>();
            }
            else Trigger<CrossFinishLineTrigger>("FinishLine", t, Z(length));
            if (type != RoadType.normal) return r;
            GameObject raised = Go("RaisedCube", t, new Vector3(3, -2, 100));
            raised.AddComponent<CubeRaised>().Cube = Go("Cube", raised.transform, Vector3.zero, typeof(MeshRenderer), typeof(BoxCollider));
            Trigger<EndClimbingTrigger>("EndClimbing", t, Z(50));
            Go("ArrowBall", t, Z(70)).AddComponent<MaterialMovement>().arrowBallMaterial = Mat("ArrowBall");
            Go("Spinner", t, new Vector3(-3, 1, 90)).AddComponent<Rotation>();
            return r;
        }

        static GameObject Avatar(string name)
        {
            GameObject g = Prefab(name);
            AvatarControl a = g.AddComponent<AvatarControl>();
            a.anim = g.AddComponent<Animator>();
            a.anim.runtimeAnimatorController = Controller(AvatarClips);
            a.bodyRenderer = Go("Body", g.transform, Vector3.up).AddComponent<MeshRenderer>();
            a.palmLNode = Go("Palm_L", g.transform, new Vector3(-0.5f, 1, 0.3f)).transform;
            a.palmRNode = Go("Palm_R", g.transform, new Vector3(0.5f, 1, 0.3f)).transform;
            a.gameMaterial = Mat(name + "_Game");
            a.uiMaterial = Mat(name + "_UI");
            return g;
        }

        static GameObject Bullet(string name)
        {
            GameObject g = Prefab(name, typeof(Bullet));
            g.AddComponent<BoxCollider>().isTrigger = true;
            return g;
        }

        // ---- scene ----
        static void BuildScene(Transform root, ScriptableObjectAssetsCtr assets)
        {
            Go("UpdataMgr", root).AddComponent<UpdataMgr>();
            UIMgr uiMgr = Go("UIMgr", root).AddComponent<UIMgr>();
            SoundSys sound = Go("SoundSys", root).AddComponent<SoundSys>();
            sound.bgClips = Enum.GetNames(typeof(BgMusicType)).Select(n => Clip("BGM_" + n, 60)).ToArray();
            int soundCount = Enum.GetValues(typeof(SoundType)).Cast<int>().Max() + 1;
            sound.soundClips = Enumerable.Range(0, soundCount)
                .Select(i => Enum.IsDefined(typeof(SoundType), i) ? Clip(((SoundType)i).ToString(), 1) : null).ToArray();
            Go("SceneControl", root).AddComponent<SceneControl>();
            Go("TestEnvironment", root).AddComponent<TestEnvironment>();
            MaskDynamicMgr mask = Go("MaskDynamicMgr", root).AddComponent<MaskDynamicMgr>();
            CameraControl cameraControl = Go("CameraControl", root).AddComponent<CameraControl>();
            EnvironmentMgr env = Go("EnvironmentMgr", root).AddComponent<EnvironmentMgr>();
            ScenerySys scenery = Scenery(root);
            SceneGen gen = Gen(root, assets.stageConfig);
            var cellTool = Go("RoadCellTool", root, Z(-50)).AddComponent<GenerateRoadCellTool>();
            cellTool.cellPrefab = Prefab("RoadCell", typeof(MeshRenderer));
            cellTool.row = 2;
            cellTool.column = 3;

            GameObject upEffect = Prefab("UpGradeEffect");
            GameObject player = Go("Player", root, Vector3.zero, typeof(BoxCollider));
            PlayerController pc = player.AddComponent<PlayerController>();
            pc.upGradeEffectPrefab = upEffect;
            SkinSys skin = Go("SkinSys", player.transform).AddComponent<SkinSys>();
            Weapon weapon = Go("Weapon", player.transform).AddComponent<Weapon>();
            weapon.gunFront = Go("GunFront", weapon.transform, new Vector3(0, 1, 1)).transform;
            weapon.fireEffect = Prefab("FireEffect");
            skin.weapon = weapon;

            Transform home = Go("CameraHome", root, new Vector3(0, 6, -10)).transform;
            home.localEulerAngles = new Vector3(20, 0, 0);
            GameObject mainGo = Go("MainCamera", root, home.position);
            mainGo.tag = "MainCamera";
            mainGo.transform.rotation = home.rotation;
            Camera mainCam = mainGo.AddComponent<Camera>();
            CameraFollow follow = mainGo.AddComponent<CameraFollow>();
            follow.normalParameter = CamParam(8, 5, 0.1f, 20);
            follow.jumpParameter = CamParam(10, 8, 0.2f, 30);
            follow.jumpDowmParameter = CamParam(6, 10, 0.2f, 45);
            follow.reviveParameter = CamParam(10, 6, 0.1f, 25);
            follow.camTarget = player.transform;
            follow.endTransform = Go("CameraEnd", player.transform, new Vector3(4, 4, 10)).transform;
            follow.orgPos = home;
            follow.cameraPos = Go("CameraGunPanel", root, new Vector3(2, 3, -6)).transform;
            mainGo.AddComponent<CameraBehavior>().camera = mainCam;
            Camera closeUp = Go("CloseUpCamera", root, new Vector3(0, 2, -54)).AddComponent<Camera>();

            MapBehaviour map = Map(root, assets.stageConfig);
            Vector3 camStart = map.routePoints[map.intervalLength].position + new Vector3(0, 30, -20);
            GameObject mapCamGo = Go("MapCamera", root, camStart);
            mapCamGo.SetActive(false);
            Camera mapCam = mapCamGo.AddComponent<Camera>();
            MapCameraFollow mapFollow = mapCamGo.AddComponent<MapCameraFollow>();
            mapFollow.smoothness = 0.2f;
            mapFollow.rotateX = 45;
            mapFollow.speed = 0.1f;
            cameraControl.mainCamera = mainCam;
            cameraControl.mapCamera = mapCam;

            env.mainCamera = mainCam;
            env.closeUpCamera = closeUp;
            env.scenerySys = scenery;
            FillEnvironment(env);

            UIShowModeSys show = Go("UIShowModeSys", root, Z(-50)).AddComponent<UIShowModeSys>();
            show.mainModeTras = Go("SkinModeRoot", show.transform).transform;
            show.lootParentTrans = Go("LootRoot", show.transform).transform;
            show.lootPlayerMode = Prefab("LootPlayerMode");
            show.gunTransParent = Go("GunPanelModel", show.transform, new Vector3(2, 1, 0)).transform;
            show.gunTransParent.gameObject.AddComponent<GunMoveAni>();
            show.upLevelEffect = upEffect;
            show.resultTransParent = Go("ResultModeRoot", show.transform, new Vector3(-2, 0, 0)).transform;

            UI(root, uiMgr, mask, mainCam);
        }

        static ScenerySys Scenery(Transform root)
        {
            ScenerySys s = Go("ScenerySys", root).AddComponent<ScenerySys>();
            s.parentTrans = Go("SceneryParent", s.transform).transform;
            s.scenery_d_trans = Go("SceneryBottom", s.transform, new Vector3(0, -20, 0)).transform;
            s.listScenery = new List<Scenery>();
            GameObject segment = Prefab("ScenerySegment");
            SceneryRoot sr = segment.AddComponent<SceneryRoot>();
            sr.listScenery = new List<Scenery>();
            foreach (float x in new[] { -20f, 20f })
            {
                Scenery wall = Go(x < 0 ? "Wall_L" : "Wall_R", segment.transform, new Vector3(x, 0, 0)).AddComponent<Scenery>();
                wall.groupRoots = Enumerable.Range(1, 3).Select(i =>
                {
                    Transform g = Go("Group_" + i, wall.transform).transform;
                    Go("Mesh", g, Vector3.zero, typeof(MeshRenderer));
                    return g;
                }).ToArray();
                sr.listScenery.Add(wall);
            }
            s.sceneryGo = segment;
            return s;
        }

        static SceneGen Gen(Transform root, StageConfig stages)
        {
            SceneGen gen = Go("SceneGen", root).AddComponent<SceneGen>();
            Transform t = gen.transform;
            gen.StartPosTransform = Go("StartPos", t).transform;
            Set(gen, "listLaneTransform", new[] { -1, 0, 1 }.Select(i => Go("Lane_" + (i + 1), t, new Vector3(i * SceneGen.LaneWidth, 0, 0)).transform).ToList());
            gen.spawnerStruct = Enum.GetValues(typeof(MonsterType)).Cast<MonsterType>()
                .Select(m => new SceneGen.MonsterStruct { type = m, prefab = Prefab("Monster_" + m, typeof(BoxCollider)) }).ToArray();
            gen.obstacleStructs = Enum.GetValues(typeof(ObstacleType)).Cast<ObstacleType>()
                .Select(o => new SceneGen.ObstacleStruct { type = o, prefab = Prefab("Obstacle_" + o, typeof(BoxCollider)) }).ToArray();
            gen.propStructs = Enum.GetValues(typeof(PropType)).Cast<PropType>()
                .Select(p => new SceneGen.PropStruct { type = p, prefab = Prefab("Prop_" + p, typeof(BoxCollider)) }).ToArray();
            gen.dynamicRoot = Go("DynamicRoot", t).transform;
            gen.roadRevivePos = new Transform[0];
            int bosses = 1;
            for (int i = 0; i < stages.GetStageCount(); i++)
                if (stages.GetInfo(i)?.roadType == RoadType.Boss) bosses = Math.Max(bosses, i / 10);
            gen.bossPrefabs = Enumerable.Range(1, bosses).Select(i =>
            {
                GameObject b = Prefab("Boss_" + i);
                b.AddComponent<BoxCollider>().isTrigger = true;
                Boss boss = b.AddComponent<Boss>();
                boss.anim = b.AddComponent<Animator>();
                boss.anim.runtimeAnimatorController = Controller(("Run", 1f), ("Die", 2f), ("RunAway", 1.5f));
                return b;
            }).ToArray();
            gen.bossMapPrefabs = Enumerable.Range(1, bosses).Select(i => Prefab("BossMap_" + i)).ToArray();
            gen.fireBallPrefab = Prefab("FireBall");
            gen.shockWavePrefab = Prefab("ShockWave");
            return gen;
        }

        /// <summary>The level map far below the road: route points along z and one marker per stage (from level 0).</summary>
        static MapBehaviour Map(Transform root, StageConfig stages)
        {
            GameObject mapGo = Go("Map", root, new Vector3(0, -200, 0));
            MapBehaviour map = mapGo.AddComponent<MapBehaviour>();
            map.firstLevel = 0;
            map.intervalLength = 3;
            int n = stages.GetStageCount();
            map.routePoints = Enumerable.Range(0, 2 * n + 5).Select(i => Go("Route_" + i, mapGo.transform, Z(5 * i - 15)).transform).ToList();
            Material[] mats = { Mat("Level_Locked"), Mat("Level_Unlocked"), Mat("Level_Current") };
            Mesh[] digits = Enumerable.Range(0, 10).Select(i => new Mesh { name = "Digit_" + i }).ToArray();
            map.levelEvents = Enumerable.Range(0, n).Select(level =>
            {
                GameObject g = Go("Level_" + level, mapGo.transform, Z(10 * level), typeof(BoxCollider));
                LevelEventClick m = g.AddComponent<LevelEventClick>();
                m.level = level;
                m.textMesh = Go("Text", g.transform).AddComponent<TextMesh>();
                m.textMesh.text = level.ToString();
                m.mode = Go("Mode", g.transform, Vector3.zero, typeof(MeshRenderer));
                m.matList = mats;
                m.digitList = Enumerable.Range(1, 3).Select(d =>
                {
                    GameObject dg = Go("Digits_" + d, g.transform);
                    for (int k = 0; k < d; k++) Go("Digit_" + k, dg.transform, Vector3.zero, typeof(MeshFilter));
                    return dg;
                }).ToArray();
                m.meshList = digits;
                m.lockGo = Go("Lock", g.transform);
                m.bonusGo = Go("Bonus", g.transform);
                m.bonusGo_Broken = Go("Bonus_Broken", g.transform);
                m.bossGo = Go("Boss", g.transform);
                m.selectEffect = Go("SelectEffect", g.transform);
                return m;
            }).ToList();
            return map;
        }

        static void FillEnvironment(EnvironmentMgr env)
        {
            env.roadMaterial = Mat("Road");
            env.obstacleMaterial = Mat("Obstacle");
            env.obstacleMoveMaterial = Mat("ObstacleMove");
            env.safetyMaterial = Mat("Safety");
            env.environmentMaterial_01 = Mat("Environment_01");
            env.environmentMaterial_02 = Mat("Environment_02");
            env.environmentMaterial_03 = Mat("Environment_03");
            env.roadMaterial_BOSS = Mat("Road_BOSS");
            env.obstacleMaterial_BOSS = Mat("Obstacle_BOSS");
            env.obstacleMoveMaterial_BOSS = Mat("ObstacleMove_BOSS");
            env.safetyMaterial_BOSS = Mat("Safety_BOSS");
            env.environmentMaterial_01_BOSS = Mat("Environment_01_BOSS");
            env.environmentMaterial_02_BOSS = Mat("Environment_02_BOSS");
            env.environmentMaterial_03_BOSS = Mat("Environment_03_BOSS");
            env.bigJumpMaterial = Mat("BigJump");
            MaterialInfo Info(Color c) => new MaterialInfo { albedo = c, emissionColor = c * 0.3f };
            VerticalMaterialInfo Fog(Color c) => new VerticalMaterialInfo { emissionColor = c * 0.3f, heightFogStart = 0, heightFogEnd = 50, heightFogColor = c };
            env.listEnvSet = new[] { new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.4f, 1f), new Color(0.4f, 0.9f, 0.5f) }
                .Select(c => new EnvSet
                {
                    roadMaterialInfo = Info(c), obstacleMaterialInfo = Info(Color.red), obstacleMoveMaterialInfo = Info(new Color(1f, 0.5f, 0f)),
                    safetyMaterialInfo = Info(Color.white), environmentMaterialInfo_01 = Info(c * 0.8f),
                    environmentMaterialInfo_02 = Info(c * 0.6f), environmentMaterialInfo_03 = Info(c * 0.4f), backGround = c, fogColor = c,
                }).ToList();
            env.listEnvSetBoss = new[] { new Color(0.5f, 0.1f, 0.1f), new Color(0.3f, 0.1f, 0.4f) }
                .Select(c => new EnvSetBoss
                {
                    roadMaterialInfo = Info(c), obstacleMaterialInfo = Info(Color.red), obstacleMoveMaterialInfo = Info(new Color(1f, 0.5f, 0f)),
                    safetyMaterialInfo = Info(Color.white), environmentMaterialInfo_01 = Fog(c), environmentMaterialInfo_02 = Fog(c * 0.8f),
                    environmentMaterialInfo_03 = Fog(c * 0.6f), backGround = c, fogColor = c,
                }).ToList();
        }

        // ---- UI ----
        static void UI(Transform root, UIMgr uiMgr, MaskDynamicMgr mask, Camera mainCam)
        {
            GameObject uiGo = Go("UIRoot", root, Vector3.zero, typeof(RectTransform));
            ((RectTransform)uiGo.transform).sizeDelta = new Vector2(1080, 1920);
            Canvas canvas = uiGo.AddComponent<Canvas>();
            canvas.worldCamera = mainCam;
            Transform ui = uiGo.transform;
            MainWindow main = MainWin(ui);
            PlayWindow play = PlayWin(ui);
            uiMgr.windows = new GameObject[Enum.GetValues(typeof(UIWindowID)).Cast<int>().Max() + 1];
            uiMgr.windows[(int)UIWindowID.Main] = main.gameObject;
            uiMgr.windows[(int)UIWindowID.Playing] = play.gameObject;
            uiMgr.dlgs = new GameObject[Enum.GetValues(typeof(UIDlgId)).Cast<int>().Max() + 1];
            foreach (UIDlgId id in Enum.GetValues(typeof(UIDlgId)))
                if (id != UIDlgId.None) uiMgr.dlgs[(int)id] = Dialog(id, ui);
            uiMgr.tips = new GameObject[Enum.GetValues(typeof(UITipId)).Cast<int>().Max() + 1];
            foreach (UITipId id in Enum.GetValues(typeof(UITipId)))
            {
                if (id == UITipId.None) continue;
                GameObject tip = Panel(id.ToString(), ui, false);
                tip.AddComponent<TipView>().text = Txt(id + "Text", tip.transform);
                tip.AddComponent<Button>().onClick.AddListener(() => tip.SetActive(false));
                uiMgr.tips[(int)id] = tip;
            }
            UIAnimPool pool = Panel("UIAnimPool", ui).AddComponent<UIAnimPool>();
            pool.canvas = canvas;
            pool.uiAnimItemList = new List<UIAnimItem>();
            GameObject coin = UIPrefab("CoinItem"), pow = UIPrefab("PowItem");
            GameObject coinIcon = main.goldTween.gameObject, powIcon = main.powNum.transform.parent.gameObject;
            pool.endPositionGo = coinIcon;
            pool.mianWindowInfo = AnimInfo(coin, coinIcon, 10);
            pool.killEnemyInfo = AnimInfo(coin, play.awardGoldGo, 5);
            pool.resultDlgInfo = AnimInfo(coin, coinIcon, 10);
            pool.getPowNumInfo = AnimInfo(pow, powIcon, 5);
            mask.eventMask = Panel("EventMask", ui, false);
        }

        static MainWindow MainWin(Transform ui)
        {
            GameObject w = Panel("MainWindow", ui);
            MainWindow m = w.AddComponent<MainWindow>();
            Transform t = w.transform;
            GameObject coinIcon = Panel("CoinIcon", t, true, typeof(Image));
            m.goldTween = coinIcon.AddComponent<TweenScale>();
            m.coinT = Txt("coinT", coinIcon.transform);
            m.normalRacePanel = Panel("NormalRacePanel", t);
            Animate(m.normalRacePanel, ("NormalRace", 0.5f));
            m.levelInfoText = Txt("levelInfoText", m.normalRacePanel.transform);
            Btn("Btn_Start", m.normalRacePanel.transform, m.Btn_OnStartGameClick);
            m.levelGo = Enumerable.Range(0, 3).Select(i => Panel("LevelBg_" + i, m.normalRacePanel.transform)).ToArray();
            m.levelText = m.levelGo.Select(g => Txt(g.name + "_Text", g.transform)).ToArray();
            m.dailyRacePanel = Panel("DailyRacePanel", t, false);
            Animate(m.dailyRacePanel, ("DailyRace", 0.5f));
            m.dailyBar = Fill("dailyBar", m.dailyRacePanel.transform);
            Btn("Btn_DailyStart", m.dailyRacePanel.transform, m.Btn_OnDailyStartClick);
            m.gunPanel = Panel("GunPanel", t, false);
            Btn("Btn_CloseGun", m.gunPanel.transform, m.Btn_OnCloseGunClick);
            m.mapPanel = Panel("MapPanel", t, false);
            m.mapPanel.AddComponent<MapPanel>().goldText = Txt("mapGoldText", m.mapPanel.transform);
            Btn("Btn_CloseMap", m.mapPanel.transform, m.Btn_OnCloseMapClick);
            m.keyPanelGo = Panel("KeyPanel", t, false);
            Transform keys = Panel("Keys", t).transform;
            m.keyImages = Enumerable.Range(1, 3).Select(i => Panel("Key_" + i, keys, true, typeof(Image)).GetComponent<Image>()).ToArray();
            m.bubbleGo = Panel("Bubble", t);
            GameObject gun = Btn("Btn_Gun", t, m.Btn_OnGunClick), mapBtn = Btn("Btn_Map", t, m.Btn_OnMapClick), task = Btn("Btn_Task", t, m.Btn_OnTaskDlgClick);
            m.guideHideArray = new[] { gun, mapBtn, task };
            m.findGo = Panel("GunFind", gun.transform);
            m.taskFindGo = Panel("TaskFind", task.transform);
            GameObject gift = Btn("Btn_Gift", t, m.Btn_OnGiftClick);
            m.vedioButton = gift.AddComponent<VedioButtonAnimation>();
            m.boxEffectGo = Panel("BoxEffect", gift.transform, true, typeof(ParticleSystem));
            m.boxEffectGo.AddComponent<ParticaleAnimator>();
            m.giftTimeText = Txt("giftTimeText", gift.transform);
            GameObject pow = Btn("Btn_Pow", t, m.Btn_OnPowNumClick);
            pow.AddComponent<Image>();
            m.powNum = Txt("powNum", pow.transform);
            m.timeText = Txt("timeText", pow.transform);
            Btn("Btn_Setting", t, m.Btn_OnSettingClick);
            Btn("Btn_SignIn", t, m.Btn_OnSignInClick);
            Btn("Btn_Skin", t, m.OnSkinDlg_Click);
            return m;
        }

        static PlayWindow PlayWin(Transform ui)
        {
            GameObject w = Panel("PlayWindow", ui, false);
            PlayWindow p = w.AddComponent<PlayWindow>();
            Transform t = w.transform;
            p.topBarGo = Panel("TopBar", t);
            p.topBarSlider = Panel("ProgressBar", p.topBarGo.transform).AddComponent<Slider>();
            p.levelText = Txt("levelText", p.topBarGo.transform);
            p.awardGoldGo = Panel("AwardGold", t);
            p.goldTween = p.awardGoldGo.AddComponent<TweenScale>();
            p.goldNumber = Txt("goldNumber", p.awardGoldGo.transform);
            p.bossBloodGo = Panel("BossBlood", t);
            p.bossBloodImage = Fill("BossBloodFill", p.bossBloodGo.transform);
            p.warningGo = Panel("Warning", t);
            Txt("warningText", p.warningGo.transform, "WARNING");
            p.revivePanel = Panel("RevivePanel", t, false);
            p.circleImage = Fill("ReviveCircle", p.revivePanel.transform);
            p.percentText = Txt("percentText", p.revivePanel.transform);
            Btn("Btn_Revive", p.revivePanel.transform, p.Btn_OnReviveClick);
            Btn("Btn_Cancel", p.revivePanel.transform, p.Btn_OnCancelClick);
            p.reviveStartPanel = Panel("ReviveStartPanel", t, false);
            p.countDownText = Txt("countDownText", p.reviveStartPanel.transform);
            p.hPMessages = new[] { HP(1f, Color.green), HP(0.6f, Color.yellow), HP(0.3f, Color.red) };
            Btn("Btn_Restart", t, p.OnRestartGame);
            return p;
        }

        /// <summary>The dialogs with scripts get them; the others are plain panels a click closes.
        /// The result dialog's continue counts the win or failure and goes home.</summary>
        static GameObject Dialog(UIDlgId id, Transform ui)
        {
            GameObject g = Panel(id.ToString(), ui, false);
            Transform t = g.transform;
            switch (id)
            {
                case UIDlgId.PowNumDlg:
                    PowNumDlg pow = g.AddComponent<PowNumDlg>();
                    Btn("Btn_Video", t, pow.GetPowByWatchVideo);
                    Btn("Btn_Exit", t, pow.Btn_OnExitClick);
                    break;
                case UIDlgId.GunTrialDlg:
                    GunTrialDlg trial = g.AddComponent<GunTrialDlg>();
                    trial.modeParent = Go("ModeParent", t).transform;
                    Btn("Btn_Video", t, trial.Btn_OnVedioTrailClick);
                    Btn("Btn_Exit", t, trial.Btn_OnExitClick);
                    break;
                case UIDlgId.VictoryVedioDlg:
                    VictoryVedioDlg win = g.AddComponent<VictoryVedioDlg>();
                    win.modeParent = Go("ModeParent", t).transform;
                    win.trailGo = Panel("TrailIcon", t, true, typeof(Image));
                    Btn("Btn_Video", t, win.Btn_OnVedioTrailClick);
                    Btn("Btn_Exit", t, win.Btn_OnExitClick);
                    break;
                case UIDlgId.ResultDlg:
                    g.AddComponent<Button>().onClick.AddListener(() =>
                    {
                        SceneControl sc = SceneControl.Instance;
                        if (sc.IsCompleteStage) sc.VictoryNumber++;
                        else sc.FailureNumber++;
                        g.SetActive(false);
                        sc.GoBackHomeWindow();
                    });
                    break;
                default:
                    g.AddComponent<Button>().onClick.AddListener(() => g.SetActive(false));
                    break;
            }
            return g;
        }

        // ---- helpers ----
        static Vector3 Z(float z) => new Vector3(0, 0, z);

        static GameObject Root(string name)
        {
            GameObject g = new GameObject(name);
            g.SetActive(false);
            return g;
        }

        /// <summary>A child object (parent first, so no Awake runs before the fields are set).</summary>
        static GameObject Go(string name, Transform parent, Vector3 pos = default, params Type[] components)
        {
            GameObject g = new GameObject(name, components.Where(c => c == typeof(RectTransform)).ToArray());
            g.transform.SetParent(parent, false);
            g.transform.localPosition = pos;
            foreach (Type c in components.Where(c => c != typeof(RectTransform))) g.AddComponent(c);
            return g;
        }

        static GameObject Panel(string name, Transform parent, bool active = true, params Type[] components)
        {
            GameObject g = Go(name, parent, Vector3.zero, components.Prepend(typeof(RectTransform)).ToArray());
            if (!active) g.SetActive(false);
            return g;
        }

        static Text Txt(string name, Transform parent, string text = "")
        {
            Text x = Panel(name, parent).AddComponent<Text>();
            x.text = text;
            return x;
        }

        static Image Fill(string name, Transform parent)
        {
            Image x = Panel(name, parent).AddComponent<Image>();
            FilledImages.Add(x);
            return x;
        }

        static GameObject Btn(string name, Transform parent, UnityAction onClick)
        {
            GameObject g = Panel(name, parent);
            g.AddComponent<Button>().onClick.AddListener(onClick);
            return g;
        }

        static GameObject Prefab(string name, params Type[] components)
        {
            GameObject g = EngineHost.MakePrefab(new GameObject(name));
            foreach (Type c in components) g.AddComponent(c);
            return g;
        }

        static GameObject UIPrefab(string name)
        {
            GameObject g = EngineHost.MakePrefab(new GameObject(name, typeof(RectTransform)));
            g.AddComponent<Image>();
            g.AddComponent<UIAnimItem>();
            return g;
        }

        static T Trigger<T>(string name, Transform parent, Vector3 pos) where T : Component
        {
            GameObject g = Go(name, parent, pos);
            g.AddComponent<BoxCollider>().isTrigger = true;
            return g.AddComponent<T>();
        }

        static Material Mat(string name)
        {
            if (!materials.TryGetValue(name, out Material m)) materials[name] = m = new Material(name);
            return m;
        }

        static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

        static RuntimeAnimatorController Controller(params (string, float)[] clips) => new RuntimeAnimatorController
        {
            animationClips = clips.Select(c => new AnimationClip { name = c.Item1, length = c.Item2 }).ToArray(),
        };

        static void Animate(GameObject g, params (string, float)[] clips) => g.AddComponent<Animator>().runtimeAnimatorController = Controller(clips);

        static CameraParameter CamParam(float distance, float height, float smoothness, float rotateX) =>
            new CameraParameter { distance = distance, height = height, smoothness = smoothness, rotateX = rotateX };

        static HPMessage HP(float percent, Color color) => new HPMessage { percent = percent, fillColor = color };

        static UIAnimItemInfo AnimInfo(GameObject item, GameObject end, int num) =>
            new UIAnimItemInfo { itemPrefab = item, endPositionGo = end, num = num, radiusMin = 50, radiusMax = 200 };

        /// <summary>A [SerializeField] private field, as the scene file would set it.</summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>The tips' own view: shows the values UIMgr.ShowTip hands over (e.g. the guide step).</summary>
    public class TipView : MonoBehaviour
    {
        public Text text;

        void OnShowTip(Params p) => text.text = string.Join(",", p.values);
    }
}

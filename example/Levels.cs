/*
 * Builds each scene in code and registers it with Host by name, so that loading a name runs its
 * builder. Boot registers the scenes, builds the global objects and only then loads the first
 * scene. Each builder creates an inactive root and hangs the level's objects under it. It then
 * wires the parts together: trigger zones to their listeners, spawn fields to enemy templates, and
 * NPCs and fields to a LevelManager. Only after that does it activate the root. Title and the
 * rewind demo hide the global player and controls first, while the town and the stage hand their
 * LevelManager a start point.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The scenes: Title, the town (NonBattle), the stage (Battle) and the rewind demo. Each builds
/// its objects under one inactive root and activates it at the end, as a scene load wakes its
/// objects together.
/// </summary>
public static partial class Scenes
{
    public static void RegisterAll()
    {
        // These names are the keys Host.LoadScene takes, and BuildTitle's Start button asks for
        // "Town". Renaming an entry here leaves that button pointing at nothing.
        Host.RegisterScene("Title", BuildTitle);
        Host.RegisterScene("Town", BuildTown);
        Host.RegisterScene("Stage1", BuildStage1);
        Host.RegisterScene("RewindDemo", BuildRewindDemo);
    }

    /// <summary>Registers the scenes, builds the global objects and loads the first scene.</summary>
    public static void Boot(string scene = "Town")
    {
        // The order matters. LoadScene needs the name registered, and builders such as HideGlobal
        // and BuildRewindDemo read GlobalManager.Instance, which must already exist.
        RegisterAll();
        BuildGlobal();
        Host.LoadScene(scene);
    }

    /// <summary>Scenes without a level hide the player and controls, as the title exit does.</summary>
    static void HideGlobal()
    {
        var gm = GlobalManager.Instance;
        gm.playerObj.gameObject.SetActive(false);
        foreach (var group in new[] { gm.globalGroup, gm.controllerGroup })
        {
            // Alpha 0 hides the group, and turning blocksRaycasts off lets touches pass through
            // it. Screen.Walk also skips any CanvasGroup below 0.05 alpha, so these groups drop
            // out of the printed screen.
            group.cg.alpha = 0f;
            group.cg.blocksRaycasts = false;
        }
    }

    static void BuildTitle()
    {
        HideGlobal();
        // The root starts inactive so nothing on it wakes before the canvas and buttons exist. The
        // last step of this method activates it.
        var root = Go("Title", null, default, false);
        var canvas = Canvas("TitleCanvas", false);
        canvas.SetParent(root.transform, false);
        // The transition lives on the root. The Start button calls its TransitionOut, which leaves
        // for the SceneToLoad set just below.
        var start = root.AddComponent<ScreenTransition>();
        start.OutConfig.SceneToLoad = "Town";
        Txt("GameTitle", canvas, "TIME REBEL");
        Btn("Start", canvas, start.TransitionOut, "시작하기");
        // The lambdas look up the singleton only when the button is pressed, not while the scene
        // is being built.
        Btn("Login", canvas, () => GooglePlayGameManager.Instance.Login(), "로그인");
        Btn("Achievements", canvas, () => GooglePlayGameManager.Instance.ShowAchivementUI(), "업적");
        root.SetActive(true);
    }

    // ---------- the town ----------

    static void BuildTown()
    {
        var root = Go("Town", null, default, false).transform;
        // Templates such as the spawn effect and TrainingBot go under this separate inactive
        // holder, so they stay dormant and serve only as sources for the training field.
        var fx = PrefabRoot("TownPrefabs", false);
        Ground(root, new Vector3(40, 1, 40), Vector3.zero);
        Go("Enemy", root).AddComponent<SpawnPool>();

        // TownStart is the default arrival point. Town_Commander is a named alternative that is
        // added to the StartPointFinder once the LevelManager exists.
        var townStart = Go("TownStart", root, Vector3.zero).transform;
        var cmdStart = Go("Town_Commander", root, new Vector3(6, 0, 6)).transform;
        // The NPC ids are 0 and 1, and the trailing strings become the NPC's random dialogue
        // lines.
        var ella = Npc(root, 0, "Ella", new Vector3(0, 0, 10), "Ella_01", CamSide.Left, "안녕! 처음 보는 얼굴이네?", "정비소에 어서 와.");
        var cmd = Npc(root, 1, "Commander", new Vector3(8, 0, 10), "Cmd_01", CamSide.Right, "신입은 나에게 보고하도록.");

        var gate = Zone<TriggerField>("GateZone", root, new Vector3(0, 0, 17), new Vector3(6, 2, 2));
        gate.type = TriggerType.Msg;
        gate.dialogueKey = "Msg_Town_Gate";
        gate.addTrigger = true;
        gate.triggerName = "TtownGate";
        gate.repeat = true;
        var bell = gate.gameObject.AddComponent<SimpleSoundEffect>();
        bell.playSound = Clip("GateBell");
        // Zone gave the field a fresh UnityEvent, so the bell can be hooked in directly and plays
        // whenever the field invokes that event.
        gate.eventSys.AddListener(bell.PlaySoundEffect);

        var square = Zone<TriggerField>("SquareZone", root, new Vector3(-8, 0, 0), new Vector3(6, 2, 6));
        square.type = TriggerType.Talking;
        square.dialogueKey = "Town_Patrol";
        square.addTrigger = true;
        square.triggerName = "TpatrolDone";
        // The square's exit collider sits 5 units south of the square on its own object, and
        // nextFieldOpenTime is set to one second.
        square.nextField = Box(Go("SquareExit", root, new Vector3(-8, 0, -5)), new Vector3(6, 2, 1), new Vector3(0, 1, 0));
        square.nextFieldOpenTime = 1f;

        Zone<CallingField>("CallingZone", root, new Vector3(0, 0, -5), new Vector3(4, 2, 2)).dialogueKey = "Call_Town";
        Zone<AchieveField>("StatueZone", root, new Vector3(-8, 0, 8), new Vector3(2, 2, 2)).achieveName = "ACHIEVEMENT_ID_TOWN_STATUE";
        Zone<TriggerTest>("TestZone", root, new Vector3(14, 0, 0), new Vector3(2, 2, 2));

        var training = Zone<MonsterSpawnField>("TrainingField", root, new Vector3(15, 0, -15), new Vector3(3, 2, 3));
        training.fieldName = "Training";
        training.effectPrefab = Fx("SpawnEffect", fx);
        // The training field has a single spawn point: the inactive TrainingBot template placed at
        // (15, 0, -10), 5 units north of the field.
        training.spawnPoints = new[] { new SpawnPoint { monsterPrefab = Soldier("TrainingBot", fx, Vector3.zero, AttackType.Unarmed, true).gameObject, point = Go("TrainingPoint", root, new Vector3(15, 0, -10)).transform } };

        var check = Go("DistanceCheck", root).AddComponent<ObjectDistanceCheck>();
        check.a_Target = ella.transform;
        check.b_Target = cmd.transform;
        // Activated only at the very end, after the town root, with isStartDisable already set on
        // it.
        var lantern = Go("Lantern", null, default, false);  // a root: DontDestroyOnLoad keeps roots only
        lantern.AddComponent<DontDestroyObj>().isStartDisable = true;
        var music = Go("Music", root).AddComponent<SceneBackGroundMusic>();
        music.sceneBGM = Clip("TownBGM");
        var canvas = LevelCanvas(root, "TownCanvas");
        var test = Ui("SoundTest", canvas).AddComponent<BGMTest>();
        test.testBGM1 = Clip("TestBGM1");
        test.testBGM2 = Clip("TestBGM2");
        Btn("BGM1Fade", test.transform, test.BGM1FadeStart);
        Btn("BGM1", test.transform, test.BGM1Start);
        Btn("BGM2Fade", test.transform, test.BGM2FadeStart);
        Btn("BGM2", test.transform, test.BGM2Start);
        Btn("BGMFadeOut", test.transform, test.BGMFade);
        Btn("BGMStop", test.transform, test.BGMStop);

        // Ella and the Commander are the level's NPCs, and the training field is its only spawn
        // field.
        var level = Level(root, LevelType.NonBattle, townStart, new[] { ella, cmd }, new[] { training });
        // This replaces the empty points array Level installed. The name "Town_Commander" matches
        // the object created for cmdStart.
        level.GetComponent<StartPointFinder>().points = new[] { new StartPoint { name = "Town_Commander", pos = cmdStart } };
        root.gameObject.SetActive(true);
        lantern.SetActive(true);
    }

    /// <summary>
    /// Puts a LevelManager and a StartPointFinder on one object. The finder starts with no named
    /// points and only the given default, so callers that need named arrivals replace points
    /// afterwards.
    /// </summary>
    static LevelManager Level(Transform root, LevelType type, Transform start, BasicNPCInteraction[] npcs, MonsterSpawnField[] fields)
    {
        var g = Go("LevelManager", root);
        var level = g.AddComponent<LevelManager>();
        level.levelType = type;
        level.npcInteraction = npcs;
        level.spawnFields = fields;
        var finder = g.AddComponent<StartPointFinder>();
        finder.points = new StartPoint[0];
        finder.defaultPoint = start;
        return level;
    }

    /// <summary>A level's canvas, holding the "UI" pool (damage labels, health bars) of that level.</summary>
    static Transform LevelCanvas(Transform root, string name)
    {
        var canvas = Canvas(name, false);
        canvas.SetParent(root, false);
        // Each level gets its own "UI" pool, parented under that level's canvas.
        Ui("UI", canvas).AddComponent<SpawnPool>();
        return canvas;
    }

    static void Ground(Transform root, Vector3 size, Vector3 center)
    {
        var g = Go("Ground", root, center);
        g.layer = GroundLayer;
        // The collider is 1 high with its center at -0.51, so its top face sits at -0.01, just
        // under the y = 0 where characters and zones stand.
        Box(g, size, new Vector3(0, -0.51f, 0));
    }

    /// <summary>A trigger zone of the given size standing on the ground.</summary>
    static T Zone<T>(string name, Transform root, Vector3 pos, Vector3 size) where T : Component
    {
        var g = Go(name, root, pos);
        // Lifting the center by half the height puts the box's bottom on the object's origin. A
        // height of 2 gives center 1, so the box spans 0 to 2.
        Box(g, size, new Vector3(0, size.y * 0.5f, 0), true);
        g.AddComponent<MeshRenderer>();
        var c = g.AddComponent<T>();
        // Any component that is a TriggerField gets a new UnityEvent here, so callers can add
        // listeners as soon as Zone returns.
        if (c is TriggerField f) f.eventSys = new UnityEvent();
        return c;
    }

    static BasicNPCInteraction Npc(Transform root, int id, string name, Vector3 pos, string talk, CamSide side, params string[] random)
    {
        var g = Go(name, root, pos, true);
        // Turning 180 degrees makes the NPC face -z. From z = 10 that points back toward the start
        // point at the origin.
        g.transform.rotation = Quaternion.Euler(0, 180, 0);
        Sphere(g, 2.5f);
        g.AddComponent<UnityChan.IKLookAt>();
        var a = g.AddComponent<Animator>();
        a.AddLayer("Base");
        a.AddState("Idle", 1f, true);
        var n = g.AddComponent<BasicNPCInteraction>();
        n.id = id;
        n.firstInteraction = NPCInteraction.Talking;
        n.interactionName = talk;
        n.cameraSide = side;
        n.randomDialouge = random;
        n.npcTurnSpeed = 3f;
        // The quest lists start empty rather than null, because Screen.World reads their Count for
        // every NPC.
        n.acceptableQuests = new List<string>();
        n.completableQuests = new List<string>();
        n.npcPivot = Go("Pivot", g.transform, new Vector3(0, 2, 0)).transform;
        n.npcLeftPivot = Go("LeftPivot", g.transform, new Vector3(-2, 2, 2)).transform;
        n.npcRightPivot = Go("RightPivot", g.transform, new Vector3(2, 2, 2)).transform;
        return n;
    }

    // ---------- the stage ----------

    static void BuildStage1()
    {
        var root = Go("Stage1", null, default, false).transform;
        var fx = PrefabRoot("StagePrefabs", false);
        // A ground 130 long centered at z = 50 spans z from -15 to 115. That covers the spawn
        // fields at z = 40, their doors at 50, the boss zone at 62 and the boss at 75.
        Ground(root, new Vector3(40, 1, 130), new Vector3(0, 0, 50));
        LevelCanvas(root, "StageCanvas");
        Go("Enemy", root).AddComponent<SpawnPool>();
        Go("Music", root).AddComponent<SceneBackGroundMusic>().sceneBGM = Clip("StageBGM");
        var start = Go("StageStart", root, Vector3.zero).transform;

        var tutorial = Go("Tutorial", root).AddComponent<TutorialButtonStat>();
        var entry = Zone<TriggerField>("EntryZone", root, new Vector3(0, 0, 3), new Vector3(10, 2, 2));
        entry.type = TriggerType.Calling;
        entry.dialogueKey = "Call_Stage1_Start";
        // Entering the zone switches on the attack, stop and slot tutorial buttons in that order.
        entry.eventSys.AddListener(tutorial.ActiveAttackButton);
        entry.eventSys.AddListener(tutorial.ActiveStopButton);
        entry.eventSys.AddListener(tutorial.ActiveSlotButton);
        var moniter = Zone<TriggerPlayerMoniter>("MoniterZone", root, new Vector3(12, 0, 4), new Vector3(3, 2, 3));
        moniter.type = TriggerType.Talking;
        moniter.dialogueKey = "Stage1_Moniter";
        moniter.onMoniter = true;
        moniter.camSide = CamSide.Left;
        var sparks = Go("Sparks", root, new Vector3(3, 0, 6));
        sparks.AddComponent<ParticleSystem>();
        sparks.AddComponent<ParticleTimeStop>();
        var crate = Go("Crate", root, new Vector3(-3, 0, 6));
        Box(crate, Vector3.one, new Vector3(0, 0.5f, 0));
        // Screen lists a HitTrigger as an Obstacle only while its rigid body is non-kinematic, and
        // this crate's body is left as added.
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<HitTrigger>();   // an Obstacle: a swing pushes it

        var guard = Soldier("ShieldDummy", root, new Vector3(-8, 0, 12), AttackType.Unarmed, false, true);
        // The shield dummy blocks hits from every direction, while the gunner below blocks only
        // frontal hits.
        guard.GetComponent<HitTrigger>().blockDirection = HitTrigger.BlockHitDirection.All;
        Soldier("Soldier", root, new Vector3(0, 0, 16), AttackType.MeleeWeapon);
        var gunner = Soldier("Gunner", root, new Vector3(8, 0, 28), AttackType.RangeWeapon, false, false, Bullet(fx));
        gunner.GetComponent<HitTrigger>().blockDirection = HitTrigger.BlockHitDirection.Front;

        // These three are templates under the inactive holder. They are never placed live and only
        // feed the spawn fields.
        var brawler = Soldier("Brawler", fx, Vector3.zero, AttackType.Generic, true);
        var sniper = Soldier("Sniper", fx, Vector3.zero, AttackType.RayCasting, true);
        var boxer = Soldier("Boxer", fx, Vector3.zero, AttackType.Unarmed, true);
        var spawnFx = Fx("SpawnEffect", fx);
        // The four fields stand at x = -12, -4, 4 and 12, each ending differently once its
        // monsters are killed. DoorTalkField spawns two monsters and the others spawn one.
        var fields = new[]
        {
            Field(root, "DoorField", -12, MonsterSpawnField.EventAfterKilledAll.OpenDoor, spawnFx, brawler),
            Field(root, "TalkField", -4, MonsterSpawnField.EventAfterKilledAll.StartTalk, spawnFx, boxer),
            Field(root, "DoorTalkField", 4, MonsterSpawnField.EventAfterKilledAll.OpenDoorAndStartTalk, spawnFx, sniper, brawler),
            Field(root, "ClearField", 12, MonsterSpawnField.EventAfterKilledAll.StageClear, spawnFx, boxer),
        };

        var boss = Boss(root, new Vector3(0, 0, 75), fx);
        // The zone sits at z = 62, 13 units before the boss at 75. Entering it calls the boss's
        // EnableChase.
        var bossZone = Zone<TriggerField>("BossZone", root, new Vector3(0, 0, 62), new Vector3(30, 2, 6));
        bossZone.type = TriggerType.Calling;
        bossZone.dialogueKey = "Call_Stage1_Start";
        bossZone.eventSys.AddListener(boss.EnableChase);

        // The stage has no NPCs. It passes an empty array rather than null.
        Level(root, LevelType.Battle, start, new BasicNPCInteraction[0], fields);
        root.gameObject.SetActive(true);
    }

    /// <summary>
    /// For example, "DoorTalkField" at x = 4 with a sniper and a brawler gets its zone at (4, 0,
    /// 40), points at (4, 0, 46) and (6, 0, 46), and a 3 by 3 door at (4, 0, 50).
    /// </summary>
    static MonsterSpawnField Field(Transform root, string name, float x, MonsterSpawnField.EventAfterKilledAll after, GameObject fx, params EnemySet[] monsters)
    {
        var f = Zone<MonsterSpawnField>(name, root, new Vector3(x, 0, 40), new Vector3(3, 2, 3));
        f.fieldName = name;
        f.after = after;
        f.effectPrefab = fx;
        // There is one spawn point per monster argument, each placed 2 units further along x.
        f.spawnPoints = new SpawnPoint[monsters.Length];
        for (int i = 0; i < monsters.Length; i++)
            f.spawnPoints[i] = new SpawnPoint { monsterPrefab = monsters[i].gameObject, point = Go(name + "Point" + i, root, new Vector3(x + i * 2, 0, 46)).transform };
        f.nextField = new Collider[] { Box(Go(name + "Door", root, new Vector3(x, 0, 50)), new Vector3(3, 3, 1), new Vector3(0, 1.5f, 0)) };
        f.nextTalkName = "Stage1_Clear";
        f.clearExp = 30f;
        return f;
    }

    // ---------- the rewind demo ----------

    static void BuildRewindDemo()
    {
        HideGlobal();
        GlobalManager.Instance.cameraObj.gameObject.SetActive(false);   // the demo has its own camera
        var root = Go("RewindDemo", null, default, false).transform;
        var fx = PrefabRoot("RewindPrefabs", false);
        var camGo = Go("DemoCamera", root, new Vector3(0, 8, -12));
        // The MainCamera tag is what makes Camera.main, which Screen reads, find this camera.
        camGo.tag = "MainCamera";
        camGo.transform.rotation = Quaternion.Euler(30, 0, 0);
        camGo.AddComponent<Camera>();
        // The floor's top face sits at y = 0, because its center is lowered by half its height of
        // 1.
        Box(Go("Floor", root), new Vector3(30, 1, 30), new Vector3(0, -0.5f, 0));
        Go("RewindManager", root).AddComponent<RewindManager>();

        var demo = Go("Demo", root).AddComponent<RewindDemoScene>();
        // demo.Cube is the inactive template under the prefab holder. The cubes placed next are
        // live copies in the scene.
        demo.Cube = RewindCube("Cube", fx, Vector3.zero);
        RewindCube("Cube", root, new Vector3(0, 0.5f, 0));
        // This places three more cubes at x = -4, 0 and 4, four units north of the first.
        for (int i = 0; i < 3; i++) RewindCube("Cube", root, new Vector3(-4 + i * 4, 0.5f, 4));
        demo.CubeNoRig = Go("CubeNoRig", root, new Vector3(5, 1, 0));
        Box(demo.CubeNoRig, Vector3.one);
        // CubeNoRig has a collider and a child but no Rigidbody or RewindTimeData.
        Go("Inner", demo.CubeNoRig.transform);
        demo.Animan = Go("Animan", root, new Vector3(-5, 0, 0));
        // The Animation sits on the child Model, while RewindTimeData goes on the Animan parent.
        Go("Model", demo.Animan.transform).AddComponent<Animation>();
        demo.Animan.AddComponent<RewindTimeData>();
        // Each label is a TextMesh, and Screen prints every TextMesh in the scene as a Text3D
        // line.
        demo.MyFloatText = Label("FloatText1", root);
        demo.MyFloatText2 = Label("FloatText2", root);
        demo.MyBoolText = Label("BoolText1", root);
        demo.MyBoolText2 = Label("BoolText2", root);
        demo.Explosion = Go("Explosion", root);
        demo.Explosion.AddComponent<ParticleSystem>();
        root.gameObject.SetActive(true);
    }

    static GameObject RewindCube(string name, Transform root, Vector3 pos)
    {
        var g = Go(name, root, pos);
        g.AddComponent<Rigidbody>();
        Box(g, Vector3.one);
        g.AddComponent<RewindTimeData>();
        return g;
    }

    static GameObject Label(string name, Transform root)
    {
        var g = Go(name, root);
        g.AddComponent<TextMesh>();
        return g;
    }
}

/*
 * Builds the objects that persist across scene loads: the layer collision rules, a manager object
 * with data tables and managers, two pools, the shared effect and skill prefabs, the UI canvas
 * with HUD, controls, windows and result screens, the camera rig and the player. BuildGlobal
 * creates the manager object, canvas, rig and player inactive and wires fields between them. It
 * activates them only at the end, so every component already has its references when it wakes.
 * Later steps read earlier results: EnemyPrefabs needs the prefabs root, the window lookups need
 * BuildWindows, and BuildPlayer needs the UI controls and the slash prefab.
 */
using System;
using System.IO;
using Cinemachine;
using EZCameraShake;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using XftWeapon;
using Object = UnityEngine.Object;

/// <summary>
/// The objects kept across scenes: managers, pools, the UI canvas with every window, the camera rig
/// and the player, wired as their scene would hold them.
/// </summary>
public static partial class Scenes
{
    // Layers of the project settings.
    public const int PlayerLayer = 8, GroundLayer = 9, EnemyLayer = 10, SensorLayer = 11, BulletLayer = 12, AttackLayer = 13, EnemyAttackLayer = 14;

    /// <summary>
    /// Set by BuildGlobal and read by EnemyPrefabs, AttackFx, BuildPlayer and the Fx calls here. It
    /// is null before BuildGlobal runs, so all of these must come after it.
    /// </summary>
    static Transform prefabs;   // global prefabs (kept inactive)

    /// <summary>Builds the global objects once; call before loading the first scene.</summary>
    public static void BuildGlobal()
    {
        // Cleared first, so a repeated build leaves only the canvases it makes in the list the
        // screen printer walks.
        Canvases.Clear();
        prefabs = PrefabRoot("GlobalPrefabs", true);
        // The layer collision matrix: sensors see bodies only, not bullets, attacks or each other.
        Physics.IgnoreLayerCollision(SensorLayer, BulletLayer);
        Physics.IgnoreLayerCollision(SensorLayer, AttackLayer);
        Physics.IgnoreLayerCollision(SensorLayer, SensorLayer);
        Physics.IgnoreLayerCollision(SensorLayer, EnemyAttackLayer);
        Physics.IgnoreLayerCollision(AttackLayer, EnemyAttackLayer);   // a swing does not hit the enemy's own fists

        // ---------- managers ----------
        var sys = Go("GlobalManager", null, default, false);
        // Kept across loads while still inactive; it is activated at the end of the build.
        Object.DontDestroyOnLoad(sys);
        // Each table is read from a JSON file during the build; see Table.
        var data = sys.AddComponent<TextJsonData>();
        data.textDialougeData = Table("textDialougeData");
        data.textChoiceData = Table("textChoiceData");
        data.textQuestData = Table("textQuestData");
        data.textStageData = Table("textStageData");
        data.textNpcsData = Table("textNpcsData");
        data.textItemsData = Table("textItemsData");
        var gm = sys.AddComponent<GlobalManager>();
        var wm = sys.AddComponent<WindowMgr>();
        var audio = sys.AddComponent<GlobalAudioManager>();
        audio.bgmSource = Go("BGM", sys.transform).AddComponent<AudioSource>();
        audio.seSource = Go("SE", sys.transform).AddComponent<AudioSource>();
        var time = sys.AddComponent<StageTimeManager>();
        sys.AddComponent<NPCMgr>();
        var quest = sys.AddComponent<QuestMgr>();
        var save = sys.AddComponent<SaveMgr>();
        var skills = sys.AddComponent<GlobalSkillManager>();
        sys.AddComponent<GooglePlayGameManager>();
        gm.transitionEffect = sys.AddComponent<ScreenTransition>();
        gm.lastTownName = "Town";
        gm.normalClickSound = Clip("Click");
        gm.backClickSound = Clip("Back");
        // Two pools, one for effects and one for the ranged soldier's bullets.
        Go("Effects", sys.transform).AddComponent<SpawnPool>();
        Go("EnemyBullet", sys.transform).AddComponent<SpawnPool>();

        // ---------- prefabs ----------
        var hitSpark = Fx("HitSpark", prefabs);
        // The global hit spark plays its own clip, and every attack effect below receives it as
        // its hit prefab.
        hitSpark.AddComponent<OnEnablePlaySoundEffects>().playClip = Clip("HitSpark");
        EnemyPrefabs();
        // The basic slash volume is 2.5 wide, 2 tall and 2.5 deep.
        var slash = AttackFx("SlashEffect", new Vector3(2.5f, 2f, 2.5f), hitSpark);
        skills.nullIcon = Icon("Icons/Empty");
        // Each active skill pairs a normal effect with a larger composed one. The two flags are
        // stack and charge, followed by cooldown and damage, so only the second skill stacks and
        // only the third charges.
        skills.activeSkillData = new[]
        {
            Skill("베기 파동", "앞으로 칼바람을 날린다.", AttackFx("SkillWave", new Vector3(3, 2, 5), hitSpark), AttackFx("SkillWaveX", new Vector3(6, 2, 8), hitSpark), false, false, 2f, 10),
            Skill("연속 사격", "스택을 써서 연속으로 쏜다.", AttackFx("SkillShot", new Vector3(1, 2, 8), hitSpark), AttackFx("SkillShotX", new Vector3(2, 2, 10), hitSpark), true, false, 0.5f, 6),
            Skill("충전 폭발", "누르고 있다가 떼면 폭발한다.", AttackFx("SkillBlast", new Vector3(6, 2, 6), hitSpark), AttackFx("SkillBlastX", new Vector3(9, 2, 9), hitSpark), false, true, 4f, 25),
        };
        // Arguments are power, armor and health: the first passive adds 2 armor and 10 health, the
        // second adds 3 power.
        skills.passiveSkillData = new[] { Passive("강철 피부", 0, 2, 10), Passive("전투 본능", 3, 0, 0) };

        // ---------- UI ----------
        var canvas = Canvas("Canvas", true);
        // Canvas creates the object active, so it is turned off here and its components wake only
        // at the end.
        canvas.gameObject.SetActive(false);
        // Both damage labels are prefabs under the inactive root; the guard label starts with its
        // text already set to "Guard".
        var damageLabel = Ui("DamageLabel", prefabs).AddComponent<UIDamageLabel>();
        damageLabel.uiText = Txt("Text", damageLabel.transform);
        gm.defaultDamageTextUI = damageLabel.gameObject;
        var guardLabel = Ui("GuardLabel", prefabs).AddComponent<UIDamageLabel>();
        guardLabel.uiText = Txt("Text", guardLabel.transform, "Guard");
        gm.guardDamageTextUI = guardLabel.gameObject;

        // With alpha 1, Group leaves raycasts on, so the HUD is visible and takes touches.
        var hud = Group("HUD", canvas, 1f);
        gm.globalGroup = hud;
        var healthBar = Sld("HealthBar", hud.transform, 0f, 1f, 1f);
        var staminaBar = Sld("StaminaBar", hud.transform, 0f, 1f, 1f);
        time.timeStopGauge = Img("TimeStopGauge", hud.transform, true);
        var stack = Ui("QuestStack", hud.transform).AddComponent<QuestStackUI>();
        stack.completableQuestCount = Txt("Count", stack.transform);
        quest.stackUI = stack;

        var ctrl = Group("Controller", canvas, 1f);
        gm.controllerGroup = ctrl;
        var joy = Ui("Joystick", ctrl.transform).AddComponent<ETCJoystick>();
        joy.gameObject.tag = "JoyStick";
        var attackBtn = Ui("Attack", ctrl.transform).AddComponent<ETCButton>();
        var stopBtn = Ui("Stop", ctrl.transform).AddComponent<ETCButton>();
        // Three slots, each starting with index -1 and its cooldown overlays hidden. Because s is
        // declared inside the loop body, every pointer closure keeps its own slot.
        var slots = new PlayerSlotSystem[3];
        for (int i = 0; i < slots.Length; i++)
        {
            var s = slots[i] = Ui("Slot" + i, ctrl.transform).AddComponent<PlayerSlotSystem>();
            s.index = -1;
            s.iconImage = s.gameObject.AddComponent<Image>();
            s.coolTimeImage = Img("CoolTime", s.transform, true);
            s.coolTimeImage.enabled = false;
            s.stackObj = Ui("Stack", s.transform);
            s.stackCoolTimeImage = Img("StackCoolTime", s.stackObj.transform, true);
            s.stackCoolTimeImage.enabled = false;
            s.stackText = Txt("StackCount", s.stackObj.transform);
            // Pointer down runs DownButton and then PressButton in that order; pointer up runs
            // PressButtonOn.
            Pointer(s.gameObject, () => { s.DownButton(); s.PressButton(); }, s.PressButtonOn);
        }
        save.joyStickSlots = slots;
        var zoomGroup = Group("ZoomSlider", ctrl.transform, 1f);
        // The slider and the zoomer share the group's object. The change listener drops the new
        // value and calls OnChangeValue with no argument.
        var zoom = zoomGroup.gameObject.AddComponent<SliderZoomer>();
        zoom.slider = zoomGroup.gameObject.AddComponent<Slider>();
        zoom.slider.onValueChanged.AddListener(v => zoom.OnChangeValue());
        Pointer(zoomGroup.gameObject, zoom.OnMouseDownEvent, zoom.OnMouseUpEvent);

        // With alpha 0, Group turns off blocksRaycasts, so Commands.Reachable treats this button
        // as out of reach until the group is shown. The win and defeat screens below start the
        // same way.
        gm.interactionButton = Group("InteractionGroup", canvas, 0f);
        Ui("Interact", gm.interactionButton.transform).AddComponent<ETCButton>();

        var windowsRoot = Ui("Windows", canvas).transform;
        // Sized to 15 slots for BuildWindows to fill; BuildWindows also returns the option window
        // whose actions the result buttons below use.
        wm.windows = new BasicWindow[15];
        var option = BuildWindows(wm, windowsRoot, slots);
        wm.blockingPanel = Img("BlockingPanel", canvas).gameObject;
        wm.blockingPanel.SetActive(false);
        // The monitor panel starts inactive.
        wm.playerMoniterPanel = Ui("MoniterPanel", canvas, false);
        Txt("Screen", wm.playerMoniterPanel.transform, "[모니터]");

        var win = gm.stageWinUI = Group("StageWinUI", canvas, 0f);
        Txt("Title", win.transform, "스테이지 클리어!");
        gm.stageWinExpText = Txt("Exp", win.transform);
        gm.powerStatText = Txt("PowerUp", win.transform);
        gm.armorStatText = Txt("ArmorUp", win.transform);
        gm.healthStatText = Txt("HealthUp", win.transform);
        Btn("WinLobby", win.transform, option.GoToLobby, "마을로");

        var defeat = gm.defeatUI = Group("DefeatUI", canvas, 0f);
        Txt("Title", defeat.transform, "패배");
        gm.gameOverHitCountText = Txt("HitCount", defeat.transform);
        gm.gameOverSteminaText = Txt("Stamina", defeat.transform);
        // PlayerMovement.Instance is looked up when the button is clicked, not when it is built.
        gm.defeatPreviousButton = Btn("Revive", defeat.transform, () => PlayerMovement.Instance.PlayerRevive(), "부활").gameObject;
        gm.toTitleButton = Btn("DefeatTitle", defeat.transform, option.GoToTitle, "타이틀로").gameObject;
        gm.toExitButton = Btn("DefeatExit", defeat.transform, option.QuitTheGame, "종료").gameObject;
        gm.toLobbyButton = Btn("DefeatLobby", defeat.transform, option.GoToLobby, "마을로").gameObject;

        // The cast depends on BuildWindows having put an InformationWindow in that slot, and the
        // next line on its first content holding a StatsWindow, so both lookups must stay after
        // BuildWindows.
        var info = (InformationWindow)wm.windows[(int)WindowName.InformationWindow];
        var statsWin = info.contents[0].GetComponent<StatsWindow>();
        gm.statsWindow = statsWin;
        Btn("Menu", hud.transform, info.Open, "메뉴");
        Btn("QuestLog", hud.transform, wm.windows[(int)WindowName.MyQuestWindow].Open, "퀘스트");
        Btn("Option", hud.transform, option.Open, "옵션");
        // The skill point notice starts inactive.
        gm.skillPointNotice = Btn("SkillPoint", hud.transform, wm.windows[(int)WindowName.SkillSelectWindow].Open, "스킬 포인트!", false).gameObject;

        // ---------- camera rig ----------
        var rig = Go("CameraRig", null, new Vector3(0, 6, -8), false);
        Object.DontDestroyOnLoad(rig);
        var camCtrl = rig.AddComponent<CameraController>();
        camCtrl.nonBattleLevelPos = new Vector4(0, 6, -8, 30);
        camCtrl.BattleLevelPos = new Vector4(0, 9, -9, 45);
        camCtrl.smoothing = 5f;
        camCtrl.enableLookAt = false;   // the pitch comes from the level's offsets and the zoom slider
        var vMain = Go("VCamMain", rig.transform).AddComponent<CinemachineVirtualCamera>();
        // The side cameras start inactive, 3 m to the left or right and 3 m ahead; CamPivotChanger
        // receives them with a 1 s blend time.
        var vLeft = Go("VCamLeft", rig.transform, new Vector3(-3, 0, 3), false).AddComponent<CinemachineVirtualCamera>();
        var vRight = Go("VCamRight", rig.transform, new Vector3(3, 0, 3), false).AddComponent<CinemachineVirtualCamera>();
        var camGo = Go("Main Camera", rig.transform);
        camGo.tag = "MainCamera";
        var cam = camGo.AddComponent<Camera>();
        cam.fieldOfView = 40f;
        camGo.AddComponent<CinemachineBrain>();
        var pivot = camGo.AddComponent<CamPivotChanger>();
        pivot.mainCam = vMain;
        pivot.leftCam = vLeft;
        pivot.rightCam = vRight;
        pivot.blendTime = 1f;
        camGo.AddComponent<CameraShaker>();
        // The color effect is added to the same camera object and handed to PlayerCameraEvent in
        // one step.
        camGo.AddComponent<PlayerCameraEvent>().amplifyEffect = camGo.AddComponent<AmplifyColorEffect>();
        camGo.AddComponent<PinchToZoom>();
        gm.cameraObj = camCtrl;
        zoom.camCtrl = camCtrl;
        zoom.cam = cam;
        zoom.maxRot = 30f;   // the town's pitch at the widest view, tilting down as it zooms in
        zoom.minRot = 36f;

        // ---------- player ----------
        var player = BuildPlayer(joy, attackBtn, stopBtn, healthBar, staminaBar, slots, slash, hitSpark);
        camCtrl.cameraTarget = player.gameObject;
        gm.playerObj = player;
        // Both button closures call GetComponent on the player at each click.
        Btn("Roll", ctrl.transform, () => player.GetComponent<AnimatorPlay>().PlayFixedAnimation("Roll"), "구르기");
        Btn("DebugRefill", hud.transform, () => player.GetComponent<PlayerDebugMode>().PushButton(), "회복(디버그)");

        // Awake order as in the first scene: managers, UI, camera, player.
        sys.SetActive(true);
        canvas.gameObject.SetActive(true);
        rig.SetActive(true);
        player.gameObject.SetActive(true);
    }

    static TextAsset Table(string name)
    {
        // Reads Data/NAME.json under the program's base directory, so a missing file throws during
        // the build; the asset is named after the table.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".json"))) { name = name };
    }

    /// <summary>A plain effect prefab (pooled in "Effects").</summary>
    static GameObject Fx(string name, Transform parent)
    {
        // Only a named empty GameObject, itself active; under the prefabs root it is inactive only
        // through its parent.
        return Go(name, parent);
    }

    /// <summary>A player attack or skill effect: its trigger hits what it touches for a short time.</summary>
    static GameObject AttackFx(string name, Vector3 size, GameObject hitEffect)
    {
        // The box centre z is half its depth, so the volume reaches forward from the origin:
        // SkillShot's depth of 8 gives centre z 4, covering z 0 to 8.
        var g = Go(name, prefabs);
        g.tag = "PlayerAttack";
        g.layer = AttackLayer;
        Box(g, size, new Vector3(0, 1, size.z * 0.5f), true);
        var w = g.AddComponent<WeaponDamageTrigger>();
        w.hitEffectPrefab = hitEffect;
        w.disableTriggerTime = 0.3f;
        return g;
    }

    static ActiveSkill Skill(string name, string desc, GameObject obj, GameObject composed, bool stack, bool charge, float cool, int damage)
    {
        var s = new ActiveSkill();
        s.skillName = name;
        s.skillDescription = desc;
        // Icons load from Resources by effect name, for example Icons/SkillWave and
        // Icons/SkillWaveX for the first skill; a missing sprite leaves the icon null.
        s.skillIcon = Icon("Icons/" + obj.name);
        s.composingSkillIcon = Icon("Icons/" + composed.name);
        s.skillObj = obj;
        s.skillComposingObj = composed;
        // One level of stats: cost 10, stack recharge 3 s and charge time 1 s for every skill,
        // with skillMaxStack 3 for stack skills and 0 otherwise.
        s.baseStats = new[] { new ActiveSkillLevelStats { skillCost = 10, skillCoolTime = cool, skillMaxStack = stack ? 3 : 0, skillStackCoolTime = 3f, skillDamage = damage, skillChargeTime = 1f, powerMultiply = 1 } };
        s.normalSkillOption = new ActiveOption { isStackSkill = stack, isChargeSkill = charge };
        // The normal and composed options carry the same two flags.
        s.composingSkillOption = new ActiveOption { isStackSkill = stack, isChargeSkill = charge };
        return s;
    }

    static PassiveSkil Passive(string name, int power, int armor, float health)
    {
        var p = new PassiveSkil();
        p.skillName = name;
        // Passive icons are looked up under Icons by the skill's own name.
        p.skillIcon = Icon("Icons/" + name);
        p.baseStats = new[] { new PassiveSkillLevelStats { addPowerStat = power, addArmorStat = armor, addHealth = health } };
        return p;
    }

    static PlayerMovement BuildPlayer(ETCJoystick joy, ETCButton attack, ETCButton stop, Slider health, Slider stamina,
        PlayerSlotSystem[] slots, GameObject slash, GameObject hitSpark)
    {
        // Created inactive and kept across loads; BuildGlobal activates it last.
        var g = Go("Player", null, default, false);
        Object.DontDestroyOnLoad(g);
        g.tag = "Player";
        g.layer = PlayerLayer;
        // Unlike the enemies' bodies, this Rigidbody is not kinematic.
        g.AddComponent<Rigidbody>();
        Box(g, new Vector3(0.8f, 1.8f, 0.8f), new Vector3(0, 0.9f, 0));
        var anim = g.AddComponent<Animator>();
        PlayerAnimator(anim);
        g.AddComponent<PlayerAnimatorEvent>();
        g.AddComponent<AnimatorPlay>().anim = anim;
        var pm = g.AddComponent<PlayerMovement>();
        var input = g.AddComponent<PlayerInputManager>();
        var stem = g.AddComponent<PlayerStemina>();
        var inven = g.AddComponent<PlayerInventory>();
        var atk = g.AddComponent<PlayerAttackController>();
        var skill = g.AddComponent<PlayerSkill>();
        g.AddComponent<PlayerDebugMode>();

        var model = Go("Model", g.transform).transform;
        var weapon = Go("WeaponR", model, new Vector3(0.4f, 1f, 0.3f));
        var trail = weapon.AddComponent<XWeaponTrail>();
        // The weapon volume is a thin 0.1 by 0.1 by 1 trigger at the right hand's position.
        Box(weapon, new Vector3(0.1f, 0.1f, 1f), default, true);
        weapon.AddComponent<WeaponGizmo>();
        atk.currentRightWeapon = weapon.AddComponent<WeaponStats>();
        atk.currentRightWeapon.weaponTrail = trail;
        atk.currentWeaponStorage = Go("WeaponStorage", model, new Vector3(0, 1.2f, -0.3f));
        atk.attackEffectPos = Go("AttackEffectPos", model, new Vector3(0, 0, 0.5f)).transform;
        atk.attackEffectPrefab = slash;

        var sensor = Go("Sensor", g.transform);
        sensor.layer = SensorLayer;
        sensor.AddComponent<Rigidbody>().isKinematic = true;
        // A 6 m trigger sphere on SensorLayer, with its own kinematic Rigidbody as on the enemies.
        Sphere(sensor, 6f);
        pm.sensor = sensor.AddComponent<PlayerSensor>();

        pm.pInput = input;
        pm.steminaStat = stem;
        pm.pInventory = inven;
        pm.attackCobtroller = atk;
        pm.anim = anim;
        pm.model = model;
        pm.timeStopEffects = Go("TimeStopEffect", g.transform, default, false);
        pm.healthBarUi = health;
        // 1 << 9 = 512, so ground checks see only the ground layer.
        pm.groundMask = 1 << GroundLayer;
        pm.groundOffset = new Vector3(0, 0.5f, 0);
        pm.groundDistance = 1f;
        pm.leftFoot = Go("LeftFoot", model, new Vector3(-0.2f, 0, 0)).transform;
        pm.rightFoot = Go("RightFoot", model, new Vector3(0.2f, 0, 0)).transform;
        pm.smokePrefab = Fx("FootSmoke", prefabs);
        pm.footSound = Clip("Footstep");
        pm.rollSound = Clip("Roll");
        pm.normalHitSound = Clip("PlayerHit");
        pm.downHitSound = Clip("PlayerDownHit");
        pm.downHitEffect = Fx("DownHitEffect", prefabs);
        pm.damageUIOffset = new Vector3(0, 2, 0);
        pm.maxHealth = 100f;
        pm.currentHealth = 100f;
        pm.playerpower = 10;
        pm.playerBasicForce = 3;
        pm.playerSpeed = 5f;
        pm.attackSpped = 1f;
        pm.currentPassiveStats = new PlayerStats.passiveStats();

        input.playerJoystick = joy;
        input.attackButton = attack;
        input.stopButton = stop;
        stem.steminaUI = stamina;
        stem.maxSteminaAmount = 100f;
        inven.myCoreSlots = new[] { 20000, -1, -1 };
        inven.stats = new EquipmentStats();
        skill.skillPoints = 1;
        // The slot objects also serve as the skill's slot buttons.
        skill.skillSlotButtons = Array.ConvertAll(slots, s => s.gameObject);
        return pm;
    }

    /// <summary>The player's controller: Base (idle/run with footsteps), Hit, Attack (three-hit combo
    /// with the weapon effect event), Action (down, revive, roll), UpperArms.</summary>
    static void PlayerAnimator(Animator a)
    {
        // Base is added first; Hit, Attack and Action keep the index AddLayer returns and pass it
        // to their states.
        a.AddLayer("Base");
        a.AddState("Idle", 1f, true);
        a.AddState("Run", 0.8f, true).AddEvent(0.25f, "FootR").AddEvent(0.75f, "FootL");
        a.AddTransition("Idle", "Run").IfBool("IsMove", true);
        a.AddTransition("Run", "Idle").IfBool("IsMove", false);
        int hit = a.AddLayer("Hit");
        a.AddState("null", 1f, true, hit);
        a.AddState("Hit", 0.4f, false, hit);
        int attack = a.AddLayer("Attack");
        a.AddState("null", 1f, true, attack);
        // Three combo states of 0.6 each fire the WeaponAttackEffect event at 0.35; only Attack3
        // is flagged as the last attack.
        for (int i = 1; i <= 3; i++)
        {
            a.AddState("Attack" + i, 0.6f, false, attack)
                .AddBehaviour(new AnimatorAttackTrigger { startTrailTime = 0.2f, DisableTrailTime = 0.6f, skipMotionTime = 0.5f, activeMoveTime = 0.8f, isMoveStop = true, isLastAttack = i == 3 })
                .AddBehaviour(new AnimatorAttackSounds { soundList = new[] { Clip("Swing" + i) } })
                .AddEvent(0.35f, "WeaponAttackEffect");
            // Attack1 is reached from null by the trigger alone, while Attack2 and Attack3 also
            // need EnableAttackMotionSkip to be true, so the combo advances only while that bool
            // is set.
            var t = a.AddTransition(i == 1 ? "null" : "Attack" + (i - 1), "Attack" + i, attack).IfTrigger("IsAttackTrigger");
            if (i > 1) t.IfBool("EnableAttackMotionSkip", true);
        }
        int action = a.AddLayer("Action");
        a.AddState("null", 1f, true, action);
        a.AddState("Down", 1f, true, action);
        a.AddState("Revive", 0.75f, false, action);
        // The roll's evade window runs from 0.1 to 0.6 of the state.
        a.AddState("Roll", 0.8f, false, action).AddBehaviour(new PlayerRollAnim { startEvadeTime = 0.1f, endEvadeTime = 0.6f, idleRollMoveStop = 0.7f });
        a.AddLayer("UpperArms");
        // The literal 4 stands for UpperArms, the fifth layer added, because its returned index is
        // not kept.
        a.AddState("null", 1f, true, 4);
    }
}

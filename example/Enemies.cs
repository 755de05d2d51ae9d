/*
 * Builds enemy GameObjects in code, adding and setting each component the way a scene would store
 * it. Soldier assembles a body, a nav agent, an animator, a hit receiver, an attack controller
 * whose parts depend on the AttackType, health data and, unless static, a sensor. AttackPart,
 * SoldierAnimator and the shared effect fields feed Soldier. EnemyPrefabs must run before any
 * Soldier call, since Soldier reads those fields and they stay null until then. Boss wires a
 * larger body, its health bar, two pattern tables, a missile, four static generator soldiers and a
 * stage-clear field that its death event triggers.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using XftWeapon;

/// <summary>
/// Enemy objects: soldiers of each attack type (placed, or prefabs for the pools), the ranged
/// soldier's bullet, and the boss with its patterns, hit boxes, missile and generators.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Returns the EnemySet so callers can hook its events. pooled marks pool clones, isStatic
    /// gives 40 instead of 60 health and no sensor or health bar, and bullet is read only for
    /// RangeWeapon.
    /// </summary>
    static EnemySet Soldier(string name, Transform parent, Vector3 pos, AttackType type, bool pooled = false, bool isStatic = false, GameObject bullet = null)
    {
        var g = Go(name, parent, pos);
        // Turned 180 degrees about Y, so the soldier starts with its forward along world -Z.
        g.transform.rotation = Quaternion.Euler(0, 180, 0);
        g.tag = "Enemy";
        g.layer = EnemyLayer;
        // Kinematic, so physics forces never push the body; its movement comes from the
        // NavMeshAgent.
        g.AddComponent<Rigidbody>().isKinematic = true;
        // The 1 by 2 by 1 box centred at y 1 spans y 0 to 2, so the body stands on its origin.
        Box(g, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        var nav = g.AddComponent<NavMeshAgent>();
        nav.speed = 3f;
        // Ranged soldiers stop 7 m away to shoot and the others close to 1.8 m; RayCasting
        // overrides this to 4 m in the switch below.
        nav.stoppingDistance = type == AttackType.RangeWeapon ? 7f : 1.8f;
        var anim = g.AddComponent<Animator>();
        // Read from a field that EnemyPrefabs fills; before that call this and every other shared
        // effect here is null.
        var hitFx = enemyHitFx;
        // The Attack state of the animator carries this trigger. Melee swings get the Down trigger
        // type and camera shake, only RayCasting gets the flash effect, and the 0.3 to 0.6 window
        // is the same for every type.
        SoldierAnimator(anim, new EnemyAttackTrigger
        {
            attackType = type, unarmPos = UnArmedPos.RightArm, hitEffect = hitFx,
            attacTriggerType = type == AttackType.MeleeWeapon ? AttackTriggerType.Down : AttackTriggerType.Normal,
            startTriggerTime = 0.3f, endTriggerTime = 0.6f, DisableTrailTime = 0.7f, activeRotTime = 0.8f,
            attackImpactSound = Clip("EnemyImpact"), useCameraShake = type == AttackType.MeleeWeapon,
            attackEffect = type == AttackType.RayCasting ? rayFlashFx.transform : null,
        });
        var hit = g.AddComponent<HitTrigger>();
        hit.hitSound = Clip("EnemyHit");
        hit.attackBlockSound = Clip("Guard");
        hit.attackBlockEfect = blockFx;
        hit.hitEffectOffset = new Vector3(0, 1, 0);

        // Only the fields that belong to this attack type are filled below; the rest keep their
        // defaults.
        var ctrl = g.AddComponent<EnemyAttackController>();
        ctrl.attackType = type;
        switch (type)
        {
            case AttackType.Unarmed:
                // Unarmed soldiers get four separate strike volumes, arms at y 1 and legs at y
                // 0.4, each 1 m ahead.
                ctrl.leftArmCol = AttackPart("LeftArm", g.transform, new Vector3(-0.3f, 1, 1), AttackTriggerType.Normal, hitFx);
                ctrl.rightArmCol = AttackPart("RightArm", g.transform, new Vector3(0.3f, 1, 1), AttackTriggerType.Normal, hitFx);
                ctrl.leftLegCol = AttackPart("LeftLeg", g.transform, new Vector3(-0.3f, 0.4f, 1), AttackTriggerType.Normal, hitFx);
                ctrl.RightLegCol = AttackPart("RightLeg", g.transform, new Vector3(0.3f, 0.4f, 1), AttackTriggerType.Normal, hitFx);
                break;
            case AttackType.MeleeWeapon:
                ctrl.weaponCol = AttackPart("Sword", g.transform, new Vector3(0.3f, 1, 1), AttackTriggerType.Down, hitFx);
                // The trail sits on the sword volume's own object, so it moves with that volume.
                ctrl.weaponTrail = ctrl.weaponCol.gameObject.AddComponent<XWeaponTrail>();
                break;
            case AttackType.Generic:
                ctrl.attackPos = AttackPart("AttackArea", g.transform, new Vector3(0, 1, 1), AttackTriggerType.Normal, hitFx);
                break;
            case AttackType.RangeWeapon:
                // Shots leave from 1.2 m up and 1.2 m ahead; enemyBulletObj is null when no bullet
                // was passed in.
                ctrl.enemyFirePos = Go("FirePos", g.transform, new Vector3(0, 1.2f, 1.2f)).transform;
                ctrl.MuzzleFlashParticle = ctrl.enemyFirePos.gameObject.AddComponent<ParticleSystem>();
                ctrl.enemyBulletObj = bullet;
                ctrl.bulletSpeed = 10f;
                break;
            case AttackType.RayCasting:
                // A view cone of 6 m and 60 degrees that only looks at the player layer, 1 << 8 =
                // 256, instead of a collider volume.
                var view = Go("RaycastField", g.transform, new Vector3(0, 1, 0)).AddComponent<FieldOfView>();
                view.viewRadius = 6f;
                view.viewAngle = 60f;
                view.targetMask = 1 << PlayerLayer;
                ctrl.raycastCol = view;
                // Stopping at 4 m keeps the player inside the 6 m view radius set above.
                nav.stoppingDistance = 4f;
                break;
        }

        var set = g.AddComponent<EnemySet>();
        set.enemyType = EnemyType.Soldier;
        set.enemyMaxHealth = isStatic ? 40f : 60f;
        // Copied after the maximum is set, so the soldier starts at full health: 60, or 40 when
        // static.
        set.enemyCurrentHealth = set.enemyMaxHealth;
        set.enemyDamage = 8;
        set.isPoolObject = pooled;
        set.staticEnemy = isStatic;
        set.enemyAttackDelay = 1.5f;
        set.enemyAttackStartDelay = 0.3f;
        set.destroyTime = 3f;
        // A fresh, empty event, so listeners such as the boss's generator counter can be added as
        // soon as Soldier returns.
        set.onDeathEvent = new UnityEvent();
        set.warningAttackSound = Clip("EnemyWarning");
        set.attackWarningEffect = warningFx;
        set.attackWarningPos = Go("WarningPos", g.transform, new Vector3(0, 2.5f, 0)).transform;
        set.deadSound = Clip("EnemyDead");
        set.deadEffects = deadFx;
        // Static soldiers skip both the health bar and the sensor.
        if (!isStatic)
        {
            set.healthUIObj = healthBar;
            var sensor = Go("Sensor", g.transform);
            sensor.layer = SensorLayer;
            // The sensor gets its own kinematic Rigidbody on SensorLayer; by BuildGlobal's
            // collision rules it ignores bullets, attacks and other sensors.
            sensor.AddComponent<Rigidbody>().isKinematic = true;
            // Sensor radius is 10 m for ranged soldiers and 6 m otherwise; findRidius is 1.5 times
            // that, so 15 m or 9 m.
            float r = type == AttackType.RangeWeapon ? 10f : 6f;
            Sphere(sensor, r);
            var es = sensor.AddComponent<EnemySensor>();
            es.enemySet = set;
            es.normalRidius = r;
            es.findRidius = r * 1.5f;
            set.enemySensor = es;
        }
        // The target mark starts inactive, 2.5 m up, level with the warning position.
        g.AddComponent<EnemyTargetCheck>().effect = Go("TargetMark", g.transform, new Vector3(0, 2.5f, 0), false);
        return set;
    }

    /// <summary>
    /// Shared prefabs set by EnemyPrefabs and read by every Soldier call.
    /// </summary>
    static GameObject enemyHitFx, rayFlashFx, blockFx, warningFx, deadFx, healthBar;

    /// <summary>Global prefabs the enemies of every scene share.</summary>
    static void EnemyPrefabs()
    {
        // All of these are created under the prefabs root, so BuildGlobal must have made that root
        // first.
        enemyHitFx = Fx("EnemyHitSpark", prefabs);
        rayFlashFx = Fx("RayFlash", prefabs);
        blockFx = Fx("BlockSpark", prefabs);
        warningFx = Fx("AttackWarning", prefabs);
        deadFx = Fx("DeadExplosion", prefabs);
        // The death explosion carries its own sound component and clip.
        deadFx.AddComponent<OnEnablePlaySoundEffects>().playClip = Clip("Explosion");
        var bar = Ui("EnemyHealthBar", prefabs).AddComponent<UIEnemyHealthBar>();
        // A Filled image, so the bar can be drawn by fill amount.
        bar.fillSlider = Img("Fill", bar.transform, true);
        healthBar = bar.gameObject;
    }

    /// <summary>
    /// Every attack volume is a 0.6 by 0.8 by 1.8 trigger box on EnemyAttackLayer. It starts
    /// disabled, so it touches nothing until turned on, and BuildGlobal's rules keep it from
    /// touching the player's AttackLayer volumes.
    /// </summary>
    static Collider AttackPart(string name, Transform parent, Vector3 pos, AttackTriggerType type, GameObject hitFx)
    {
        var g = Go(name, parent, pos);
        g.layer = EnemyAttackLayer;
        var c = Box(g, new Vector3(0.6f, 0.8f, 1.8f), default, true);
        c.enabled = false;
        var e = g.AddComponent<EnemyAttack>();
        e.attackType = type;
        e.hitEffect = hitFx;
        return c;
    }

    /// <summary>Base (idle/chase with footsteps), Hit (hit, block), Attack (one swing driven by the
    /// trigger), Action (down, revive).</summary>
    static void SoldierAnimator(Animator a, EnemyAttackTrigger attack)
    {
        // States give their layer index as the last argument, left out for Base. The literals 1 to
        // 3 follow the order of the AddLayer calls, so reordering the layers means changing them
        // too.
        a.AddLayer("Base");
        a.AddState("Idle", 1f, true);
        a.AddState("Chase", 0.8f, true).AddEvent(0.25f, "FootR").AddEvent(0.75f, "FootL");
        a.AddTransition("Idle", "Chase").IfBool("IsChase", true);
        a.AddTransition("Chase", "Idle").IfBool("IsChase", false);
        a.AddLayer("Hit");
        a.AddState("null", 1f, true, 1);
        a.AddState("Hit", 0.4f, false, 1);
        a.AddState("BlockHit", 0.4f, false, 1);
        a.AddLayer("Attack");
        a.AddState("null", 1f, true, 2);
        a.AddState("Attack", 1f, false, 2).AddBehaviour(attack);
        // Only the Attack layer gets a transition here, fired by AttackTrigger; the Hit and Action
        // states have none.
        a.AddTransition("null", "Attack", 2).IfTrigger("AttackTrigger");
        a.AddLayer("Action");
        a.AddState("null", 1f, true, 3);
        a.AddState("Down", 1f, true, 3);
        a.AddState("Revive", 0.5f, false, 3);
    }

    /// <summary>The ranged soldier's bullet (pool "EnemyBullet"): flies by its Rigidbody, hits the player.</summary>
    static GameObject Bullet(Transform fx)
    {
        // The bullet and its impact and trail effects are children of the fx root that is passed
        // in, not of prefabs.
        var g = Go("Bullet", fx);
        g.layer = BulletLayer;
        // A non-kinematic Rigidbody, so the bullet moves under physics; Sphere makes its 0.3 m
        // collider a trigger by default.
        g.AddComponent<Rigidbody>();
        Sphere(g, 0.3f);
        var e = g.AddComponent<EnemyAttack>();
        e.attackType = AttackTriggerType.Normal;
        var p = g.AddComponent<BulletProjectile>();
        p.impactParticle = Fx("BulletImpact", fx);
        p.projectileParticle = Fx("BulletTrail", fx);
        p.projectileParticle.AddComponent<ParticleSystem>();
        p.projectileParticle.AddComponent<ParticleTimeStop>();
        g.AddComponent<PhysicsStop>();
        return g;
    }

    /// <summary>
    /// Returns the BossAI; fx is the parent for the boss's effects, health bar and missile.
    /// </summary>
    static BossAI Boss(Transform root, Vector3 pos, Transform fx)
    {
        var g = Go("Boss", root, pos);
        g.transform.rotation = Quaternion.Euler(0, 180, 0);
        g.tag = "Enemy";
        g.layer = EnemyLayer;
        g.AddComponent<Rigidbody>().isKinematic = true;
        // The 2 by 3 by 2 box centred at y 1.5 spans from the ground up to 3 m.
        Box(g, new Vector3(2, 3, 2), new Vector3(0, 1.5f, 0));
        var nav = g.AddComponent<NavMeshAgent>();
        nav.speed = 2.5f;
        nav.stoppingDistance = 3f;
        var a = g.AddComponent<Animator>();
        a.AddLayer("Base");
        a.AddState("Idle", 1f, true);
        a.AddState("Chase", 1f, true).AddEvent(0.25f, "FootR").AddEvent(0.75f, "FootL");
        a.AddTransition("Idle", "Chase").IfBool("IsChase", true);
        a.AddTransition("Chase", "Idle").IfBool("IsChase", false);
        a.AddLayer("Hit");
        a.AddState("null", 1f, true, 1);
        a.AddState("Hit", 0.4f, false, 1);
        a.AddLayer("Attack");
        a.AddState("null", 1f, true, 2);
        a.AddState("MeleeAttack", 1.2f, false, 2);
        // The Jump state carries the landing hit: a Down-type raycast attack between 0.6 and 0.7
        // of the state, with camera shake and no rotation control.
        a.AddState("Jump", 1.5f, false, 2).AddBehaviour(new EnemyAttackTrigger
        {
            attackType = AttackType.RayCasting, attacTriggerType = AttackTriggerType.Down, hitEffect = Fx("ShockWave", fx),
            startTriggerTime = 0.6f, endTriggerTime = 0.7f, isRotControl = false, useCameraShake = true, attackImpactSound = Clip("BossLanding"),
        });
        a.AddState("Shoot", 0.8f, false, 2);
        a.AddLayer("Action");
        a.AddState("null", 1f, true, 3);
        a.AddState("Dead", 1f, true, 3);
        a.AddState("Rage", 1.25f, false, 3);
        g.AddComponent<HitTrigger>().hitSound = Clip("BossHit");
        var ctrl = g.AddComponent<EnemyAttackController>();
        ctrl.attackType = AttackType.RayCasting;

        var boss = g.AddComponent<BossAI>();
        boss.bossName = "공장 관리자";
        boss.enemyMaxHealth = 300f;
        // Starts equal to the 300 maximum.
        boss.enemyCurrentHealth = 300f;
        boss.enemyArmor = 2;
        boss.onDeathEvent = new UnityEvent();
        boss.rageUnityEvent = new UnityEvent();
        // The boss bar is a child of fx and is given a vertical offset of 300.
        var bar = Ui("BossHealthBar", fx).AddComponent<EnemyBossHealth>();
        bar.enemyName = Txt("Name", bar.transform);
        bar.valueImage = Img("Fill", bar.transform, true);
        bar.offset = new Vector2(0, 300);
        boss.healthUI = bar.gameObject;
        boss.attackWarningPos = Go("WarningPos", g.transform, new Vector3(0, 4, 0)).transform;
        boss.attackWarningEffect = Fx("BossWarning", fx);
        // The super mode effect starts inactive on the boss.
        boss.superModeEffect = Go("SuperModeEffect", g.transform, default, false);
        boss.superModeEffect.AddComponent<ParticleSystem>();
        boss.superModeEffect.AddComponent<ParticleTimeStop>();
        boss.normalHitEffect = Fx("BossHitSpark", fx);
        boss.bossFirePosition = Go("FirePos", g.transform, new Vector3(0, 1f, 2.5f)).transform;
        boss.bossFireObj = Missile(fx);
        boss.bossWaringFire = Fx("MissileMarker", fx);
        // The field hit box starts inactive. BossAI and the attack controller both receive this
        // one FieldOfView, so they work on the same cone.
        var view = Go("FieldHitBox", g.transform, default, false).AddComponent<FieldOfView>();
        view.targetMask = 1 << PlayerLayer;
        boss.fieldHitBox = view;
        ctrl.raycastCol = view;
        // A 1 m trigger cube 2 m ahead on EnemyAttackLayer, inactive at first; boxHitActive and
        // boxHitBox both point at this one object.
        var box = Go("BoxHit", g.transform, new Vector3(0, 1, 2), false);
        box.layer = EnemyAttackLayer;
        Box(box, Vector3.one, default, true);
        box.AddComponent<EnemyAttack>().attackType = AttackTriggerType.Normal;
        boss.boxHitActive = box;
        boss.boxHitBox = box.AddComponent<EnemyHitboxSensor>();
        boss.walkSound = Clip("BossStep");
        boss.warningAttackSound = Clip("BossWarning");
        boss.hitSound = Clip("BossHit");
        boss.deadSound = Clip("BossDead");
        boss.superModeHitSound = Clip("BossGuard");
        // Two pattern tables made from the same three moves, with base cooldowns of 3 s and 2 s.
        // The skills use twice the base, so 6 s or 4 s.
        boss.bossPatternManager = new[] { Patterns(boss, 3f), Patterns(boss, 2f) };
        g.AddComponent<EnemyTargetCheck>().effect = Go("TargetMark", g.transform, new Vector3(0, 4, 0), false);

        // Rage brings out four generators; each one destroyed counts toward ending the guard.
        var generators = Go("Generators", root, default, false);
        // Generators are static unarmed soldiers 6 m off the boss on both X and Z: i 0 and 1 at X
        // -6, i 2 and 3 at X +6, even i at Z -6 and odd i at Z +6.
        for (int i = 0; i < 4; i++)
        {
            var gen = Soldier("Generator" + i, generators.transform, pos + new Vector3(i < 2 ? -6 : 6, 0, i % 2 == 0 ? -6 : 6), AttackType.Unarmed, false, true);
            gen.onDeathEvent.AddListener(boss.KillGeneratorCount);
        }
        // The Generators parent was created inactive, so the generators appear only when
        // rageUnityEvent fires.
        boss.rageUnityEvent.AddListener(() => generators.SetActive(true));
        // A stage-clear field with no spawn points and a clearExp of 100; it serves only as the
        // target of the boss's death event.
        var clear = Go("BossClear", root).AddComponent<MonsterSpawnField>();
        clear.after = MonsterSpawnField.EventAfterKilledAll.StageClear;
        clear.spawnPoints = new SpawnPoint[0];
        clear.clearExp = 100f;
        boss.onDeathEvent.AddListener(clear.StageClear_WhenMonsterAllDie);
        return boss;
    }

    /// <summary>Chances out of 100: basic swing within 4 m always, jump 4..12 m 60 %, missile 6..30 m 80 %.</summary>
    static BossAI.BossPattern Patterns(BossAI boss, float cool)
    {
        return new BossAI.BossPattern
        {
            list = new[]
            {
                Pattern(boss.BossBasicAttack, 0, 4, cool, 100, true),
                Pattern(boss.BossSkillTypeA, 4, 12, cool * 2, 60, false),
                Pattern(boss.BossSkillTypeB, 6, 30, cool * 2, 80, false),
            }
        };
    }

    /// <summary>
    /// Every pattern uses the same box, 2 m ahead and 3 by 2 by 3; only the basic attack sets
    /// useHitBox.
    /// </summary>
    static BossAI.BossPattern.PatternList Pattern(UnityAction play, float min, float max, float cool, float chance, bool hitBox)
    {
        var p = new BossAI.BossPattern.PatternList
        {
            playPattern = new UnityEvent(), patternTargetMinDistance = min, patternTargetDistance = max,
            patternCoolTime = cool, patternChance = chance, useHitBox = hitBox,
            boxPosition = new Vector3(0, 1, 2), boxScale = new Vector3(3, 2, 3),
        };
        // The given boss method is the only listener, so invoking playPattern runs that move.
        p.playPattern.AddListener(play);
        return p;
    }

    /// <summary>The boss's homing missile: flies to the marker, bursts on arrival or on contact.</summary>
    static GameObject Missile(Transform fx)
    {
        // The missile has no Rigidbody; MoveToTargetStop moves it at speed 8. It sits on
        // BulletLayer, which sensors ignore.
        var g = Go("BossMissile", fx);
        g.layer = BulletLayer;
        var col = Sphere(g, 0.5f);
        var move = g.AddComponent<MoveToTargetStop>();
        move.col = col;
        move.speed = 8f;
        var e = g.AddComponent<EnemyAttack>();
        e.attackType = AttackTriggerType.Down;
        // The blast only looks for the player layer, within a 3 m radius.
        e.mask = 1 << PlayerLayer;
        e.radius = 3f;
        e.hitEffect = Fx("MissileBlast", fx);
        var p = g.AddComponent<ProjectileScript>();
        p.impactParticle = Fx("MissileImpact", fx);
        p.projectileParticle = Fx("MissileTrail", fx);
        p.col = col;
        return g;
    }
}

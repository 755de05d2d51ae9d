using System;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs 6 (boss), 11 (spawn fields) and 12 (level and stats) on Stage1. The player is set down near
/// the fields or the boss instead of walking the 40-75 m from the stage start. Random is seeded per
/// test (Host.Reset), so the boss's chance rolls come out the same every run.
/// </summary>
public class BossAndStageTests : GameTest
{
    static PlayerMovement P => PlayerMovement.Instance;

    static void Put(float x, float z) => P.transform.position = new Vector3(x, 0, z);

    static bool WaitFor(Func<bool> done, float seconds, float step = 0.05f)
    {
        for (float t = 0; t < seconds && !done(); t += step) Host.Run(step);
        return done();
    }

    /// <summary>The boss's Attack-layer state: null, MeleeAttack, Jump or Shoot.</summary>
    static string AttackState(BossAI boss)
    {
        var info = boss.GetComponent<Animator>().GetCurrentAnimatorStateInfo(2);
        foreach (var s in new[] { "MeleeAttack", "Jump", "Shoot" })
            if (info.IsName(s)) return s;
        return "null";
    }

    /// <summary>Steps into the boss zone (it wakes the boss), then stands at (x, z) before the boss picks.</summary>
    static BossAI WakeBoss(float x, float z)
    {
        Boot("Stage1");
        Play("wait 0.5");
        var boss = Object.FindObjectOfType<BossAI>();
        foreach (var level in boss.bossPatternManager) level.list[1].patternChance = 100;   // the jump always: picks go by distance
        Put(0, 62);
        Assert.True(WaitFor(() => boss.enemyStats != EnemyStats.Idle, 0.5f, 1 / 60f), "the boss wakes");
        Put(x, z);
        return boss;
    }

    /// <summary>Past the entry zone (which shows the attack button), then onto a spawn field.</summary>
    static void EnterField(float x)
    {
        Boot("Stage1");
        Play("move 0 1", "wait 1", "release");
        Put(x, 40);
        Play("wait 0.5");
    }

    static bool FightWave()
    {
        return WaitFor(() =>
        {
            Play("press Attack");
            return Array.TrueForAll(Object.FindObjectsOfType<EnemySet>(), e => !e.name.EndsWith("(Clone)") || e.isDead);
        }, 6f);
    }

    static bool DoorOpen(string field) => GameObject.Find(field + "Door").GetComponent<Collider>().isTrigger;

    // ---------- job 6: the boss ----------

    [Fact]
    public void BossWakesInItsZoneAndItsMissileLandsOnThePlayer()
    {
        var boss = WakeBoss(-5, 63);   // 13 m: only the missile reaches
        Assert.Contains("Name: \"공장 관리자\"", ScreenText());
        Assert.True(WaitFor(() => AttackState(boss) == "Shoot", 2f), "the boss fires");
        Assert.True(WaitFor(() => P.currentHealth < 100f, 3f), "the missile lands");
        Assert.Equal(80f, (float)P.currentHealth);
        Assert.True(P.anim.GetCurrentAnimatorStateInfo(3).IsName("Down"), "a missile knocks down");
    }

    [Theory]
    [InlineData(63.5f, "Jump", 0f)]            // 11.5 m: the jump, but its field (radius 10) misses
    [InlineData(66f, "Jump", 30f)]             // 9 m: distances are metres, not squared
    [InlineData(70f, "Jump", 30f)]             // 5 m: the jump lands inside the field
    [InlineData(72.5f, "MeleeAttack", 15f)]    // 2.5 m: the box swing
    public void BossPicksItsAttackByDistanceAndHitsOnlyWhereItReaches(float z, string attack, float damage)
    {
        var boss = WakeBoss(0, z);
        Assert.True(WaitFor(() => AttackState(boss) != "null", 2f), "the boss attacks");
        Assert.Equal(attack, AttackState(boss));
        Play("wait 1.5");
        Assert.Equal(100f - damage, (float)P.currentHealth);
    }

    [Fact]
    public void APatternFiresAsOftenAsItsChanceAndCoolsDownInSeconds()
    {
        var boss = WakeBoss(0, 70);   // 5 m: only the jump reaches
        boss.bossPatternManager[0].list[1].patternChance = 0;   // out of 100: never
        Assert.False(WaitFor(() => AttackState(boss) == "Jump", 2f), "a 0 % pattern fired");
        Assert.Equal("MeleeAttack", AttackState(boss));   // it walked up and swung instead
        var swing = boss.bossPatternManager[0].list[0];
        float left = swing.patternCurrentCoolTime;
        Play("wait 1");
        Assert.Equal(left - 1f, swing.patternCurrentCoolTime, 0.01f);
    }

    [Fact]
    public void RageInTheJumpsHitWindowLeavesTheNextJumpItsHit()
    {
        var boss = WakeBoss(0, 63.5f);   // 11.5 m: the jump, whose field misses
        Assert.True(WaitFor(() => Host.Sounds.Exists(s => s.StartsWith("BossLanding ")), 3f, 1 / 60f), "it lands");
        boss.GetHit(Vector3.zero, 172);   // rage, inside the jump's hit window
        Assert.True(WaitFor(() =>
        {
            Put(boss.transform.position.x, boss.transform.position.z - 5);   // in the next jump's field
            return AttackState(boss) == "Jump";
        }, 3f), "it jumps again");
        Play("wait 1.5");
        Assert.Equal(70f, (float)P.currentHealth);
    }

    [Fact]
    public void BossWithoutAHealthBarTakesHitsAndDies()
    {
        Boot("Stage1");
        var boss = Object.FindObjectOfType<BossAI>();
        boss.healthUI = null;   // Setting allows a boss with none
        Play("wait 0.5");
        boss.GetHit(Vector3.zero, 50);
        Assert.Equal(252f, (float)boss.enemyCurrentHealth);
        boss.GetHit(Vector3.zero, 400);
        Play("wait 1");
        Assert.Equal(EnemyStats.Die, boss.enemyStats);
    }

    [Fact]
    public void MissileBurstsOnItsMarkerNotOnAPlayerWhoRanOff()
    {
        WakeBoss(-5, 63);
        Assert.True(WaitFor(() => GameObject.Find("MissileMarker(Clone)") != null, 2f), "the marker is set");
        var marker = GameObject.Find("MissileMarker(Clone)");
        Play("move -1 0", "wait 1.2", "release", "wait 1.5");
        Assert.True(marker == null, "the marker goes with the burst");
        Assert.Equal(100f, (float)P.currentHealth);
    }

    [Fact(Timeout = 30000)]   // a boss loop that stops yielding would hang the run
    public async Task RageMidAttackGuardsTheBossUntilAllFourGeneratorsDie()
    {
        await Task.Run(() =>
        {
            var boss = WakeBoss(-5, 63);
            Assert.True(WaitFor(() => AttackState(boss) == "Shoot", 2f), "the boss fires");
            // The damage of many sword hits at once (the hit path is the attack job's): 300 -> 130, under 45 %.
            boss.GetHit(Vector3.zero, 172);
            Assert.True(boss.superModeEffect.activeSelf);
            boss.GetHit(Vector3.zero, 50);
            Assert.Equal(130f, (float)boss.enemyCurrentHealth);
            Assert.Contains("GuardLabel(Clone)/Text: \"Guard\"", ScreenText());

            Put(-15, 35);        // out of every pattern's reach during the roar
            Play("wait 1.5");    // then the generators come out and the boss gives chase
            Assert.Equal(EnemyStats.Chase, boss.enemyStats);
            var generators = Array.FindAll(Object.FindObjectsOfType<EnemySet>(), e => e.name.StartsWith("Generator"));
            Assert.Equal(4, generators.Length);
            for (int i = 0; i < 3; i++) generators[i].DownHit(40);
            Play("wait 0.1");
            boss.GetHit(Vector3.zero, 50);
            Assert.Equal(130f, (float)boss.enemyCurrentHealth);

            generators[3].DownHit(40);
            Play("wait 0.1");
            Assert.False(boss.superModeEffect.activeSelf);
            boss.GetHit(Vector3.zero, 50);
            Assert.Equal(82f, (float)boss.enemyCurrentHealth);
        });
    }

    [Fact]
    public void GeneratorTurnedOffAndOnTakesEachBlowOnce()
    {
        EnterField(0);   // past the entry zone, so the attack button shows
        var boss = Object.FindObjectOfType<BossAI>();
        Put(0, 62);
        Assert.True(WaitFor(() => boss.enemyStats != EnemyStats.Idle, 0.5f, 1 / 60f), "the boss wakes");
        boss.GetHit(Vector3.zero, 172);   // rage brings the generators out
        Put(-15, 35);
        Play("wait 1.5");
        var gen = Array.Find(Object.FindObjectsOfType<EnemySet>(), e => e.name == "Generator0");
        gen.gameObject.SetActive(false);
        Play("wait 0.1");
        gen.gameObject.SetActive(true);
        Put(gen.transform.position.x, gen.transform.position.z - 1.5f);
        Play("wait 0.3", "press Attack", "wait 0.4");
        Assert.Equal(30f, gen.enemyCurrentHealth);   // 10 once
    }

    [Fact]
    public void BossDeathClearsTheStageAndOneLargeExpGainRaisesSeveralLevels()
    {
        var boss = WakeBoss(-5, 63);
        boss.GetHit(Vector3.zero, 400);   // a killing blow (as above) brings no rage
        Play("wait 1.5");
        Assert.Equal(EnemyStats.Die, boss.enemyStats);
        Assert.Null(GameObject.Find("Generators"));
        string screen = ScreenText();
        Assert.DoesNotContain("공장 관리자", screen);   // the health bar went back to its pool
        Assert.Contains("EXP + 100", screen);
        // 100 exp from level 1 (costs 5, 15, 30, 50): level 5, each level gained adds its bonus (2+3+4+5).
        Assert.Equal(5, (int)P.playerLevel);
        Assert.Equal(0f, (float)P.currentExp);
        Assert.Equal(75f, (float)P.nextExp);
        Assert.Equal(5, P.pSkill.skillPoints);
        Assert.Contains("PowerUp: \"Power 10 -> 24\"", screen);
        Assert.Contains("ArmorUp: \"Armor 0 -> 2\"", screen);
        Assert.Contains("HealthUp: \"Health 100 -> 170\"", screen);
        Assert.Equal(24, (int)P.playerpower);
        Assert.Equal(170f, (float)P.maxHealth);
        Assert.Contains("[SkillPoint]", screen);
    }

    // ---------- job 11: spawn fields ----------

    [Fact]
    public void SpawnFieldWaveFoughtDownOpensTheDoor()
    {
        EnterField(-12);
        Assert.Contains("Brawler(Clone)", ScreenText());
        Assert.False(DoorOpen("DoorField"));
        Assert.True(FightWave(), "the wave dies");
        Assert.True(DoorOpen("DoorField"));
    }

    [Theory]
    [InlineData("TalkField", -4f, true, false, false)]
    [InlineData("DoorTalkField", 4f, true, true, false)]
    [InlineData("ClearField", 12f, false, false, true)]
    public void SpawnFieldActsOnlyWhenTheWholeWaveIsDead(string field, float x, bool talk, bool door, bool win)
    {
        EnterField(x);
        Assert.Null(GameObject.Find(field));   // a field spawns once, then turns itself off
        // Kills the wave directly, one by one (the sword path is the test above).
        var wave = Array.FindAll(Object.FindObjectsOfType<EnemySet>(), e => e.name.EndsWith("(Clone)"));
        Assert.NotEmpty(wave);
        foreach (var e in wave)
        {
            Assert.DoesNotContain("[Window TalkWindow]", ScreenText());
            Assert.False(DoorOpen(field));
            e.DownHit(100);
            Play("wait 0.5");
        }
        string screen = ScreenText();
        Assert.Equal(talk, screen.Contains("[Window TalkWindow]") && screen.Contains("RightName/Text: \"본부\""));
        Assert.Equal(door, DoorOpen(field));
        Assert.Equal(win, screen.Contains("Exp: \"EXP + 30\""));
    }

    // ---------- job 12: level and stats ----------

    [Fact]
    public void StageClearExpRaisesTheLevelAndTheStatsWindowShowsTheAddedCore()
    {
        // A saved game with the power core (attack 5) in the first core slot.
        PlayerPrefs.SetString("CoreSlots", "[21001,-1,-1]");
        PlayerPrefs.SetString("SkillSlots", "[-1,-1,-1]");
        EnterField(12);
        Assert.True(FightWave(), "the wave dies");
        Play("wait 0.5");
        Assert.Contains("Exp: \"EXP + 30\"", ScreenText());
        Assert.Equal(3, (int)P.playerLevel);

        Play("click Menu", "wait 0.2");
        string screen = ScreenText();
        Assert.Contains("Power: \"20 (+5)\"", screen);     // 10 + levels 2 and 3, and the core's 5
        Assert.Contains("Health: \"125 (+0)\"", screen);
        Assert.Contains("Armor: \"1 (+0)\"", screen);
    }
}

/*
 * Checks the player's attacks, the time stop, enemy soldiers and bullets, and the player's hits,
 * death and revive. Each test boots a scene and drives it with Play's script steps ("wait", "move
 * x z", "release", "press", "click"). It then checks the player singleton, the EnemySet objects in
 * the scene, the clip names in Host.Sounds and the text from ScreenText. StageAt and WalkToSoldier
 * do the shared setup, and Enemy and Sound are the lookups most tests use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Attack, time stop, soldiers, the ranged soldier, and the player's hits, death and revive.</summary>
public class CombatTests : GameTest
{
    /// <summary>
    /// The getter reads Instance on each use, so it always gives the player of the scene that Boot
    /// loaded last.
    /// </summary>
    static PlayerMovement P => PlayerMovement.Instance;

    /// <summary>
    /// Returns the first EnemySet whose object name starts with the prefix, so "Soldier" also
    /// matches a "Soldier(Clone)". Returns null when none match. If several match, the one returned
    /// depends on the order of FindObjectsOfType.
    /// </summary>
    static EnemySet Enemy(string name) =>
        Object.FindObjectsOfType<EnemySet>().FirstOrDefault(e => e.name.StartsWith(name));

    /// <summary>
    /// Matches the clip name plus a space, so Sound("Swing1") does not count entries for a clip
    /// such as "Swing10".
    /// </summary>
    static int Sound(string clip) => Host.Sounds.Count(s => s.StartsWith(clip + " "));

    /// <summary>Stage1 past the entry zone (which shows the attack and stop buttons), then moved to
    /// a spot: setup in place of a long walk.</summary>
    static void StageAt(float x, float z)
    {
        Boot("Stage1");
        Play("wait 0.5", "move 0 1", "wait 0.8", "release");
        // The player is moved only after the forward walk, so the entry zone has already been
        // crossed when the test starts.
        P.transform.position = new Vector3(x, 0, z);
        // Lets a few frames run at the new spot before the test's own steps.
        Play("wait 0.3");
    }

    /// <summary>Walks up to the melee soldier at z 16; its sensor (radius 6) finds the player.</summary>
    static EnemySet WalkToSoldier()
    {
        Boot("Stage1");
        // Walks forward from the stage start for 2.1 s and then stops.
        Play("wait 0.5", "move 0 1", "wait 2.1", "release");
        return Enemy("Soldier");
    }

    [Fact]
    public void AttackFacesTheNearestEnemyHitsItAndDrainsStamina()
    {
        var soldier = WalkToSoldier();
        Play("wait 1.2");   // it has come up to striking distance
        Play("press Attack", "wait 0.4");
        Assert.True(soldier.enemyCurrentHealth < 60f, "hit: " + soldier.enemyCurrentHealth);
        // A single swing takes 5 from the 100 stamina that TownRefusesAttackAndTimeStop finds
        // untouched.
        Assert.Equal(95f, P.steminaStat.currentSteminaAmount);
        Assert.True(soldier.GetComponent<EnemyTargetCheck>().effect.activeSelf, "target highlighted");
        // A dot product above 0.99 keeps the model within about 8 degrees of +z, the way to the
        // soldier ahead.
        Assert.True(Vector3.Dot(P.model.forward, Vector3.forward) > 0.99f, "faces the soldier");
        Assert.Equal(1, Sound("Swing1"));
        var bar = Object.FindObjectsOfType<UIEnemyHealthBar>().Single(b => b.target == soldier.transform);
        // 60 is the soldier's full health, the same figure the hit check above compares against.
        Assert.Equal(soldier.enemyCurrentHealth / 60f, bar.fillSlider.fillAmount);

        var crate = GameObject.Find("Crate").transform;   // an obstacle is pushed, not damaged
        P.transform.position = crate.position + new Vector3(0, 0, -1.5f);
        Play("wait 0.6", "press Attack", "wait 0.4");
        // (-3, 0, 6) is taken as the crate's starting spot, and more than 0.2 m from it counts as
        // pushed.
        Assert.True(Vector3.Distance(crate.position, new Vector3(-3, 0, 6)) > 0.2f, "pushed: " + crate.position);
    }

    [Fact]
    public void AnAttackStateWithoutMoveStopLeavesWalkingFree()
    {
        StageAt(0, 5);
        // Builds an attack state by hand whose behaviour sets only trail times and a move time.
        // The test expects this state not to lock walking.
        P.anim.AddState("FreeSwing", 0.6f, false, P.AttackLayer)
            .AddBehaviour(new AnimatorAttackTrigger { startTrailTime = 0.2f, DisableTrailTime = 0.6f, activeMoveTime = 0.8f });
        P.anim.Play("FreeSwing", P.AttackLayer);
        Play("move 0 1", "wait 0.4", "release");
        // The player starts at z 5, so at least 1 m of walking must happen during the swing.
        Assert.True(P.transform.position.z > 6f, "walks while swinging: " + P.transform.position);
        Play("wait 0.5", "move 0 1", "wait 0.4", "release");
        // The second walk must take the player another 1.5 m past the first check.
        Assert.True(P.transform.position.z > 7.5f, "walks after it: " + P.transform.position);
    }

    [Fact]
    public void GuardsShowALabelAndABackAttackHitsHarder()
    {
        StageAt(-8f, 10.5f);   // facing the all-round guard dummy
        var dummy = Enemy("ShieldDummy");
        Play("press Attack", "wait 0.4");
        Assert.Equal(40f, dummy.enemyCurrentHealth);
        Assert.Contains("GuardLabel(Clone)/Text: \"Guard\"", ScreenText());

        var gunner = Enemy("Gunner");   // front guard, at (8, 28) facing -z
        P.transform.position = new Vector3(8, 0, 26);
        Play("wait 1.2", "press Attack", "wait 0.4");
        Assert.Equal(60f, gunner.enemyCurrentHealth);
        // Two guard sounds: one from the dummy's block and one from the gunner's front guard.
        Assert.Equal(2, Sound("Guard"));

        // Time stopped, so it does not turn round: from behind, 10 power deals 15.
        Play("press Stop");
        P.transform.position = new Vector3(8, 0, 30);
        Play("wait 0.5", "press Attack", "wait 0.4");
        // The stopped gunner still faces -z, and the player at z 30 is now behind it, since the
        // gunner stands at z 28.
        Assert.Equal(45f, gunner.enemyCurrentHealth);
    }

    [Fact]
    public void TownRefusesAttackAndTimeStop()
    {
        Boot("Town");
        Play("wait 0.5", "press Attack", "press Stop", "wait 0.5");
        Assert.Equal(0, Sound("Swing1"));
        // timeState stays false, so the Stop press did not stop time.
        Assert.False(StageTimeManager.Instance.timeState);
        // No stamina was spent, so the Attack press did not start a swing.
        Assert.Equal(100f, P.steminaStat.currentSteminaAmount);
    }

    [Fact]
    public void StopButtonFreezesEnemiesUntilPressedAgain()
    {
        var soldier = WalkToSoldier();
        Play("wait 0.3");
        // The soldier must be chasing before the stop, so its unchanged z below shows the freeze.
        Assert.Equal(EnemyStats.Chase, soldier.enemyStats);
        Play("press Stop");
        float z = soldier.transform.position.z;
        Play("wait 1");
        Assert.Equal(z, soldier.transform.position.z);
        Assert.True(P.timeStopEffects.activeSelf);
        var sparks = GameObject.Find("Sparks").GetComponent<ParticleSystem>();
        Assert.Equal(0f, sparks.main.simulationSpeed);
        string screen = ScreenText();
        // 7.97 is 10 minus 2.03, a drain at 2 a second for a little more than the one second
        // waited.
        Assert.Contains("Time STOPPED gauge=7.97/10", screen);   // 2 a second
        // The fill is the gauge over its maximum, 7.97 / 10, shown to one decimal place.
        Assert.Contains("TimeStopGauge fill=0.8", screen);

        // It keeps its facing: a swing from behind is a back attack, 10 power deals 15.
        Vector3 front = P.transform.position;
        P.transform.position = soldier.transform.position + new Vector3(0, 0, 4f);   // round behind it
        Play("wait 0.2");
        // The player goes 4 m past the soldier and then comes back to 1.6 m, so it approaches from
        // the +z side, behind the soldier.
        P.transform.position = soldier.transform.position + new Vector3(0, 0, 1.6f);
        Play("wait 0.1", "press Attack", "wait 0.4");
        Assert.Equal(45f, soldier.enemyCurrentHealth);
        // Puts the player back in front, so the chase check after the release is made from the
        // original side.
        P.transform.position = front;

        Play("press Stop", "wait 0.5");
        Assert.False(StageTimeManager.Instance.timeState);
        Assert.False(P.timeStopEffects.activeSelf);
        Assert.Equal(1f, sparks.main.simulationSpeed);
        // The soldier must have moved more than 1 m toward -z since the stop, that is, toward the
        // player.
        Assert.True(soldier.transform.position.z < z - 1f, "chases again: " + soldier.transform.position);
    }

    [Fact]
    public void TimeFlowsAgainWhenTheGaugeIsEmpty()
    {
        StageAt(0, 5);
        // A full gauge of 10 at 2 a second lasts 5 s. Time is still stopped at 4.8 s and must flow
        // again by 5.1 s.
        Play("press Stop", "wait 4.8");
        Assert.True(StageTimeManager.Instance.timeState);
        Play("wait 0.3");
        Assert.False(StageTimeManager.Instance.timeState);
        // The global time scale for enemies returns to 1 once the gauge runs out.
        Assert.Equal(1f, GlobalManager.Instance.enemyGlobalTime);
        Assert.False(P.timeStopEffects.activeSelf);
        Assert.True(StageTimeManager.Instance.timeStopCurrentAmount < 0.2f);
    }

    [Fact]
    public void SoldierFindsChasesWarnsAndStrikesThePlayer()
    {
        var soldier = WalkToSoldier();
        Assert.Equal(EnemyStats.Chase, soldier.enemyStats);
        // After 1.6 s more the soldier has switched from chasing to battle and stands within 2 m
        // of the player.
        Play("wait 1.6");
        Assert.Equal(EnemyStats.Battle, soldier.enemyStats);
        Assert.Equal(1, Sound("EnemyWarning"));
        Assert.True(Vector3.Distance(soldier.transform.position, P.transform.position) < 2f);
        Play("wait 0.6");   // its sword knocks the player down
        // One sword hit takes 8 from 100. ArmorLowersTheHit uses the same 8.
        Assert.Equal(92f, (float)P.currentHealth);
        // The knock-down removes the player's control, and ArmorLowersTheHit checks that it comes
        // back.
        Assert.False(P.isActiveControl);
        Assert.Equal(1, Sound("PlayerDownHit"));
    }

    [Theory]
    [InlineData(-12f, "Brawler")]   // generic attack area
    [InlineData(-4f, "Boxer")]      // unarmed fists
    [InlineData(4f, "Sniper")]      // ray cast (its view goes off after each hit window)
    public void SpawnedSoldiersOfEachAttackTypeHitAgainAndAgain(float x, string name)
    {
        StageAt(x, 40);   // the field spawns its wave at z 46
        foreach (var other in Object.FindObjectsOfType<EnemySet>().Where(e => e.isPoolObject && !e.name.StartsWith(name)))
            other.gameObject.SetActive(false);   // the one type alone
        Play("wait 5");
        // Five seconds must be enough for at least two hits, so each type hits more than once.
        Assert.True(P.playerCurrentHitCount >= 2, name + " hits: " + P.playerCurrentHitCount);
    }

    [Fact]
    public void KilledPooledSoldierDiesWithEffectsAndGoesBackToThePool()
    {
        StageAt(-4, 40);
        P.playerpower = 60;   // one blow kills
        Play("wait 1.5");
        var boxer = Enemy("Boxer");
        Play("press Attack", "wait 0.4");
        Assert.True(boxer.isDead);
        Assert.Equal(EnemyStats.Die, boxer.enemyStats);
        Assert.Equal(1, Sound("EnemyDead"));
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "DeadExplosion(Clone)");
        // The dead boxer's "over Boxer" entry no longer shows on the screen.
        Assert.DoesNotContain("over Boxer", ScreenText());
        Play("wait 3");
        Assert.False(boxer.gameObject.activeSelf);   // despawned into the "Enemy" pool
        Assert.Contains("[Window TalkWindow]", ScreenText());   // the field's StartTalk after its last death
    }

    [Fact]
    public void KnockedDownSoldierGetsUpAgain()
    {
        var soldier = WalkToSoldier();
        Play("wait 0.3");
        soldier.DownHit(5);   // no script calls it: the knock-down as a weapon would use it
        // 60 - 5: the knock-down deals its damage as well as downing the soldier.
        Assert.Equal(55f, soldier.enemyCurrentHealth);
        Play("wait 0.1");
        float z = soldier.transform.position.z;
        // Together with the 0.1 s wait, the soldier stays down without moving for 3.5 s, and it is
        // up within one more second.
        Play("wait 3.4");
        Assert.Equal(EnemyStats.Down, soldier.enemyStats);
        Assert.Equal(z, soldier.transform.position.z);
        Play("wait 1");
        Assert.NotEqual(EnemyStats.Down, soldier.enemyStats);
    }

    [Fact]
    public void SoldierKnockedDownWithinReachGetsUpAndStrikesAgain()
    {
        var soldier = WalkToSoldier();
        Play("wait 1.6");
        Assert.Equal(EnemyStats.Battle, soldier.enemyStats);
        soldier.DownHit(5);
        int hits = P.playerCurrentHitCount;
        // Seven seconds must be enough for the soldier to get up, reach the player and land
        // another hit.
        Play("wait 7");
        Assert.NotEqual(EnemyStats.Down, soldier.enemyStats);
        Assert.True(P.playerCurrentHitCount > hits, "strikes again");
    }

    [Fact]
    public void GunnerShootsPooledBulletsThatHitThePlayer()
    {
        StageAt(8, 19);   // inside the gunner's sensor (radius 10)
        Play("wait 2.5");
        // One bullet takes 8 from the player's 100.
        Assert.Equal(92f, (float)P.currentHealth);
        Assert.Equal(1, Sound("PlayerHit"));
        var bullet = PathologicalGames.PoolManager.Pools["EnemyBullet"].GetComponentsInChildren<BulletProjectile>(true);
        // The EnemyBullet pool holds exactly one bullet, counting inactive ones, after the first
        // shot.
        Assert.Single(bullet);
        Play("wait 1.8");
        Assert.Equal(84f, (float)P.currentHealth);
        // Still one bullet after the second hit, so the same pooled bullet was fired again.
        Assert.Single(PathologicalGames.PoolManager.Pools["EnemyBullet"].GetComponentsInChildren<BulletProjectile>(true));   // reused
        BulletProjectile third = null;   // the bullet's third flight still trails its particle
        // Checks every 0.02 s for up to 3 s until a bullet is found in flight.
        for (int i = 0; i < 150 && third == null; i++)
        {
            Play("wait 0.02");
            third = Object.FindObjectOfType<BulletProjectile>();
        }
        Assert.Contains(third.GetComponentsInChildren<ParticleSystem>(), p => p.name == "BulletTrail(Clone)");
    }

    [Fact]
    public void BulletsStopWhileTimeIsStoppedAndFlyOnAfter()
    {
        StageAt(8, 19);
        BulletProjectile bullet = null;
        // Checks every 0.02 s for up to 4 s until the gunner's first bullet is found.
        for (int i = 0; i < 200 && bullet == null; i++)
        {
            Play("wait 0.02");
            bullet = Object.FindObjectOfType<BulletProjectile>();
        }
        Assert.NotNull(bullet);
        Play("press Stop");
        Vector3 at = bullet.transform.position;
        Play("wait 1");
        // Vector3 equality allows a tiny tolerance, and the bullet must not move during the second
        // of stopped time.
        Assert.Equal(at, bullet.transform.position);
        // No damage while time is stopped. After the release, the same bullet lands and takes 8.
        Assert.Equal(100f, (float)P.currentHealth);
        Play("press Stop", "wait 1");
        Assert.Equal(92f, (float)P.currentHealth);
    }

    [Fact]
    public void PlayerDiesInTrainingAndRevives()
    {
        Boot("Town");
        Play("wait 0.5", "move 1 -1", "wait 2.9", "release");   // the training field spawns a bot
        P.currentHealth = 5f;   // nearly beaten
        Play("wait 3");
        Assert.True(P.isDead);
        string screen = ScreenText();
        Assert.Contains("패배", screen);
        // A single hit was enough to kill the player from 5 health.
        Assert.Contains("HitCount: \"1\"", screen);
        Assert.Contains("[Revive]", screen);
        // Some screen entry containing "blend=" shows while the player is dead and is gone after
        // the revive.
        Assert.Contains("blend=", screen);

        Play("click Revive", "wait 3");
        Assert.False(P.isDead);
        Assert.True(P.isActiveControl);
        Assert.Equal(100f, (float)P.currentHealth);
        screen = ScreenText();
        Assert.DoesNotContain("패배", screen);
        Assert.DoesNotContain("blend=", screen);
    }

    [Fact]
    public void TwoSwordsInOneStepKillOnce()
    {
        Boot("Stage1");
        var first = Enemy("Soldier");   // a second soldier beside it swings at the same moment
        first.transform.position = new Vector3(-0.6f, 0, 16);
        // The copy stands at x 0.6, mirroring the first soldier at -0.6, so the two strike
        // together.
        Object.Instantiate(first.gameObject, new Vector3(0.6f, 0, 16), first.transform.rotation);
        Play("wait 0.5", "move 0 1", "wait 2.1", "release");
        P.currentHealth = 5f;
        Play("wait 2.5");
        Assert.True(P.isDead);
        // -3 is 5 - 8, one sword's damage. If both hits had counted, health would be -11.
        Assert.Equal(-3f, (float)P.currentHealth);
        Assert.Contains("HitCount: \"1\"", ScreenText());
    }

    [Fact]
    public void ArmorLowersTheHitAndAKnockDownTakesControlUntilRecovery()
    {
        WalkToSoldier();
        // With armor 3, the soldier's 8-damage hit should land as 5.
        P.playerArmor = 3;
        Play("wait 2.2");
        Assert.Equal(95f, (float)P.currentHealth);   // 8 - 3
        Assert.False(P.isActiveControl);
        Play("press Attack", "wait 1.8");   // refused while down; the next swing finds it immune
        Assert.Equal(0, Sound("Swing1"));
        Assert.Equal(95f, (float)P.currentHealth);
        // Control must come back within one more second after the 1.8 s already waited.
        Play("wait 1");
        Assert.True(P.isActiveControl);
    }
}

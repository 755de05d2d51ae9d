/*
 * Checks the stage tutorial, the debug refill and super mode, the rewind demo scene and several
 * small behaviours by booting a scene, playing command lines and reading singletons: the player
 * through PlayerMovement.Instance, GlobalManager, StageTimeManager and RewindManager's static
 * fields. The rewind tests drive the demo with keys and a mouse position, compare the units'
 * positions with an earlier snapshot, and count the units the manager tracks. Some hits are called
 * directly on the player instead of coming from enemies.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiscTests : GameTest
{
    static PlayerMovement Player => PlayerMovement.Instance;

    /// <summary>
    /// True only when the attack and stop buttons and every skill slot button are active; with no
    /// slot buttons at all, the All part is true.
    /// </summary>
    static bool ControlsShown => Player.pInput.attackButton.gameObject.activeSelf
        && Player.pInput.stopButton.gameObject.activeSelf && Player.pSkill.skillSlotButtons.All(s => s.activeSelf);

    // ---------- 23 tutorial and debug ----------

    [Fact]
    public void TutorialHidesTheControlsUntilTheEntryZone()
    {
        Boot("Stage1");
        Play("wait 0.5");
        var gm = GlobalManager.Instance;
        // Before the entry zone, none of the controls show.
        Assert.False(Player.pInput.attackButton.gameObject.activeSelf || Player.pInput.stopButton.gameObject.activeSelf
            || Player.pSkill.skillSlotButtons.Any(s => s.activeSelf));
        // The in-stage menu hides the defeat and lobby exits but shows the title and exit buttons.
        Assert.False(gm.defeatPreviousButton.activeSelf || gm.toLobbyButton.activeSelf);
        Assert.True(gm.toTitleButton.activeSelf && gm.toExitButton.activeSelf);
        // Walking forward for 0.8 s reaches the entry zone, which shows the controls.
        Play("move 0 1", "wait 0.8", "release", "wait 0.5");
        Assert.True(ControlsShown);
    }

    [Fact]
    public void DebugButtonRefillsHealthStaminaAndTimeGauge()
    {
        Boot("Stage1");
        // One second of stopped time drains the time gauge, the second Stop resumes time, and the
        // attack spends stamina.
        Play("move 0 1", "wait 0.8", "release", "wait 0.5", "press Stop", "wait 1", "press Stop", "press Attack", "wait 0.5");
        Player.NormalHit(30);   // a hit taken (enemy timing is not needed for the refill)
        var time = StageTimeManager.Instance;
        // All three must be below their maximum first, so the refill has something to restore.
        Assert.True(Player.currentHealth < 100f && time.timeStopCurrentAmount < time.timeStopMaxAmount
            && Player.steminaStat.currentSteminaAmount < 100f);
        Play("click DebugRefill");
        Assert.Equal(100f, (float)Player.currentHealth);
        Assert.Equal(100f, Player.steminaStat.currentSteminaAmount);
        // The health bar is a fraction of the maximum, so full health reads 1.
        Assert.Equal(1f, Player.healthBarUi.value);
        Assert.True(time.timeStopCurrentAmount >= time.timeStopMaxAmount - 0.01f);
    }

    [Fact]
    public void SuperModeOverwritesTheStartValues()
    {
        Boot("Stage1");
        Player.GetComponent<PlayerDebugMode>().SuperMode = true;   // an inspector switch: set before Start
        Play("wait 1");
        // Super mode replaces the start values: health 9999, a first-skill cooldown of 0.1, and
        // the time gauge rising at 30 and falling at 1.
        Assert.Equal(9999f, (float)Player.maxHealth);
        Assert.Equal(9999f, (float)Player.currentHealth);
        Assert.Equal(0.1f, GlobalSkillManager.Instance.activeSkillData[0].baseStats[0].skillCoolTime);
        Assert.Equal(30f, StageTimeManager.Instance.timeIncreaseSpeed);
        Assert.Equal(1f, StageTimeManager.Instance.timeDecreaseSpeed);
    }

    // ---------- 24 rewind demo ----------

    static Vector3[] Units() =>
        RewindManager.RewindObj.GetComponent<RewindManager>().RewUnits.Select(u => u.transform.position).ToArray();

    [Fact]
    public void ExplosionScattersTheCubesAndHoldingSRewindsThem()
    {
        Boot("RewindDemo");
        Play("wait 0.5", "mouse 640 360");
        // Snapshot of the start positions; later checks pair each unit with its own start by index
        // through Zip.
        Vector3[] start = Units();
        Play("key E", "wait 0.5");
        // The explosion must throw at least one unit more than 5 from its start.
        Assert.True(Units().Zip(start, Vector3.Distance).Max() > 5f, "cubes blown away");
        Play("keydown S", "wait 1.5");
        // Holding S for 1.5 s brings every unit back to within 0.01 of its start.
        Assert.True(Units().Zip(start, Vector3.Distance).Max() < 0.01f, "cubes back");
        // The two recorded floats are rewound too, to near 0 and near 100.
        Assert.True(RewindManager.MyRewindFloat[0] < 0.2f && RewindManager.MyRewindFloat[1] > 99.8f, "custom floats rewound");
        Play("keyup S", "wait 0.2");
        // Releasing S ends the rewind.
        Assert.False(RewindManager.RewindStarted);
    }

    [Fact]
    public void FreezeHoldsTheUnitsAndCustomBoolsRewind()
    {
        Boot("RewindDemo");
        // F is held after the explosion has set the units moving, so it freezes them mid-flight.
        Play("wait 0.5", "mouse 640 360", "key E", "wait 0.2", "keydown F");
        Vector3[] held = Units();
        float f = RewindManager.MyRewindFloat[0];
        Play("wait 0.5");
        Assert.True(Units().Zip(held, Vector3.Distance).Max() < 0.01f, "frozen");
        // The custom float does not change while the units are frozen.
        Assert.Equal(f, RewindManager.MyRewindFloat[0]);
        Play("keyup F", "wait 0.2");
        // Once F is released they move again, more than 1 from the frozen spot.
        Assert.True(Units().Zip(held, Vector3.Distance).Max() > 1f, "moving again");

        // R flips the custom bools; holding S for half a second then brings back their earlier
        // values.
        Play("key R", "wait 0.2");
        Assert.Equal("Custom bool 1 = False", GameObject.Find("BoolText1").GetComponent<TextMesh>().text);
        Assert.True(RewindManager.MyRewindBool[1]);
        Play("keydown S", "wait 0.5", "keyup S");
        Assert.True(RewindManager.MyRewindBool[0] && !RewindManager.MyRewindBool[1]);
    }

    [Fact]
    public void CubesComeWithQAndGoWithD()
    {
        Boot("RewindDemo");
        var manager = RewindManager.RewindObj.GetComponent<RewindManager>();
        Play("wait 0.5", "mouse 640 360", "key Q", "wait 0.1");
        // The demo starts with 5 units, and Q adds one at the mouse.
        Assert.Equal(6, manager.RewUnits.Count);
        GameObject made = manager.RewUnits.Last();
        Assert.Equal("Cube", made.name);
        Assert.Equal(6f, made.transform.position.y, 1);   // 5 above the cube top the mouse points at

        Vector3 screen = Camera.main.WorldToScreenPoint(made.transform.position);
        // Points the mouse at the made cube's screen position so that D removes that cube.
        Play("mouse " + screen.x + " " + screen.y, "key D", "wait 0.1");
        // Unity's overloaded equality reports a destroyed object as null.
        Assert.True(made == null, "the made cube is removed");
        Assert.Equal(5, manager.RewUnits.Count);
        // D at the centre removes another unit, and the explosion then runs without it; the base
        // class fails the test if this logged an exception.
        Play("mouse 640 360", "key D", "key E", "wait 0.1");   // an explosion after a removal
        Assert.Equal(4, manager.RewUnits.Count);
        Play("key Q", "wait 0.1");   // the centre cube is gone; Q still makes one
        // Back to 5.
        Assert.Equal(5, manager.RewUnits.Count);
    }

    [Fact]
    public void GuiSliderAndButtons()
    {
        Boot("RewindDemo");
        // The GUI slider sets RewindSpeed directly, and the Rewind button starts a rewind without
        // S being held.
        Play("wait 0.2", "slider Speed 3", "click Rewind", "wait 0.1");
        Assert.Equal(3f, RewindManager.RewindSpeed);
        Assert.True(RewindManager.RewindStarted);
        Assert.DoesNotContain("[Rewind]", Host.GuiLines);   // no speed slider during a rewind
        Play("click Stop");
        Assert.False(RewindManager.RewindStarted);
        // Toggling the info hides the help line.
        Play("click Show/Hide Info", "wait 0.1");
        Assert.DoesNotContain("Hold [S] to rewind time", Host.GuiLines);
        Play("mouse 640 360", "key Q", "click Reload scene", "wait 0.1");
        // Reloading drops the cube Q made, so the count is back to 5, and the help line shows
        // again.
        Assert.Equal(5, RewindManager.RewindObj.GetComponent<RewindManager>().RewUnits.Count);
        Assert.Contains("Hold [S] to rewind time", Host.GuiLines);
    }

    // ---------- 25 small behaviours ----------

    [Fact]
    public void SmallBehavioursLogKeepAndDisable()
    {
        Boot("Town");
        GameObject lantern = GameObject.Find("Lantern");
        Play("wait 0.2");
        // Each of these assertions names the behaviour it checks; all of them come from the town
        // scene's start.
        Assert.Contains("Vector3.Distance : 8", Host.Log);                  // ObjectDistanceCheck
        Assert.False(lantern.activeSelf);                                   // DontDestroyObj
        Assert.False(Player.attackCobtroller.currentRightWeapon.GetComponent<Collider>().enabled);   // WeaponGizmo
        Play("move 1 0", "wait 3.2", "release", "wait 0.2");                // through the TriggerTest zone at x = 14
        Assert.Contains("Enter Player", Host.Log);
        Assert.Contains("Exit Player", Host.Log);
        Play("load Stage1");
        // By Unity's equality, the lantern survived the scene load instead of being destroyed.
        Assert.True(lantern != null, "kept across the load");
    }

    [Fact]
    public void ParticlesStopWhileTimeIsStopped()
    {
        Boot("Stage1");
        var sparks = GameObject.Find("Sparks").GetComponent<ParticleSystem>();
        Play("move 0 1", "wait 0.8", "release", "wait 0.5", "press Stop", "wait 0.1");
        // Stopping time sets the particles' simulation speed to 0, and resuming sets it back to 1.
        Assert.Equal(0f, sparks.main.simulationSpeed);
        Play("press Stop", "wait 0.1");
        Assert.Equal(1f, sparks.main.simulationSpeed);
    }

    [Fact]
    public void RollEvadesHitsAndPutsTheLayersBack()
    {
        Boot("Town");
        Play("wait 0.5", "click Roll", "wait 0.2");
        var anim = Player.anim;
        Assert.True(anim.GetCurrentAnimatorStateInfo(anim.GetLayerIndex("Action")).IsName("Roll"));   // AnimatorPlay
        Assert.True(anim.GetBool("IsRoll") && anim.GetBool("IsEvade") && anim.GetBool("RollMove"));
        // During the roll, the hit and attack layers both have weight 0, so neither animation
        // plays over it.
        Assert.Equal(0f, anim.GetLayerWeight(Player.hitLayer));
        Assert.Equal(0f, anim.GetLayerWeight(Player.AttackLayer));
        // Hits are called directly: they stand for an enemy's blow landing inside / after the window.
        Player.NormalHit(30);
        // The hit inside the evade window took no health.
        Assert.Equal(100f, (float)Player.currentHealth);
        Play("wait 0.4");                                                   // past idleRollMoveStop, before the end
        // About 0.6 s in, the evade and roll-move flags are off, but the roll has not ended yet.
        Assert.False(anim.GetBool("IsEvade") || anim.GetBool("RollMove"));
        Play("wait 0.5");
        Assert.False(anim.GetBool("IsRoll") || anim.GetBool("IsAction"));
        // After the roll ends, both layers are back at full weight and the same hit now takes
        // health.
        Assert.Equal(1f, anim.GetLayerWeight(Player.hitLayer));
        Assert.Equal(1f, anim.GetLayerWeight(Player.AttackLayer));
        Player.NormalHit(30);
        Assert.True(Player.currentHealth < 100f);
    }
}

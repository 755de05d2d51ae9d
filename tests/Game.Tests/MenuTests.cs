/*
 * Drives the game through typed command lines to check crafting, core slots, skills, options,
 * sound, achievements and saving. Each test boots a scene, plays moves, taps and clicks, then
 * reads the player singleton's inventory, skills and stamina, the screen text, PlayerPrefs and the
 * audio sources. The helpers chain: MeetElla walks to the NPC and runs her talk, OpenMakingAtElla
 * continues into the making window, and FirstQuestDone plays the whole first quest from a fresh
 * town boot. Restart reboots the town without changing the prefs path, so whatever the earlier
 * steps saved is loaded again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 13-17, 19, 20: core crafting and slots, skills, options and exits, sound, achievements,
/// save and load.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// These read through PlayerMovement.Instance on every use, so after Restart they reach the
    /// newly booted player and not the old one.
    /// </summary>
    static PlayerInventory Inv => PlayerMovement.Instance.pInventory;
    static PlayerSkill Skills => PlayerMovement.Instance.pSkill;
    static float Stamina => PlayerMovement.Instance.steminaStat.currentSteminaAmount;
    /// <summary>
    /// First throws when no component of type T has this name, so a missing object fails the test
    /// at the lookup.
    /// </summary>
    static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
    /// <summary>
    /// GameObject.Find only sees active objects, so this is false for a hidden object as well as
    /// for one that does not exist.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    // The item pickup (PlayerMovement.GetCore) has no caller in the game, so scraps are given here.
    static void GiveScraps(int n) => PlayerMovement.Instance.GetCore(n);

    /// <summary>
    /// Resets the host and boots the town again without touching GAME_PREFS_PATH; the half-second
    /// wait lets the scene start and load the saved data before anything is asserted.
    /// </summary>
    static void Restart()
    {
        Host.Reset();
        Boot("Town");
        Play("wait 0.5");
    }

    /// <summary>From the town's start: Ella's first talk, up to her choices.</summary>
    static void MeetElla()
    {
        // Walks forward for 1.6 s into talking range, interacts and taps through six lines, which
        // leaves her choice window open.
        Play("move 0 1", "wait 1.6", "release", "press Interact", "wait 1", "tap", "tap", "tap", "tap", "tap", "tap", "wait 0.3");
    }

    /// <summary>
    /// Choice1 of her first choices opens the making window; callers then click a MakingButton by
    /// its list index.
    /// </summary>
    static void OpenMakingAtElla()
    {
        MeetElla();
        Play("click Choice1");   // 코어를 만든다
    }

    /// <summary>Q_First by play: meet Ella, report to the commander, hand in (50 exp: 3 level-ups, 10 scraps).</summary>
    static void FirstQuestDone()
    {
        // Boots the town itself, so any state a caller set up before this call is replaced.
        Boot("Town");
        MeetElla();
        // The three clicks say goodbye; the player then walks right to the commander, runs his
        // talk, interacts again and hands in with Complete, and the trailing waits let the reward
        // talk and level-ups finish.
        Play("click Choice3", "click Choice3", "click Choice2", "wait 2",                  // 작별한다
            "move 1 0", "wait 1.6", "release", "press Interact", "wait 1", "tap", "tap", "tap", "tap", "tap", "tap", "wait 2.5",
            "press Interact", "wait 1", "click Complete", "wait 1", "tap", "tap", "tap", "tap", "wait 2.5");
        Assert.Contains("Q_First", QuestMgr.Instance.completedQuests);
    }

    [Fact]
    public void CraftingACoreSpendsScrapsAndReportsTheFirstCore()
    {
        Boot("Title");
        // Login comes first: the statue tests show that achievements are neither reported nor kept
        // without it.
        Play("click Login", "click Start", "wait 1");
        GiveScraps(15);
        OpenMakingAtElla();
        // The trailing " | " matches a row of the making list, not a message that merely names the
        // core.
        Assert.Contains("< 라이프 코어 > | ", ScreenText());
        Assert.DoesNotContain("파워 코어", ScreenText());   // not makable
        Play("click MakingButton 0", "click Make");
        Assert.Equal(new[] { 21002 }, Inv.coreInventory);
        // 15 scraps before and 5 after: the guard core cost 10.
        Assert.Equal(5, Inv.GetItemCount(ITEMS.Core_Scraps));
        Assert.Contains("< 가드 코어 >이 완성됐어!", ScreenText());
        Assert.DoesNotContain("< 가드 코어 > | ", ScreenText());   // an owned core is not offered again
        // The first core's achievement is stored under this PlayerPrefs key.
        Assert.True(PlayerPrefs.HasKey("ACHIEVEMENT_ID_PLACEHOLDER"));
        Play("click MakingExit", "click Choice3", "click Choice3", "click Choice2", "wait 5");   // back to her choices, 작별한다; idle bubbles show
        Assert.True(PlayerMovement.Instance.isActiveControl);
    }

    [Fact]
    public void ShortOfScrapsNothingIsMadeOrOpened()
    {
        Boot("Town");
        GiveScraps(10);
        // With 10 scraps, slot 2 shows the shortage text instead of opening.
        Play("wait 0.5", "click Menu", "click TabCores", "click CoreSlot2");
        Assert.Contains("코어 부족", ScreenText());
        // Confirming, declining and backing out must all leave the slots as they started: 20000 in
        // the first slot and -1 in the locked ones.
        Play("click OpenSlotYes", "click OpenSlotNo", "click InfoBack", "wait 0.5");
        Assert.Equal(new[] { 20000, -1, -1 }, Inv.myCoreSlots);
        OpenMakingAtElla();
        Play("click MakingButton 1");   // 스피드 코어: 20
        // 20 needed minus 10 held gives the 10 shown as missing.
        Assert.Contains("코어조각이 10개 부족합니다.", ScreenText());
        // Make is still clicked, to show that it does nothing while scraps are short.
        Play("click Make");
        Assert.Empty(Inv.coreInventory);
        Assert.Equal(10, Inv.GetItemCount(ITEMS.Core_Scraps));
    }

    [Fact]
    public void CoreSlotsOpenEquipAndSwapWithTotalsRecomputed()
    {
        Boot("Town");
        GiveScraps(40);
        OpenMakingAtElla();
        // Scrap trace: 40 minus 10 for the guard core leaves 30; with the guard core owned, index
        // 0 now lists the speed core, which costs 20 and leaves 10 for opening slot 1.
        Play("click MakingButton 0", "click Make", "click CompleteOk", "click MakingButton 0", "click Make");
        Restart();   // the crafted cores were saved with the scraps
        Play("click Menu", "click TabCores", "click CoreSlot1", "click OpenSlotYes");
        // Opening slot 1 took the last 10 scraps.
        Assert.Equal(0, Inv.GetItemCount(ITEMS.Core_Scraps));
        Play("click CoreSlot0", "click CoreChoiceButton 0", "click CoreConfirmYes",    // 가드 코어: armor 3
            "click CoreSlot1", "click CoreChoiceButton 1", "click CoreConfirmYes");    // 스피드 코어: speeds 1
        Assert.Equal(new[] { 21002, 21003, -1 }, Inv.myCoreSlots);
        Assert.Equal("3", Find<Text>("TotalArmor").text);
        Assert.Equal("1", Find<Text>("TotalMoveSpeed").text);
        // Choosing the guard core for slot 1 takes it out of slot 0, which goes back to 20000, and
        // unequips the speed core, so the move-speed total drops to 0.
        Play("click CoreSlot1", "click CoreChoiceButton 0", "click CoreConfirmYes");   // the guard core moves over
        Assert.Equal(new[] { 20000, 21002, -1 }, Inv.myCoreSlots);
        // The armor total is read from the stats field here, so both the field and the displayed
        // texts are checked.
        Assert.Equal(3, Inv.stats.totalArmor);
        Assert.Equal("0", Find<Text>("TotalMoveSpeed").text);
    }

    [Fact]
    public void LearningASkillCostsAPointAndTheSlotUsesIt()
    {
        Boot("Town");
        // The town start offers one skill point, and learning a skill spends it.
        Play("wait 0.5", "click SkillPoint", "click LearnSkill", "wait 0.5");
        Assert.Equal(0, Skills.skillPoints);
        Assert.Contains("[SkillInfo0] \"습득\"", ScreenText());
        Assert.False(Active("SkillPoint"));   // no points: the learning window cannot be opened
        // Equips the learned skill into slot 0 through the slots tab, confirming with
        // SkillConfirmYes.
        Play("click TabSlots", "click EquipSlot0", "click SkillChangeButton", "click SkillConfirmYes", "click InfoBack",
            "load Stage1", "move 0 1", "wait 0.6", "release", "wait 0.5");   // the stage's entry shows the slots again
        Assert.Contains("<Slot0> Icons/SkillWave", ScreenText());
        Play("down Slot0", "up Slot0");
        // Stamina went from 100 to 90: the skill costs 10.
        Assert.Equal(90f, Stamina);
        Assert.True(Active("SkillWave(Clone)"));
        Play("wait 1", "down Slot0", "up Slot0");   // cooling down (2 s)
        // Still 90: the second press came 1 s after the first, inside the cooldown, so it spent
        // nothing.
        Assert.Equal(90f, Stamina);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void StacksRefillChargeNeedsHoldingAndStoppedTimeComposes()
    {
        // The first quest's three level-ups supply the points for the three skills learned below.
        FirstQuestDone();
        for (int i = 0; i < 3; i++) Play("click SkillPoint", "click LearnSkill", "wait 0.5", "click InfoBack", "wait 0.5");
        Play("click Menu", "click TabSlots");
        // Slot i gets the skill at list index i, so slots 0, 1 and 2 hold three different skills.
        for (int i = 0; i < 3; i++) Play("click EquipSlot" + i, "click SkillChangeButton " + i, "click SkillConfirmYes");
        Play("click InfoBack", "load Stage1", "move 0 1", "wait 0.6", "release", "wait 0.5");
        // Slot 1's component is kept so that its stack counter text can be read later.
        var shot = Find<PlayerSlotSystem>("Slot1");

        // 연속 사격: 3 stacks, 0.5 s cooldown, one stack back every 3 s.
        Play("down Slot1", "up Slot1", "wait 0.6", "down Slot1", "up Slot1", "wait 0.6", "down Slot1", "up Slot1", "wait 0.6");
        // Three shots at 10 each: 100 down to 70, and no stack left.
        Assert.Equal(0, Skills.playerActiveSkill[1].currentStack);
        Play("down Slot1", "up Slot1");
        Assert.Equal(70f, Stamina);   // the fourth press was refused
        Play("wait 2");
        // About 3.8 s have passed since the first shot, which is past the 3 s refill, so one stack
        // is back.
        Assert.Equal("1", shot.stackText.text);

        // 충전 폭발: fires on release only after 1 s held.
        Play("down Slot2", "wait 0.5", "up Slot2");
        // Released after 0.5 s, the charge did not fire, so stamina stays at 70.
        Assert.Equal(70f, Stamina);
        Play("down Slot2", "wait 1.1", "up Slot2");
        // Held for 1.1 s, which is past the 1 s charge, it fired for 10.
        Assert.Equal(60f, Stamina);

        // Time stopped: the composing skill, at 30 % of the stamina.
        Play("press Stop", "wait 0.2", "down Slot0", "up Slot0");
        Assert.True(Active("SkillWaveX(Clone)"));
        // The composing skill costs 30 % of the usual 10, so 60 becomes 57; the third argument
        // compares to 3 decimal places.
        Assert.Equal(57f, Stamina, 3);
        Assert.Contains("<Slot0> Icons/SkillWaveX", ScreenText());
    }

    [Fact]
    public void OptionsSetTheVolumesAndEveryExitSavesFirst()
    {
        Boot("Stage1");
        Play("move 0 1", "wait 0.6", "release", "wait 0.5", "press Attack", "wait 1");
        // A normal attack in Stage1 costs 5 stamina.
        Assert.Equal(95f, Stamina);
        Play("click Option", "slider MasterVol 0.5", "slider BgmVol 0.5", "slider SeVol 0.2");
        // The effect volume is the master slider times its own: 0.5 × 0.2 = 0.1.
        Assert.Equal(0.1f, GlobalAudioManager.Instance.seSource.volume, 3);
        Play("click ToLobby", "click QuitYes", "wait 2");
        Assert.Equal("Town", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(100f, Stamina);   // the lobby recovers the player
        Assert.True(PlayerPrefs.HasKey("CompletedQuests"));   // SaveAll ran
        // Music works the same way: 0.5 × 0.5 = 0.25, and it holds across the scene change.
        Assert.Equal(0.25f, GlobalAudioManager.Instance.bgmSource.volume, 3);
        Play("click Option", "click ToTitle", "click QuitYes", "wait 2");
        // Back at the title, the login button shows again.
        Assert.Contains("[Login]", ScreenText());
        Play("click Start", "wait 1.5", "click Option", "click QuitGame", "click QuitNo");
        // Declining the quit leaves the host flag unset; only QuitYes sets it.
        Assert.False(Host.QuitRequested);
        Play("click QuitGame", "click QuitYes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void VolumesAreKeptUnderTheirKeysAndAppliedOnTheNextStart()
    {
        Boot("Town");
        Play("wait 0.5", "click Option", "slider MasterVol 0.5", "slider BgmVol 0.4", "slider SeVol 0.2", "click OptionBack");
        // The sliders' raw values are stored, not the products.
        Assert.Equal(new[] { 0.5f, 0.4f, 0.2f }, new[] { "MasterVol", "BgmVol", "SeVol" }.Select(k => PlayerPrefs.GetFloat(k)));
        Restart();
        Play("wait 1");
        // After the restart the saved values are applied: music 0.5 × 0.4 = 0.2, effects 0.5 × 0.2
        // = 0.1.
        Assert.Equal(0.2f, GlobalAudioManager.Instance.bgmSource.volume, 3);
        Assert.Equal(0.1f, GlobalAudioManager.Instance.seSource.volume, 3);
        Play("click Option");
        // The slider shows the stored 0.4, not the applied 0.2.
        Assert.Equal(0.4f, Find<Slider>("BgmVol").value, 3);
    }

    [Fact]
    public void SceneMusicFadesAndEffectsPlay()
    {
        Boot("Town");
        var bgm = GlobalAudioManager.Instance.bgmSource;
        Play("wait 0.5");
        // The town's music starts on boot without any click.
        Assert.Equal("TownBGM", bgm.clip.name);
        Assert.InRange(bgm.volume, 0.2f, 0.8f);   // fading in over 1 s
        Play("wait 1", "click BGM2Fade", "wait 1");
        Assert.Equal("TestBGM2", bgm.clip.name);
        Assert.InRange(bgm.volume, 0.2f, 0.8f);
        Play("click BGMFadeOut", "wait 2");
        // Two seconds after the fade-out the source has stopped playing, not just gone quiet.
        Assert.False(bgm.isPlaying);
        Play("move 0 1", "wait 3.2", "release");   // through the town gate
        // Host.Sounds collects the effects played, so walking through the gate must have played
        // both.
        Assert.Contains("Footstep 1", Host.Sounds);
        Assert.Contains("GateBell 1", Host.Sounds);
    }

    /// <summary>Counts the achievement reports that reach the service.</summary>
    class ReportCounter : ISocialPlatform
    {
        /// <summary>
        /// Captures the platform that is active at construction, so it must be built before
        /// Social.Active is replaced; if it were built after, it would forward to itself.
        /// </summary>
        readonly ISocialPlatform inner = Social.Active;
        public readonly List<string> reports = new List<string>();
        public ILocalUser localUser => inner.localUser;
        public void ShowAchievementsUI() => inner.ShowAchievementsUI();
        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            // Records every report and then forwards it, so the real service still receives it and
            // calls back.
            reports.Add(id);
            inner.ReportProgress(id, progress, callback);
        }
    }

    const string Statue = "ACHIEVEMENT_ID_TOWN_STATUE";

    static void VisitStatueTwice()
    {
        // Walks diagonally onto the statue, steps back out and walks in again, so the statue is
        // reached twice.
        Play("move -1 1", "wait 1.6", "release", "move 1 -1", "wait 0.6", "move -1 1", "wait 0.6", "release");
    }

    [Fact]
    public void AchievementsReportOnceAfterLoginAndShowInTheList()
    {
        Boot("Title");
        var service = new ReportCounter();
        Social.Active = service;
        Play("click Login", "click Start", "wait 1.5");
        VisitStatueTwice();
        // Two visits give a single report, so the achievement is reported only once.
        Assert.Equal(new[] { Statue }, service.reports);
        Play("click Option", "click ToTitle", "click QuitYes", "wait 2", "click Achievements");
        // The title's Achievements button writes each achievement to the log, indented by two
        // spaces.
        Assert.Contains("  " + Statue + " 100% unlocked", Host.Log);
    }

    [Fact]
    public void WithoutLoginNothingIsReportedOrKept()
    {
        Boot("Title");
        var service = new ReportCounter();
        Social.Active = service;
        // Start without Login: the game runs, but nothing is reported.
        Play("click Start", "wait 1.5");
        VisitStatueTwice();
        Assert.Empty(service.reports);
        // The achievement is not kept in PlayerPrefs either, so it does not count as done.
        Assert.False(PlayerPrefs.HasKey(Statue));
        Play("click Option", "click ToTitle", "click QuitYes", "wait 2", "click Login", "click Start", "wait 1.5");
        VisitStatueTwice();
        // After logging in, a new visit reports it, since nothing was kept from the first run.
        Assert.Equal(new[] { Statue }, service.reports);
    }

    /// <summary>
    /// Flattens the saved parts into one string with fields joined by " | ": skill points, each
    /// active skill as id:stack, inventory as item x count, owned cores, core slots, the slot
    /// objects' skill indexes ordered by name, the current, completable and completed quests, and
    /// the triggers sorted ordinally. The sorting makes two calls comparable, whatever order the
    /// objects are found in or the set keeps.
    /// </summary>
    static string SavedState()
    {
        var q = QuestMgr.Instance;
        return string.Join(" | ", Skills.skillPoints, string.Join(",", Skills.playerActiveSkill.Select(s => s.activeSkillIndexID + ":" + s.currentStack)),
            string.Join(",", Inv.inventory.Select(p => p.Key + "x" + p.Value)), string.Join(",", Inv.coreInventory), string.Join(",", Inv.myCoreSlots),
            string.Join(",", UnityEngine.Object.FindObjectsOfType<PlayerSlotSystem>().OrderBy(s => s.name).Select(s => s.index)),
            string.Join(",", q.currentQuests), string.Join(",", q.completableQuests), string.Join(",", q.completedQuests), string.Join(",", q.triggers.OrderBy(t => t, StringComparer.Ordinal)));
    }

    [Fact]
    public void WhatSaveMgrSavesComesBackAfterARestart()
    {
        // A new prefs file for this test alone, set before anything boots; Restart keeps this
        // path, so the restart reads what was saved here.
        string prefs = Path.Combine(Path.GetTempPath(), "tmenu-save-" + Guid.NewGuid().ToString("N"), "prefs.json");
        Environment.SetEnvironmentVariable("GAME_PREFS_PATH", prefs);
        FirstQuestDone();
        GiveScraps(20);
        Play("click SkillPoint", "click LearnSkill", "wait 0.5", "click TabCores", "click CoreSlot1", "click OpenSlotYes",
            "click TabSlots", "click EquipSlot2", "click SkillChangeButton", "click SkillConfirmYes", "click InfoBack", "wait 0.5");
        // Walks left to the NPC, opens making and crafts the guard core for 10 scraps.
        Play("move -1 0", "wait 1.6", "release", "press Interact", "wait 1", "click Choice1", "click MakingButton 0", "click Make");
        string before = SavedState();
        // Scraps: 10 from the quest plus 20 given makes 30; opening slot 1 and the core take 10
        // each, which leaves 10. Slot 1 is open and empty (20000), slot 2 is locked (-1), and only
        // Slot2 holds skill 0.
        Assert.Equal("3 | 0:0 | 20001x10 | 21002 | 20000,20000,-1 | -1,-1,0 |  |  | Q_First | TmeetElla,Tq_first_done,TreportCommander", before);
        Restart();
        // The restart must give back exactly the same string.
        Assert.Equal(before, SavedState());
        Assert.Contains("<Slot2> Icons/SkillWave", ScreenText());
    }
}

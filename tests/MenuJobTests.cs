/*
 * Drives the main menu with the test host's typed commands (click, wait, key, down/move/up) and
 * then checks which objects are active, what their Text components read, what ObscuredPrefs holds
 * and what the stubs printed. The job tests follow one player path each, and the later tests pin
 * down the rules behind those paths. To test a saved state, a test writes prefs and then calls
 * Restart, so the game reads them back as a second run would. The cross-promotion tests start a
 * local server in this process and point the game's host at it through WWW_HOST_MAP. They wait on
 * the wall clock, because the WWW stub's request runs on its own thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1-9, 17 and 18 (main menu, leaderboards, saved progress), played through the example's commands,
/// then the rules and branches those jobs rest on.
/// </summary>
public class MenuJobTests : GameTest
{
    /// <summary>
    /// Uses activeInHierarchy, not activeSelf, so an object whose own flag is on counts as hidden
    /// when a parent panel is off.
    /// </summary>
    static bool On(string name) { return Obj(name).activeInHierarchy; }

    /// <summary>
    /// Throws when the object has no Text component, because GetComponent then gives null.
    /// </summary>
    static string Txt(string name) { return Obj(name).GetComponent<Text>().text; }

    /// <summary>Goes to infinity mode and back to the main menu, as a player who plays a round.</summary>
    static void Visit()
    {
        // The waits let the scene loads started by each click finish, and the assert makes sure
        // the menu (scene 0) is loaded again, so callers can check menu state right after.
        Play("click MainUI StartGameInfinity", "wait 0.5", "click GameManager GoMain", "wait 0.5");
        Assert.Equal(0, Host.CurrentScene);
    }

    static void OpenStages(string type)
    {
        // The rune is chosen first because the stage list shows the progress of the type just
        // picked; a later test uses this to show poison's and explosion's progress side by side.
        Play("click MainUI LoadBowInfo " + type, "wait 2", "click MainUI OnStageButton", "wait 2");
    }

    /// <summary>Frames until the condition holds (network answers come on the wall clock), at most 10 s.</summary>
    static void WaitFor(Func<bool> condition)
    {
        // The deadline uses DateTime.UtcNow, not game time, because the answer comes from a real
        // HTTP request on another thread.
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (!condition() && DateTime.UtcNow < end) Host.Step();
        // Two more frames after the condition holds, or after time runs out, let the scripts that
        // react to it finish; WaitFor never fails by itself, so the caller's own assert reports a
        // timeout.
        Host.Step();
        Host.Step();
    }

    // ---- one test a job ----

    [Fact]
    public void Job01_OpenTheGame()
    {
        // These lines are printed while the constructor's Restart runs, so they exist before the
        // first command.
        Assert.True(Printed("Sound: Cave"));
        Assert.True(Printed("Play Games: signed in as the local player"));
        foreach (string popup in new[] { "BowInfoPopup", "QuitPopup", "LatePopup", "UltimatePiecePopup", "InfinitySelectPopup", "TouchBlock", "OnlyTouchBlock", "BowUpgrade", "CrossCanvas" })
            Assert.False(On(popup), popup);
        Assert.True(On("GuideHand") && On("NoADS") && On("SelectMessage") && On("Play"));
        // Exactly one of Facebook and Rate is shown; the test does not fix which one.
        Assert.NotEqual(On("Facebook"), On("Rate"));

        // Escape toggles the quit popup: the first press opens it, the second closes it, and the
        // third opens it again so QuitYes can be clicked.
        Play("key Escape");
        Assert.True(On("QuitPopup"));
        Play("key Escape");
        Assert.False(On("QuitPopup"));
        Play("key Escape", "click MainUI QuitYes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Job02_PickARune()
    {
        Play("click MainUI LoadBowInfo poison", "wait 2");
        Assert.True(On("BowInfoPopup"));
        Assert.False(On("SelectMessage") || On("OnlyTouchBlock"));
        // The four texts come from the poison rune's level-1 row; comparing them as arrays shows
        // all four values when one differs.
        Assert.Equal(new[] { "毒素", "Lv. 1", "使敌人中毒", "伤害1" }, new[] { Txt("BowInfoType"), Txt("BowInfoLevel"), Txt("BowInfoComment"), Txt("BowInfoDamage") });
        Assert.NotNull(Obj("BowModel").GetComponentInChildren<BowString>());
        // Picking a rune saves it at once: the type in PlayerInfo and the resource name in
        // ObscuredPrefs.
        Assert.Equal("poison", (string)PlayerInfo.Instance.SelectedAttackBowType);
        Assert.Equal("Tier_1_poison", ObscuredPrefs.GetString("SelectedBowSourceName", ""));

        Play("click MainUI LoadBowInfoOff", "wait 2");
        Assert.False(On("BowInfoPopup"));
        Assert.True(On("SelectMessage"));
        Assert.False(On("OnlyTouchBlock"));
    }

    [Fact]
    public void Job03_StageSelect()
    {
        // A fresh install has cleared nothing, so only stage 1 is open, and the guide hand sits
        // exactly on the StageTarget marker.
        OpenStages("explosion");
        Assert.True(On("Stage1Open"));
        Assert.True(On("Stage2Locked"));
        Assert.Equal(Obj("StageTarget").transform.position, Obj("GuideHand").transform.position);

        // The list is closed and opened again before stage 1 starts. Starting stage 1 loads scene
        // 2 and sets StageNumber to 1.
        Play("click MainUI OffStageButton", "wait 2", "click MainUI OnStageButton", "wait 2", "click Stage1 GameStageStart", "wait 0.5");
        Assert.Equal(2, Host.CurrentScene);
        Assert.Equal(1, (int)PlayerInfo.Instance.StageNumber);
    }

    /// <summary>
    /// Each mode button loads its own scene: training loads 2 (the same scene as stage mode in
    /// Job03), infinity loads 1 and genocide loads 3.
    /// </summary>
    [Theory]
    [InlineData("StartGameTraining", 2)]
    [InlineData("StartGameInfinity", 1)]
    [InlineData("StartGameGenocide", 3)]
    public void Job04_StartAMode(string button, int scene)
    {
        Play("click MainUI OnInfinitySelect");
        Assert.True(On("InfinitySelectPopup"));
        Play("click MainUI OffInfintiySelect");
        Assert.False(On("InfinitySelectPopup"));

        Play("click MainUI " + button, "wait 0.5");
        Assert.Equal(scene, Host.CurrentScene);
    }

    [Fact]
    public void Job05_BowUpgradeScreen()
    {
        // With nothing picked, the upgrade screen opens on the explosion panel at its first bow,
        // which is owned and in play.
        Play("click MainUI UpgradeSceneOn", "wait 1");
        Assert.False(On("MainScene"));
        Assert.True(On("ExplosionPanel"));
        Assert.False(On("PoisonPanel"));
        Assert.Equal("Explosion_Bow1", Txt("ExplosionBowName"));
        Assert.True(On("ExplosionPlay"));
        Assert.False(On("ExplosionLocked"));

        // A 200 px leftward swipe from the screen centre moves the carousel on. The next slot
        // shown is Explosion_Bow3, labelled Level 2 and locked while the saved level is 1.
        Play("down 360 640", "move 160 640", "up", "wait 1");
        Assert.Equal("Explosion_Bow3", Txt("ExplosionBowName"));
        Assert.Equal("Level 2", Txt("ExplosionBowLevel"));
        Assert.True(On("ExplosionLocked"));
        Assert.False(On("ExplosionPlay") || On("ExplosionSelect"));
        Assert.False(Obj("StrongerNoMoney").activeSelf); // the scripts only ever hide it

        // On a fresh install, BuyBow on the locked slot changes nothing: no explosion level is
        // saved (GetInt falls back to 0) and the selected bow stays Bow1.
        Play("click BowUpgrade BuyBow", "wait 0.2");
        Assert.True(On("ExplosionLocked"));
        Assert.Equal(0, ObscuredPrefs.GetInt("explosion", 0));
        Assert.Equal("Explosion_Bow1", (string)PlayerInfo.Instance.SelectedBowName);

        // Every type's first tier is owned from the start, as the menu plays it at level 1.
        Play("click BowUpgrade OnPoisonPanel", "wait 0.5");
        Assert.Equal("Poison_Bow1", Txt("PoisonBowName"));
        Assert.True(On("PoisonSelect"));
        Assert.False(On("PoisonLocked"));

        Play("click MainUI UpgradeSceneOff");
        Assert.True(On("MainScene"));
        Assert.False(On("BowUpgrade"));
    }

    [Fact]
    public void Job06_RemoveAdsUnpaid()
    {
        // The constructor set AnswerPaid to false, so the store stub reports the purchase as
        // unpaid and the ad state stays as it was.
        Play("click MainUI NoADSBuy");
        Assert.True(Printed("Store: purchase of no_ads not paid"));
        Assert.False(On("TouchBlock"));
        Assert.True(On("NoADS"));
        Assert.False((bool)PlayerInfo.Instance.RemoveADS);

        // Starting a round still shows the banner, so ads are still on.
        Play("click MainUI StartGameInfinity", "wait 0.5");
        Assert.True(Printed("Ad: banner shown"));
    }

    [Fact]
    public void Job07_RateFacebookAndTheRatingPopup()
    {
        Play("click MainUI OpenRate", "click MainUI OpenFacebook");
        Assert.True(Printed("OpenURL market://details?id=com.example.archerygame"));
        Assert.True(Printed("OpenURL https://www.facebook.com/examplestudio/"));

        // With lateCount at 1, one return from a round is enough to show the rating popup; on a
        // fresh install it takes four returns, as the LaterVisits test shows.
        ObscuredPrefs.SetInt("lateCount", 1);
        Restart();
        Visit();
        Assert.True(On("LatePopup"));
        // Clearing the output makes the next Printed check see only the URL opened by LateYes, not
        // the same URL printed earlier by OpenRate.
        Host.Output.Clear();
        Play("click MainUI LateYes");
        Assert.False(On("LatePopup"));
        Assert.True(Printed("OpenURL market://details?id=com.example.archerygame"));

        // After LateYes, the popup does not come back, even after another restart and another
        // visit.
        Restart();
        Visit();
        Assert.False(On("LatePopup"));
    }

    [Fact]
    public void Job08_DataReset()
    {
        // Progress is seeded in every place the reset must clear: the picked rune, a cleared
        // poison stage, the how2play count and a saved score.
        Play("click MainUI LoadBowInfo poison", "wait 2");
        ObscuredPrefs.SetBool("poisonstage1", true);
        ObscuredPrefs.SetInt("how2playCount", 0);
        PlayerInfo.Instance.SetScore(50f);
        PlayerInfo.Instance.SavePlayerScore();

        // Closing the rune popup returns to the menu where DataReset is clicked. The asserts check
        // the reset in memory at once, and again after Restart from the prefs file.
        Play("click MainUI LoadBowInfoOff", "wait 2", "click MainUI DataReset");
        Assert.Equal("explosion", (string)PlayerInfo.Instance.SelectedAttackBowType);
        Assert.Equal(0f, (float)PlayerInfo.Instance.HighScore);

        Restart();
        Assert.Equal("explosion", (string)PlayerInfo.Instance.SelectedAttackBowType);
        Assert.Equal(0f, (float)PlayerInfo.Instance.HighScore);
        Assert.True(On("GuideHand"));
        // poisonstage1 was cleared before the reset, so a locked stage 2 shows that stage progress
        // was wiped too.
        OpenStages("poison");
        Assert.True(On("Stage2Locked"));
    }

    [Fact]
    public void Job09_CrossPromotion()
    {
        // ShowAfterRetension at 0 makes the next online start show the promotion at once, instead
        // of counting down over the runs tested further below.
        ObscuredPrefs.SetInt("ShowAfterRetension", 0);
        WithCrossServer(() =>
        {
            // Restart runs inside WithCrossServer so that the start's request reaches the local
            // server; WaitFor is needed because the answer comes on the wall clock.
            Restart();
            WaitFor(() => On("CrossCanvas"));
            Assert.True(On("CrossCanvas") && On("ButtonX") && On("ButtonCheck"));
            // The WWW stub's texture is a fresh empty Texture2D, so this checks only that the
            // download was handed to the RawImage, not the image's content.
            Assert.NotNull(Obj("CrossImage").GetComponent<RawImage>().texture);

            Play("click CrossMarketing GoMarket");
            Assert.True(Printed("OpenURL https://play.google.com/store/apps/details?id=com.example.crosspromo23"));
            Play("click CrossMarketing UIOut");
            Assert.False(On("CrossCanvas"));
        });
    }

    [Fact]
    public void Job17_LeaderboardAndAchievements()
    {
        // The leaderboard and achievement buttons belong to the in-round UI, so a round is started
        // first.
        Play("click MainUI StartGameInfinity", "wait 0.5", "click UI ShowLeaderBoard", "click UI ShowAchievement");
        Assert.True(Printed("Play Games: leaderboards (no scores)"));
        Assert.True(Printed("Play Games: achievements (none)"));

        // The board shows the score in tenths with the fraction dropped: 12.34 × 10 = 123.4, which
        // is reported as 123.
        SocialPlatformManager.Instance.LeaderBoardReportInfinity(12.34f);
        // With explosion as the default type, CheckClearRune leaves the explosion achievement at
        // 100 and unlocked.
        SocialPlatformManager.Instance.CheckClearRune();
        Play("click UI ShowLeaderBoard", "click UI ShowAchievement");
        Assert.True(Printed("  YOUR_LEADERBOARD_ID_HIGH_SCORE: 123"));
        Assert.True(Printed("  YOUR_ACHIEVEMENT_ID_EXPLOSION: 100 (unlocked)"));
    }

    [Fact]
    public void Job18_SavedProgressOutlivesARestart()
    {
        // What the first run saves: a rune picked, a level won, a stage cleared with stars, a score.
        Play("click MainUI LoadBowInfo poison", "wait 2");
        // Before the restart, the prefs hold the poison rune at level 3, stage 1 cleared with 3
        // stars, and a score of 123.4.
        PlayerInfo.Instance.SelectedBowLevelUp(3);
        ObscuredPrefs.SetBool("poisonstage1", true);
        ObscuredPrefs.SetInt("poisonStar1", 3);
        PlayerInfo.Instance.SetScore(123.4f);
        PlayerInfo.Instance.SavePlayerScore();

        // Restart saves the prefs and rebuilds every object, so each assert below reads what came
        // back from the prefs file.
        Restart();
        // After one saved score, the total equals the best.
        Assert.Equal(123.4f, (float)PlayerInfo.Instance.HighScore);
        Assert.Equal(123.4f, (float)PlayerInfo.Instance.TotalScore);
        Assert.Equal("poison", (string)PlayerInfo.Instance.SelectedAttackBowType);
        Play("click MainUI UpgradeSceneOn", "wait 1");
        Assert.True(On("PoisonPanel"));
        // At level 3 the first poison slot is outgrown, as the first explosion slot is at level 2
        // in the BowSlots test.
        Assert.True(On("PoisonHaveBetter"));
        Play("click MainUI UpgradeSceneOff");
        OpenStages("poison");
        Assert.Equal("Lv. 3", Txt("BowInfoLevel"));
        // Stage 1 shows its three saved stars and opens stage 2, while stage 3 stays locked
        // because only stage 1 is cleared.
        Assert.True(On("Stage1Star3") && On("Stage2Open"));
        Assert.True(On("Stage3Locked"));
    }

    // ---- the rules the jobs rest on ----

    [Theory]
    [InlineData("stronger", 3, "力量", "伤害3", "Tier_3_stronger")]
    [InlineData("multiple", 4, "烈风", "伤害1", "Tier_4_Multiple")]
    [InlineData("lightning", 2, "闪电", "伤害1", "Tier_2_Lightning")]
    [InlineData("freeze", 1, "寒霜", "伤害1", "Tier_1_Frost")]
    [InlineData("explosion", 2, "火焰", "伤害1", "Tier_2_explosion")]
    public void RuneInfo_ShowsTheSavedLevelsRowOfItsTypesTable(string type, int level, string name, string damage, string resource)
    {
        // The saved level is stored under the type name itself; for example, "multiple" set to 4
        // gives the row "Lv. 4" with resource Tier_4_Multiple. Resource names are compared
        // exactly, including their mixed case.
        ObscuredPrefs.SetInt(type, level);
        Play("click MainUI LoadBowInfo " + type, "wait 2");
        Assert.Equal(new[] { name, "Lv. " + level, damage }, new[] { Txt("BowInfoType"), Txt("BowInfoLevel"), Txt("BowInfoDamage") });
        Assert.Equal(resource, (string)PlayerInfo.Instance.SelectedBowSourceName);
        Assert.Equal(level, (int)PlayerInfo.Instance.BowLevel);
        Assert.Equal(type, ObscuredPrefs.GetString("SelectedAttackBowType", ""));
    }

    [Theory]
    [InlineData("freeze")]
    [InlineData("stronger")]
    [InlineData("multiple")]
    [InlineData("poison")]
    [InlineData("lightning")]
    [InlineData("explosion")]
    public void Ultimate_NeedsAllSixPieces(string missing)
    {
        // Collects five of the six pieces, leaving out the one under test.
        foreach (string type in new[] { "freeze", "stronger", "multiple", "poison", "lightning", "explosion" })
            if (type != missing) PlayerInfo.Instance.GetUltimateBowPeice(type);

        // With a piece missing, the ultimate rune opens the pieces popup instead of the info
        // popup, and the selection stays on the default explosion.
        Play("click MainUI LoadBowInfo ultimate", "wait 2");
        Assert.True(On("UltimatePiecePopup"));
        Assert.False(On("BowInfoPopup") || On("OnlyTouchBlock"));
        Assert.Equal("explosion", (string)PlayerInfo.Instance.SelectedAttackBowType);

        PlayerInfo.Instance.GetUltimateBowPeice(missing);
        // The pieces popup is hidden with a SetActive false command, so the second try starts with
        // it closed.
        Play("click UltimatePiecePopup SetActive false", "click MainUI LoadBowInfo ultimate", "wait 2");
        Assert.False(On("UltimatePiecePopup"));
        Assert.True(On("BowInfoPopup"));
        // The ultimate row shows 111% where other runes show a level.
        Assert.Equal(new[] { "极限", "111%" }, new[] { Txt("BowInfoType"), Txt("BowInfoLevel") });
        Assert.Equal("ultimate", (string)PlayerInfo.Instance.SelectedAttackBowType);

        // The next visit to the menu offers infinity only.
        Restart();
        // After a restart with ultimate picked, the menu offers Infinity and hides Play.
        Assert.False(On("Play"));
        Assert.True(On("Infinity"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void StageButtons_OpenAndStarsFollowTheSelectedTypesSaves(int stars)
    {
        // Clearing stage 3 opens stage 4. Stars are saved per stage number, so poisonStar4 drives
        // stage 4's three star icons.
        ObscuredPrefs.SetBool("poisonstage3", true);
        ObscuredPrefs.SetInt("poisonStar4", stars);
        OpenStages("poison");
        Assert.True(On("Stage4Open"));
        Assert.False(On("Stage4Locked"));
        // For example, with stars = 2, stars 1 and 2 are filled and star 3 shows its Empty icon.
        for (int k = 1; k <= 3; k++)
        {
            Assert.Equal(k <= stars, On("Stage4Star" + k));
            Assert.Equal(k > stars, On("Stage4Star" + k + "Empty"));
        }
        Assert.True(On("Stage5Locked"));
        // A click on a locked stage starts nothing, so the menu scene stays loaded.
        Play("click Stage5 GameStageStart", "wait 0.5");
        Assert.Equal(0, Host.CurrentScene);

        // Another type has its own progress.
        Play("click MainUI OffStageButton", "wait 2", "click MainUI LoadBowInfoOff", "wait 2");
        // Explosion has no saves, so its stage 4 is locked with empty stars while poison's stage 4
        // is open.
        OpenStages("explosion");
        Assert.True(On("Stage4Locked"));
        Assert.True(On("Stage4Star1Empty") && !On("Stage4Star1"));
    }

    [Fact]
    public void BowSlots_ShowSelectPlayAndHaveBetterAsProgressChanges()
    {
        // Poison is picked: the explosion panel's first bow is owned but not equipped.
        Play("click MainUI LoadBowInfo poison", "wait 2", "click MainUI LoadBowInfoOff", "wait 2");
        // Poison was picked and its popup closed, so the upgrade screen opens on the poison panel.
        Play("click MainUI UpgradeSceneOn", "wait 1");
        Assert.True(On("PoisonPanel"));
        Play("click BowUpgrade OnExplosionPanel", "wait 1");
        Assert.False(On("PoisonPanel"));
        // Explosion's first bow is owned from the start but not in play, so only Select shows.
        Assert.True(On("ExplosionSelect"));
        Assert.False(On("ExplosionPlay") || On("ExplosionLocked"));

        // SelectBow switches the picked type, saves it, and puts Play in place of Select.
        Play("click BowUpgrade SelectBow");
        Assert.True(On("ExplosionPlay"));
        Assert.False(On("ExplosionSelect"));
        Assert.Equal("explosion", ObscuredPrefs.GetString("SelectedAttackBowType", ""));
        Assert.Equal("Explosion_Bow1", (string)PlayerInfo.Instance.SelectedBowName);

        // A stage clear raises the level to 2: tier 1 is now outgrown and tier 2 is the bow in play.
        PlayerInfo.Instance.SelectedBowLevelUp(2);
        // The screen is closed and opened again so that its slots are drawn for level 2.
        Play("click MainUI UpgradeSceneOff", "click MainUI UpgradeSceneOn", "wait 1");
        Assert.Equal("Explosion_Bow1", Txt("ExplosionBowName"));
        Assert.True(On("ExplosionHaveBetter"));
        Assert.False(On("ExplosionPlay") || On("ExplosionSelect") || On("ExplosionLocked"));
        // The same 200 px swipe as in Job05 moves to Bow3, which is now the bow in play.
        Play("down 360 640", "move 160 640", "up", "wait 1");
        Assert.Equal("Explosion_Bow3", Txt("ExplosionBowName"));
        Assert.True(On("ExplosionPlay"));
        Assert.False(On("ExplosionHaveBetter") || On("ExplosionLocked"));
    }

    [Fact]
    public void LaterVisits_GuideHandGoesAfterThreePlays_RatingPopupAfterFourAndOnlyOnce()
    {
        // On a fresh install, the guide hand is still shown after visits 1 and 2 and gone after
        // visit 3, and the rating popup stays away for all three.
        for (int visit = 1; visit <= 3; visit++)
        {
            Visit();
            Assert.False(On("LatePopup"));
            Assert.Equal(visit < 3, On("GuideHand"));
        }
        // The fourth return shows the rating popup. LateNo closes it without opening any URL, and
        // the fifth return shows nothing.
        Visit();
        Assert.True(On("LatePopup"));
        Play("click MainUI LateNo");
        Assert.False(On("LatePopup"));
        Assert.False(Printed("OpenURL"));
        Visit();
        Assert.False(On("LatePopup"));

        // The first open of a run never asks, even with the count run out.
        ObscuredPrefs.SetInt("lateCount", 0);
        // Even with lateCount at 0 and LateWatched false, the first menu of a new run has no
        // popup; only a return from a round brings it up.
        ObscuredPrefs.SetBool("LateWatched", false);
        Restart();
        Assert.False(On("LatePopup"));
    }

    [Fact]
    public void PaidNoAds_HidesTheButtonAndTheBannerForGood()
    {
        // AnswerPaid is set back to false before the restart, so the button and banner hidden
        // afterwards come from saved state, not from the store's answer.
        UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = true;
        Play("click MainUI NoADSBuy");
        Assert.True(Printed("Store: purchase of no_ads paid"));
        Assert.False(On("NoADS") || On("TouchBlock"));

        UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = false;
        Restart();
        Assert.False(On("NoADS"));
        Play("click MainUI StartGameInfinity", "wait 0.5");
        Assert.Equal(1, Host.CurrentScene);
        Assert.False(Printed("Ad: banner shown"));
    }

    [Fact]
    public void CrossPromotion_ShowsOnTheSixthOnlineRun_OfflineRunsDoNotCount_OnceARun()
    {
        // left counts 4 down to 0, and ShowAfterRetension reads 4, 3, 2, 1 and then 0 after these
        // online restarts; the restart after the loop shows the promotion.
        WithCrossServer(() =>
        {
            for (int left = 4; left >= 0; left--)
            {
                if (left == 0)
                {
                    // For an offline run, the host maps to a port nothing listens on (FreePort
                    // stops its listener), so the request fails with "WWW Error" and the count
                    // stays at 1.
                    string map = Environment.GetEnvironmentVariable("WWW_HOST_MAP");
                    Environment.SetEnvironmentVariable("WWW_HOST_MAP", "203.0.113.10=127.0.0.1:" + FreePort());
                    Restart();
                    WaitFor(() => Printed("WWW Error"));
                    Assert.True(Printed("WWW Error"));
                    Assert.False(On("CrossCanvas"));
                    Assert.Equal(1, ObscuredPrefs.GetInt("ShowAfterRetension", -1));
                    Environment.SetEnvironmentVariable("WWW_HOST_MAP", map);
                }
                Restart();
                // On these runs the canvas stays hidden, so ButtonX turning active is the sign
                // that the image has loaded.
                WaitFor(() => Obj("ButtonX").activeSelf);
                Assert.True(Obj("ButtonX").activeSelf, "image loaded, " + left + " left");
                Assert.False(On("CrossCanvas"));
                Assert.Equal(left, ObscuredPrefs.GetInt("ShowAfterRetension", -1));
            }

            Restart();
            WaitFor(() => On("CrossCanvas"));
            Assert.True(On("CrossCanvas"));
            Play("click CrossMarketing UIOut");

            // Once a run: back from a round, the menu does not show it again.
            Visit();
            // After a round the menu loads the image again, but the canvas stays hidden and the
            // count stays at 0.
            WaitFor(() => Obj("ButtonX").activeSelf);
            Assert.False(On("CrossCanvas"));
            Assert.Equal(0, ObscuredPrefs.GetInt("ShowAfterRetension", -1));
        });
    }

    // ---- the cross-promotion server replacement, started once in this process ----

    static string crossServerMap;

    /// <summary>Runs the action with the game's server host mapped to the in-process server replacement.</summary>
    static void WithCrossServer(Action action)
    {
        // The server starts once in the process, and its map string is reused; its thread is a
        // background thread, so it does not keep the test process alive.
        if (crossServerMap == null)
        {
            int port = FreePort();
            // Main is looked up by reflection with NonPublic binding and is given the port as its
            // only argument.
            MethodInfo main = Assembly.Load("CrossMarketingServer").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            new Thread(() => main.Invoke(null, new object[] { new[] { port.ToString() } })) { IsBackground = true }.Start();
            // Tries to connect up to 100 times, 50 ms apart (about 5 s), and stops at the first
            // connect that succeeds.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) { Thread.Sleep(50); }
            }
            // WWW's MapHost rewrites only requests whose host is 203.0.113.10.
            crossServerMap = "203.0.113.10=127.0.0.1:" + port;
        }
        // The earlier value is restored in finally, so an assert that fails inside the action does
        // not leave later tests pointed at this server.
        string before = Environment.GetEnvironmentVariable("WWW_HOST_MAP");
        Environment.SetEnvironmentVariable("WWW_HOST_MAP", crossServerMap);
        try { action(); }
        finally { Environment.SetEnvironmentVariable("WWW_HOST_MAP", before); }
    }

    static int FreePort()
    {
        // Port 0 makes the system pick a free port; the listener is stopped at once so that the
        // port is free for the server.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}

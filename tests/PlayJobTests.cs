using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 10-16 (the play scenes) as a player runs them from the main menu, then the rules they rest on.
/// A drag starts at the screen's centre (360, 640); the arrow flies the opposite way, faster the longer the drag.
/// </summary>
public class PlayJobTests : GameTest
{
    // Drags measured on the example's scenes; each from the start block unless said otherwise.
    const string ToBlock2 = "200 560", AtEnemy1 = "190 500", AtSmiteBlock = "200 480";
    const string ToGoal = "480 520";      // from Block2 up to the stage's goal (infinity: the disposable block)
    const string OffTheRight = "300 640"; // from Block2: lands nowhere and falls off the screen
    const string Down = "360 760";        // straight down: the archer lands back where it stood

    static Character Ch { get { return Character.Instance; } }

    static void StartMode(string method) { Play("click MainUI " + method, "wait 1"); }

    /// <summary>Opens the type's rune, the stage list, and starts stage n (open once n-1 is cleared).</summary>
    static void StartStage(string type, int n)
    {
        Play("click MainUI LoadBowInfo " + type, "wait 2", "click MainUI OnStageButton", "wait 2", "click Stage" + n + " GameStageStart", "wait 1");
    }

    static void Shoot(string drag, string wait = "1.5") { Play("down 360 640", "move " + drag, "up", "wait " + wait); }

    /// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
    static void Until(Func<bool> condition, float seconds = 5f)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Host.Step();
        Assert.True(condition());
    }

    static string Text(string name) { return Obj(name).GetComponent<Text>().text; }

    static bool On(string name) { return Obj(name).activeInHierarchy; }

    static int Hp(string enemy)
    {
        return (int)typeof(Enemy).GetField("hp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Obj(enemy).GetComponent<Enemy>());
    }

    static int Since(int mark, string text) { return Host.Output.Skip(mark).Count(l => l.Contains(text)); }

    static void NoErrors() { Assert.DoesNotContain(Host.Output, l => l.Contains("Exception")); }

    // ---- the jobs ----

    [Fact]
    public void Job10_DragAimsAndReleaseTeleportsTheArcherOntoTheBlockHit()
    {
        StartMode("StartGameInfinity");
        float background = Obj("BackGroundSprite1").transform.position.y;
        Play("down 360 640", "move " + ToBlock2);
        Assert.True(Ch.isAiming);
        Assert.True(Ch.chestJointTrans.localRotation.z > 0.1f); // the chest turns up with the drag
        Play("up", "wait 1.5");
        Assert.True(Printed("Sound: teleportGen"));
        Assert.Equal(0.75f, Ch.transform.position.y, 2); // standing on Block2's top
        Assert.True(Ch.isGround && Ch.isShootReady);
        Assert.Equal("0.8 M", Text("Score"));
        Assert.True(Obj("BackGroundSprite1").transform.position.y < background - 0.7f); // half the climb, the other way
        NoErrors();
    }

    /// <summary>
    /// A new player (no rune opened yet) plays the explosion arrow at once. Guards the three slips of issue 10:
    /// the tier read with the menu's default of 1 (else OnEnable throws and no effect plays), the bow model
    /// Tier_1_explosion, and the explosion sound preloaded at priority 1.
    /// </summary>
    [Fact]
    public void Job11_NewPlayersExplosionArrowHitsAndSplashesAtTierOne()
    {
        StartMode("StartGameInfinity");
        Play("click Character SwitchAttackType");
        Assert.True(On("AttackModeOff"));
        Assert.StartsWith("Tier_1_explosion", Ch.myBowObject.name);
        Assert.True(Ch.myBowObject.activeSelf && !Ch.myBowTeleObject.activeSelf);
        int mark = Host.Output.Count;
        Shoot(AtEnemy1, "1");
        Assert.Equal(1, Hp("Enemy1")); // 3 - hit 1 - splash 1
        Assert.Equal(1, Since(mark, "Sound: arrow_explosion"));
        var sfx = (Dictionary<string, Audio>)typeof(AudioManager).GetField("sfxMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AudioManager.Instance);
        Assert.Equal(1, sfx["arrow_explosion"].priority);
        NoErrors();
        Play("click Character SwitchAttackType");
        Assert.True(On("AttackModeOn") && Ch.myBowTeleObject.activeSelf);
    }

    [Fact]
    public void Job12_EnemyShowsItsDamageAndDiesWhenItsHpIsSpent()
    {
        StartMode("StartGameInfinity");
        Play("click Character SwitchAttackType");
        Shoot(AtEnemy1, "0.5");
        Assert.Equal(new[] { "1", "1" }, Obj("DamageTexts").GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.True(On("Enemy1"));
        Shoot(AtEnemy1, "1");
        Assert.False(On("Enemy1"));
        Assert.True(Obj("Enemy1").GetComponent<Enemy>().isDie);
    }

    /// <summary>Continue once per run (with an ad unless ads were removed), then the score screen.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Job13_FirstDeathOffersAContinueSecondShowsTheSavedScore(bool adsRemoved)
    {
        if (adsRemoved) { ObscuredPrefs.SetBool("RemoveADS", true); Restart(); }
        StartMode("StartGameInfinity");
        Shoot(ToBlock2);
        Shoot(OffTheRight, "4");
        Assert.True(Ch.isDie);
        Assert.True(On("OneMore"));
        Assert.Equal(!adsRemoved, On("OneMoreYesAd"));
        Assert.Equal(adsRemoved, On("OneMoreYesText"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(Obj("SafeBlock(Clone)"));

        Play("click GameManager OneMoreYesShowADS", "wait 1");
        Assert.True(Printed("Ad: rewarded video shown"));
        Assert.False(On("OneMore"));
        Assert.False(Ch.isDie);
        Assert.Equal(0.75f, Ch.transform.position.y, 2); // back where the last shot left from
        Assert.Equal(0.25f, Obj("SafeBlock(Clone)").transform.position.y, 2); // the extra safe block, 0.5 below
        Assert.Equal(1f, Time.timeScale);

        Shoot(OffTheRight, "4");
        Assert.False(On("OneMore"));
        Assert.True(On("ScoreScene"));
        Play("wait 2");
        Assert.Equal("0.8M", Text("ScoreResult"));
        Assert.Equal("0.8M", Text("BestScore"));
        Assert.Equal(0.75f, ObscuredPrefs.GetFloat("HighScore", 0), 3); // the archer's best height
        Assert.Equal(0.75f, ObscuredPrefs.GetFloat("TotalScore", 0), 3);
        Assert.True(Printed("Play Games: score 7 reported")); // in tenths, truncated
        Assert.Equal(!adsRemoved, Printed("Ad: interstitial shown"));
        Assert.Equal(!adsRemoved, Printed("Ad: banner shown"));

        Play("click GameManager GoMain", "wait 1");
        Assert.Equal(0, Host.CurrentScene);
        NoErrors();
    }

    [Fact]
    public void Job14_PauseFreezesTheGameAndTheSoundsSwitchOffAndOn()
    {
        StartMode("StartGameInfinity");
        Play("click GameManager GamePause");
        Assert.True(On("Pause"));
        Assert.False(On("InGame"));
        Assert.Equal(0f, Time.timeScale);
        int paused = Host.Output.Count;
        Shoot(ToBlock2);
        Assert.Equal(0, Since(paused, "Sound: pullbowstring"));
        Play("click GameManager GamePause");
        Assert.False(On("Pause"));
        Assert.True(On("InGame"));
        Assert.Equal(1f, Time.timeScale);

        Play("click UI BGMOff");
        Assert.False(AudioManager.Instance.bgmSource.isPlaying);
        int mark = Host.Output.Count;
        Play("click UI SFXOff", "click UI ClickSound", "down 360 640");
        Assert.Equal(0, Since(mark, "Sound:"));
        Play("up", "click UI SFXOn", "click UI BGMOn");
        Assert.Equal(1, Since(mark, "Sound: click_0"));
        Assert.Equal(1, Since(mark, "Sound: BGM_01"));
        Assert.True(AudioManager.Instance.bgmSource.isPlaying);

        Play("click UI CallTripleSelecter", "click UI CallTripleSelecter");
        Assert.False(On("TripleSelecter"));
        Play("click UI CallTripleSelecter"); // every third call freezes the game under the selecter
        Assert.True(On("TripleSelecter"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Job15_ReachingTheGoalClearsTheStageAndOpensTheNext()
    {
        StartStage("explosion", 1);
        Assert.Equal(2, Host.CurrentScene);
        Assert.Equal("STAGE 1", Text("StageLabel"));
        Assert.Equal("8", Text("ArrowsLeft"));
        Shoot(ToBlock2);
        Assert.Equal("7", Text("ArrowsLeft"));
        Assert.True(On("LiveStar3"));
        Shoot(ToGoal, "5");
        Assert.True(On("PopupClear"));
        Assert.True(Printed("Sound: gameClear"));
        Assert.True(On("ClearStar1") && On("ClearStar2") && On("ClearStar3"));
        Assert.True(ObscuredPrefs.GetBool("explosionstage1"));
        Assert.Equal(3, ObscuredPrefs.GetInt("explosionStar1"));
        Shoot(ToBlock2); // under the popup: no shot
        Assert.Equal("6", Text("ArrowsLeft"));

        Play("click UI StageModeNext", "wait 1");
        Assert.Equal(2, Host.CurrentScene);
        Assert.Equal("STAGE 2", Text("StageLabel"));
        Assert.Equal("8", Text("ArrowsLeft"));
        Shoot(ToBlock2);
        Assert.Equal("7", Text("ArrowsLeft"));
        NoErrors();
    }

    [Fact]
    public void Job16_GenocideCountsKillsAndSavesTheBest()
    {
        UnityEngine.Random.InitState(1); // the first enemy falls onto the archer
        StartMode("StartGameGenocide");
        Assert.Equal(3, Host.CurrentScene);
        Play("click Character SwitchAttackType", "wait 1");
        Assert.NotEmpty(Host.ActiveComponents<EnemyController2>());
        Shoot("360 440", "1"); // straight up at it
        Assert.Equal("1 Kill", Text("Score"));
        Until(() => On("OneMore"), 15); // the next enemy reaches the archer
        Play("click GameManager GameScoreOn", "wait 2");
        Assert.True(On("ScoreScene"));
        Assert.Equal("1杀", Text("ScoreResult"));
        Assert.Equal(1, ObscuredPrefs.GetInt("HighKillScore"));
        Assert.True(Printed("Play Games: score 1 reported"));
        NoErrors();
    }

    // ---- the rules under them ----

    /// <summary>Arrows used: under twoStarCount (3) gives 3 stars, under oneStarCount (5) 2, else 1; the saved count only rises.</summary>
    [Theory]
    [InlineData(0, 0, 3, 3)]
    [InlineData(0, 1, 2, 2)]
    [InlineData(0, 3, 1, 1)]
    [InlineData(3, 3, 1, 3)]
    public void StageClear_StarsFollowTheArrowsUsedAndTheSavedCountOnlyRises(int savedStars, int wasted, int liveStars, int savedAfter)
    {
        ObscuredPrefs.SetInt("explosionStar1", savedStars);
        StartStage("explosion", 1);
        for (int i = 0; i < wasted; i++) Shoot(Down, "1");
        Shoot(ToBlock2);
        Shoot(ToGoal, "5");
        Assert.True(On("PopupClear"));
        for (int k = 1; k <= 3; k++)
        {
            Assert.Equal(k <= liveStars, On("LiveStar" + k));
            Assert.Equal(k <= savedAfter, On("ClearStar" + k));
        }
        Assert.Equal(savedAfter, ObscuredPrefs.GetInt("explosionStar1"));
    }

    /// <summary>Stages 5, 10 and 15 raise the bow to level n/5+1 unless it is already there; stage 20 gives the ultimate piece instead.</summary>
    [Theory]
    [InlineData(4, 1, 1)]
    [InlineData(5, 1, 2)]
    [InlineData(10, 1, 3)]
    [InlineData(15, 1, 4)]
    [InlineData(15, 4, 4)]
    [InlineData(20, 1, 1)]
    public void StageClear_EveryFifthStageLevelsTheBowUpAndStage20GivesThePiece(int stage, int savedLevel, int levelAfter)
    {
        ObscuredPrefs.SetInt("explosion", savedLevel);
        ObscuredPrefs.SetBool("explosionstage" + (stage - 1), true);
        StartStage("explosion", stage);
        Shoot(ToBlock2);
        Shoot(ToGoal, "4");
        bool up = levelAfter > savedLevel;
        Assert.Equal(up, On("BowUpgradePopup"));
        if (up)
        {
            Assert.Equal("Lv." + levelAfter, Text("UpgradeLevel"));
            Assert.False(On("PopupClear")); // waits for the player's confirm
            Play("click UI BowUpgradeConfirm", "wait 2");
        }
        Assert.True(On("PopupClear"));
        Assert.Equal(levelAfter, ObscuredPrefs.GetInt("explosion"));
        Assert.Equal("Tier_" + levelAfter + "_explosion", (string)PlayerInfo.Instance.SelectedBowSourceName);
        Assert.Equal(stage == 20, ObscuredPrefs.GetBool("UltimatePeiceexplosion"));
        Assert.Equal(stage != 20, Obj("ClearNext").GetComponent<Button>().enabled);
        Assert.True(ObscuredPrefs.GetBool("explosionstage" + stage));
    }

    [Fact]
    public void StageFailed_WhenTheLastArrowIsSpent()
    {
        StartStage("explosion", 1);
        for (int i = 0; i < 8; i++) Shoot(Down, "1");
        Assert.Equal("0", Text("ArrowsLeft"));
        Play("down 360 640"); // before the popup
        Assert.True(On("NotEnoughArrow"));
        Assert.False(Ch.isAiming);
        Play("up", "wait 1");
        Assert.True(On("PopupFailed"));
        Assert.False(On("PopupClear"));
        Assert.False(Obj("FailedNext").GetComponent<Button>().enabled); // no stars on this stage yet
        Assert.True(Printed("Ad: interstitial shown"));
        Play("click UI StageModeRetry", "wait 1");
        Assert.Equal("8", Text("ArrowsLeft"));
        Assert.False(On("PopupFailed"));
    }

    [Fact]
    public void HighScore_IsOnlyRaisedWhileTheTotalAddsUp()
    {
        ObscuredPrefs.SetFloat("HighScore", 50f);
        ObscuredPrefs.SetFloat("TotalScore", 10f);
        Restart();
        StartMode("StartGameInfinity");
        Shoot(ToBlock2);
        Shoot(OffTheRight, "4");
        Play("click GameManager GameScoreOn", "wait 3"); // declines the continue
        Assert.Equal("50.0M", Text("BestScore"));
        Assert.Equal("0.8M", Text("ScoreResult"));
        Assert.Equal(50f, ObscuredPrefs.GetFloat("HighScore", 0));
        Assert.Equal(10.75f, ObscuredPrefs.GetFloat("TotalScore", 0), 3);
    }

    /// <summary>A release shoots only when the drag is at least safeValue (0.2) of the 200 px full draw.</summary>
    [Theory]
    [InlineData(39, false)]
    [InlineData(40, true)]
    public void Release_ShootsOnlyFromSafeValueOn(int dragPixels, bool shoots)
    {
        StartMode("StartGameInfinity");
        Play("down 360 640", "move " + (360 - dragPixels) + " 640", "up", "wait 1");
        Assert.Equal(shoots, Printed("Sound: shootarrow"));
        Assert.False(Ch.isAiming);
        Assert.True(Ch.isShootReady);
    }

    /// <summary>Each attack arrow on Enemy1 (3 hp) as its code says, at the tier of the saved level.</summary>
    [Theory]
    [InlineData("lightning", 1, AtEnemy1, 1)] // hit 1 + the box splash 1
    [InlineData("stronger", 1, AtEnemy1, 2)]  // tier damage 1
    [InlineData("stronger", 4, AtEnemy1, -1)] // tier damage 4
    [InlineData("multiple", 1, AtSmiteBlock, 2)] // the lower of its two arrows (10 degrees apart) meets Enemy1
    public void AttackArrow_HurtsTheEnemyByItsTypeAndTier(string type, int level, string drag, int hpLeft)
    {
        ObscuredPrefs.SetInt(type, level);
        Play("click MainUI LoadBowInfo " + type, "wait 2");
        StartMode("StartGameInfinity");
        Play("click Character SwitchAttackType");
        Shoot(drag, "1");
        Assert.Equal(hpLeft, Hp("Enemy1"));
        Assert.Equal(hpLeft > 0, On("Enemy1"));
        NoErrors();
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(3, 5)]
    [InlineData(4, 7)]
    public void MultipleArrow_DrawsItsTiersCount(int level, int count)
    {
        ObscuredPrefs.SetInt("multiple", level);
        Play("click MainUI LoadBowInfo multiple", "wait 2");
        StartMode("StartGameInfinity");
        Play("click Character SwitchAttackType", "down 360 640");
        Assert.Equal(count, Enumerable.Range(1, 7).Count(i => Obj("MultipleArrow" + i).activeSelf));
    }

    [Fact]
    public void UltimateArrow_DrawsOneRandomTypeInEachOfItsThreeSlots()
    {
        UnityEngine.Random.InitState(2);
        foreach (string t in new[] { "freeze", "stronger", "multiple", "poison", "lightning", "explosion" })
            ObscuredPrefs.SetBool("UltimatePeice" + t, true);
        Play("click MainUI LoadBowInfo ultimate", "wait 2");
        StartMode("StartGameInfinity");
        Play("click Character SwitchAttackType", "down 360 640");
        for (int i = 1; i <= 3; i++)
        {
            Transform slot = Obj("UltimateSlot" + i).transform;
            Assert.Equal(1, Enum.GetNames(typeof(EARROWTYPE)).Skip(1).Count(n => slot.Find(n).gameObject.activeSelf));
        }
        Play("move " + AtEnemy1, "up", "wait 1");
        Assert.True(Printed("Sound: shootarrow"));
        NoErrors();
    }

    [Fact]
    public void StrongerArrow_BreaksABreakBlock()
    {
        Play("click MainUI LoadBowInfo stronger", "wait 2");
        StartMode("StartGameInfinity");
        Play("click Character SwitchAttackType");
        Shoot(AtSmiteBlock, "2");
        Assert.True(Printed("Sound: smiteBlock"));
        Assert.False(On("SmiteBlock"));
    }

    /// <summary>Level 1 freeze: the enemy moves at half speed, tinted, for 5 s from the hit.</summary>
    [Fact]
    public void FreezeArrow_SlowsTheEnemyForFiveSeconds()
    {
        Play("click MainUI LoadBowInfo freeze", "wait 2");
        StartMode("StartGameInfinity");
        Play("click Character SwitchAttackType", "down 360 640", "move " + AtEnemy1, "up");
        Enemy enemy = Obj("Enemy1").GetComponent<Enemy>();
        Until(() => Hp("Enemy1") < 3);
        Assert.Equal(0.5f, enemy.speedRatio);
        Assert.Equal(myColor.enemyFreezeColor, enemy.GetComponent<SpriteRenderer>().color);
        Play("wait 4.9");
        Assert.Equal(0.5f, enemy.speedRatio);
        Play("wait 0.2");
        Assert.Equal(1f, enemy.speedRatio);
        Assert.Equal(Color.white, enemy.GetComponent<SpriteRenderer>().color);
    }

    /// <summary>Level 1 poison: 1 on the hit, then 1 a second for 2 s (its attribute), which ends Enemy1.</summary>
    [Fact]
    public void PoisonArrow_HurtsOnceASecondForItsTime()
    {
        Play("click MainUI LoadBowInfo poison", "wait 2");
        StartMode("StartGameInfinity");
        Play("click Character SwitchAttackType", "down 360 640", "move " + AtEnemy1, "up");
        Until(() => Hp("Enemy1") < 3);
        Assert.Equal(2, Hp("Enemy1"));
        Assert.Equal(myColor.enemyPoisonColor, Obj("Enemy1").GetComponent<SpriteRenderer>().color);
        Play("wait 0.9");
        Assert.Equal(2, Hp("Enemy1"));
        Play("wait 0.2");
        Assert.Equal(1, Hp("Enemy1"));
        Play("wait 1");
        Assert.False(On("Enemy1"));
    }

    /// <summary>Once the start's 3 s of invincibility are over, each hazard kills the archer it touches.</summary>
    [Theory]
    [InlineData("Enemy1")]
    [InlineData("Barricade")]
    [InlineData("Icicle")]
    [InlineData("Mine")] // only when it goes off, 3.5 s after the start
    public void Hazard_KillsTheArcherOnContact(string hazard)
    {
        StartMode("StartGameInfinity");
        Play("wait 2.2");
        Assert.False(Ch.isInvincible);
        Obj(hazard).transform.position = Ch.transform.position + new Vector3(0, 0.4f, 0);
        Play("wait 1");
        Assert.True(Ch.isDie);
        Assert.True(Printed("Sound: letroHurt"));
    }

    /// <summary>In view, the middle boss casts a blast 6 s on; it warns for 3.5 s, then kills the archer inside it.</summary>
    [Fact]
    public void MiddleBoss_CastsABlastThatKillsTheArcherInside()
    {
        UnityEngine.Random.InitState(1); // a horizontal blast, across the archer
        StartMode("StartGameInfinity");
        Obj("MiddleBoss").transform.position = new Vector3(1.8f, 2.8f, 0);
        Play("wait 5.8");
        Assert.Null(Obj("BlastHorizontal(Clone)"));
        Play("wait 0.4");
        Assert.NotNull(Obj("BlastHorizontal(Clone)"));
        Play("wait 3");
        Assert.False(Ch.isDie);
        Play("wait 0.6");
        Assert.True(Ch.isDie);
    }

    [Fact]
    public void DisposableBlock_BreaksWhenTheArcherShootsOffIt()
    {
        StartMode("StartGameInfinity");
        Shoot(ToBlock2);
        Shoot(ToGoal);
        Assert.Same(Obj("DisposableBlock"), Ch.floorReserve);
        Shoot(Down, "2");
        Assert.False(On("DisposableBlock"));
    }
}

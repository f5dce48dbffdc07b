/*
 * Keeps one persistent object that turns on the Play Games platform at start, signs the local user
 * in, and then sends achievement progress and leaderboard scores to the service. Game code calls
 * the Check methods, which read PlayerInfo and report progress for the achievement ids that match.
 * The leaderboard methods scale or pass through a score and hand it to ReportLeaderBoardScore.
 * Each report is dropped unless the user is signed in at that moment, and nothing holds it for
 * later. The show methods start sign-in instead of opening the UI when the user isn't signed in.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class SocialPlatformManager : MonoBehaviour
{
    public const string ACHIVEMENT_FROST_RUNE_ALL_CLEAR = "telloy_frost";
    public const string ACHIVEMENT_FLAME_RUNE_ALL_CLEAR = "telloy_flame";
    public const string ACHIVEMENT_THUNDER_RUNE_ALL_CLEAR = "telloy_thunder";
    public const string ACHIVEMENT_POISON_RUNE_ALL_CLEAR = "telloy_poison";
    public const string ACHIVEMENT_POWER_RUNE_ALL_CLEAR = "telloy_power";
    public const string ACHIVEMENT_WIND_RUNE_ALL_CLEAR = "telloy_wind";
    public const string ACHIVEMENT_GET_THE_ULTIMATE_BOW = "telloy_ult";
    public const string ACHIVEMENT_REACH_50M = "telloy_50m";
    public const string ACHIVEMENT_REACH_111M = "telloy_111m";
    public const string ACHIVEMENT_REACH_500M = "telloy_500m";

    public const string HIGH_SCORE_LEADER_BOARD = "YOUR_LEADERBOARD_ID_HIGH_SCORE";
    public const string HIGH_KILL_LEADER_BOARD = "YOUR_LEADERBOARD_ID_HIGH_KILL";

    int count = 0;
    private static bool created = false;
    StringBuilder sb = new StringBuilder();
    private static Action<bool> authenticateCallback;
    private static Dictionary<string,int> achievementProgress;
    private static Action<bool> scoreReportCallback;
    private static Action<bool> progressReportCallback;

    public static SocialPlatformManager Instance { get; set; }

    /// <summary>
    /// The static created flag lets the first instance survive scene loads. Any later copy, such as
    /// one in a reloaded scene, destroys its own GameObject and returns before Instance is
    /// assigned, so Instance keeps pointing at the first one.
    /// </summary>
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else { Destroy(gameObject); return; }

        // GetComponent on this object returns this component, so Instance is set to this instance.
        Instance = GetComponent<SocialPlatformManager>();
    }

    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        // Activate installs Play Games as the active social platform, so the Social.localUser and
        // Social UI calls in this class go to Play Games.
        PlayGamesPlatform.Activate();

        // Sign-in is only tried when the user isn't signed in yet, and its outcome is only logged;
        // after a failure, reports are skipped by their own sign-in checks.
        if (Social.localUser.authenticated == false)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("GPGS Login yesyes");
                }
                else
                {
                    Debug.Log("GPGS Login nonono");
                }
            });
        }
    }

    /// <summary>
    /// The thresholds use strict greater-than and are checked one by one, so a single call can
    /// report several. A score of 120 reports the 50 and 111 achievements, exactly 50 reports none,
    /// and 600 reports all three. They are reported again on every call.
    /// </summary>
    public void CheckScoreAchivement()
    {
        float score = PlayerInfo.Instance.Score;

        if (score>50)
        {
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_REACH_50M", 100.0);
            Debug.Log("ACHIVEMENT_Reach_50M");
        }
        if (score > 111)
        {
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_REACH_111M", 100.0);
            Debug.Log("ACHIVEMENT_Reach_111M");
        }
        if (score > 500)
        {
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_REACH_500M", 100.0);
            Debug.Log("ACHIVEMENT_Reach_500M");
        }
    }

    /// <summary>
    /// Only these exact, case-sensitive bow names report anything; any other value falls through
    /// the switch and reports nothing.
    /// </summary>
    public void CheckClearRune()
    {
        string Bowtempname = PlayerInfo.Instance.SelectedAttackBowType;
        switch(Bowtempname)
        {
            case "explosion":
                ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_EXPLOSION", 100.0);
                break;
            case "lightning":
                ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_LIGHTNING", 100.0);
                break;
            case "freeze":
                ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_FREEZE", 100.0);
                break;
            case "stronger":
                ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_STRONGER", 100.0);
                break;
            case "multiple":
                ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_MULTIPLE", 100.0);
                break;
            case "poison":
                ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_POISON", 100.0);
                break;
        }
    }

    /// <summary>
    /// Reports the achievement on every call; only the sign-in check in ReportAchievementProgress
    /// gates it.
    /// </summary>
    public void CheckUltBow()
    {
        int bowcount = howManyIsOwnFromPref();

        ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_ULTIMATE_BOW", 100.0);
    }
    /// <summary>
    /// Counts how many of the keys Character1 to Character42 hold exactly 1 in ObscuredPrefs. i
    /// runs from 0 to 41 and the key uses i + 1.
    /// </summary>
    int howManyIsOwnFromPref()
    {
        int countNum = 0;

        string str = "Character";
        for (int i = 0; i < 42; i++)
        {
            string newStr = str + (i + 1);
            if (ObscuredPrefs.GetInt(newStr).Equals(1))
            {
                countNum++;
            }
        }
        return countNum;
    }

    /// <summary>
    /// Passed as the sign-in callback by ShowAchivements and ShowLeaderBoard, and only logs the
    /// result.
    /// </summary>
    void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Debug.Log("**** Handle Authenticated Success" + success);
        }
        else
        {
            Debug.Log("**** Handle Authenticated FAILED" + success);
        }
    }
    /// <summary>
    /// Multiplies by ten to the power demical so that many decimal places survive in a whole
    /// number, then the cast truncates. For example, 12.34 with demical 1 becomes 123.4 and reports
    /// 123. A demical of 0 or less leaves the factor at 1.
    /// </summary>
    public void LeaderBoardReportInfinity(float score,int demical=1)
    {
        int scorePow = 1;
        for (int i = 0; i < demical; i++)
        {
            scorePow *= 10;
        }
        Debug.Log("Infinity LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(HIGH_SCORE_LEADER_BOARD, (long)(score*scorePow));
    }
    /// <summary>
    /// The kill count is already whole, so it is passed through unscaled.
    /// </summary>
    public void LeaderBoardReportGenocide(long score)
    {
        Debug.Log("Genocide LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(HIGH_KILL_LEADER_BOARD, score);
    }
    /// <summary>
    /// When the user isn't signed in the score is dropped, not queued; the service's answer is only
    /// logged.
    /// </summary>
    public void ReportLeaderBoardScore(string leaderboardID, long score)
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, (bool success) =>
            {
                if (success) { Debug.Log("****GoogleplayService Leaderboard Report Success****"); }
                else { Debug.Log("****GoogleplayService Leaderboard Report Failed****"); }
            });
        }
    }

    /// <summary>
    /// Skipped when the user isn't signed in, and the callback ignores the result. Every caller in
    /// this class passes 100.0 as the progress.
    /// </summary>
    public void ReportAchievementProgress(string achievementId, double progress)
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementId, progress, (bool success) => {

            });
        }
    }

    void HandleAchivementReported(bool success)
    {
        if (success)
        {
            Debug.Log("**** HandleAchivementReported Success" + success);
        }
        else
        {
            Debug.Log("**** HandleAchivementReported FAILED" + success);
        }
    }

    void HandleProgressReported(bool success)
    {
       
    }
    /// <summary>
    /// When the user isn't signed in this starts sign-in instead; a successful sign-in doesn't open
    /// the UI, so the player must ask again.
    /// </summary>
    public void ShowAchivements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else { Social.localUser.Authenticate(HandleAuthenticated); }
    }

    /// <summary>
    /// Works like ShowAchivements, but opens the general leaderboard UI without naming a
    /// leaderboard id.
    /// </summary>
    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else { Social.localUser.Authenticate(HandleAuthenticated); }
    }
}

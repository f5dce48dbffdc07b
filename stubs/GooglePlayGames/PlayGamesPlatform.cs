// Stand-in for the Play Games plugin (GooglePlayGames): signs in a local player and keeps reported scores and achievements in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// No overview; nothing in the file before the class has a line number.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform sInstance;

        readonly LocalPlayer player = new LocalPlayer();
        // Best score per leaderboard and highest progress per achievement.
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new PlayGamesPlatform();
                }
                return sInstance;
            }
        }

        // Makes this platform the one behind UnityEngine.Social.
        public static void Activate()
        {
            Social.Active = Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            // Only the best score is kept, in memory, and the callback always gets true at once;
            // the real plugin submits the score to the Play Games service, and its callback can
            // get false.
            if (!bestScores.TryGetValue(board, out best) || score > best)
            {
                bestScores[board] = score;
            }
            Host.Print("Play Games: score " + score + " reported to " + board + " (best " + bestScores[board] + ")");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progressValue, Action<bool> callback)
        {
            double kept;
            if (!progress.TryGetValue(achievementID, out kept) || progressValue > kept)
            {
                progress[achievementID] = progressValue;
            }
            Host.Print("Play Games: achievement " + achievementID + " progress " + Text(progress[achievementID]));
            callback(true);
        }

        ILocalUser ISocialPlatform.localUser
        {
            get { return player; }
        }

        void ISocialPlatform.ShowLeaderboardUI()
        {
            // Prints the kept scores; the real plugin opens the Play Games leaderboard screen.
            Host.Print("Play Games: leaderboards" + (bestScores.Count == 0 ? " (no scores)" : ""));
            foreach (KeyValuePair<string, long> entry in bestScores)
            {
                Host.Print("  " + entry.Key + ": " + entry.Value);
            }
        }

        void ISocialPlatform.ShowAchievementsUI()
        {
            Host.Print("Play Games: achievements" + (progress.Count == 0 ? " (none)" : ""));
            foreach (KeyValuePair<string, double> entry in progress)
            {
                Host.Print("  " + entry.Key + ": " + Text(entry.Value) + (entry.Value >= 100.0 ? " (unlocked)" : ""));
            }
        }

        static string Text(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        // The signed-in player: sign-in always succeeds.
        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Host.Print("Play Games: signed in as the local player");
                callback(true);
            }
        }
    }
}

// Stand-in for the Google Play Games plugin's platform: the local Social platform plus sign-out, step achievements (recorded in AchievementSteps) and a single leaderboard's UI (logged).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        /// <summary>
        /// Steps added to each achievement by the signed-in player, in total.
        /// </summary>
        public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        PlayGamesPlatform()
        {
        }

        /// <summary>
        /// Creates the platform; the configuration holds no settings here.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform();
            }
        }

        /// <summary>
        /// Makes this platform Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            if (DebugLogEnabled)
            {
                Debug.Log("[PlayGamesPlatform] Activated.");
            }
            return Instance;
        }

        public void SignOut()
        {
            SignOutLocalUser();
            Debug.Log("[PlayGamesPlatform] Signed out.");
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool recorded = localUser.authenticated;
            if (recorded)
            {
                int total;
                AchievementSteps.TryGetValue(achievementID, out total);
                AchievementSteps[achievementID] = total + steps;
                Debug.Log("[PlayGamesPlatform] Achievement " + achievementID + " +" + steps + " steps, total " + (total + steps));
            }
            else
            {
                Debug.Log("[PlayGamesPlatform] Achievement not incremented, not signed in.");
            }
            if (callback != null)
            {
                callback(recorded);
            }
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("[PlayGamesPlatform] Showing leaderboard UI: " + leaderboardId);
        }
    }
}

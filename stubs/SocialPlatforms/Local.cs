// Stand-in for Unity's local Social platform: sign-in succeeds; scores and achievement progress are recorded in ReportedScores and ReportedProgress; UI calls log.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public class Local : ISocialPlatform
    {
        /// <summary>
        /// Every score reported by the signed-in player, in order.
        /// </summary>
        public static readonly List<Score> ReportedScores = new List<Score>();

        /// <summary>
        /// Every achievement progress report (percent) by the signed-in player, in order.
        /// </summary>
        public static readonly List<Achievement> ReportedProgress = new List<Achievement>();

        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void Authenticate(ILocalUser localUser, Action<bool> callback)
        {
            user.SetAuthenticated(true);
            Debug.Log("[Social] Signed in.");
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool recorded = user.authenticated;
            if (recorded)
            {
                ReportedScores.Add(new Score(board, score));
                Debug.Log("[Social] Score " + score + " reported to " + board);
            }
            else
            {
                Debug.Log("[Social] Score not reported, not signed in.");
            }
            if (callback != null)
            {
                callback(recorded);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool recorded = user.authenticated;
            if (recorded)
            {
                ReportedProgress.Add(new Achievement(achievementID, progress));
                Debug.Log("[Social] Achievement " + achievementID + " progress " + progress);
            }
            else
            {
                Debug.Log("[Social] Achievement not reported, not signed in.");
            }
            if (callback != null)
            {
                callback(recorded);
            }
        }

        /// <summary>
        /// Each achievement reported, with the highest progress reported for it.
        /// </summary>
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            Dictionary<string, double> best = new Dictionary<string, double>();
            foreach (Achievement report in ReportedProgress)
            {
                double progress;
                if (!best.TryGetValue(report.id, out progress) || report.percentCompleted > progress)
                {
                    best[report.id] = report.percentCompleted;
                }
            }

            List<IAchievement> achievements = new List<IAchievement>();
            foreach (KeyValuePair<string, double> pair in best)
            {
                achievements.Add(new Achievement(pair.Key, pair.Value));
            }
            if (callback != null)
            {
                callback(achievements.ToArray());
            }
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        /// <summary>
        /// The player's best recorded score on the board, ranked first of the one player here;
        /// no score when none was reported. Fails when not signed in.
        /// </summary>
        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            Score best = null;
            foreach (Score score in ReportedScores)
            {
                if (score.leaderboardID == board.id && (best == null || score.value > best.value))
                {
                    best = score;
                }
            }

            Leaderboard leaderboard = board as Leaderboard;
            if (leaderboard != null)
            {
                if (best != null)
                {
                    Score own = new Score(board.id, best.value);
                    own.rank = 1;
                    leaderboard.SetLocalUserScore(own);
                    leaderboard.SetMaxRange(1);
                }
                else
                {
                    leaderboard.SetLocalUserScore(null);
                    leaderboard.SetMaxRange(0);
                }
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[Social] Showing achievements UI.");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[Social] Showing leaderboard UI.");
        }

        /// <summary>
        /// Signs the player out of this platform.
        /// </summary>
        protected void SignOutLocalUser()
        {
            // Unity's local platform offers no way to sign out. Here a derived platform can clear
            // the sign-in, after which score and progress reports are not recorded and LoadScores
            // fails.
            user.SetAuthenticated(false);
        }
    }
}

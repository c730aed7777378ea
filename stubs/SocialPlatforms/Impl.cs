// Stand-in for Unity's Social API data classes (UnityEngine.SocialPlatforms.Impl): local user, score, achievement, leaderboard.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        bool isAuthenticated;

        public bool authenticated
        {
            get { return isAuthenticated; }
        }

        public void Authenticate(Action<bool> callback)
        {
            Social.Active.Authenticate(this, callback);
        }

        public void SetAuthenticated(bool value)
        {
            isAuthenticated = value;
        }
    }

    public class Score : IScore
    {
        /// <summary>
        /// In Unity a Score made with this constructor starts with rank -1 and also carries a user
        /// id, date and formatted value; here rank starts at 0 and none of those are kept.
        /// </summary>
        public Score(string leaderboardID, long value)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
        }

        public string leaderboardID { get; private set; }
        public long value { get; private set; }
        public int rank { get; set; }

        public override string ToString()
        {
            return "Rank: '" + rank + "' Value: '" + value + "' Leaderboard: '" + leaderboardID + "'";
        }
    }

    public class Achievement : IAchievement
    {
        public Achievement(string id, double percentCompleted)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
        }

        public string id { get; private set; }
        public double percentCompleted { get; private set; }
    }

    public class Leaderboard : ILeaderboard
    {
        IScore score;
        uint range;

        public string id { get; set; }

        public IScore localUserScore
        {
            get { return score; }
        }

        public uint maxRange
        {
            get { return range; }
        }

        public void LoadScores(Action<bool> callback)
        {
            Social.Active.LoadScores(this, callback);
        }

        public void SetLocalUserScore(IScore value)
        {
            score = value;
        }

        public void SetMaxRange(uint value)
        {
            range = value;
        }
    }
}

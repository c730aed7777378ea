using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace Noodle
{
/// <summary>
/// Singleton front end for social features. Public methods take local identifiers and map them to
/// Google ids before calling m_impl. m_impl is set only when socialIdentifiers is assigned. The
/// Unity callbacks check for null, but the public methods use m_impl directly.
/// </summary>
public class NoodleSocial : NoodleSingleton<NoodleSocial>
{
    // ======================================================================
    // Data Members
    // ======================================================================
    NoodleSocialBaseImplementation		m_impl = null;

    public NoodleSocialIdentifiers      socialIdentifiers;

    // ======================================================================
    // Inner Type (s)
    // ======================================================================
    [Serializable]
    public class NoodleLeaderboard
    {
        // ======================================================================
        // Data Members
        // ======================================================================
        public string		localIdentifier;		// Internal id we use when reporting the score, as well as for when naming it in our scriptable reference
        public string		appleIdentifier;		// The identifier from itunes
        public string		googleIdentifier;		// The id from google play
        public string steamIdentifier;              // The id for steam

#region Score (s)
        /// <summary>
        /// Whether we've checked this local score on the disk.
        /// </summary>
        [NonSerialized]
        public bool hasLoadedLocalScore;

        /// <summary>
        /// Private field. Must be loaded from disk first.
        /// Do NOT access this member, use 'localScore' instead.
        ///
        /// Use 'localScore" instead of this.
        /// </summary>
        long _localScore;

        /// <summary>
        /// Loads local score from Disk.
        /// </summary>
        public long LoadLocalScoreFromDisk()
        {
            // PlayerPrefs holds ints. A missing key yields 0.
            _localScore = PlayerPrefs.GetInt(GetLocalLeaderboardId(), 0);
            return _localScore;
        }

        /// <summary>
        /// The local score, loaded from disk on first access and saved on every change.
        /// </summary>
        public long localScore
        {
            get
            {
                // Lazy load: the first read pulls from PlayerPrefs, and later reads use the cached
                // field.
                if (!hasLoadedLocalScore)
                {
                    hasLoadedLocalScore = true;
                    _localScore = LoadLocalScoreFromDisk();
                }

                return _localScore;
            }

            set
            {
                _localScore = value;
                // Every assignment writes the value as an int and flushes PlayerPrefs to disk
                // immediately.
                PlayerPrefs.SetInt(GetLocalLeaderboardId(), (int) _localScore);
                PlayerPrefs.Save();
            }
        }
#endregion

        /// <summary>
        /// Not serialized, so it starts at 0 each run and is filled only after a successful
        /// sign-in.
        /// </summary>
        [NonSerialized]
        public long remoteScore;                                        // The score the user has on the leaderboard that we've fetched from stores
        [NonSerialized]
        public bool hasLoadedRemoteScore;

        public long score
        {
            get
            {
                // Example: local 120, remote 95 gives 120. Before any remote load, remoteScore is
                // 0, so the local score wins.
                return Math.Max(localScore, remoteScore);       // Return the highest of localScore and remoteScore
            }
        }

        /// <summary>
        /// Get the local leaderboard id.
        /// </summary>
        /// <returns></returns>
        public string GetLocalLeaderboardId()
        {
            // Example: localIdentifier "best" gives the key
            // "Noodle.NoodleSocial.LocalLeaderboards.best".
            return string.Format("Noodle.NoodleSocial.LocalLeaderboards.{0}", localIdentifier);       // We do this to keep our local leaderboards out of the playerprefs base
        }
    }
	
    [Serializable]
    public class NoodleAchievement
    {
        public string localIdentifier;		// Internal id we use when reporting the score, as well as for when naming it in our scriptable reference
        public string appleIdentifier;		// The identifier from itunes
        public string googleIdentifier;		// The id from google play
        public string steamIdentifier;   // The id for steam
    }

    /// <summary>
    /// Default behaviour on Unity's Social API. NoodleSocial forwards its Unity lifecycle callbacks
    /// to the Implementation* hooks below.
    /// </summary>
    public class NoodleSocialBaseImplementation 
    {
        public virtual void Initialize()
        {
            // Authenticates with no callback, so no result is reported back to the caller.
            Authenticate();
        }

        public virtual bool SignOut()
        {
            // Returning false tells NoodleSocial not to raise OnAuthenticationChanged.
            return false;
        }

        public virtual void Authenticate(Action<bool> callback = null)
        {
            Social.localUser.Authenticate (callback);
        }

        public virtual bool IsSignedIn()
        {
            return Social.localUser.authenticated;
        }

        public virtual void ReportScore(long score, string leaderboardIdentifier, Action<bool> callback = null)
        {
            // When not signed in, the score is dropped and the callback is never called.
            if (IsSignedIn())
            {
                Social.ReportScore(score, leaderboardIdentifier, callback);
            }
        }

        public virtual void GetGlobalLeaderboardRank(string leaderboardIdentifier, Action<int> callback = null)
        {
            if (IsSignedIn())
            {
                // Takes a local id and maps it here, unlike LoadLeaderboardScore, which expects a
                // store id.
                var lbid = NoodleSocial.Instance.GetStoreSpecificLeaderboardID(leaderboardIdentifier);

                var lb = Social.CreateLeaderboard();
                lb.id = lbid;
                lb.LoadScores((bool success) =>
                {
                    // The callback, if provided, always runs: it gets the rank, or -1 when the
                    // user is not signed in or loading failed.
                    if (success)
                    {
                        if (callback != null)
                            callback(lb.localUserScore.rank);
                    }
                    else
                    {
                        if (callback != null)
                            callback(-1);
                    }
                });
            }
            else
            {
                if (callback != null)
                    callback(-1);
            }
        }

        public virtual void GetNumEntriesInLeaderboard(string leaderboardIdentifier, Action<int> callback = null)
        {
            if (IsSignedIn())
            {
                var lbid = NoodleSocial.Instance.GetStoreSpecificLeaderboardID(leaderboardIdentifier);

                var lb = Social.CreateLeaderboard();
                lb.id = lbid;
                lb.LoadScores((bool success) =>
                {
                    if (success)
                    {
                        // maxRange of the loaded range is reported as the entry count.
                        if (callback != null)
                            callback((int) lb.maxRange);
                    }
                    else
                    {
                        if (callback != null)
                            callback(-1);
                    }
                });
            }
            else
            {
                if (callback != null)
                    callback(-1);
            }
        }

        public virtual void UnlockAchievement(string achievementIdentifier, Action<bool> callback = null)
        {
            if (IsSignedIn())
            {
                // 100.0 is full progress in the Social API, which unlocks the achievement.
                Social.ReportProgress(achievementIdentifier, 100.0, callback);
            }
        }

        public virtual void UnlockAchievementIncrement(string achievementIdentifier, double increment, Action<bool> callback = null)
        {
            if (IsSignedIn())
            {
                // The value goes straight to ReportProgress. The Google subclass overrides this
                // with integer step increments.
                Social.ReportProgress(achievementIdentifier, increment, callback);
            }
            else
            {
                // Unlike ReportScore and UnlockAchievement, this tries to sign in first and
                // reports only if that succeeds.
                Authenticate((bool authed) =>
                {
                    if (authed)
                        Social.ReportProgress(achievementIdentifier, increment, callback);
                });
            }
        }

        public virtual void ShowLeaderboards()
        {
            if (IsSignedIn())
            {
                Social.Active.ShowLeaderboardUI();
            }
            else
            {
                Authenticate((bool authed) =>
                {
                    if (authed)
                        Social.Active.ShowLeaderboardUI();
                });
            }
        }

        public virtual void ShowLeaderboard(string leaderboardID)
        {
            // no-op for default implementation.
            // Use this for platforms that have no simple way to show a single leaderboard, like google.
        }
        
        public virtual void ShowAchievements()
        {
            if (IsSignedIn())
            {
                Social.Active.ShowAchievementsUI();
            }
            else
            {
                Authenticate((bool authed) =>
                {
                    if (authed)
                        Social.Active.ShowAchievementsUI();
                });
            }
        }

        public virtual void LoadLeaderboardScore(string leaderboardIdentifier, Action<int> callback)
        {
            // Expects a store-specific id. The callback gets the score cast to int, or -1 when
            // loading failed or there is no local user score.
            var leaderboard = Social.CreateLeaderboard();
            leaderboard.id = leaderboardIdentifier;
            leaderboard.LoadScores(success =>
            {
                Debug.Log("[NoodleSocial] loaded leaderboard " + leaderboardIdentifier + " . success: " + success + " local user score: " + leaderboard.localUserScore);
                if (callback != null)
                    callback(success && leaderboard.localUserScore != null ? (int) leaderboard.localUserScore.value : -1);
            });
        }

        /// <summary>
        /// Empty hooks, so a subclass overrides only the ones it needs.
        /// </summary>
        public virtual void ImplementationAwake() { }
        public virtual void ImplementationOnEnable() { }
        public virtual void ImplementationStart() { }
        public virtual void ImplementationUpdate() { }
        public virtual void ImplementationOnApplicationFocus(bool hasFocus) { }
        public virtual void ImplementationOnApplicationPause(bool isPaused) { }
        public virtual void ImplementationOnDisable() { }
        public virtual void ImplementationOnDestroy() { }
    }

    // ======================================================================
    // Properties
    // ======================================================================
    NoodleLeaderboard[] Leaderboards
    {
        get
        {
            return socialIdentifiers.leaderboards;
        }
    }

    NoodleAchievement[] Achievements
    {
        get
        {
            return socialIdentifiers.achievements;
        }
    }

    // ======================================================================
    // Events (s)
    // ======================================================================
    public static event Action<NoodleLeaderboard> OnLeaderboardUpdated;
    public static event Action<bool> OnAuthenticationChanged;

    // ======================================================================
    // Functions (Unity)
    // ======================================================================
    protected override void Awake()
    {
        base.Awake();

        if (!IsValidSingleton)
            return;

        if (socialIdentifiers == null)
        {
            Debug.LogError("[NoodleSocial] ERROR! Could not locate social identifiers.");
            return;
        }

        // The Google Play implementation is always used.
        m_impl = new NoodleSocialGooglePlay();

        // Local scores load before Initialize, which may start auto sign-in. On success,
        // leaderboard.score is submitted, so it must already include the local best.
        // OnLeaderboardUpdated fires here, so listeners subscribed later miss these calls.
        LoadLocalLeaderboardScores();
        
        m_impl.Initialize();

        // Called after Initialize, so the hook sees an initialized platform.
        m_impl.ImplementationAwake();
    }

    void Start()
    {
        if (m_impl != null)
            m_impl.ImplementationStart();
    }

    void OnEnable()
    {
        if (m_impl != null)
            m_impl.ImplementationOnEnable();
    }

    void Update()
    {
        if (m_impl != null)
            m_impl.ImplementationUpdate();
    }

    void OnDestroy()
    {
        if (m_impl != null)
            m_impl.ImplementationOnDestroy();
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (m_impl != null)
            m_impl.ImplementationOnApplicationFocus(hasFocus);
    }

    void OnApplicationPause(bool isPaused)
    {
        if (m_impl != null)
            m_impl.ImplementationOnApplicationPause(isPaused);
    }

    // ======================================================================
    // Functions (Public)
    // ======================================================================

    public bool IsSignedIn()
    {
        return m_impl.IsSignedIn();
    }


    /// <summary>
    /// call this to try to authenticate (login) to the service.
    /// </summary>
    /// <param name="callback"></param>
    public void Authenticate(Action<bool> callback = null)
    {
        Debug.Log("[NoodleSocial] Authenticating...");
        if (callback != null)
        {
            // Runs the caller's callback first, then the static listeners, which on success load
            // remote scores and resubmit.
            Action<bool> wrapCallback = (authenticated) =>
            {
                callback(authenticated);
                CallStaticAuthListeners(authenticated);
            };

            m_impl.Authenticate(wrapCallback);
        }
        else
        {
            // With no callback, the static listeners still run on every result.
            m_impl.Authenticate(CallStaticAuthListeners);
        }
    }

    /// <summary>
    /// Call this function to report a score to the specified leaderboard.
    ///
    /// This will be submitted to the store if the user is authenticated,
    /// otherwise it will just go into localscores. The next time the user
    /// autheticates, any local scores that are higher than the remote scores
    /// (if any) will be submitted.
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="leaderboardIdentifier">Leaderboard identifier.</param>
    /// <param name="callback">Callback.</param>
    public void ReportScore(int score, string leaderboardIdentifier, Action<bool> callback = null)
    {
        // An unknown local id logs an error and maps to an empty string.
        var storeSpecificLeaderboardID = NoodleSocial.Instance.GetStoreSpecificLeaderboardID(leaderboardIdentifier);
        Debug.Log("[NoodleSocial] Reporting score: " + score + " for leaderboard localID:" + leaderboardIdentifier + " and platformIdentifier: " + storeSpecificLeaderboardID);
        m_impl.ReportScore(Convert.ToInt64(score), storeSpecificLeaderboardID, callback);
    }

    /// <summary>
    /// Call this function to report a score to the specified leaderboard.
    ///
    /// This will be submitted to the store if the user is authenticated,
    /// otherwise it will just go into localscores. The next time the user
    /// autheticates, any local scores that are higher than the remote scores
    /// (if any) will be submitted.
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="leaderboardIdentifier">Leaderboard identifier.</param>
    /// <param name="callback">Callback.</param>
    public void ReportScore(long score, string leaderboardIdentifier, Action<bool> callback = null)
    {
        var storeSpecificLeaderboardID = NoodleSocial.Instance.GetStoreSpecificLeaderboardID(leaderboardIdentifier);
        Debug.Log("[NoodleSocial] Reporting score: " + score + " for leaderboard localID:" + leaderboardIdentifier + " and platformIdentifier: " + storeSpecificLeaderboardID);
        m_impl.ReportScore(score, storeSpecificLeaderboardID, callback);
    }

    /// <summary>
    /// Retrieve the high score of the current player for the given leaderboard.
    /// </summary>
    /// <param name="leaderboardIdentifier"></param>
    /// <param name="callback"></param>
    public void GetPlayerHighScore(string leaderboardIdentifier, Action<int> callback = null)
    {
        // Passes the identifier unmapped, so it must be the store-specific id.
        m_impl.LoadLeaderboardScore(leaderboardIdentifier, callback);
    }

    /// <summary>
    /// Retrieves the rank on the given leaderboard of the currently-logged-in
    /// player. Does nothing if the user is not signed in.
    /// </summary>
    /// <param name="leaderboardIdentifier"></param>
    /// <param name="callback"></param>
    public void GetGlobalLeaderboardRank(string leaderboardIdentifier, Action<int> callback = null)
    {
        // Mapping from local id happens inside the implementation.
        m_impl.GetGlobalLeaderboardRank(leaderboardIdentifier, callback);
    }
    
    /// <summary>
    /// Gets the number of entries in a given leaderboard.
    /// </summary>
    /// <param name="leaderboardIdentifier"></param>
    /// <param name="callback"></param>
    public void GetNumEntriesInLeaderboard(string leaderboardIdentifier, Action<int> callback = null)
    {
        m_impl.GetNumEntriesInLeaderboard(leaderboardIdentifier, callback);
    }

    /// <summary>
    /// Unlocks an achievement on Google Play .
    /// 
    /// This will be submitted to the store (if we are authenticated).
    /// Otherwise it will be ignored.
    /// 
    /// </summary>
    /// <param name="achievementIdentifier">The localIdentifier of the achievement.</param>
    /// <param name="callback">Callback.</param>
    public void UnlockAchievement(string achievementIdentifier, Action<bool> callback = null)
    {
        var storeSpecificAchievementID = NoodleSocial.Instance.GetStoreSpecificAchievementID(achievementIdentifier);
        Debug.Log("[NoodleSocial] Reporting acheivement with localIdentifier:" + achievementIdentifier + " and platformIdentifier: " + storeSpecificAchievementID);
        m_impl.UnlockAchievement(storeSpecificAchievementID, callback);
    }

    /// <summary>
    /// Unlock an achievement by incrementing its current value.
    /// </summary>
    /// <param name="achievementIdentifier"></param>
    /// <param name="increment"></param>
    /// <param name="callback"></param>
    public void UnlockAchievementIncrement(string achievementIdentifier, double increment, Action<bool> callback = null)
    {
        var storeSpecificAchievementID = NoodleSocial.Instance.GetStoreSpecificAchievementID(achievementIdentifier);
        Debug.Log("[NoodleSocial] Reporting acheivement increment with localIdentifier:" + achievementIdentifier + " and platformIdentifier: " + storeSpecificAchievementID);
        m_impl.UnlockAchievementIncrement(storeSpecificAchievementID, increment, callback);
    }

    /// <summary>
    /// Signs out on the service, if we are authenticated, does nothing if not authed.
    /// </summary>
    public void SignOut()
    {
        // OnAuthenticationChanged(false) is raised only when the implementation reports a
        // sign-out. The Google one always does.
        if (m_impl.SignOut())
        {
            CallStaticAuthListeners(false);
        }
    }

    /// <summary>
    /// Shows the achievements.
    /// </summary>
    public void ShowAchievements()
    {
        Debug.Log("[NoodleSocial] Showing achievements.");
        m_impl.ShowAchievements();
    }

    /// <summary>
    /// Shows the leaderboards.
    /// </summary>
    public void ShowLeaderboards()
    {
        Debug.Log("[NoodleSocial] Showing leaderboards.");
        m_impl.ShowLeaderboards();
    }
    /// <summary>
    /// Opens the leaderboard UI for the leaderboard with the given LOCAL id.
    /// </summary>
    /// <param name="localID"></param>
    public void ShowLeaderboard(string localID)
    {
        Debug.Log("[NoodleSocial] Showing leaderboard, local id: " + localID);
        m_impl.ShowLeaderboard(localID);
    }

    /// <summary>
    /// Raises the event first, then on success loads remote scores and submits the local ones.
    /// </summary>
    void CallStaticAuthListeners(bool authenticated)
    {
        if (OnAuthenticationChanged != null) OnAuthenticationChanged(authenticated);
        if (authenticated)
        {
            Debug.Log("[NoodleSocial] Authentication success!");
            LoadRemoteLeaderboardScores();
        }
        else
        {
            Debug.Log("[NoodleSocial] Authentication failed!");
        }
    }

    NoodleLeaderboard GetLeaderboardWithLocalId(string localId)
    {
        for (int i = 0; i < Leaderboards.Length; i++)
        {
            // Linear search, and the first match wins, so a duplicate localIdentifier hides later
            // entries.
            if (Leaderboards[i].localIdentifier.Equals(localId))
            {
                return Leaderboards[i];
            }
        }
        Debug.LogError("[NoodleSocial] No leaderboard found with localId: " + localId);
        return null;
    }

    NoodleAchievement GetAchievementWithLocalId(string localId)
    {
        for (int i = 0; i < Achievements.Length; i++)
        {
            if (Achievements[i].localIdentifier.Equals(localId))
            {
                return Achievements[i];
            }
        }
        Debug.LogError("[NoodleSocial] No achievement found with localId: " + localId);
        return null;
    }

#region Dictionary Maps

    /// <summary>
    /// Only googleIdentifier is used. Returns an empty string when no entry matches.
    /// </summary>
    string GetStoreSpecificLeaderboardID(string localId)
    {
        var leaderboard = GetLeaderboardWithLocalId(localId);

        if (leaderboard != null)
        {
            return leaderboard.googleIdentifier;
        }
		else
        {
            return string.Empty;
        }
    }

    string GetStoreSpecificAchievementID(string localId)
    {
        var achievement = GetAchievementWithLocalId(localId);

        if (achievement != null)
        {
            return achievement.googleIdentifier;
        }
		else
        {
            return string.Empty;
        }
    }

#endregion

    void LoadRemoteLeaderboardScores()
    {
        for (int i = 0; i < Leaderboards.Length; i++)
        {
            // Load leaderboard
            int index = i;
            string leaderboardIdentifier = GetStoreSpecificLeaderboardID(Leaderboards[i].localIdentifier);
            Debug.Log("[NoodleSocial] Loading remote leaderboard: " + leaderboardIdentifier);
            m_impl.LoadLeaderboardScore(leaderboardIdentifier, (score) =>
            {
                Debug.Log("[NoodleSocial] Remote leaderboard loaded callback score: " + score);
                // -1 marks a failed load. remoteScore then keeps its previous value.
                Leaderboards[index].hasLoadedRemoteScore = score != -1;
                if (score != -1)
                {
                    var previousRecordedScore = Leaderboards[index].score;
                    Leaderboards[index].remoteScore = score;

                    // Fires only when the combined best changes. Example: with local 120, remote
                    // 150 fires the event, but remote 90 does not.
                    if (Leaderboards[index].score != previousRecordedScore && OnLeaderboardUpdated != null)
                    {
                        OnLeaderboardUpdated(Leaderboards[index]);
                    }
                }
            });

            // Report Score
            ReportScore(Leaderboards[i].score, Leaderboards[i].localIdentifier);
        }
    }

    void LoadLocalLeaderboardScores()
    {
        Debug.Log("[NoodleSocial] Loading local leaderboard scores...");

        for (int i = 0; i < Leaderboards.Length; i++)
        {
            // OnLeaderboardUpdated fires for every leaderboard, even when its score is 0.
            Leaderboards[i].LoadLocalScoreFromDisk();
            Debug.Log("[NoodleSocial] LocalLeaderboard: " + Leaderboards[i].localIdentifier + "  score: " + Leaderboards[i].score);
            if (OnLeaderboardUpdated != null)
            {
                OnLeaderboardUpdated(Leaderboards[i]);
            }
        }
    }
}
}

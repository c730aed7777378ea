/*
 * Provides the Google Play Games backend for NoodleSocial. A PlayerPrefs flag records whether the
 * player opted out of automatic sign-in. Initialize activates the platform once, signs in when the
 * flag allows it, and subscribes so that every authentication result rewrites the flag. Score
 * reports and achievement increments try to sign in first only when the flag allows it; otherwise
 * their callback gets false. On resume, the flag is brought back in line with the real sign-in
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Noodle
{
public class NoodleSocialGooglePlay : NoodleSocial.NoodleSocialBaseImplementation
{
    // ======================================================================
    // Constants (s)
    // ======================================================================
    const string				m_ignoreGoogleAutoSignInKey = "Noodle.SocialManager.ignoreGoogleAutoSignInKey";

    // ======================================================================
    // Data Members
    // ======================================================================
    bool						m_IsInitialized = false;
    bool						m_WasAuthenticated = false;

    // ======================================================================
    // Functions (Override)
    // ======================================================================
    public override void Initialize()
    {
        // Guards against configuring and activating the platform twice from the same instance.
        if (m_IsInitialized)
            return;

        Debug.Log("[NoodleSocial] Initializing GPGS...");

        m_IsInitialized = true;

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        if (Debug.isDebugBuild)
        {
            PlayGamesPlatform.DebugLogEnabled = true;
        }

        PlayGamesPlatform.Activate();

        if (ShouldAutoSignIn())
        {
            // Goes through NoodleSocial.Authenticate so that the static authentication listeners
            // are raised as well as this callback.
            NoodleSocial.Instance.Authenticate(AuthCallbackChangeAutoSignIn);
        }

        // Have to make sure we don't add this listener multiple times since this object
        // has no destructor (NoodleSocial is a singleton and hence will live as long
        // as the app runs).
        NoodleSocial.OnAuthenticationChanged -= AuthCallbackChangeAutoSignIn;
        // Removing the handler before adding it keeps at most one subscription of this instance's
        // handler.
        NoodleSocial.OnAuthenticationChanged += AuthCallbackChangeAutoSignIn;
    }

    public override bool SignOut()
    {
        // Turning off auto sign-in stops later score reports and increments from prompting a
        // sign-in. Returning true makes NoodleSocial raise a signed-out change.
        DisableAutoSignIn();
        PlayGamesPlatform.Instance.SignOut();
        return true;
    }

    public override void ReportScore(long score, string leaderboardIdentifier, Action<bool> callback = null)
    {
        if (IsSignedIn())
        {
            Social.ReportScore(score, leaderboardIdentifier, callback);
        }
        else if (ShouldAutoSignIn())
        {
            // The base Authenticate signs in directly, so NoodleSocial's static listeners and the
            // flag update are not triggered by this path.
            Authenticate((authed) =>
            {
                if (authed)
                    Social.ReportScore(score, leaderboardIdentifier, callback);
                else if (callback != null)
                    callback(false);
            });
        }
        else if (callback != null)
        {
            callback(false);
        }
    }

    public override void UnlockAchievementIncrement(string achievementIdentifier, double increment, Action<bool> callback = null)
    {
        if (IsSignedIn())
        {
            // The increment is truncated to an int, so 2.7 becomes 2 steps and anything below 1
            // becomes 0.
            PlayGamesPlatform.Instance.IncrementAchievement(achievementIdentifier, (int) increment, callback);
        }
        else if (ShouldAutoSignIn())
        {
            Authenticate((authed) =>
            {
                if (authed)
                    PlayGamesPlatform.Instance.IncrementAchievement(achievementIdentifier, (int) increment, callback);
                else if (callback != null)
                    callback(false);
            });
        }
        else
        {
            Debug.Log("[NoodleSocial] Did not submit achievement, should not sign in.");
            if (callback != null)
                callback(false);
        }
    }

    public override void ShowLeaderboard(string leaderboardID)
    {
        if (IsSignedIn())
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
        }
        else
        {
            // Unlike score reports, this signs in even when the player opted out of auto sign-in.
            Authenticate((authed) =>
            {
                if (authed)
                    PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
            });
        }
    }

    // ======================================================================
    // Functions (Persistence)
    // ======================================================================

    protected void AuthCallbackChangeAutoSignIn(bool authenticated)
    {
        Debug.Log("[NoodleSocial] AuthCallbackChangeAutoSignIn, authenticated: " + authenticated);

        if (authenticated)
        {
            m_WasAuthenticated = true;
            EnableAutoSignIn();
        }
        else
        {
            m_WasAuthenticated = false;
            DisableAutoSignIn();
        }
    }

    void EnableAutoSignIn()
    {
        Debug.Log("[NoodleSocial] Enabling AutoSignIn.");
        PlayerPrefs.SetInt(m_ignoreGoogleAutoSignInKey, 0);
    }

    void DisableAutoSignIn()
    {
        Debug.Log("[NoodleSocial] Disabling AutoSignIn.");
        PlayerPrefs.SetInt(m_ignoreGoogleAutoSignInKey, 1);
    }

    bool ShouldAutoSignIn()
    {
        // An absent key or 0 means auto sign-in is allowed, and 1 means the player opted out.
        bool should = PlayerPrefs.GetInt(m_ignoreGoogleAutoSignInKey, 0) == 0;
        Debug.Log("[NoodleSocial] Should Auto Sign In: " + should);
        return should;
    }

    public override void ImplementationOnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            // When the sign-in state has changed while the app was paused, for example a sign-out
            // made outside the app, the flag is updated to match. This call does not raise
            // OnAuthenticationChanged.
            if (IsSignedIn() != ShouldAutoSignIn())
            {
                Debug.Log("[NoodleSocial] SignIn change detected!");

                AuthCallbackChangeAutoSignIn(IsSignedIn());
            }
        }
    }
}
}

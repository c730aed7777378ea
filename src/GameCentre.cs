/*
 * Forwards achievement progress and scores to the shared Noodle.NoodleSocial instance through
 * static methods, and opens its leaderboard and achievement views through instance methods.
 * ProcessAuthentication takes a success flag, records the login, then asks Social to load
 * achievements, which ProcessLoadedAchievements receives.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;

public class GameCentre : MonoBehaviour
{
    /// <summary>
    /// Set once authentication succeeds; nothing here resets it.
    /// </summary>
    private static bool loginSuccessful = false;
    static bool debugMode = false;

    private void Start()
    {
    }

    void ProcessAuthentication(bool success)
    {

        if (success)
        {
            if (debugMode) Debug.Log("Authenticated, checking achievements");
            // Request loaded achievements, and register a callback for processing them
            loginSuccessful = true;
            Social.LoadAchievements(ProcessLoadedAchievements);

        }
        else if (debugMode) Debug.Log("Failed to authenticate");
    }

    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        // Logs only when the array is empty and debugMode is on.
        if (achievements.Length == 0)
        {
            if (debugMode) Debug.Log("Error: no achievements found");
            else if (debugMode) Debug.Log("Got " + achievements.Length + " achievements");
        }
    }

    public static void DoAchievement(string achievementId, double progress)
    {
        // Passes null as the callback, so the result is not reported back.
        Noodle.NoodleSingleton<Noodle.NoodleSocial>.Instance.UnlockAchievementIncrement(achievementId, progress, null);
    }

    public static void SetScore(int score)
    {
        // Scores always go to one fixed leaderboard; the cast on null selects the overload taking
        // an Action<bool>.
        Noodle.NoodleSingleton<Noodle.NoodleSocial>.Instance.ReportScore(score, "Freeclimb_Height_Leaderboard", (System.Action<bool>)null);

    }

    public void ShowLeaderboard()
    {
        Noodle.NoodleSingleton<Noodle.NoodleSocial>.Instance.ShowLeaderboards();
    }

    public void ShowAchievements()
    {
        Noodle.NoodleSingleton<Noodle.NoodleSocial>.Instance.ShowAchievements();
    }
}

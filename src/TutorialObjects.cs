/*
 * Each public method forwards a single call to a static instance elsewhere in the game, so that
 * instance must already be set when the method runs.
 */
using UnityEngine;

public class TutorialObjects : MonoBehaviour {

    public void CameraStartCutScene()
    {
        GameController.instance.cutSceneController.StartCutscene();
    }

    public void GameControllerStartGame()
    {
        GameController.instance.StartGame();
    }

    public void AnalyticManagerTutorialChecks(string s)
    {
        AnalyticsTrigger.instance.TutorialChecks(s);
    }

    public void MiscAcheievementCompletedTutorial()
    {
        // The explicit cast throws if the stored achievements object is not a MiscAchievements.
        MiscAchievements miscAchieve = (MiscAchievements)AchievementManager.instance.m_miscAchievements;
        miscAchieve.CompletedTheTutorial();
    }

    public void PassStartTrigger()
    {
        GameController.instance.PassedStartTrigger();
    }
}

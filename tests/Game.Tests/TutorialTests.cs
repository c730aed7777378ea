/*
 * Tutorial tests move the body limb by limb onto the dots that TutorialTracker lists in
 * orderOfTrigger. They check the step counter, the game state, the doneTutorial save flag,
 * analytics and achievement progress. Each test starts on a fresh save folder, so Play.Start(1)
 * puts a new player in tutorial mode. The tracker is looked up again on every use, so the helpers
 * follow whichever scene is loaded and give null once the tracker is gone. The last test checks
 * the timing of the camera cutscene instead of limbs.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// This is the achievement whose progress the first test reads before the tutorial and compares
    /// after it.
    /// </summary>
    const string TutorialAchievement = "CgkI_tutorial";

    /// <summary>
    /// The tracker is looked up again on each call, so after a restart into free climb the property
    /// returns null.
    /// </summary>
    static TutorialTracker Tracker => Object.FindObjectOfType<TutorialTracker>();

    /// <summary>
    /// Gives the world position of the dot that the given step expects a limb on; the step is an
    /// index into orderOfTrigger.
    /// </summary>
    static Vector3 StepDot(int step) => Tracker.orderOfTrigger[step].myDot.transform.position;

    [Fact]
    public void PinningEachStepsLimbOnItsDotWalksTheTutorialToItsEndAndTheNextStartIsFreeClimb()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        // If the id has no entry yet, TryGetValue leaves the count at 0, so the later check
        // against count + 100 still holds.
        PlayGamesPlatform.AchievementSteps.TryGetValue(TutorialAchievement, out int achievementSteps);
        Assert.Equal(GeneralGameController.GameMode.tutorial, GeneralGameController.instance.gameMode);

        // The wrong limb on step 0's dot gets pinned there, but currentStep stays at 0, so only
        // the expected limb moves the tutorial on.
        Play.Move(Play.Limb("ArmRight"), StepDot(0));
        Assert.Same(Play.Limb("ArmRight"), Tracker.orderOfTrigger[0].myDot.pinnedLimb);
        Assert.Equal(0, Tracker.currentStep);

        string[] order = { "ArmLeft", "ArmRight", "LegLeft", "LegRight" };
        for (int step = 0; step < order.Length; step++)
        {
            // Every tutorial step runs while the game is Ready; only the last pin switches it to
            // Playing.
            Assert.Equal(GameController.GameState.Ready, GameController.instance.gameState);
            Play.Move(Play.Limb(order[step]), StepDot(step));
            // currentStep stops at the last index. After step 0 it is min(1, 3) = 1, and after
            // step 3 it is min(4, 3) = 3, not 4.
            Assert.Equal(System.Math.Min(step + 1, order.Length - 1), Tracker.currentStep);
        }

        Assert.Equal(GameController.GameState.Playing, GameController.instance.gameState);
        Assert.True(SaveLoadHandler.coreData.doneTutorial);
        Assert.Contains(Noodle.NoodleAnalytics.Events, e => e.name == "LevelStart" && e.parameters["LevelName"] == "TutorialStep4");
        // Finishing the tutorial adds exactly 100 to the achievement's steps.
        Assert.Equal(achievementSteps + 100, PlayGamesPlatform.AchievementSteps[TutorialAchievement]);
        Assert.Empty(Engine.Exceptions);

        // doneTutorial is saved now, so a restart on the same folder picks free climb, and the
        // tutorial objects must be gone.
        Play.Start(1);
        Assert.Equal(GeneralGameController.GameMode.freeClimb, GeneralGameController.instance.gameMode);
        Assert.Null(Tracker);
        // This uses == instead of Assert.Null because a destroyed Unity object only compares equal
        // to null through Unity's overloaded operator.
        Assert.True(GameController.instance.cutSceneController == null);
        Assert.True(GameController.instance.normalModeObjects.All(o => o.activeInHierarchy));
    }

    [Fact]
    public void AFallInTheTutorialRevivesInTheTutorialPoseHangingFromTheRightHand()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        // Pinning the left arm on step 0's dot completes step 0, so the tracker is at step 1 when
        // the fall happens.
        Play.Move(Play.Limb("ArmLeft"), StepDot(0));

        // The left hand just pinned can't be grabbed again for half a second, so it lets go last.
        foreach (string limb in new[] { "ArmRight", "LegLeft", "LegRight", "ArmLeft" })
        {
            Play.Move(Play.Limb(limb), Play.EmptySpot());
        }
        // Half a second lets the fall and the revive run. After that only the second limb's pin is
        // enabled, and the right hand sits within 0.1 of the hand offset at index 1.
        Engine.Wait(0.5f);

        Assert.Equal(new[] { false, true, false, false }, Play.Body.limbs.Select(l => l.followScripts.pin.enabled).ToArray());
        Assert.InRange(Vector2.Distance(Play.Limb("ArmRight").transform.position, Prefabs.HandOffset(1)), 0f, 0.1f);
        Assert.Equal(GameController.GameState.Ready, GameController.instance.gameState);
        // A fall neither finishes the tutorial nor rewinds it: the step stays at 1.
        Assert.False(SaveLoadHandler.coreData.doneTutorial);
        Assert.Equal(1, Tracker.currentStep);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheCutsceneEasesTheCameraToItsTargetThenTheCameraFollowsTheBodyAgain()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        CameraFollowsBody rig = GameController.instance.camFollow;
        // TutorialCameraFollow is read from the same GameObject as the CameraFollowsBody rig.
        TutorialCameraFollow ease = rig.GetComponent<TutorialCameraFollow>();
        GameController.instance.StartGame();
        GameController.instance.cutSceneController.StartCutscene();

        // At 2.9 seconds the cutscene is still running, and the camera is within 0.05 of the
        // target it eases towards.
        Engine.Wait(2.9f);
        Assert.True(rig.isCutscene);
        Assert.InRange(Vector3.Distance(rig.transform.position, ease.target.position), 0f, 0.05f);

        // One second later the cutscene flag is off and the easing component is disabled. The
        // camera has also dropped more than half a unit below the target, because it follows the
        // body again.
        Engine.Wait(1f);
        Assert.False(rig.isCutscene);
        Assert.False(ease.enabled);
        Assert.True(rig.transform.position.y < ease.target.position.y - 0.5f);
    }
}

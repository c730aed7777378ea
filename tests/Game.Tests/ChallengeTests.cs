/*
 * Plays the first level of challenge scene 4: striking the end pose within the allowed time,
 * running out of time, and a slower repeat. The best time is kept in PlayerPrefs under
 * challengeHighScore0 and the reached level in GeneralGameController.currentLevel, so each test
 * starts from a new save folder before Play.Start(4). Hold and StrikeLevelOne drive the legs with
 * touches re-aimed each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class ChallengeTests
{
    /// <summary>A finger drags the limb to the world point for a second, keeping on it as the view moves, and lets go.</summary>
    static void Hold(string limb, Vector2 to)
    {
        Touches.Down(Play.Screen(Play.Limb(limb).transform.position));
        // The drag is sent before each step, so the screen point is computed again from the world
        // point after the camera has moved.
        for (int i = 0; i < 30; i++)
        {
            Touches.Drag(Play.Screen(to));
            Engine.Step();
        }
        // The 0.3 s after the release lets the pin settle before the next limb is grabbed.
        Touches.Up(Play.Screen(to));
        Engine.Wait(0.3f);
    }

    /// <summary>Level 1's end pose: the legs crossed onto its two placed dots.</summary>
    static void StrikeLevelOne()
    {
        Hold("LegLeft", new Vector2(0.4f, -2.2f));
        Hold("LegRight", new Vector2(-0.4f, -2.2f));
    }

    [Fact]
    public void StrikingTheEndPoseInTimeStoresTheBestAndOpensTheNextLevel()
    {
        Play.NewSaveFolder();
        Play.Start(4);
        ChallengeLevelController level = ChallengeLevelController.instance;
        Assert.Equal(GameController.GameState.Playing, GameController.instance.gameState);
        // Level 1 allows 5 seconds; the timeout test waits exactly that long.
        Assert.Equal("Beat in 0:05s", level.allowedTimeTxt.text);
        Assert.False(level.bestIcon.activeSelf);

        StrikeLevelOne();

        float best = PlayerPrefs.GetFloat("challengeHighScore0");
        Assert.Equal(GameController.GameState.Dead, GameController.instance.gameState);
        // A best between 1 and 5 s shows the pose was struck inside the allowed time, and the
        // timer shows it with one decimal.
        Assert.InRange(best, 1f, 5f);
        Assert.Equal(best.ToString("F1"), level.timerTxt[0].text);
        // currentLevel goes from 0 to 1, and the next-puzzle text names puzzle 2.
        Assert.Equal(1, GeneralGameController.instance.currentLevel);
        Assert.Equal("puzzle 2", level.nextPuzzleTxt.text);

        Assert.Equal("pressed NextPuzzle", Commands.Execute("press NextPuzzle"));
        Engine.Wait(0.5f);

        // The press reloads the scene, so the level controller is read again rather than kept from
        // before.
        level = ChallengeLevelController.instance;
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("02", level.levelTxt.text);
        Assert.Equal("Beat in 1:15s", level.allowedTimeTxt.text);
        Assert.Equal("puzzle 3", level.nextPuzzleTxt.text);
        // Level 2 has no stored best, so its high-score text is empty and the best icon hidden.
        Assert.Equal("", level.highScoreTxt.text);
        Assert.False(level.bestIcon.activeSelf);
        Assert.Equal(GameController.GameState.Playing, GameController.instance.gameState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RunningOutOfTimeLosesTheRunWithoutABest()
    {
        Play.NewSaveFolder();
        Play.Start(4);
        // No limb moves for the whole 5 s, so the run is lost with the timer stopped at "5.0", no
        // best written and the level not advanced.
        Engine.Wait(5f);

        ChallengeLevelController level = ChallengeLevelController.instance;
        Assert.Equal(GameController.GameState.Dead, GameController.instance.gameState);
        Assert.Equal("5.0", level.timerTxt[0].text);
        Assert.False(PlayerPrefs.HasKey("challengeHighScore0"));
        Assert.Equal(0, GeneralGameController.instance.currentLevel);
        Assert.True(GameObject.Find("LevelEnd").activeInHierarchy);

        Commands.Execute("press FreeClimb");
        Engine.Step();
        // FreeClimb from the level-end page leads to scene 1.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ASlowerSecondTimeKeepsTheFirstBest()
    {
        Play.NewSaveFolder();
        Play.Start(4);
        StrikeLevelOne();
        float best = PlayerPrefs.GetFloat("challengeHighScore0");

        Play.Start(4);
        ChallengeLevelController level = ChallengeLevelController.instance;
        // The stored best shows with one decimal and an "s", and the best icon is on.
        Assert.Equal(best.ToString("F1") + "s", level.highScoreTxt.text);
        Assert.True(level.bestIcon.activeSelf);
        // Waiting a second first makes the second strike slower, so the stored best must stay as
        // it was.
        Engine.Wait(1f);
        StrikeLevelOne();

        Assert.Equal(GameController.GameState.Dead, GameController.instance.gameState);
        Assert.True(float.Parse(level.timerTxt[0].text) > best + 0.5f);
        Assert.Equal(best, PlayerPrefs.GetFloat("challengeHighScore0"));
    }
}

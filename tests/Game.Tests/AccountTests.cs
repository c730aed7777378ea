/*
 * Exercises the account features against PlayFabServer: naming the player after a death, taking
 * over a cloud save on a new install, the login-streak reward, and the daily reward's error path.
 * Each test begins with StartLoggedIn, so no test sees another's player data or local files. Names
 * are typed and buttons pressed through Commands.Execute, and some assertions check the string it
 * returns.
 */
using System;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// The server is reset before Play.Start, so the login checked in the first test registers a
    /// new player. The new save folder keeps earlier tests' NameData.json and core data out.
    /// </summary>
    static void StartLoggedIn()
    {
        PlayFabServer.Reset();
        Play.NewSaveFolder();
        Play.Start(1);
    }

    /// <summary>
    /// Builds the console command that fills the NameInput field, with the name appended after a
    /// single space as it is.
    /// </summary>
    static void TypeName(string name) => Commands.Execute("type NameInput " + name);

    [Fact]
    public void AfterTheSilentLoginAValidNameIsSavedAndSentAsTheDisplayName()
    {
        StartLoggedIn();
        Assert.True(PlayFabClientAPI.IsClientLoggedIn());

        // Invoking the event directly brings up the name page without playing a run to its end.
        Scenes.Climbing.game.OnGameDieingNoName.Invoke();
        TypeName("Climber");
        Assert.Equal("pressed ConfirmName", Commands.Execute("press ConfirmName"));

        // The one confirm is checked in three places: the name in memory, the NameData.json file
        // in the persistent data path, and the server's display name.
        Assert.Equal("Climber", SaveLoadHandler.nameData.username);
        Assert.Contains("Climber", File.ReadAllText(Path.Combine(Application.persistentDataPath, "NameData.json")));
        Assert.Equal("Climber", PlayFabServer.CurrentPlayer.DisplayName);
        Assert.Equal(GameController.GameState.Dead, GameController.instance.gameState);
    }

    [Fact]
    public void ANameShorterThanThreeIsRefused()
    {
        StartLoggedIn();
        Scenes.Climbing.game.OnGameDieingNoName.Invoke();
        TypeName("ab");

        // "ab" has two characters, so ConfirmName is not active and Commands reports that instead
        // of pressing it; the username keeps its starting value "Nood Climbr".
        Assert.StartsWith("no active button", Commands.Execute("press ConfirmName"));
        Assert.Equal("Nood Climbr", SaveLoadHandler.nameData.username);
        Assert.True(GameObject.Find("NameNotOK").activeInHierarchy);
    }

    [Fact]
    public void ANewInstallTakesOverAnOnlineSaveWithMoreTimePlayedOnly()
    {
        StartLoggedIn();
        bool raised = false;
        GameController.instance.OnCloudSaveFoundForNewPlayer.AddListener(() => raised = true);
        // cloud is the player's live data dictionary, so the writes to it before the second check
        // change what that check reads.
        var cloud = PlayFabServer.CurrentPlayer.Data;
        cloud["CoreData"] = JsonUtility.ToJson(new CoreData { timePlayed = 0, doneTutorial = true });
        cloud["NameData"] = JsonUtility.ToJson(new NameSaveData { username = "Cloudy" });
        // The cloud save has 0 time played against the local 5, so the first check takes nothing
        // over and raises no event.
        SaveLoadHandler.coreData.timePlayed = 5;

        UserDetailsManager.CheckUserHasCloudData();
        Assert.False(raised);
        Assert.Equal("Nood Climbr", SaveLoadHandler.nameData.username);

        // Now the cloud has 500 against the local 5, so the takeover happens; PoseDexData is added
        // so the test also covers a key other than core and name data.
        cloud["CoreData"] = JsonUtility.ToJson(new CoreData { timePlayed = 500, doneTutorial = true });
        cloud["PoseDexData"] = JsonUtility.ToJson(new PoseDexSaveData { saveCurCount = 3 });
        UserDetailsManager.CheckUserHasCloudData();
        Assert.True(raised);
        Assert.Equal("Cloudy", SaveLoadHandler.nameData.username);
        // Reloading after the takeover checks that the cloud values hold through LoadAll,
        // doneTutorial and the pose dex count included.
        SaveLoadHandler.LoadAll();
        Assert.True(SaveLoadHandler.coreData.doneTutorial);
        Assert.Equal("Cloudy", SaveLoadHandler.nameData.username);
        Assert.Equal(3, SaveLoadHandler.poseDexData.saveCurCount);
    }

    [Fact]
    public void TheLoginStreakRewardShowsOnlyForAnAccountWithAStreak()
    {
        StartLoggedIn();
        GameObject reward = PlayFabReferenceUI.instance.loginStreakReward.gameObject;
        // A new player has no CheckInTracker in its read-only data, so the reward stays hidden.
        UserDetailsManager.GetLoginStreakData();
        Assert.False(reward.activeSelf);

        // A default LoginSaveData is enough to show the reward, and the call also leaves a
        // CheckInTracker entry in the player's writable Data.
        PlayFabServer.CurrentPlayer.ReadOnlyData["CheckInTracker"] = JsonUtility.ToJson(new LoginSaveData());
        UserDetailsManager.GetLoginStreakData();
        Assert.True(reward.activeSelf);
        Assert.True(PlayFabServer.CurrentPlayer.Data.ContainsKey("CheckInTracker"));
    }

    [Fact]
    public void TheDailyRewardEndsInTheReportedErrorOfAServerWithoutThatFunction()
    {
        StartLoggedIn();
        // The error is written through the Unity log to Console.Error, so logging is switched on
        // and stderr captured; finally restores stderr even if the press throws.
        Debug.unityLogger.logEnabled = true;
        TextWriter stderr = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            Commands.Execute("press DailyReward");
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Contains("CloudScriptNotFound", log.ToString());
        Assert.Contains("HTTP:400", log.ToString());
    }
}

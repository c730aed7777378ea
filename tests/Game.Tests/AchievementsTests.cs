/*
 * Checks that play reaches the game services: achievements recorded in
 * PlayGamesPlatform.AchievementSteps, leaderboard scores in Local.ReportedScores, RateBox prompts,
 * NoodleNews creatives and analytics events. AchievementSteps is shared static state, so the tests
 * that read it clear it first; the others read counters before acting and compare the change. Runs
 * are driven with simulated touches and Engine steps, or ended directly with LoseGame.
 */
using System.Linq;
using GooglePlayGames;
using Noodle;
using PaperPlaneTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using Xunit;

public class AchievementsTests
{
    /// <summary>
    /// One Engine step after the touch lets the grab register before the drag, and the finger then
    /// holds the target for the given seconds.
    /// </summary>
    static void Drag(string limb, Vector3 to, float seconds)
    {
        Touches.Down(Play.Screen(Play.Limb(limb).transform.position));
        Engine.Step();
        Touches.Drag(Play.Screen(to));
        Engine.Wait(seconds);
    }

    /// <summary>The legs let go away from the dots; a finger pulls the right arm up while the left hand holds.</summary>
    static void PullUp()
    {
        // Each leg gets its own down, drag and up at the same point, so only one finger is on the
        // screen at a time.
        foreach (string leg in new[] { "LegLeft", "LegRight" })
        {
            Drag(leg, new Vector3(0, -1.5f), 0.3f);
            Touches.Up(Play.Screen(new Vector3(0, -1.5f)));
        }
        // The right arm is pulled up to y 5 and held for 1.5 s; the test expects a height of at
        // least 2 m after this.
        Drag("ArmRight", new Vector3(1.2f, 5f), 1.5f);
    }

    [Fact]
    public void ClimbingPastAHeightAchievementUnlocksItOnceAndANewBestReachesTheLeaderboard()
    {
        PlayGamesPlatform.AchievementSteps.Clear();
        Play.StartFreeClimb();
        // Read before the climb, so the later check counts only the one prompt this run's end asks
        // for.
        int prompts = RateBox.Instance.ShowCount;

        PullUp();
        int best = GameController.instance.height.count;
        Assert.True(best >= 2, "height " + best);
        // An unlocked achievement is recorded with 100 steps.
        Assert.Equal(100, PlayGamesPlatform.AchievementSteps["CgkI_height_2m"]);

        // The run ends as the revive page's time-up ends it.
        GameController.instance.LoseGame();
        // LoseGame reports the best height to the free-climb leaderboard, asks for one rating and
        // unlocks the first-fall achievement.
        Assert.Equal(best, Local.ReportedScores.Last().value);
        Assert.Equal("CgkI_freeclimb_height_leaderboard", Local.ReportedScores.Last().leaderboardID);
        Assert.Equal(prompts + 1, RateBox.Instance.ShowCount);
        Assert.Equal(100, PlayGamesPlatform.AchievementSteps["CgkI_firstfall"]);

        // Climbing past it again after a restart adds nothing.
        Play.Start(1);
        PullUp();
        Assert.True(GameController.instance.height.count >= 2);
        Assert.Equal(100, PlayGamesPlatform.AchievementSteps["CgkI_height_2m"]);
    }

    [Fact]
    public void ACreativeShowsOnlyPastTheLaunchCount()
    {
        // A new save folder restarts the launch count, so this first session shows no creative
        // within 3.5 s.
        Play.NewSaveFolder();
        Play.Start(1);
        int shown = NoodleNewsClient.CreativesShown;
        NoodleNewsManager.Instance.StartSession(false);
        Engine.Wait(3.5f);
        Assert.Equal(shown, NoodleNewsClient.CreativesShown);

        // The second start is one more launch, past the count, so one creative shows; events are
        // cleared just before, so only its shown and closed-without-click events are seen.
        Play.Start(1);
        NoodleAnalytics.Events.Clear();
        NoodleNewsManager.Instance.StartSession(false);
        Engine.Wait(3.5f);
        Assert.Equal(shown + 1, NoodleNewsClient.CreativesShown);
        Assert.Equal(new[] { "NoodleNewsCreativeShown", "NoodleCreativeCloseWithoutClick" }, NoodleAnalytics.Events.Select(e => e.name).ToArray());
        Assert.False(NoodleNewsManager.Instance.IsTV());
    }

    [Fact]
    public void ASignedOutPlayerSubmitsNothingUntilTheAchievementsPageSignsIn()
    {
        PlayGamesPlatform.AchievementSteps.Clear();
        Play.NewSaveFolder();
        Play.Start(1);
        // Signed out, the end of the run submits no achievement at all.
        NoodleSocial.Instance.SignOut();
        GameController.instance.LoseGame();
        Assert.Empty(PlayGamesPlatform.AchievementSteps);

        Play.Start(1);
        Assert.False(NoodleSocial.Instance.IsSignedIn());
        // Pressing Achievements signs the player in, after which opening the pose dex reports its
        // achievement.
        Commands.Execute("press Achievements");
        Assert.True(NoodleSocial.Instance.IsSignedIn());
        Commands.Execute("press PoseDex");
        Assert.Equal(100, PlayGamesPlatform.AchievementSteps["CgkI_posedex"]);
    }

    [Fact]
    public void TheMenuButtonsSendTheirEventsAndReachTheServices()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        int moreGames = NoodleNewsClient.MoreGamesShown;
        int prompts = RateBox.Instance.ShowCount;
        NoodleAnalytics.Events.Clear();

        Commands.Execute("press Leaderboard");
        Commands.Execute("press MoreGames");
        Commands.Execute("press RateShow");

        // Leaderboard and MoreGames each send an analytics event, while RateShow sends none but
        // shows the rate box once.
        Assert.Equal(new[] { "LeaderBoardsButtonTapped", "MoreGamesButtonTapped" }, NoodleAnalytics.Events.Select(e => e.name).ToArray());
        Assert.Equal(moreGames + 1, NoodleNewsClient.MoreGamesShown);
        Assert.Equal(prompts + 1, RateBox.Instance.ShowCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OpeningThePoseDexAndTheWardrobeUnlocksTheirAchievements()
    {
        PlayGamesPlatform.AchievementSteps.Clear();
        Play.StartFreeClimb();

        Commands.Execute("press PoseDex");
        Commands.Execute("press Wardrobe");
        // One step after both presses lets the two reports land before they are checked.
        Engine.Step();
        Assert.Equal(100, PlayGamesPlatform.AchievementSteps["CgkI_posedex"]);
        Assert.Equal(100, PlayGamesPlatform.AchievementSteps["CgkI_wardrobe"]);

        // A restart's new scene opens the wardrobe through the free-gear card's button, and the
        // stored earned flag keeps it from being reported again.
        Play.Start(1);
        // Cleared after the restart, so any report the wardrobe button made would show up here.
        PlayGamesPlatform.AchievementSteps.Clear();
        Scenes.Climbing.canvas.Find("FreeGear/Wardrobe").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Engine.Wait(0.5f);
        // Build index 2 is the scene the wardrobe button loads.
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.False(PlayGamesPlatform.AchievementSteps.ContainsKey("CgkI_wardrobe"));
        Assert.Empty(Engine.Exceptions);
    }
}

/*
 * Tests colour combos and poses on scene 1's board. ComboDetector's static events are hooked for
 * one test and unhooked in finally. Poses are struck by pinning the two legs on the pose dots and
 * read back through the PosePage texts, the end-of-run counters and the pose dex save. Page
 * searches inactive objects too, so hidden pages can be checked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombosAndPosesTests
{
    static Dot DotAt(float x, float y) => Object.FindObjectsOfType<Dot>().First(d => Vector2.Distance(d.transform.position, new Vector2(x, y)) < 0.01f);

    /// <summary>
    /// Null when the combo text is hidden, so a dot with no number reads as null.
    /// </summary>
    static string Count(Dot dot) => dot.comboText.gameObject.activeInHierarchy ? dot.comboText.text : null;

    /// <summary>The feet on the board's two pose dots, each on the one the pose names for it.</summary>
    static void StrikePose()
    {
        Play.Move(Play.Limb("LegLeft"), DotAt(-1.3f, -0.2f).transform.position);
        Play.Move(Play.Limb("LegRight"), DotAt(1.3f, -0.2f).transform.position);
    }

    /// <summary>
    /// FindObjectsOfType(true) includes inactive objects, which the hidden pose pages need; First
    /// throws if no object has the name.
    /// </summary>
    static GameObject Page(string name) => Object.FindObjectsOfType<Transform>(true).First(t => t.name == name).gameObject;

    static string Text(string name) => Page(name).GetComponent<TMPro.TextMeshProUGUI>().text;

    [Fact]
    public void ThreePinsOnOneColourMakeAChainOfThreeThatAPinOnAnotherColourEnds()
    {
        Play.StartFreeClimb();
        List<string> events = new List<string>();
        ComboDetector.ComboDot start = (l, d) => events.Add("start " + d.colorID);
        ComboDetector.ComboDot more = (l, d) => events.Add("continue " + d.colorID);
        ComboDetector.ComboDot end = (l, d) => events.Add("end " + l.name + " " + d.colorID);
        ComboDetector.OnComboStart += start;
        ComboDetector.OnComboContinue += more;
        ComboDetector.OnComboEnd += end;
        try
        {
            // The three red dots have colour 0 and the blue one colour 1.
            Dot red1 = DotAt(-1.5f, -1.2f), red2 = DotAt(1.5f, -1.2f), red3 = DotAt(-0.6f, -1.3f), blue = DotAt(0.6f, -1.3f);
            Play.Move(Play.Limb("LegLeft"), red1.transform.position);
            Play.Move(Play.Limb("LegRight"), red2.transform.position);
            Play.Move(Play.Limb("LegLeft"), red3.transform.position);

            // Three red pins give only two events: the chain starts on the second same-coloured
            // pin, which is numbered 2, so the first red dot has no number and the third reads 3.
            Assert.Equal(new[] { "start 0", "continue 0" }, events);
            Assert.True(GameController.instance.combo.inCombo);
            Assert.Equal(new[] { null, "2", "3" }, new[] { Count(red1), Count(red2), Count(red3) });
            Assert.Equal(3, Scenes.Climbing.endUI.comboCount);
            Assert.Equal("3", Scenes.Climbing.endUI.longestChain.text);

            // A pin on blue ends the chain: the end event names the pinning leg and colour 1, the
            // combo colour becomes 1, red3's number is hidden, and comboCount keeps the longest
            // chain, 3.
            Play.Move(Play.Limb("LegRight"), blue.transform.position);

            Assert.Equal("end " + Play.Limb("LegRight").name + " 1", events.Last());
            Assert.False(GameController.instance.combo.inCombo);
            Assert.Equal(1, GameController.instance.combo.comboColorID);
            Assert.Null(Count(red3));
            Assert.Equal(3, Scenes.Climbing.endUI.comboCount);
        }
        finally
        {
            ComboDetector.OnComboStart -= start;
            ComboDetector.OnComboContinue -= more;
            ComboDetector.OnComboEnd -= end;
        }
    }

    [Fact]
    public void APoseStruckIsNewTheFirstTimeAndNotAfterARestart()
    {
        Play.StartFreeClimb();
        StrikePose();

        Assert.True(Page("PosePage").activeSelf);
        Assert.Equal(new[] { "#1", "1", "100%" }, new[] { Text("PoseNumber"), Text("PosesFound"), Text("PosesPercent") });
        Assert.True(Page("NewPose").activeSelf);
        Assert.True(GeneralGameController.instance.poses[0].hasNotification);
        Assert.Equal(1, Scenes.Climbing.endUI.poseReached);
        // The pose dex save now lists pose 0 as unlocked.
        Assert.Equal(new[] { 0 }, SaveLoadHandler.poseDexData.saveUnlockedPoseID);

        // A new process starts without the pose dex in memory.
        SaveLoadHandler.poseDexData = null;
        Play.Start(1);
        StrikePose();

        // After the restart the pose id comes back from the save, so the pose is struck again
        // without the NewPose badge and the found count stays 1.
        Assert.True(Page("PosePage").activeSelf);
        Assert.False(Page("NewPose").activeSelf);
        Assert.Equal(new[] { "#1", "1", "100%" }, new[] { Text("PoseNumber"), Text("PosesFound"), Text("PosesPercent") });
        Assert.Equal(1, PoseTileManager.instance.currentCount);
        Assert.Equal(1, Scenes.Climbing.endUI.poseReached);
    }

    [Fact]
    public void TheStartPageShowsANewPoseUntilThePoseDexIsClosed()
    {
        Play.StartFreeClimb();
        StrikePose();
        // The reload shows the start page, whose alert stays on while pose 0 has a notification;
        // opening and closing the pose dex clears both.
        GameController.instance.ReloadScene();
        Engine.Wait(0.5f);

        Assert.True(Page("PoseDexAlert").activeInHierarchy);

        Commands.Execute("press PoseDex");
        Commands.Execute("press ClosePoseDex");
        Engine.Step();

        Assert.False(Page("PoseDexAlert").activeInHierarchy);
        Assert.False(GeneralGameController.instance.poses[0].hasNotification);
    }

    [Fact]
    public void APoseHeldWithTheWrongLimbsIsNotStruck()
    {
        Play.StartFreeClimb();
        // Each leg is on the other's pose dot: both dots hold a limb, yet no pose page opens and
        // no pose is counted.
        Play.Move(Play.Limb("LegLeft"), DotAt(1.3f, -0.2f).transform.position);
        Play.Move(Play.Limb("LegRight"), DotAt(-1.3f, -0.2f).transform.position);

        Assert.NotNull(DotAt(1.3f, -0.2f).pinnedLimb);
        Assert.NotNull(DotAt(-1.3f, -0.2f).pinnedLimb);
        Assert.False(Page("PosePage").activeSelf);
        Assert.Equal(0, Scenes.Climbing.endUI.poseReached);
    }
}

/*
 * Covers the core climbing rules on scene 1's free-climb board: pinning limbs to dots, height and
 * camera, timed dots that drop their limb, releases over empty space, swaps on a held dot, hover
 * events, and over-reaching. Dots are found by world position, so the tests depend on the board's
 * layout. Play.Move does a full grab, drag and release, while Play.Reach leaves the finger down so
 * the state during a drag can be checked.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ClimbingTests
{
    /// <summary>A player whose save says the tutorial is done: scene 1 starts in free climb, Ready.</summary>
    static Dot DotAt(float x, float y) => Object.FindObjectsOfType<Dot>().First(d => Vector2.Distance(d.transform.position, new Vector2(x, y)) < 0.01f);

    [Fact]
    public void FirstPinStartsTheFreeClimbAndClimbingLimbOverLimbRaisesTheHeight()
    {
        Play.StartFreeClimb();
        GameController game = GameController.instance;
        int firstInteraction = 0, heightChanges = 0, hovers = 0;
        game.FirstInteractionCompleteEvent.AddListener(() => firstInteraction++);
        game.HeightChangedEvent.AddListener(() => heightChanges++);
        game.OnHover_ControlledLimb.AddListener(() => hovers++);
        // The start is Ready; the first pin switches it to Playing and raises
        // FirstInteractionCompleteEvent once, and the later pins do not raise it again.
        Assert.Equal(GameController.GameState.Ready, game.gameState);

        Dot foot = DotAt(-0.7f, -0.6f);
        Play.Move(Play.Limb("LegLeft"), foot.transform.position);

        Assert.Same(foot, Play.Limb("LegLeft").pinnedDot);
        Assert.Same(Play.Limb("LegLeft"), foot.pinnedLimb);
        Assert.Equal(GameController.GameState.Playing, game.gameState);
        Assert.Equal(1, firstInteraction);

        // With the arms pinned at y 3.6 the height rises to at least 1 m; the HUD shows "<count>
        // m" and the record "Best 0 m", as no best is stored yet.
        Play.Move(Play.Limb("LegRight"), DotAt(0.7f, -0.6f).transform.position);
        Play.Move(Play.Limb("ArmLeft"), DotAt(-0.5f, 3.6f).transform.position);
        Dot hand = DotAt(0.5f, 3.6f);
        Play.Move(Play.Limb("ArmRight"), hand.transform.position);

        Assert.Equal(4, Play.Body.GetLimbsPinnedCount());
        Assert.Equal(1, firstInteraction);
        Assert.True(game.height.count >= 1 && heightChanges >= 1, "height " + game.height.count);
        Assert.Equal(game.height.count + " m", Scenes.Climbing.hud.Find("Height").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("Best 0 m", Scenes.Climbing.hud.Find("Record").GetComponent<TextMeshProUGUI>().text);
        Assert.True(Scenes.Climbing.cameraFollow.transform.position.y > 0.5f);
        // Each of the four moves brings a limb over a dot, so at least four hovers are counted.
        Assert.True(hovers >= 4);
        // The hover colour and the touch indicator take the last hovered dot's colour, looked up
        // in Prefabs.DotColours by its colorID.
        Assert.Equal(Prefabs.DotColours[hand.colorID], Scenes.Climbing.hud.Find("HoverColor").GetComponent<Image>().color);
        Assert.Equal(Prefabs.DotColours[hand.colorID], Play.Body.limbControl.touchIndicator.color);
        // Point 9 of arm renderer 1 must sit on the right hand, within 0.01.
        Vector3 drawnHand = Play.Body.armsRenderers[1].GetPosition(9);
        Assert.True(Vector3.Distance(drawnHand, Play.Limb("ArmRight").transform.position) < 0.01f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ATimedDotRunsOutDropsItsLimbPushedAwayAndCoolsDown()
    {
        Play.StartFreeClimb();
        int timedOut = 0;
        GameController.instance.OnUnlock_TimedOut.AddListener(() => timedOut++);
        Dot dot = DotAt(0.7f, -0.6f);
        // The board's dot lasts 4; SetTime(1) shortens it so the test runs out in under 3 s.
        Assert.Equal(4, dot.lifetime);
        dot.SetTime(1);
        FollowTarget foot = Play.Limb("LegRight");

        Play.Move(foot, dot.transform.position);
        Assert.Same(dot, foot.pinnedDot);
        Assert.False(dot.TimeFont.gameObject.activeSelf);
        // After a second the fill has drained part way but the foot still holds.
        Engine.Wait(1f);
        Assert.InRange(dot.fill.fillAmount, 0.4f, 0.7f);
        Assert.Equal(0, timedOut);

        Engine.Wait(1.8f);
        // The timeout frees both sides of the pin and the dot stays uninteractable while it cools
        // down, leaving three limbs pinned.
        Assert.False(foot.pin.enabled);
        Assert.Null(foot.pinnedDot);
        Assert.Null(dot.pinnedLimb);
        Assert.Equal(1, timedOut);
        Assert.False(dot.isInteractable);
        Assert.Equal(3, Play.Body.GetLimbsPinnedCount());

        // After cooldowntime the dot is usable again with a full fill, and the foot was pushed
        // more than 0.5 away, so it did not pin again.
        Engine.Wait(dot.cooldowntime);
        Assert.True(dot.isInteractable);
        Assert.True(Vector2.Distance(foot.transform.position, dot.transform.position) > 0.5f);
        Assert.False(foot.pin.enabled);
        Assert.Equal(1f, dot.fill.fillAmount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ATouchOnEmptySpaceGrabsNothingAndALimbDroppedBetweenDotsHangsLoose()
    {
        Play.StartFreeClimb();
        LimbsControl control = Play.Body.limbControl;
        // Nothing is under this point, so the touch grabs no limb and its release leaves all four
        // pinned.
        Touches.Down(Play.Screen(new Vector3(0.3f, 1.2f)));
        Engine.Step();
        Assert.Null(control.limb);
        Touches.Up(Play.Screen(new Vector3(0.3f, 1.2f)));
        Engine.Step();
        Assert.Equal(4, Play.Body.GetLimbsPinnedCount());

        FollowTarget hand = Play.Limb("ArmRight");
        int loose = 0;
        hand.OnReleaseFingerLoose.AddListener(() => loose++);
        // Reach keeps the finger down, so the hand is still held and has followed to within 0.15
        // of the point.
        Play.Reach(hand, new Vector3(0.3f, 1.2f));
        Assert.Same(hand, control.limb);
        Assert.True(Vector2.Distance(hand.transform.position, new Vector2(0.3f, 1.2f)) < 0.15f);
        Touches.Up(Play.Screen(new Vector3(0.3f, 1.2f)));
        Engine.Wait(0.5f);

        // A release away from any dot raises OnReleaseFingerLoose once and the hand falls below y
        // 1; the state stays Ready because no new pin was made.
        Assert.Equal(1, loose);
        Assert.Null(control.limb);
        Assert.False(hand.pin.enabled);
        Assert.Null(hand.pinnedDot);
        Assert.True(hand.transform.position.y < 1f);
        Assert.Equal(3, Play.Body.GetLimbsPinnedCount());
        Assert.Equal(GameController.GameState.Ready, GameController.instance.gameState);
    }

    [Fact]
    public void ALimbDroppedOnAHeldDotTakesItAndPushesTheOtherAway()
    {
        Play.StartFreeClimb();
        Dot dot = DotAt(-0.7f, -0.6f);
        FollowTarget left = Play.Limb("LegLeft"), right = Play.Limb("LegRight");
        Play.Move(left, dot.transform.position);
        int swapped = 0;
        left.OnSwapDettach.AddListener(() => swapped++);

        // The right leg is released on the dot the left leg holds, so the right leg takes it and
        // OnSwapDettach is raised once for the left.
        Play.Reach(right, dot.transform.position);
        Touches.Up(Play.Screen(dot.transform.position));

        Vector2 away = (left.transform.position - dot.transform.position).normalized;
        Vector2 push = left.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(1, swapped);
        Assert.Same(right, dot.pinnedLimb);
        Assert.Same(dot, right.pinnedDot);
        Assert.False(left.pin.enabled);
        Assert.Null(left.pinnedDot);
        // The left leg's velocity must match an impulse of timeOutExplosiveForce along the
        // direction from the dot to the leg, divided by the leg's mass, within 0.1.
        Assert.True(Vector2.Distance(push, away * Play.Body.timeOutExplosiveForce / left.GetComponent<Rigidbody2D>().mass) < 0.1f, "push " + push);
    }

    [Fact]
    public void ALimbSweptStraightFromOneDotOntoAnotherLeavesTheFirstAndHoversTheSecond()
    {
        Play.StartFreeClimb();
        Dot first = DotAt(-0.7f, -0.6f), second = DotAt(-0.6f, -1.3f);
        FollowTarget left = Play.Limb("LegLeft");
        Play.Move(left, first.transform.position);
        // The limb pinned last can be grabbed only after 0.5 s, so the test waits before reaching
        // it again.
        Engine.Wait(0.5f);
        Play.Reach(left, first.transform.position);
        int hovered = 0, exited = 0;
        // The handlers count only the dot each check cares about, and the static events are
        // unhooked right after the step so later tests add nothing.
        LimbsControl.HoverControlledLimb hover = (limb, dot) => hovered += dot == second ? 1 : 0;
        LimbsControl.HoverControlledLimbExit exit = (limb, dot) => exited += dot == first ? 1 : 0;
        LimbsControl.OnHoverControlledLimb += hover;
        LimbsControl.OnHoverControlledLimbExit += exit;
        // Setting the position directly before the drag moves the leg from the first dot onto the
        // second within one step.
        left.transform.position = second.transform.position;
        Touches.Drag(Play.Screen(second.transform.position));
        Engine.Step();
        LimbsControl.OnHoverControlledLimb -= hover;
        LimbsControl.OnHoverControlledLimbExit -= exit;

        Assert.Same(second, left.touchingDot);
        Assert.Equal(1, exited);
        Assert.Equal(1, hovered);
    }

    [Fact]
    public void OverReachingBreaksAStretchedGrip()
    {
        Play.StartFreeClimb();
        int broken = 0;
        GameController.instance.OnUnlock_TimedOut.AddListener(() => broken++);

        // The leg is pulled far below the body, and the stretch breaks a grip, raising
        // OnUnlock_TimedOut. Fewer than three pinned means at least one limb besides the reaching
        // leg lost its hold, and the finger still holds the leg.
        Play.Reach(Play.Limb("LegLeft"), new Vector3(-3f, -3f));

        Assert.True(broken > 0);
        Assert.True(Play.Body.GetLimbsPinnedCount() < 3);
        Assert.Same(Play.Limb("LegLeft"), Play.Body.limbControl.limb);
    }
}

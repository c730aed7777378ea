/*
 * Plays the climbing scene through the Play helpers and checks the generated field. The tests
 * check four things: one seed lays out the same grid twice, new cells stack above as the climber
 * rises, a dragged limb collects coins only while a finger is down, and free climb stacks boards
 * on matching exits and sends level analytics once. A fourth test checks that a limb pinned to a
 * slider hangs from its hinge. Layout, Loaded and Sent read the laid-out objects, the loaded
 * scenes and the recorded analytics events. Each test starts on a new save folder, so nothing
 * saved by one run reaches the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class FieldTests
{
    /// <summary>The grid's dots, coins and special objects as they are laid out.</summary>
    static string Layout() => string.Join("\n",
        Scenes.Climbing.spawner.GetComponentsInChildren<Dot>().Select(d => "dot " + d.transform.position + " " + d.colorID + " " + d.lifetime)
        .Concat(Scenes.Climbing.spawner.GetComponentsInChildren<Collectables>().Select(c => "coin " + c.transform.position))
        .Concat(Object.FindObjectsOfType<SpecialObject>().Select(s => s.contents.First(c => c.activeSelf).name + " " + s.transform.position))
        .OrderBy(s => s));

    /// <summary>
    /// Scans every scene SceneManager reports as loaded, additive ones included, for the given
    /// build index.
    /// </summary>
    static bool Loaded(int scene) => Enumerable.Range(0, SceneManager.sceneCount).Any(i => SceneManager.GetSceneAt(i).buildIndex == scene);

    /// <summary>
    /// Matches by event name and by both the board's LevelID and LevelName, so an event of the same
    /// name from another board does not count.
    /// </summary>
    static bool Sent(string name, DotsBoard board) =>
        Noodle.NoodleAnalytics.Events.Any(e => e.name == name && e.parameters["LevelID"] == board.thisLevelID.ToString() && e.parameters["LevelName"] == board.name);

    [Fact]
    public void OneSeedLaysTheSameFieldAndTheCellsFollowTheClimberUp()
    {
        // Two runs from fresh save folders with the same seed, 7, must give identical Layout
        // strings, so the field depends on the seed and not on anything the first run saved.
        Play.NewSaveFolder();
        Play.Start(1, 7);
        string first = Layout();
        Play.NewSaveFolder();
        Play.Start(1, 7);

        Assert.Equal(first, Layout());
        // At the start the grid cells sit in three rows at y = -6, 0 and 6, one cell height of 6
        // apart.
        Assert.Equal(new[] { -6f, 0f, 6f }, Scenes.Climbing.spawner.gridList.Select(g => g.transform.position.y).Distinct().OrderBy(y => y));

        // Lifting the climber by 7 takes it past the row at 6; after the wait the rows are 0, 6
        // and 12, so the bottom row was dropped and a new one added on top.
        Play.Lift(0, 7);
        Engine.Wait(0.6f);

        GridSpawner spawner = Scenes.Climbing.spawner;
        Assert.Equal(new[] { 0f, 6f, 12f }, spawner.gridList.Select(g => g.transform.position.y).Distinct().OrderBy(y => y));
        // The new cell at (0, 12) takes the second difficulty level and holds between one dot and
        // that level's dotsDensity, plus exactly its collectableDensity coins, truncated to int.
        DotsGrid top = spawner.gridList.Single(g => g.transform.position == new Vector3(0, 12, 0));
        Assert.Same(Scenes.Climbing.difficulty.levels[1], top.currentLevel);
        Assert.InRange(top.GetComponentsInChildren<Dot>().Length, 1, top.currentLevel.dotsDensity);
        Assert.Equal((int)top.currentLevel.collectableDensity, top.GetComponentsInChildren<Collectables>().Length);
        // The special object within 3 of that cell's centre keeps exactly one active content, and
        // no dot of the cell lies within its spacing.
        SpecialObject special = Object.FindObjectsOfType<SpecialObject>().First(s => Mathf.Abs(s.transform.position.y - 12) < 3 && Mathf.Abs(s.transform.position.x) < 3);
        Assert.Single(special.contents, c => c.activeSelf);
        Assert.DoesNotContain(top.GetComponentsInChildren<Dot>(), d => Vector2.Distance(d.transform.position, special.transform.position) < special.spacing);
        Assert.False(Loaded(Scenes.Field.StartGridScene));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALimbCollectsCoinsOnlyWhileTheFingerIsDown()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        // The bank is read first so the final check counts only coins collected here.
        int bank = Scenes.Climbing.bank.value;
        int raised = 0;
        // Counts OnCollected raises; it is unsubscribed before the finger lifts, so only
        // collections during the drag are counted.
        Collectables.NoArg count = () => raised++;
        Collectables.OnCollected += count;
        FollowTarget hand = Play.Limb("ArmLeft");
        // Spawns an active copy of the first collectable prefab at a world point.
        GameObject Coin(Vector3 at)
        {
            GameObject coin = Object.Instantiate(Scenes.Climbing.difficulty.collectables[0], at, Quaternion.identity);
            coin.SetActive(true);
            return coin;
        }
        // One coin sits under the hand and one at the exact midpoint of the drag to a point 1.2
        // right and 0.2 up.
        GameObject underHand = Coin(hand.transform.position);
        Vector3 to = hand.transform.position + new Vector3(1.2f, 0.2f, 0);
        GameObject onTheWay = Coin(hand.transform.position + new Vector3(0.6f, 0.1f, 0));

        // With no finger down, the hand resting on a coin for 0.3 s does not collect it.
        Engine.Wait(0.3f);
        Assert.True(underHand.activeSelf);

        // The finger goes down on the hand, one frame passes so the grab registers, then it drags
        // to the target and holds for half a second.
        Touches.Down(Play.Screen(hand.transform.position));
        Engine.Step();
        Touches.Drag(Play.Screen(to));
        Engine.Wait(0.5f);
        Collectables.OnCollected -= count;
        Touches.Up(Play.Screen(to));

        // Both coins are gone, OnCollected fired twice, and the run counter and the bank each rose
        // by 2.
        Assert.False(underHand.activeSelf);
        Assert.False(onTheWay.activeSelf);
        Assert.Equal(2, raised);
        Assert.Equal(2, Scenes.Climbing.collectables.value);
        Assert.Equal(bank + 2, Scenes.Climbing.bank.value);
    }

    [Fact]
    public void FreeClimbStacksBoardsOnMatchingExitsAndLeavesTheStartBehind()
    {
        // Free climb needs a save with the tutorial done; after 1.5 s both the start grid scene
        // and the boards scene are loaded.
        Play.StartFreeClimb();
        Engine.Wait(1.5f);

        Assert.True(Loaded(Scenes.Field.StartGridScene));
        Assert.True(Loaded(Scenes.Field.BoardsScene));
        BoardLoader loader = Object.FindObjectOfType<BoardLoader>();
        DotsBoard first = loader.GetComponentInChildren<DotsBoard>();
        // The first board sits at the origin with one entrance and has already sent LevelStart.
        Assert.Equal(Vector3.zero, first.transform.position);
        Assert.Equal(1, first.numEntrances);
        Assert.True(Sent("LevelStart", first));
        // Leaving the first board's entrance and coming back does not start it again.
        Play.Lift(0, 5);
        Engine.Wait(0.3f);
        Play.Lift(0, -5);
        Engine.Wait(0.3f);
        // After moving 5 up and back down, there is still only one LevelStart for the first board.
        Assert.Single(Noodle.NoodleAnalytics.Events, e => e.name == "LevelStart" && e.parameters["LevelName"] == first.name);

        // After a net lift of 10, the board with level ID 1 sits at y 15, directly above the
        // first, with as many entrances as the first board has exits.
        Play.Lift(0, 10);
        Engine.Wait(1.2f);

        DotsBoard second = loader.GetComponentsInChildren<DotsBoard>().Single(b => b.thisLevelID == 1);
        Assert.Equal(new Vector3(0, 15, 0), second.transform.position);
        Assert.Equal(first.numExits, second.numEntrances);
        // Its timeToRemove is the loader's timeToMinusMedium, and its slider's lifetime is 6 less
        // that same amount.
        Assert.Equal(loader.timeToMinusMedium, second.timeToRemove);
        Assert.Equal(6 - loader.timeToMinusMedium, second.GetComponentInChildren<SliderDot>().lifetime);
        Vector3 body = Play.Body.transform.position;
        // All of the first board's dots are within 4.5 of the body and are parented under the
        // shared object pooler.
        Assert.NotEmpty(first.dotsList);
        Assert.All(first.dotsList, d => Assert.InRange(Vector3.Distance(body, d.transform.position), 0f, 4.5f));
        Assert.All(first.dotsList, d => Assert.Equal(ObjectPooler.SharedInstance.transform, d.transform.parent));

        // Lifting 7 more leaves the first board. It sends LevelExit for the first board and
        // LevelStart for the second, gives every dot of the second a lifetime of 7 or 4 (8 or 5,
        // less one), and unloads the start grid scene.
        Play.Lift(0, 7);
        Engine.Wait(1.2f);

        Assert.True(Sent("LevelExit", first));
        Assert.True(Sent("LevelStart", second));
        Assert.NotEmpty(second.dotsList);
        Assert.All(second.dotsList, d => Assert.Contains(d.GetComponent<Dot>().lifetime, new[] { 8 - 1, 5 - 1 }));
        Assert.False(Loaded(Scenes.Field.StartGridScene));
    }

    [Fact]
    public void ALimbPinnedToASliderHangsFromItsHingeDownTheTrack()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        // The boards scene is loaded on top of the climbing scene to reach the dot named Slider;
        // top is 1 above its centre.
        SceneManager.LoadScene(Scenes.Field.BoardsScene, LoadSceneMode.Additive);
        Engine.Wait(0.2f);
        SliderDot slider = Object.FindObjectsOfType<SliderDot>().First(s => s.name == "Slider");
        Vector3 top = slider.transform.position + new Vector3(0, 1f, 0);
        FollowTarget hand = Play.Limb("ArmRight");
        Vector3 from = top + new Vector3(-0.4f, 0.6f, 0);
        // The body is shifted by the hand's offset to from, putting the hand about 0.4 left of and
        // 0.6 above top, and the hand is then dragged onto top.
        Play.Lift(from.x - hand.transform.position.x, from.y - hand.transform.position.y);

        Play.Move(hand, top);
        Engine.Wait(0.5f);

        // After release the hand is pinned to the slider through its hingePoint. The hinge has
        // slid down to between 1.5 below the slider's centre and 0.5 below top, keeps the slider's
        // x to two decimals, and holds the hand within 0.05.
        Assert.Same(slider, hand.pinnedDot);
        Assert.Same(slider.hingePoint, hand.pin.connectedBody);
        Assert.InRange(slider.hingePoint.position.y, slider.transform.position.y - 1.5f, top.y - 0.5f);
        Assert.Equal(slider.transform.position.x, slider.hingePoint.position.x, 2);
        Assert.True(Vector2.Distance(slider.hingePoint.position, hand.transform.position) < 0.05f);

        // A new touch on the pinned hand frees it: after one frame the pin's connectedBody is
        // null.
        Touches.Down(Play.Screen(hand.transform.position));
        Engine.Step();

        Assert.Null(hand.pin.connectedBody);
        Touches.Up(Play.Screen(hand.transform.position));
    }
}

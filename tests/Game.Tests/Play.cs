using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the player's own builders, on a save folder of the test's own.</summary>
static class Play
{
    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "climber-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable(Application.DataPathSetting, folder);
        return folder;
    }

    /// <summary>Starts a scene on the current save folder with a fixed seed, and lets it settle.</summary>
    public static void Start(int scene, int seed = 1)
    {
        Noodle.NoodleAnalytics.Events.Clear();
        UnityEngine.Random.InitState(seed);
        Host.Start(scene);
        Engine.Wait(0.5f);
    }

    /// <summary>A player whose save says the tutorial is done: scene 1 starts in free climb, Ready.</summary>
    public static void StartFreeClimb()
    {
        NewSaveFolder();
        Start(1);
        SaveLoadHandler.coreData.doneTutorial = true;
        SaveLoadHandler.SaveCoreData();
        Start(1);
    }

    /// <summary>Where a finger touches a world point: through the end-game camera once the run is over, as LimbsControl maps it.</summary>
    public static Vector2 Screen(Vector3 world) =>
        (GameController.instance != null && GameController.instance.gameState == GameController.GameState.Dead ? GameController.instance.endGameCamera : Camera.main).WorldToScreenPoint(world);

    /// <summary>A finger grabs the limb and stays on the world point for a second while the camera moves, then lets go.</summary>
    public static void Move(FollowTarget limb, Vector3 to)
    {
        Reach(limb, to);
        Touches.Up(Screen(to));
        Engine.Wait(0.3f);
    }

    public static void Reach(FollowTarget limb, Vector3 to)
    {
        Touches.Down(Screen(limb.transform.position));
        Engine.Step();
        for (int i = 0; i < 30; i++)
        {
            Touches.Drag(Screen(to));
            Engine.Step();
        }
    }

    public static BodyReferences Body => GameController.instance.body;

    /// <summary>Moves the climber, and the points its pinned limbs hold, as if it had climbed there.</summary>
    public static void Lift(float dx, float dy)
    {
        Vector3 by = new Vector3(dx, dy, 0);
        Body.transform.position += by;
        foreach (BodyReferences.Limb limb in Body.limbs)
        {
            limb.followScripts.pin.connectedAnchor += (Vector2)by;
        }
    }

    /// <summary>A point near the body with no dot in reach, where a limb let go of hangs loose.</summary>
    public static Vector3 EmptySpot() => Enumerable.Range(0, 121)
        .Select(i => Body.transform.position + new Vector3(i % 11 - 5, i / 11 - 5) * 0.4f)
        .OrderBy(p => Vector2.Distance(p, Body.transform.position))
        .First(p => Physics2D.OverlapCircle(p, 0.5f, 1 << Build.DotLayer) == null);

    public static FollowTarget Limb(string name) => Body.limbs.First(l => l.name == name).followScripts;
}

/*
 * Assembles scene 1 through static fields that each part reads and fills. ClimbCore runs first and
 * sets the shared assets, managers, camera rig, prefabs, spawner, canvas and game controller.
 * Climb then adds the start page and calls the job parts in a fixed order, since later parts look
 * up objects and components that earlier ones made. SharedAssets takes the cosmetic database and
 * bank from an earlier scene's GeneralGameController, or makes new ones, and drops the other held
 * assets.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>What scene 1 holds, for the tests and for the builders of the other scenes.</summary>
    public static class Climbing
    {
        /// <summary>
        /// Set by SharedAssets; it can be the same asset an earlier scene used.
        /// </summary>
        public static CustomisationDataBase cosmetics;
        public static Currency bank;
        public static ScriptableInt collectables;
        public static DifficultyDataBase difficulty;
        public static GameObject bodyPrefab;
        public static GameObject dotPrefab;
        public static Transform fingerTarget;
        public static Transform canvas;
        public static Transform hud;
        /// <summary>
        /// Null until Climb sets it right after ClimbCore, so ClimbCore itself must not read it.
        /// </summary>
        public static Transform startPage;
        public static GeneralGameController general;
        public static GridSpawner spawner;
        public static CameraFollowsBody cameraFollow;
        public static EndUI endUI;
        /// <summary>
        /// Assigned last in ClimbCore, after every object it is wired to exists.
        /// </summary>
        public static GameController game;
    }

    // The parts of scene 1 that each job adds, in files of their own (Climb.*.cs).
    static partial void ClimbClimbing();
    /// <summary>
    /// A private partial void method may have no body, and a call to one without a body does
    /// nothing.
    /// </summary>
    static partial void ClimbField();
    static partial void ClimbTutorialObjects();
    static partial void ClimbCombosAndPoses();
    static partial void ClimbEndOfRun();
    static partial void ClimbShop();
    static partial void ClimbAchievements();
    static partial void ClimbAccount();
    static partial void ClimbSettings();
    static partial void ClimbSound();
    static partial void ClimbWardrobe();
    static partial void ClimbInspectorTools();

    /// <summary>1: the climb. The managers, the camera, the touch target, the body prefab, the dot field and the pages.</summary>
    static void Climb()
    {
        // Must run first, because it sets the canvas and game used on the next lines.
        ClimbCore();
        Climbing.startPage = Build.UI("StartPage", Climbing.canvas).transform;
        Build.Add<StartingUIPage>(Climbing.startPage.gameObject);
        // The start page hides once the game starts.
        Climbing.game.OnGameStart.AddListener(() => Climbing.startPage.gameObject.SetActive(false));

        // The two that change the dot prefab come first, so every dot placed in the scene is the finished prefab.
        ClimbSound();
        ClimbCombosAndPoses();
        ClimbClimbing();
        ClimbField();
        ClimbTutorialObjects();
        ClimbEndOfRun();
        // Runs after the start page gets its StartingUIPage, which the shop reads, and after the
        // end-of-run part.
        ClimbShop();
        ClimbAchievements();
        ClimbAccount();
        ClimbSettings();
        ClimbWardrobe();
        ClimbInspectorTools();
    }

    /// <summary>
    /// The cosmetic database and bank: those of a GeneralGameController kept from an earlier scene,
    /// as Unity shares one asset, else new ones. The earlier scene's other assets are let go.
    /// </summary>
    static void SharedAssets(out CustomisationDataBase cosmetics, out Currency bank)
    {
        // An instance left from an earlier scene, or null when there is none.
        GeneralGameController kept = GeneralGameController.instance;
        // With no kept controller, every held asset is removed; otherwise all but the kept
        // database and bank go. For example, if it holds a database, a bank and one other asset,
        // only that other asset is removed.
        Host.assets.RemoveAll(a => kept == null || (a != kept.cosDB && a != kept.bank));
        cosmetics = kept != null ? kept.cosDB : Prefabs.Cosmetics();
        bank = kept != null ? (Currency)kept.bank : Build.Asset<Currency>("Bank");
    }

    /// <summary>What scene 1 holds before the jobs' parts; scene 4 is built on it too.</summary>
    static void ClimbCore()
    {
        // Runs before this scene adds its own GeneralGameController, which takes the chosen
        // database and bank.
        SharedAssets(out Climbing.cosmetics, out Climbing.bank);
        Climbing.collectables = Build.Asset<ScriptableInt>("CollectablesCount");

        GameObject managers = Build.Obj("Managers");
        Build.Add<SaveLoadHandler>(Build.Obj("SaveLoadHandler"));
        Climbing.general = Build.Add<GeneralGameController>(Build.Obj("GeneralGameController"), g =>
        {
            g.cosDB = Climbing.cosmetics;
            g.bank = Climbing.bank;
            g.poses = new PoseDetection[0];
        });
        Build.Add<PlayTimeTracker>(Build.Obj("PlayTimeTracker"));
        Build.Add<AnalyticsTrigger>(Build.Obj("AnalyticsTrigger"));
        Build.Add<AdManager>(Build.Obj("AdManager"));
        Build.Add<AchievementManager>(Build.Obj("AchievementManager"));
        // Only Cheats is parented under Managers; the other managers are top-level objects.
        Build.Add<Cheats>(Build.Obj("Cheats", managers.transform));
        Build.Add<InputController>(Build.UI("TouchArea", null));

        GameObject rig = Build.Obj("CameraRig");
        GameObject mainCamera = Build.Obj("Main Camera", rig.transform);
        mainCamera.tag = "MainCamera";
        // The camera is a child of the rig. The rig, not the camera, gets CameraFollowsBody and is
        // what GameController gets as mainCamera.
        Build.Add<Camera>(mainCamera, c => c.orthographicSize = 3f);
        CameraFollowsBody follow = Climbing.cameraFollow = Build.Add<CameraFollowsBody>(rig, f =>
        {
            // The zoomed size of 3 matches the camera's starting orthographic size, and the normal
            // size is 4. Both start positions sit at z -10.
            f.CameraSize_Zoomed = 3f;
            f.CameraSize_Normal = 4f;
            f.TutorialCameraStartPos = new Vector3(0, 0, -10);
            f.NormalCameraStartPos = new Vector3(0, 0, -10);
        });
        // The end-of-game spawn and its camera both sit at (0, -100), away from the climb; the
        // camera starts inactive.
        Transform endSpawn = Build.Obj("EndGameSpawnPos", null, 0, -100).transform;
        GameObject endCamera = Build.Obj("EndGameCamera", null, 0, -100);
        Camera endGameCamera = Build.Add<Camera>(endCamera, c => c.orthographicSize = 3f);
        endCamera.SetActive(false);
        Transform fingerTarget = Climbing.fingerTarget = Build.Obj("FingerTarget").transform;

        Climbing.bodyPrefab = Prefabs.Body(Climbing.cosmetics, fingerTarget);
        GameObject dot = Climbing.dotPrefab = Prefabs.Dot();
        // Difficulty data is built from the dot prefab and a coin prefab, and the spawner reads
        // it.
        Climbing.difficulty = Prefabs.Difficulty(dot, Prefabs.Coin());
        GridSpawner spawner = Climbing.spawner = Build.Add<GridSpawner>(Build.Obj("GridSpawner"), s =>
        {
            s.grid = Prefabs.Grid();
            s.data = Climbing.difficulty;
            s.spawnDot = true;
            s.spawnDotUnderLimb = true;
            s.spawnMiddleGrid = false;
        });

        Transform canvas = Climbing.canvas = Build.Canvas();
        Transform hud = Climbing.hud = Build.UI("HUD", canvas).transform;
        TextMeshProUGUI heightLabel = Build.Label("Height", hud);
        TextMeshProUGUI recordLabel = Build.Label("Record", hud);
        // The end page is built in the core, so it exists for every later part and for scene 4.
        EndUI endUI = Climbing.endUI = EndPage(canvas);

        Climbing.game = Build.Add<GameController>(Build.Obj("GameController"), g =>
        {
            // Same dot-layer mask that the board generator uses.
            g.dotLayer = 1 << Build.DotLayer;
            g.endGameCamera = endGameCamera;
            g.mainCamera = rig;
            g.bodyPrefab = Climbing.bodyPrefab;
            // The three start poses sit at the origin with the true flag; the end pose is placed
            // at the end spawn with false.
            g.startPosCosmetic = Prefabs.Pose("StartPoseCosmetic", Climbing.bodyPrefab, Vector3.zero, true);
            g.startPoseNormal = Prefabs.Pose("StartPoseNormal", Climbing.bodyPrefab, Vector3.zero, true);
            g.startPoseTutorial = Prefabs.Pose("StartPoseTutorial", Climbing.bodyPrefab, Vector3.zero, true);
            g.endGamePose = new[] { Prefabs.Pose("EndPose", Climbing.bodyPrefab, endSpawn.position, false) };
            g.endGameSpawnPos = endSpawn;
            // Empty here; the tutorial part replaces both arrays.
            g.tutorialObjects = new GameObject[0];
            g.normalModeObjects = new GameObject[0];
            // The Height and Record texts go to the HUD labels, with " m" after the value and
            // "Best " before the record.
            g.height = new DynamicVariableInt { name = "Height", text = new[] { new DynamicVariableInt.TextBlock { textMeshProGui = heightLabel, backSymbols = " m" } } };
            g.heightRecord = new DynamicVariableInt { name = "Record", text = new[] { new DynamicVariableInt.TextBlock { textMeshProGui = recordLabel, frontSymbols = "Best ", backSymbols = " m" } } };
            g.currencyCollectables = Climbing.collectables;
            g.endUI = endUI;
            g.camFollow = follow;
            g.gridSpawner = spawner;
            g.followTarget = fingerTarget;
            g.hoverColorTarget = new GameObject[0];
        });
    }
}

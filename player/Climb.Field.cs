using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;

public static partial class Scenes
{
    /// <summary>The climbing field's own scenes, loaded from scene 1.</summary>
    public static class Field
    {
        public const int StartGridScene = 5;
        public const int BoardsScene = 6;
    }

    /// <summary>
    /// Scene 1's field beside the grid: the special-object pools and the levels that name them, the
    /// run's collectables on the HUD, the torso's Player tag for the boards' triggers, and the
    /// free-climb start that loads scene 5 (StartGrid, which loads scene 6, Boards).
    /// </summary>
    static partial void ClimbField()
    {
        GameObject special = SpecialObject();
        GameObject pools = Build.Obj("PoolingManager");
        NewObjectPoolerScript specialPool = Build.Add<NewObjectPoolerScript>(Build.Obj("SpecialObjectPool", pools.transform), p =>
        {
            p.id = 0;
            p.pooledObject = special;
            p.pooledAmount = 6;
        });
        Build.Add<PoolingManager>(pools, p => p.Poolers = new[] { specialPool });
        Climbing.difficulty.levels[0].specialObjects = new[] { new DifficultyDataBase.SpecialObjects { poolerID = 0, minDensity = 0, maxDensity = 1 } };
        Climbing.difficulty.levels[1].specialObjects = new[] { new DifficultyDataBase.SpecialObjects { poolerID = 0, minDensity = 1, maxDensity = 2 } };

        Build.Label("CollectedTitle", Climbing.hud, "Coins");
        Build.Add<ReadFromScriptable>(Build.Label("Collected", Climbing.hud).gameObject, r => r.value = Climbing.collectables);

        Climbing.bodyPrefab.tag = "Player";
        Build.Add<CircleCollider2D>(Climbing.bodyPrefab, c => c.radius = 0.3f);

        GameObject freeClimb = Build.Obj("FreeClimbMode");
        Build.Add<FreeClimbModeControl>(freeClimb, f => f.startGrid = JsonUtility.FromJson<SceneField>("{\"sceneName\":\"StartGrid\"}"));
        freeClimb.SetActive(false);
        Climbing.game.StartAsNormalFreeClimb.AddListener(() => freeClimb.SetActive(true));
    }

    /// <summary>5: the hand-placed start of free climb, in the cell the grid leaves clear; it loads its neighbour, the boards, and unloads itself once the climber is far.</summary>
    static void StartGrid()
    {
        GameObject root = Build.Obj("StartGrid");
        Build.Add<HandPlacedMapController>(root);
        Build.Add<LoadNeighbourScenes>(root, l =>
        {
            l.thisScene = new Scene(Field.StartGridScene);
            l.neighbourScenes = new[] { new Scene(Field.BoardsScene) };
        });
        foreach ((float x, float y, int colour) in new[] { (-2f, 0.6f, 0), (2f, 0.6f, 1), (0f, 2.8f, 2) })
        {
            Dot dot = Object.Instantiate(Climbing.dotPrefab, root.transform).GetComponent<Dot>();
            dot.transform.localPosition = new Vector3(x, y, 0);
            dot.giveRandomColorOnStart = false;
            dot.colorID = colour;
        }
    }

    /// <summary>6: the designed boards, stacked from the start as the climber rises, with the pool of their dots.</summary>
    static void Boards()
    {
        GameObject root = Build.Obj("Boards");
        Build.Add<ObjectPooler>(root, p => p.itemsToPool = new List<ObjectPoolItem> { new ObjectPoolItem(Climbing.dotPrefab, 10) });
        Build.Add<BoardLoader>(root, b =>
        {
            b.dotsBoardsPrefabs = (from e in Enumerable.Range(1, 3) from x in Enumerable.Range(1, 3) select Board(e, x)).ToArray();
            b.timeToMinusMedium = 1;
            b.timeToMinusHard = 2;
            b.noOfEasyBoardsFromStart = 1;
            b.noOfMediumBoardsFromEasy = 1;
            b.chanceForEasyToAppearInHard = 30;
            b.chanceForMediumToAppearInHard = 40;
            b.sortedBoards = Enumerable.Range(0, 3).Select(_ => new BoardLoader.BoardList
            {
                sortedEntrances = Enumerable.Range(0, 3).Select(_ => new BoardLoader.BoardList.BoardListExits()).ToArray(),
            }).ToArray();
        });
    }

    /// <summary>A pooled obstacle of the grid: three contents, one shown; dots keep clear of its collider.</summary>
    static GameObject SpecialObject()
    {
        using var assets = Engine.Assets();
        GameObject go = Build.Obj("SpecialObject");
        go.layer = Build.DotLayer;
        Build.Add<CircleCollider2D>(go, c => { c.radius = 0.5f; c.isTrigger = true; });
        Build.Add<SpecialObject>(go, s =>
        {
            s.spacing = 1f;
            s.contents = new[] { "Cloud", "Bird", "Balloon" }.Select(n =>
            {
                GameObject content = Build.Obj(n, go.transform);
                Build.Add<SpriteRenderer>(content, r => r.sprite = Build.Blank(n));
                return content;
            }).ToArray();
        });
        return go;
    }

    static float[] Columns(int count) => count == 1 ? new[] { 0f } : count == 2 ? new[] { -1.5f, 1.5f } : new[] { -2.5f, 0f, 2.5f };

    /// <summary>
    /// A designed board 15 high: rows of dots up from its entrances along the bottom to its exits
    /// along the top, a slider at the side, and triggers at the bottom and top for entering and leaving.
    /// </summary>
    static DotsBoard Board(int entrances, int exits)
    {
        using var assets = Engine.Assets();
        GameObject go = Build.Obj("Board" + entrances + "to" + exits);
        List<DotsBoard.DotInfo> dots = new List<DotsBoard.DotInfo>();
        for (int row = 0; row < 5; row++)
        {
            float[] columns = Columns(row < 2 ? entrances : exits);
            for (int c = 0; c < columns.Length; c++)
            {
                dots.Add(new DotsBoard.DotInfo
                {
                    colorID = (row + c) % 4,
                    lifetime = row % 2 == 0 ? 8 : 5,
                    ignoredColors = new Color[0],
                    pos = new Vector3(columns[c] + (row % 2 == 0 ? -0.5f : 0.5f), 4f + 2.5f * row, 0),
                    rot = Quaternion.identity,
                    convertedLocalPos = true,
                });
            }
        }
        DotsBoard board = Build.Add<DotsBoard>(go, b =>
        {
            b.numEntrances = entrances;
            b.numExits = exits;
            b.dotPrefab = Climbing.dotPrefab;
            b.colorArray = Prefabs.DotColours;
            b.boardinfo = new DotsBoard.BoardInfo { dots = dots.ToArray() };
        });
        BoardAnalytics analytics = Build.Add<BoardAnalytics>(go);
        GenericTrigger entrance = Trigger("EntranceTrigger", go.transform, 0f);
        entrance.OnTrigger.AddListener(analytics.BoardEntered);
        entrance.OnTrigger.AddListener(board.UpdatePoseDetection);
        Trigger("ExitTrigger", go.transform, 15f).OnTrigger.AddListener(analytics.BoardExit);
        Slider(go.transform, 4.2f, 7.5f, 3f, 6);
        return board;
    }

    static GenericTrigger Trigger(string name, Transform board, float y)
    {
        GameObject go = Build.Obj(name, board, 0, y);
        Build.Add<CircleCollider2D>(go, c => { c.radius = 3f; c.isTrigger = true; });
        return Build.Add<GenericTrigger>(go);
    }

    /// <summary>
    /// A slider: a dot whose capsule is its track, with a hinge body that slides along it on a
    /// SliderJoint2D; a limb pinned to it hangs from the hinge. Its shadow is sized to the track.
    /// </summary>
    static SliderDot Slider(Transform board, float x, float y, float length, int lifetime)
    {
        GameObject go = Build.Obj("Slider", board, x, y);
        go.tag = "DOT";
        go.layer = Build.DotLayer;
        Build.Add<CapsuleCollider2D>(go, c => { c.size = new Vector2(0.3f, length); c.isTrigger = true; });
        SpriteRenderer sprite = Build.Add<SpriteRenderer>(go);
        GameObject hinge = Build.Obj("Hinge", go.transform);
        Rigidbody2D hingeBody = Build.Add<Rigidbody2D>(hinge, r => r.mass = 0.5f);
        Build.Add<SliderJoint2D>(hinge, j =>
        {
            j.angle = 90f;
            j.useLimits = true;
            j.limits = new JointTranslationLimits2D { min = -length / 2, max = length / 2 };
        });
        GameObject shadow = Build.Obj("Shadow", go.transform);
        Build.Add<SpriteRenderer>(shadow);
        Build.Add<SliderShadowLengthAdjust>(shadow);
        return Build.Add<SliderDot>(go, d =>
        {
            d.hingePoint = hingeBody;
            d.lifetime = lifetime;
            d.colorID = 4;
            d.randomColors = Prefabs.DotColours;
            d.ignoreTheseColorsOnRandom = new Color[0];
            d.colRefS = sprite;
            d.isActive = Build.Obj("Active", go.transform);
            d.pulse = Build.Add<UIController>(Build.Obj("Pulse", go.transform));
            d.fill = Build.Image("Fill", go.transform);
            d.TimeFont = Build.Label("Time", go.transform);
            d.comboText = Build.Label("Combo", go.transform);
            Build.Add<CopyColorTarget>(d.fill.gameObject, c => { c.Target = go; c.dotScript = d; c.image = d.fill; });
        });
    }
}

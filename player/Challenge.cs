using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>4: the challenge levels. The climb's core without its endless dot field, a level of placed dots, its timer and pages.</summary>
    static void Challenge()
    {
        ClimbCore();
        Climbing.spawner.gameObject.SetActive(false);
        GameController game = Climbing.game;
        game.StartAsNormalFreeClimb.AddListener(game.StartGame);
        Build.Add<TimeChallengeMode>(Build.Obj("TimeChallengeMode"));

        Transform canvas = Climbing.canvas;
        Transform info = Build.UI("Challenge", canvas).transform;
        Text levelNumber = Build.OldLabel("LevelNumber", info);
        TextMeshProUGUI timer = Build.Label("Timer", info);
        TextMeshProUGUI allowed = Build.Label("AllowedTime", info);
        GameObject bestIcon = Build.Label("BestIcon", info, "Best").gameObject;
        TextMeshProUGUI best = Build.Label("BestTime", info);
        TimerScript clock = Build.Add<TimerScript>(Build.UI("Clock", info), t => t.timerTxtTMP = Build.Label("Seconds", t.transform));
        game.OnGameStart.AddListener(() => clock.StartTimer(true));
        game.OnGameLost.AddListener(() => clock.StartTimer(false));

        GameObject end = Build.UI("LevelEnd", canvas, false);
        game.OnGameLost.AddListener(() => end.SetActive(true));
        StartSceneManager modes = Build.Add<StartSceneManager>(Build.Obj("StartSceneManager"), m =>
        {
            m.ChallengeModeSceneID = 4;
            m.FreeClimbModeSceneID = 1;
        });
        modes.OnGameModeSelected.AddListener(modes.LoadScene);
        TextMeshProUGUI endLevel = Build.Label("Level", end.transform);
        TextMeshProUGUI endTime = Build.Label("Time", end.transform);
        Button next = Build.Button("NextPuzzle", end.transform, modes.EnterChallengeMode);
        TextMeshProUGUI nextPuzzle = Build.Label("Label", next.transform);
        Build.Button("FreeClimb", end.transform, modes.EnterFreeClimbMode);

        StorePositionsOfChildren start = game.startPoseNormal;
        GameObject controller = Build.Obj("ChallengeLevelController");
        Build.Add<EndPoseDetection>(controller);
        Build.Add<ChallengeLevelController>(controller, c =>
        {
            c.levels = new[]
            {
                // The legs crossed.
                Level("Level1", start, 5f, null, null, new Vector2(0.4f, -2.2f), new Vector2(-0.4f, -2.2f)),
                // The right leg out and the left crossed under it.
                Level("Level2", start, 75f, null, null, new Vector2(0.4f, -2.2f), new Vector2(1.35f, -1.9f)),
            };
            c.body = Climbing.bodyPrefab.GetComponent<BodyReferences>();
            c.timerTxt = new[] { timer, endTime };
            c.levelTxt = levelNumber;
            c.TMPlevelTxt = new[] { endLevel };
            c.allowedTimeTxt = allowed;
            c.highScoreTxt = best;
            c.nextPuzzleTxt = nextPuzzle;
            c.bestIcon = bestIcon;
        });
    }

    /// <summary>
    /// A level: a placed dot under each hand and foot of the start pose and one where each moved
    /// limb ends, and the end pose as StoreEndPos records it (world positions; slots body, ArmLeft,
    /// ArmRight, LegRight, LegLeft), each moved limb straight from its root to its new end.
    /// moved holds the new end of each limb in the body's order (ArmLeft, ArmRight, LegLeft,
    /// LegRight), null for a limb that stays.
    /// </summary>
    static ChallengeLevels Level(string name, StorePositionsOfChildren start, float seconds, params Vector2?[] moved)
    {
        BodyReferences body = Climbing.bodyPrefab.GetComponent<BodyReferences>();
        List<Vector3> Joints(int limb)
        {
            List<Vector3> joints = body.limbs[limb].parent.Cast<Transform>().Select(t => t.position).ToList();
            if (moved[limb] is Vector2 hand)
            {
                Vector3 root = joints[0] * 2 - joints[1];
                Vector3 step = ((Vector3)hand - root).normalized * Prefabs.JointSpacing;
                joints = joints.Select((_, j) => root + step * (j + 1)).ToList();
            }
            return joints;
        }
        StoreEndPose.Tran Slot(List<Vector3> pos) => new StoreEndPose.Tran { pos = pos, rot = pos.Select(_ => Quaternion.identity).ToList() };
        StoreEndPose endPose = Build.Asset<StoreEndPose>(name + "EndPos", e =>
        {
            e.targets = new[] { Slot(new List<Vector3> { body.transform.position }), Slot(Joints(0)), Slot(Joints(1)), Slot(Joints(3)), Slot(Joints(2)) };
            e.bodyPos = body.transform.position;
            e.bodyRot = Quaternion.identity;
        });

        GameObject level;
        using (Engine.Assets())
        {
            level = Build.Obj(name);
            Build.Add<HandPlacedMapController>(level);
            Vector2[] dots = Enumerable.Range(0, 4).Select(l => Prefabs.HandOffset(l))
                .Concat(moved.Where(m => m.HasValue).Select(m => m.Value)).ToArray();
            foreach (Vector2 p in dots)
            {
                Object.Instantiate(Climbing.dotPrefab, p, Quaternion.identity, level.transform);
            }
        }
        return new ChallengeLevels { StartPos = start, levelPrefab = level, endPos = endPose, timeAllowedInSec = seconds };
    }
}

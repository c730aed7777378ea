using UnityEngine;

public static partial class Scenes
{
    /// <summary>Where each step's dot sits from its limb's hand or foot in the tutorial pose: the hands in, the feet up.</summary>
    static readonly Vector2[] tutorialStepOffsets = { new Vector2(0.6f, 0), new Vector2(-0.6f, 0), new Vector2(0, 0.6f), new Vector2(0, 0.6f) };

    static readonly string[] tutorialHints =
    {
        "Drag the left hand in to the dot beside it",
        "Now the right hand to its dot",
        "Lift the left foot to the dot above it",
        "And the right foot to its dot",
    };

    /// <summary>
    /// 3: loaded additively by GameController for a player who has not done the tutorial. A step
    /// per limb (ArmLeft, ArmRight, LegLeft, LegRight), each waiting for that limb on its dot; the
    /// last one plays the cutscene, starts the game and marks the tutorial done.
    /// </summary>
    static void Tutorial()
    {
        GameObject root = Build.Obj("Tutorial");
        TutorialObjects calls = Build.Add<TutorialObjects>(root);
        Transform canvas = Build.Canvas();
        Transform page = Build.UI("Tutorial", canvas).transform;

        Vector2 bodyPos = Climbing.game.startPoseTutorial.bodyPos;
        int steps = Prefabs.LimbNames.Length;
        TutorialTriggers[] triggers = new TutorialTriggers[steps];
        GameObject[] hints = new GameObject[steps + 1];
        for (int i = 0; i <= steps; i++)
        {
            string text = i < steps ? "Step " + (i + 1) + "/" + steps + ": " + tutorialHints[i] : "Well done! Now climb as high as you can";
            hints[i] = Build.Label("Hint" + (i + 1), page, text).gameObject;
            hints[i].SetActive(false);
        }

        for (int i = 0; i < steps; i++)
        {
            int step = i;
            GameObject stepObject = Build.Obj("Step" + (i + 1), root.transform);
            Dot dot = Object.Instantiate(Climbing.dotPrefab, stepObject.transform).GetComponent<Dot>();
            dot.name = "Step" + (i + 1) + "Dot";
            dot.transform.position = bodyPos + Prefabs.HandOffset(i) + tutorialStepOffsets[i];
            dot.giveRandomColorOnStart = false;
            dot.colorID = i;
            dot.lifetime = 0;

            TutorialTriggers trigger = triggers[i] = Build.Add<TutorialTriggers>(stepObject, t =>
            {
                t.myDot = dot;
                t.triggerOnce = true;
                t.leftArm = step == 0;
                t.rightArm = step == 1;
                t.leftLeg = step == 2;
                t.rightLeg = step == 3;
            });
            CheckDotsPinned check = Build.Add<CheckDotsPinned>(stepObject, c =>
            {
                c.dotsToCheck = new[] { dot };
                c.myTrigger = trigger;
            });
            dot.OnPinned.AddListener(check.CheckPinnedDots);

            trigger.OnTriggered.AddListener(() => calls.AnalyticManagerTutorialChecks("TutorialStep" + (step + 1)));
            trigger.OnTriggered.AddListener(() => hints[step].SetActive(false));
            trigger.OnTriggered.AddListener(() => hints[step + 1].SetActive(true));
        }
        TutorialTriggers last = triggers[steps - 1];
        last.OnTriggered.AddListener(calls.CameraStartCutScene);
        last.OnTriggered.AddListener(calls.GameControllerStartGame);
        last.OnTriggered.AddListener(calls.PassStartTrigger);
        last.OnTriggered.AddListener(calls.MiscAcheievementCompletedTutorial);

        Build.Add<TutorialTracker>(root, t => t.orderOfTrigger = triggers);
        Build.Add<BodyChangesOnDifferentMode>(root, b => b.OnTutorial.AddListener(() => hints[0].SetActive(true)));
    }
}

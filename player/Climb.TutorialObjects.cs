using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// What scene 1 holds for the tutorial: the cutscene that eases the camera rig to a point above
    /// the start, the start hint of free climb, the mode events.
    /// </summary>
    static partial void ClimbTutorialObjects()
    {
        GameController game = Climbing.game;

        GameObject tutorial = Build.Obj("Tutorial");
        Transform cameraTarget = Build.Obj("TutorialCameraTarget", tutorial.transform).transform;
        cameraTarget.localPosition = new Vector3(0, 4, -10);
        TutorialCameraFollow cameraEase = Build.Add<TutorialCameraFollow>(Climbing.cameraFollow.gameObject, f =>
        {
            f.target = cameraTarget;
            f.enabled = false;
        });
        game.cutSceneController = Build.Add<CutsceneController>(tutorial, c =>
        {
            c.tutorialCamera = cameraEase;
            c.duration = 3f;
        });

        GameObject startHint = Build.Label("StartHint", Climbing.canvas, "Drag a hand or foot to a dot to start climbing").gameObject;
        startHint.SetActive(false);

        game.tutorialObjects = new[] { tutorial };
        game.normalModeObjects = new[] { startHint };
        AnalyticsTrigger analytics = Object.FindObjectOfType<AnalyticsTrigger>();
        game.StartAsTutorial.AddListener(() => analytics.TutorialChecks("TutorialStart"));
        game.StartAsNormalFreeClimb.AddListener(() => startHint.SetActive(true));
        game.OnGameStart.AddListener(() => startHint.SetActive(false));
    }
}

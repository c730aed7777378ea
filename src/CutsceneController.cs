using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a tutorial cutscene: for duration seconds the camera eases to the tutorial target instead
/// of following the body, then it follows the body again and play goes on.
/// </summary>
public class CutsceneController : MonoBehaviour
{
    public TutorialCameraFollow tutorialCamera;
    public float duration = 3f;

    public void StartCutscene()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        CameraFollowsBody camFollow = GameController.instance.camFollow;

        camFollow.isCutscene = true;
        tutorialCamera.enabled = true;

        yield return new WaitForSeconds(duration);

        tutorialCamera.enabled = false;
        camFollow.isCutscene = false;
    }
}

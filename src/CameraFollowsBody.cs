/*
 * Moves the camera toward the body's grabbed limb, or toward the body root when none is held, and
 * eases the orthographic size between a zoomed and a normal value. Init must run first: it caches
 * LimbsControl and the main camera, places the camera at camStartPos and starts zoomed. Outside
 * the playing state only the zoom-in continues.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class CameraFollowsBody : MonoBehaviour
{
    private LimbsControl limbControl;

    public bool isCutscene;
    public Vector2 Offset;

    public bool CameraZoomed = true;
    public float LerpSpeed = 0.01f;
    public float LerpSpeed_N_Z = 0.1f;
    public float CameraSize_Normal = 4;
    public float Zoom_N_to_Z = 0.1f;
    public float CameraSize_Zoomed = 2;
    public float Zoom_Z_to_N = 0.1f;
    public Vector3 TutorialCameraStartPos;
    public Vector3 NormalCameraStartPos;
    [ReadOnly]
    public Vector3 camStartPos;

    private Camera cam;

    private bool doneInit;

    private float newX, newY, newZ;

    public void ZoomChange(bool zoom)
    {
        CameraZoomed = zoom;
    }

    public void Init()
    {
        limbControl = GameController.instance.body.GetComponent<LimbsControl>();
        cam = Camera.main;
        CameraZoomed = true;
        transform.localPosition = camStartPos;
        // Starts fully zoomed, so the zoom lerp in Update has nothing to do until
        // ZoomChange(false) is called.
        GetComponentInChildren<Camera>().orthographicSize = CameraSize_Zoomed;

        Transform InitTarget;

        if (limbControl.limb == null)
        {
            InitTarget = limbControl.transform;
        }
        else
        {
            InitTarget = limbControl.limb.transform;
        }

        doneInit = true;
    }

    private void Update()
    {
        if (doneInit && GameController.instance.gameState == GameController.GameState.Playing && !isCutscene)
        {
            Vector3 target;
            if (limbControl.limb == null || GameController.instance.gameState != GameController.GameState.Playing)
            {
                target = limbControl.transform.position;
            }
            else
            {
                target = limbControl.limb.transform.position;
            }

            // The z target comes from the camera's own local z rather than from the body, so only
            // x and y follow the target.
            Vector3 newTargetPos = new Vector3(target.x + Offset.x, target.y + Offset.y, transform.localPosition.z);

            if (CameraZoomed)
            {
                cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, CameraSize_Zoomed, Zoom_N_to_Z);
                // Each frame moves a fixed fraction of the remaining gap, with x moving 1.5 times
                // faster. With LerpSpeed_N_Z at 0.1, x closes 15% of the gap per frame and y 10%,
                // so the speed depends on frame rate.
                newX = Mathf.Lerp(transform.position.x, newTargetPos.x, LerpSpeed_N_Z * 1.5f);
                newY = Mathf.Lerp(transform.position.y, newTargetPos.y, LerpSpeed_N_Z);
                newZ = Mathf.Lerp(transform.position.z, newTargetPos.z, LerpSpeed_N_Z);
                transform.position = new Vector3(newX, newY, newZ);
            }
            else
            {
                cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, CameraSize_Normal, Zoom_Z_to_N);
                newX = Mathf.Lerp(transform.position.x, newTargetPos.x, LerpSpeed * 1.5f);
                newY = Mathf.Lerp(transform.position.y, newTargetPos.y, LerpSpeed);
                newZ = Mathf.Lerp(transform.position.z, newTargetPos.z, LerpSpeed);
                transform.position = new Vector3(newX, newY, newZ);
            }
        }
        else if (doneInit && GameController.instance.gameState != GameController.GameState.Playing)
        {
            if (CameraZoomed)
            {
                cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, CameraSize_Zoomed, Zoom_N_to_Z);
            }
        }
    }
}

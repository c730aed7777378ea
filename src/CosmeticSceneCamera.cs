/*
 * Eases the camera's position and orthographic size toward a zoomed-in or zoomed-out preset,
 * chosen by ZoomIn or ZoomOut.
 */
using UnityEngine;

public class CosmeticSceneCamera : MonoBehaviour
{
    [Header("Targets")]
    public Transform posZoomedIn;
    public float sizeZoomedIn;

    public Transform posZoomedOut;
    public float sizeZoomedOut;

    private Vector3 targetPos;
    private float targetSize;

    private bool lerp;

    private Camera cam;

    [Header("Settings")]
    public float lerpSpeed = 0.2f;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        // Move towards min or max size gradually
        if (lerp)
        {
            transform.position = Vector3.Lerp(transform.position, targetPos, lerpSpeed);
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, targetSize, lerpSpeed);
        }
    }

    public void ZoomIn()
    {
        // Copied now, so later moves of the target transform are ignored.
        targetPos = posZoomedIn.position;
        targetSize = sizeZoomedIn;
        lerp = true;
    }

    public void ZoomOut()
    {
        targetPos = posZoomedOut.position;
        targetSize = sizeZoomedOut;
        lerp = true;
    }
}

/*
 * Each physics step moves the camera 5% of the remaining distance toward the target.
 */
using UnityEngine;

public class TutorialCameraFollow : MonoBehaviour
{
    public Transform target;

    private void FixedUpdate()
    {
        this.transform.position = Vector3.Lerp(this.transform.position, target.position, 0.05f);
    }
}

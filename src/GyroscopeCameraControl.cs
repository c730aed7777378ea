using UnityEngine;

/// <summary>
/// Sways the camera with the device's tilt. Its local position is the sway offset, which touch
/// input takes back off.
/// </summary>
public class GyroscopeCameraControl : MonoBehaviour
{
    public float range = 0.3f;
    public float smoothing = 0.1f;

    void Update()
    {
        Vector3 tilt = Input.acceleration;
        Vector3 offset = new Vector3(tilt.x, tilt.y, 0) * range;
        transform.localPosition = Vector3.Lerp(transform.localPosition, offset, smoothing);
    }
}

using UnityEngine;

/// <summary>
/// Script to align a RectTransform to always be vertical (i.e. reset to the identity rotation on start).
/// Used to display text on an object that is facing another direction without it being mirrored.
/// </summary>
public class RectTransformUpright : MonoBehaviour
{
    void Start()
    {
        // Runs once in Start, so later rotation of the parent will tilt the text again; only the
        // world rotation is reset.
        transform.rotation = Quaternion.identity;
    }
}

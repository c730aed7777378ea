/*
 * Keeps one public float, n, on a GameObject for other code or the editor to set.
 */
using UnityEngine;

public class AnimationFloatHolder : MonoBehaviour
{
    public float n;
}

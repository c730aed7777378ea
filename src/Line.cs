/*
 * Unity component that only stores two public Vector3 points, p0 and p1.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
    public Vector3 p0;
    public Vector3 p1;
}

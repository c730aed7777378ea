/*
 * Keeps four local-space control points, at least four entries are needed, and returns world-space
 * curve positions, velocities and directions through Bezier.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
    public Vector3[] points;

    public void ResetPoints()
    {
        points = new Vector3[]
        {
            new Vector3(0f, 0f, 0f),
            new Vector3(1f, 0f, 0f),
            new Vector3(2f, 0f, 0f),
            new Vector3(3f, 0f, 0f)
        };
    }

	public Vector3 GetPoint(float _t)
	{
		return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], points[3], _t));
	}

    public Vector3 GetVelocity(float _t)
    {
        // Transforming the derivative as a point and subtracting the position cancels translation,
        // leaving rotation and scale applied.
        return transform.TransformPoint(
            Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3],
            _t)) - transform.position;
    }

    public Vector3 GetDirection(float _t)
    {
        return GetVelocity(_t).normalized;
    }
}

/*
 * Evaluates a cubic Bézier curve and its first derivative from four control points, clamping t to
 * 0..1 so values outside the range return the endpoints.
 */
using UnityEngine;

public static class Bezier
{
    public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float _t)
    {
        _t = Mathf.Clamp01(_t);
        float oneMinusT = 1f - _t;
        // Bernstein weights; at t = 0.5 they come to 0.125, 0.375, 0.375 and 0.125.
        return
            oneMinusT * oneMinusT * oneMinusT * p0 +
            3f * oneMinusT * oneMinusT * _t * p1 +
            3f * oneMinusT * _t * _t * p2 +
            _t * _t * _t * p3;
    }

    public static Vector3 GetFirstDerivative (
        Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float _t)
    {
        _t = Mathf.Clamp01(_t);
        float oneMinusT = 1f - _t;
        return
            3f * oneMinusT * oneMinusT * (p1 - p0) +
            6f * oneMinusT * _t * (p2 - p1) +
            3f * _t * _t * (p3 - p2);
    }
}

/*
 * Draws an arm as a LineRenderer curve through the WP waypoints by sampling a Catmull-Rom spline
 * every frame, in the editor as well as in play because of ExecuteInEditMode.
 */
using System.Collections.Generic;
using TalbeLio;
using UnityEngine;
using Sirenix.OdinInspector;
[ExecuteInEditMode]
public class ArmRender : MonoBehaviour
{
    public LineRenderer line;
    public List<Transform> WP = new List<Transform>();
    public int pointCount = 10;
    Vector3[] points;

    [Button(ButtonSizes.Small)]
    [PropertyTooltip("Render Arm Now")]
    public void RenderNow()
    {
        points = new Vector3[pointCount];
        RenderArm();
    }
    void Start()
    {
        if (GetComponent<LineRenderer>() != null)
        {
            line = GetComponent<LineRenderer>();

        }
        points = new Vector3[pointCount];
    }
    private void Update()
    {

        if (line != null)
        {
            RenderArm();
        }
    }
    public void RenderArm()
    {
        // The array is rebuilt when pointCount changes in the inspector, so its length always
        // matches pointCount.
        if (points == null || points.Length != pointCount)
            points = new Vector3[pointCount];

        for (int i = 0; i < points.Length; i++)
        {
            float t = i;
            // The spline parameter runs from 0 towards WP.Count: with 10 points and 4 waypoints,
            // i=5 gives 2.0 and the last point, i=9, gives 3.6.
            points[i] = CatmullRomSpline.GetPosition(WP, ((t / points.Length) * WP.Count));
        }
        line.positionCount = pointCount;
        line.SetPositions(points);
    }
}

/*
 * Draws a smooth line through the children of linePointParent, in edit mode as well as in play.
 * Every frame, Update rebuilds dotsList from those children, samples a Catmull-Rom spline through
 * them and writes the samples into lineR. Inspector buttons add, remove or clear child dots, and
 * gizmos flag the spacing between neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

using Sirenix.OdinInspector;

[ExecuteInEditMode]

public class LineDrawer : MonoBehaviour
{
    public GameObject dotPrefab;

    [Header("Reference")]
    public LineRenderer lineR;
    public Transform linePointParent;

    [HideInInspector]
    public Vector3[] pos;

    // so this is like the interpolation between the points...
    [Range(0, 1)]
    public float showAmount = 1;

    // note we are interpolating, as a result we can interpolate to infinity.

    // so larger the figure, the smoother our line...

    List<Transform> dotsList = new List<Transform>();

    /// <summary>
    /// Number of samples for the whole line; showAmount scales it to draw only part of the line.
    /// </summary>
    public int smoothCount;


    [Space]
    [Range(1f, 1000f)]
    // this one is a limit for min desired distance.
    public float MinDesiredDistance = 1f;
    [Range(1f, 1000f)]
    // limit for max desired distance..
    public float MaxDesiredDistance = 2f;

    void Start()
    {
        lineR.enabled = true;

        Refresh();
    }

    [Button]
    [PropertyTooltip("Clear Dots")]
    public void ClearDots()
    {
        // Walks the children backwards so each destroy does not shift the indices still to visit.
        // DestroyImmediate is used because the buttons also run outside play mode.
        for (int i = linePointParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(linePointParent.GetChild(i).gameObject);
        }

        Refresh();

        // Emptying the renderer hides the old line until the next Update redraws it.
        lineR.positionCount = 0;

    }

    [Button]
    [PropertyTooltip("AddDot")]
    public void AddDot()
    {
        Transform newDot = Instantiate(dotPrefab, linePointParent).transform;
        if (dotsList.Count > 0)
        {
            // A new dot starts on top of the last one, to be moved from there.
            newDot.position = dotsList[dotsList.Count - 1].position;
        }
        dotsList.Add(newDot);
        Refresh();
    }

    [Button]
    [PropertyTooltip("RemoveLastDot")]
    public void RemoveLastDot()
    {
        // Assumes at least one child; with none, GetChild(-1) throws.
        DestroyImmediate(linePointParent.GetChild(linePointParent.childCount - 1).gameObject);
        Refresh();
        lineR.positionCount = 0;
    }

    [Button]
    [PropertyTooltip("Refresh")]
    // refresh everything...
    public void Refresh()
    {
        dotsList.Clear();

        for (int i = 0; i < linePointParent.childCount; i++)
        {
            dotsList.Add(linePointParent.GetChild(i));
        }
    }

    void Update()
    {
        Refresh();
        // Example: smoothCount 100, showAmount 0.5 and 4 dots give 50 samples at spline parameters
        // 0, 0.04 and so on up to 1.96, about half of the 0 to 4 range.
        int pointCount = Mathf.RoundToInt(smoothCount * showAmount);

        pos = new Vector3[pointCount];

        // With no dots, pos is still allocated but lineR keeps its previous positions.
        if (lineR != null && dotsList.Count > 0)
        {

            for (int i = 0; i < pos.Length; i++)
            {

                float index = i;

                pos[i] = TalbeLio.CatmullRomSpline.GetPositionLocal(dotsList,
                    (index / smoothCount) * dotsList.Count);
            }

            lineR.positionCount = pos.Length;

            lineR.SetPositions(pos);
        }

    }

    private void OnDrawGizmos()
    {
        for (int i = 0; i < dotsList.Count - 1; i++)
        {
            var pointA = dotsList[i];
            var pointB = dotsList[i + 1];

            float distanceAB = Vector3.Distance(pointA.position, pointB.position);

            Color lineColor = new Color(0, 1, 0, 0.25f);

            // Segments shorter than MinDesiredDistance or longer than MaxDesiredDistance are drawn
            // red, the rest faint green.
            if (distanceAB > MaxDesiredDistance || distanceAB < MinDesiredDistance)
            {
                lineColor = Color.red;
            }

            Debug.DrawLine(pointA.position, pointB.position,
                lineColor);
        }

    }
}

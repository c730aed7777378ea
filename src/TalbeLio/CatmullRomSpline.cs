using System.Collections.Generic;
using UnityEngine;

namespace TalbeLio
{
    /// <summary>
    /// Catmull-Rom spline through transform positions. The integer part of t picks the segment and
    /// the fraction runs from P1 to P2.
    /// </summary>
    public static class CatmullRomSpline
    {
        public static Vector3 GetPosition<T>(IList<T> list, float t) where T : Transform
        {
            // The integer part of 't' indicates which segment of the spline we're on
            int currentPoint = Mathf.FloorToInt(t);
            // At a whole-number t, floor and ceil are equal, so P1 equals P2 and the result is
            // that point.
            int nextPoint = Mathf.CeilToInt(t);

            int p0 = currentPoint - 1;
            int p3 = nextPoint + 1;
 
            // The points
            Vector3 P0 = GetElement(list, p0).position;
            Vector3 P1 = GetElement(list, currentPoint).position;
            Vector3 P2 = GetElement(list, nextPoint).position;
            Vector3 P3 = GetElement(list, p3).position;

            // The 't' is the fractional part of the control var
            return GetPosition(t - currentPoint, P0, P1, P2, P3);
        }

        public static Vector3 GetPositionLocal<T>(IList<T> list, float t) where T : Transform
        {
            // The integer part of 't' indicates which segment of the spline we're on
            int currentPoint = Mathf.FloorToInt(t);
            int nextPoint = Mathf.CeilToInt(t);

            int p0 = currentPoint - 1;
            int p3 = nextPoint + 1;
 
            // The points
            Vector3 P0 = GetElement(list, p0).localPosition;
            Vector3 P1 = GetElement(list, currentPoint).localPosition;
            Vector3 P2 = GetElement(list, nextPoint).localPosition;
            Vector3 P3 = GetElement(list, p3).localPosition;

            // The 't' is the fractional part of the control var
            return GetPosition(t - currentPoint, P0, P1, P2, P3);
        }

        /// <summary>
        /// Clamps the index to the list ends, so the end segments repeat their endpoint as the
        /// outer control point. An empty list throws.
        /// </summary>
        static T GetElement<T>(IList<T> list, int i) where T : Transform
        {
            if (i < 0) i = 0;
            else if (i > list.Count - 1) i = list.Count - 1;
            return list[i];
        }

        #region Spline

        /// <summary>
        /// Standard uniform Catmull-Rom form: t=0 gives p1 and t=1 gives p2.
        /// </summary>
        public static Vector3 GetPosition(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            Vector3 a = 2.0f * p1;
            Vector3 b = p2 - p0;
            Vector3 c = 2.0f * p0 - 5.0f * p1 + 4 * p2 - p3;
            Vector3 d = -p0 + 3.0f * p1 - 3.0f * p2 + p3;
            return 0.5f * (a + (b * t) + (c * t * t) + (d * t * t * t));
        }

        #endregion
    }
}

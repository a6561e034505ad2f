using System.Collections.Generic;
using UnityEngine;
namespace CamSwap
{
    /// <summary>
    /// Simple class that represents a limited path, partially a reimplementation of Cinemachine's internal
    /// DollyTrackWaypoints.
    /// </summary>
    public class SimplePath : MonoBehaviour
    {
        [SerializeField]
        float totalLength;
        public List<SimplePathPoint> points = new List<SimplePathPoint>();

        /// <summary>
        /// This is the sum of segment lengths in point space. Fewer than two points gives 0.
        /// </summary>
        public void RecalculateLength()
        {
            totalLength = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                totalLength += (Vector3.Distance(points[i].position, points[i + 1].position));
            }
        }

        /// <summary>
        /// Points with autoPercent off keep their percent. Auto points take a percent interpolated
        /// by path length between their fixed neighbours. For example, fixed 0 and 0.5 with an auto
        /// point halfway in length gives 0.25.
        /// </summary>
        public void RecalculatePercent()
        {
            int lastRelevantIndex = -1; //marks the latest point with a non-auto percent.
            float lastPercent = 0; //the percent of the latest point with a non-auto percent.
            for (int i = 0; i < points.Count; i++)
            {
                if (!points[i].autoPercent)
                {
                    for (int j = i - 1; j > lastRelevantIndex; j--)
                    {
                        // At index -1, GetLengthAt returns 0, so leading auto points interpolate
                        // from the path start.
                        float lastLength = GetPercentAt(lastRelevantIndex);//the length of the last point before this one with a set percent
                        float nextLength = GetPercentAt(i);//the length of the next point after this one with a set percent
                        float myLength = GetPercentAt(j);//the length of this point
                        points[j].percent = Mathf.Lerp(lastPercent, points[i].percent, (myLength - lastLength) / (nextLength - lastLength));
                    }
                    lastPercent = points[i].percent;
                    lastRelevantIndex = i;
                }
            }
            //By now, at least the last element has a defined set percent and auto percent points have been defined before that.
            for (int i = points.Count - 1; i > lastRelevantIndex; i--)
            { // now we go through from the last relevant index until the end of the array and distribute.
                float lastLength = GetPercentAt(lastRelevantIndex);//the length of the last point before this one with a set percent
                float nextLength = 1; //the length of the very end of the path
                float myLength = GetPercentAt(i); //the length of this point.
                points[i].percent = Mathf.Lerp(lastPercent, 1, (myLength - lastLength) / (nextLength - lastLength));
            }

        }

        /// <summary>
        /// Returns points.Count when no later point has a fixed percent.
        /// </summary>
        public int GetNextNonAutoPercent(int start)
        {
            for (int i = start; i < points.Count; i++)
            {
                if (!points[i].autoPercent)
                    return i;
            }
            return points.Count;
        }

        public void Awake()
        {
            // Length must be computed first, because every percent is divided by totalLength.
            RecalculateLength();
            RecalculatePercent();
        }

        public float GetPercentAt(Vector3 point)
        {
            return GetLengthAt(point) / totalLength;
        }

        public float GetPercentAt(int index)
        {
            return GetLengthAt(index) / totalLength;
        }

        /// <summary>
        /// Sums the segments before index, so 0 or below gives 0. An index at or past Count gives
        /// totalLength.
        /// </summary>
        public float GetLengthAt(int index)
        {
            if (index >= points.Count)
                return totalLength;
            float length = 0;
            for (int i = 0; i < index; i++)
            {
                length += Vector3.Distance(points[i].position, points[i + 1].position);
            }
            return length;
        }


        /// <summary>
        /// point is in world space. Only the transform's position is subtracted, not rotation or
        /// scale. Returns the length along the path to the nearest point, and ties keep the earlier
        /// segment.
        /// </summary>
        public float GetLengthAt(Vector3 point)
        {
            float length = 0;
            float rawLength = 0;
            float minDistance = float.PositiveInfinity;

            point -= transform.position;
            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3 closest = MathHelpers.ClosestPointOnSegment(points[i].position, points[i + 1].position, point);
                float dist = (point - closest).sqrMagnitude;
                if (minDistance > dist)
                {
                    minDistance = dist;
                    rawLength = length + Vector3.Distance(closest, points[i].position);
                }
                length += Vector3.Distance(points[i].position, points[i + 1].position);
            }
            return rawLength;

        }

        /// <summary>
        /// Assumes percents rise along the points. Vector3.Lerp clamps, so a percent below the
        /// first point's value returns the first point, and one above the last point's value the last point.
        /// </summary>
        public Vector3 GetPositionAt(float percent)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                if (percent <= points[i + 1].percent)
                {
                    float normalized = (percent - points[i].percent) / (points[i + 1].percent - points[i].percent);
                    return transform.TransformPoint(Vector3.Lerp(points[i].position, points[i + 1].position, normalized));
                }
            }
            return transform.TransformPoint(points[points.Count - 1].position);
        }

        public Vector3 GetPositionAt(Vector3 point)
        {
            float minDistance = float.PositiveInfinity;
            Vector3 result = point;


            point -= transform.position;
            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3 closest = MathHelpers.ClosestPointOnSegment(points[i].position, points[i + 1].position, point);
                float dist = (point - closest).sqrMagnitude;
                if (minDistance > dist)
                {
                    minDistance = dist;
                    result = closest;
                }
            }
            return result + transform.position;
        }

    }
    [System.Serializable]
    public class SimplePathPoint
    {
        [Range(0, 1)]
        public float percent;
        public Vector3 position = Vector3.zero;
        public bool autoPercent = true;

        public SimplePathPoint(Vector3 position, bool autoPercent, float percent)
        {
            this.position = position;
            this.autoPercent = autoPercent;
            // Clamped to 0..1 here; the Range attribute limits inspector edits only.
            this.percent =  Mathf.Max(0, Mathf.Min(1,percent));
        }
    }
}

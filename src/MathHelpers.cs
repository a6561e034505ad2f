/*
 * Finds the point on the segment from start to end that is nearest a given point, clamped to the
 * segment's ends.
 */
using UnityEngine;

public static class MathHelpers
{
    public static Vector3 ClosestPointOnSegment(Vector3 start, Vector3 end, Vector3 point)
    {
        var relative = point - start;
        var direction = (end - start).normalized;
        var distance = Vector3.Distance(start, end);
        // This is the projected length along the segment; a zero-length segment has a zero
        // direction, so the value is 0 and start is returned.
        var dot = Vector3.Dot(direction, relative);
        if (dot <= 0)
            return start;
        else if (dot >= distance)
            return end;
        else
            return start + direction * dot;
    }
}

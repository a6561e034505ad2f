/*
 * Places this object at a target's position plus an offset each frame, after clamping chosen axes
 * of that target position to a minimum or a maximum.
 */
using UnityEngine;

public class PositionLimiter : MonoBehaviour
{
    public Transform targetToFollow;
    public Vector3 offset;
    public bool isLimitXPositive;
    public bool isLimitXNegative;
    public float limitX;

    public bool isLimitYPositive;
    public bool isLimitYNegative;
    public float limitY;

    public bool isLimitZPositive;
    public bool isLimitZNegative;
    public float limitZ;

    private void Update()
    {
        Vector3 targetCurrentPositon = targetToFollow.position;

        // The Negative flag clamps from below (x stays at least limitX) and wins over the Positive
        // flag, which clamps from above; with limitX 2, a target at x 1 is moved to x 2 under
        // Negative.
        if (isLimitXNegative)
        {
            targetCurrentPositon.x = Mathf.Max(limitX, targetCurrentPositon.x);
        }
        else if (isLimitXPositive)
        {
            targetCurrentPositon.x = Mathf.Min(limitX, targetCurrentPositon.x);
        }

        if (isLimitYNegative)
        {
            targetCurrentPositon.y = Mathf.Max(limitY, targetCurrentPositon.y);
        }
        else if (isLimitYPositive)
        {
            targetCurrentPositon.y = Mathf.Min(limitY, targetCurrentPositon.y);
        }

        if (isLimitZNegative)
        {
            targetCurrentPositon.z = Mathf.Max(limitZ, targetCurrentPositon.z);
        }
        else if (isLimitZPositive)
        {
            targetCurrentPositon.z = Mathf.Min(limitZ, targetCurrentPositon.z);
        }
        // The offset is added after clamping, so the limits apply to the target's position rather
        // than to this object's final position.
        this.transform.position = targetCurrentPositon + offset;
    }
}

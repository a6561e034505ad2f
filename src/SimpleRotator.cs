/*
 * Rotates this transform about axis, ramping its speed between zero and anglesPerSecond over one
 * second whenever the public methods start or stop rotation.
 */
using UnityEngine;

public class SimpleRotator : MonoBehaviour
{
    /// <summary>
    /// Axis.
    /// </summary>
    public Vector3 axis = Vector3.right;
    /// <summary>
    /// Local or global.
    /// </summary>
    public bool isLocal = true;
    /// <summary>
    /// Angles per second.
    /// </summary>
    public float anglesPerSecond = 90f;

    private bool isRotating;
    private float currentSpeed;
    private bool isForward = true;

    public void RotateForward()
    {
        isRotating = true;
        isForward = true;
    }

    public void RotateBackward()
    {
        isRotating = true;
        isForward = false;
    }

    public void StopRotating()
    {
        isRotating = false;
    }

    private void Update()
	{
        // currentSpeed is a 0 to 1 factor that gains or loses deltaTime each frame, so reaching
        // full speed takes one second, while a direction change takes effect at once without
        // easing.
        currentSpeed = Mathf.Clamp01(currentSpeed + (isRotating ? Time.deltaTime : -Time.deltaTime));
        if (currentSpeed > 0f)
            transform.Rotate(axis, currentSpeed * Time.deltaTime * anglesPerSecond * (isForward ? 1 : -1), isLocal? Space.Self : Space.World);
    }
}

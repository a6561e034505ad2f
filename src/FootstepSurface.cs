using UnityEngine;

[CreateAssetMenu(fileName = "newSurface", menuName = "Footstep Surface", order = 10)]
public class FootstepSurface : ScriptableObject
{
    // by default, footsteps are played in a round robin fashion
    public AudioClip[] clips;
    /// <summary>
    /// Multiplied by the region's and the actor's volume modifiers.
    /// </summary>
    public float baseVolume = 1.0f;
}

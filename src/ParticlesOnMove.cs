/*
 * Starts a set of particle systems when any watched rigidbody moves faster than a threshold, and
 * stops their emission once all of them slow down.
 */
using UnityEngine;

public class ParticlesOnMove : MonoBehaviour
{
    public Rigidbody[] rigidbodiesToWatch;
    public ParticleSystem[] particlesToTrigger;

    public float minimumVelocity = 1.0f;
    /// <summary>
    /// Remembers the last command so Play and Stop are issued only when the state changes, not
    /// every frame.
    /// </summary>
    bool isPlaying = false;

    // Update is called once per frame
    public void Update()
    {
        bool isFast = false;
        foreach (Rigidbody item in rigidbodiesToWatch)
        {
            // Comparing squared values avoids a square root; with minimumVelocity 1, a speed of
            // 1.2 gives 1.44 > 1 and counts as fast.
            if (item.velocity.sqrMagnitude > minimumVelocity * minimumVelocity)
            {
                isFast = true;
                break;
            }
        }

        if (!isPlaying && isFast == true)
        {
            isPlaying = true;
            foreach (ParticleSystem item in particlesToTrigger)
            {
                item.Play(true);
            }
        }
        else if(isPlaying && !isFast)
        {
            isPlaying = false;
            foreach (ParticleSystem item in particlesToTrigger)
            {
                // StopEmitting lets particles already emitted finish their lifetime instead of
                // vanishing.
                item.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
        }
    }
}

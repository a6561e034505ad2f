/*
 * Plays a looping sound while any watched rigidbody moves faster than minimumVelocity, fading the
 * volume up to the inspector volume and back down to silence over fadeTime.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundOnMove : MonoBehaviour
{
    public Rigidbody[] rigidbodiesToWatch;
    public float minimumVelocity = 1f;

    public bool fade = true;
    public float fadeTime = 1f;

    //Audio source
    private AudioSource source;
    
    private bool isPlaying;

    private float maxVolume;

    //Get props
    public void Awake()
    {
        source = GetComponent<AudioSource>();
        source.playOnAwake = false;
        source.loop = true;

        // The volume set in the inspector becomes the fade ceiling before the source is silenced.
        maxVolume = source.volume;

        source.volume = 0;

        source.Stop();
    }

    //Update sound by velocity
    public void Update()
    {
        //Check velocity
        bool shouldPlay = false;
        foreach (Rigidbody r in rigidbodiesToWatch)
        {
            if (r.velocity.sqrMagnitude > minimumVelocity * minimumVelocity)
            {
                shouldPlay = true;
                break;
            }
        }

        if (isPlaying)
        {
            // Volume rises by deltaTime/fadeTime per frame, so with fadeTime 1 and a maximum of
            // 0.5, full volume takes half a second.
            source.volume = Mathf.Min(source.volume + Time.deltaTime / fadeTime, maxVolume);


            if (!shouldPlay)
            {
                isPlaying = false;
            }
        }
        else
        {
            source.volume = Mathf.Max(source.volume - Time.deltaTime / fadeTime, 0);

            if (source.volume == 0)
            {
                source.Stop();
            }
            
            if (shouldPlay)
            {
                
                isPlaying = true;
                
                

                // A source that is still fading out keeps playing and simply fades back up; only a
                // stopped source restarts from silence.
                if (!source.isPlaying)
                {
                    source.volume = 0;
                    source.Play();
                }
            }
        }
    }
}

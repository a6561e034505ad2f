/*
 * Drives a single scene AudioSource with one of four commands and treats the step as running until
 * the source is no longer playing. OnStart applies the command, then OnUpdate polls isPlaying each
 * frame. Play therefore lasts as long as the source keeps playing, while Stop and Pause end on the
 * next poll.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Audio)]
    public class SubActionAudioSource : SubAction
    {
        public AudioSource source;
        public SoundActionExtended action = SoundActionExtended.Play;

        public override string GetName()
        {
            return action.ToString() + " source:" + (source != null ? source.name : "NULL");
        }

        protected override void OnStart()
        {
            // Logs which action was requested and ends the step.
            if (source == null)
            {
                Debug.LogWarning("AudioSource you're trying to " + action.ToString() + " is null");
                isEnded = true;
                return;
            }

            if (action == SoundActionExtended.Play)
            {
                source.Play();
            }
            else if (action == SoundActionExtended.Stop)
            {
                source.Stop();
            }
            else if (action == SoundActionExtended.Pause)
            {
                source.Pause();
            }
            else if (action == SoundActionExtended.Resume)
            {
                source.UnPause();
            }
        }

        protected override void OnUpdate()
        {
            // A null source was already ended in OnStart, so only an assigned source is polled.
            if (source != null)
            {
                if (!source.isPlaying)
                {
                    isEnded = true;
                }
            }
        }
    }
}

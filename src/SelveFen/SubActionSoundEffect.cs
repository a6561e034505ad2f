/*
 * Plays or stops a one-shot sound clip through AudioSystem. Play keeps the step open until
 * AudioSystem reports that clip's end through OnSoundEnd. Stop and a null clip end the step at
 * once.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Audio)]
    public class SubActionSoundEffect : SubAction
    {
        public AudioClip clip;
        public SoundActionSimple action = SoundActionSimple.Play;
        public float volume = 1f;
        public float pitch = 1f;

        public override string GetName()
        {
            return (action == SoundActionSimple.Play ? "Play" : "Stop") + " sound:" +
                   (clip != null ? clip.name : "NULL");
        }

        protected override void OnStart()
        {
            if (clip != null)
            {
                if (action == SoundActionSimple.Play)
                {
                    MonoBehaviourSingleton<AudioSystem>.Instance.PlaySound(clip, volume, pitch);
                    // The handler matches by clip only, so if the same clip plays twice, the first
                    // end reported for it ends this step.
                    MonoBehaviourSingleton<AudioSystem>.Instance.OnSoundEnd += OnSoundEnd;
                }
                else
                {
                    MonoBehaviourSingleton<AudioSystem>.Instance.StopSound(clip);
                    isEnded = true;
                }
            }
            else
            {
                isEnded = true;
            }
        }

        protected void OnSoundEnd(AudioClip clip)
        {
            if (clip == this.clip)
            {
                isEnded = true;
                // Unsubscribing on a match stops later ends of the same clip from touching this
                // step.
                MonoBehaviourSingleton<AudioSystem>.Instance.OnSoundEnd -= OnSoundEnd;
            }
        }

        protected override void OnUpdate()
        {
        }
    }
}

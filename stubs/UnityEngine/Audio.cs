// Stand-in for the Unity engine's audio: a clip has a length; an AudioSource playing a clip is
// isPlaying for the clip's length (unscaled time, times pitch) unless it loops, and while a one-shot
// plays. Nothing is heard.
using System;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public partial class AudioSource : Behaviour
    {
        bool playing, paused;
        float oneShotLeft;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float time { get; set; }
        public bool isPlaying { get { return playing && !paused || oneShotLeft > 0f; } }

        void Awake() { if (playOnAwake && clip != null) Play(); }
        public void Play() { if (clip == null) return; playing = true; paused = false; time = 0f; }
        public void Stop() { playing = false; paused = false; time = 0f; oneShotLeft = 0f; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { if (oneShot != null) oneShotLeft = Mathf.Max(oneShotLeft, oneShot.length); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

        void Update()
        {
            oneShotLeft -= Time.unscaledDeltaTime;
            if (!playing || paused || clip == null) return;
            time += Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (time < clip.length) return;
            if (loop) time %= Mathf.Max(clip.length, 1e-5f);
            else Stop();
        }
    }
}

// Stand-in for the Unity engine's ParticleSystem and Projector: values kept, nothing drawn. A particle system
// emits for its main module's duration (for ever when looping). Written from its callers in src/.

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public partial class ParticleSystem : Component
    {
        float durationValue = 5f;
        bool loopValue = true, playOnAwakeValue = true;
        bool emitting;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get { return system.durationValue; } set { system.durationValue = value; } }
            public bool loop { get { return system.loopValue; } set { system.loopValue = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public float time { get; set; }
        public bool isEmitting { get { return emitting; } }

        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) { if (!ps.emitting) ps.time = 0; ps.emitting = true; }
        }
        /// <summary>
        /// stopBehavior is ignored because no particles exist here to clear, where Unity's
        /// StopEmittingAndClear removes the live ones.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Systems(withChildren)) ps.emitting = false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        void Awake()
        {
            if (playOnAwakeValue) Play(false);
        }

        void Update()
        {
            if (!emitting) return;
            // In a looping system time keeps rising past duration, while Unity's time wraps back
            // to zero each loop.
            time += Time.deltaTime;
            if (!loopValue && time >= durationValue) emitting = false;
        }
    }

    public partial class Projector : Behaviour
    {
        public Material material { get; set; }
    }
}

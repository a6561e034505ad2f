// Stand-in for the Unity engine's Playables (UnityEngine.Playables) and exposed references: a PlayableDirector
// plays its timeline in the frame loop, telling a clip's behaviour when it starts and stops. Written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct PropertyName : IEquatable<PropertyName>
    {
        readonly string id;
        public PropertyName(string name) { id = name ?? ""; }
        public static implicit operator PropertyName(string name) { return new PropertyName(name); }
        public bool Equals(PropertyName other) { return (id ?? "") == (other.id ?? ""); }
        public override bool Equals(object obj) { return obj is PropertyName p && Equals(p); }
        public override int GetHashCode() { return (id ?? "").GetHashCode(); }
        public override string ToString() { return id ?? ""; }
    }

    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                var value = resolver.GetReferenceValue(exposedName, out bool valid);
                if (valid) return value as T;
            }
            return defaultValue as T;
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }

    /// <summary>
    /// Empty in this stub, so behaviours receive none of the per-frame fields that Unity's
    /// FrameData carries, such as deltaTime or weight.
    /// </summary>
    public struct FrameData
    {
    }

    public struct PlayableGraph
    {
        internal PlayableDirector director;
        public IExposedPropertyTable GetResolver() { return director; }
    }

    public struct Playable
    {
        internal PlayableGraph graph;
        internal IPlayableBehaviour behaviour;
        public PlayableGraph GetGraph() { return graph; }
    }

    /// <summary>
    /// Only the play and pause callbacks exist here. Unity's IPlayableBehaviour also declares graph
    /// start and stop, playable create and destroy, PrepareFrame and ProcessFrame, and this
    /// director calls none of them.
    /// </summary>
    public interface IPlayableBehaviour
    {
        void OnBehaviourPlay(Playable playable, FrameData info);
        void OnBehaviourPause(Playable playable, FrameData info);
    }

    public interface IPlayableAsset
    {
        Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        double duration { get; }
    }

    public abstract partial class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        public virtual double duration { get { return double.PositiveInfinity; } }
    }

    /// <summary>Plays a TimelineAsset: a clip's behaviour gets OnBehaviourPlay when time enters the clip and OnBehaviourPause when it leaves.</summary>
    public partial class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        class Entry { public Timeline.TimelineClip clip; public Playable playable; public bool active; }
        class Runtime { public PlayableDirector owner; public List<Entry> entries; public bool fresh; }

        PlayableAsset asset;
        // Lists, not a dictionary, so that Instantiate points the references at the copies.
        [SerializeField] List<PropertyName> referenceIds = new List<PropertyName>();
        [SerializeField] List<Object> referenceValues = new List<Object>();
        Runtime rt;

        public bool playOnAwake = true;
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public double time { get; set; }
        public PlayState state { get; private set; } = PlayState.Paused;
        public double duration { get { return asset != null && !double.IsInfinity(asset.duration) ? asset.duration : 0; } }

        public PlayableAsset playableAsset
        {
            get { return asset; }
            set { if (value != asset) { Stop(); asset = value; } }
        }

        Runtime R { get { if (rt == null || !ReferenceEquals(rt.owner, this)) rt = new Runtime { owner = this }; return rt; } }

        public void SetReferenceValue(PropertyName id, Object value)
        {
            int i = referenceIds.IndexOf(id);
            if (i < 0) { referenceIds.Add(id); referenceValues.Add(value); } else referenceValues[i] = value;
        }
        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            int i = referenceIds.IndexOf(id);
            idValid = i >= 0;
            return idValid ? referenceValues[i] : null;
        }

        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }

        /// <summary>Starts from the beginning, or resumes when paused; playing already does nothing.</summary>
        public void Play()
        {
            if (asset == null || state == PlayState.Playing) return;
            if (R.entries == null)
            {
                var graph = new PlayableGraph { director = this };
                R.entries = new List<Entry>();
                if (asset is Timeline.TimelineAsset timeline)
                    foreach (var clip in timeline.GetOutputTracks().SelectMany(t => t.GetClips()))
                        if (clip.asset is IPlayableAsset pa)
                            R.entries.Add(new Entry { clip = clip, playable = pa.CreatePlayable(graph, gameObject) });
                time = 0;
            }
            state = PlayState.Playing;
            R.fresh = true;
            Engine.Animating -= Tick;
            Engine.Animating += Tick;
            if (!live.Contains(this)) live.Add(this);
        }

        public void Stop()
        {
            if (R.entries == null) return;
            state = PlayState.Paused;
            PauseClips();
            R.entries = null;
            time = 0;
        }

        void PauseClips()
        {
            foreach (var e in R.entries.Where(e => e.active).ToList())
            {
                e.active = false;
                e.playable.behaviour?.OnBehaviourPause(e.playable, new FrameData());
            }
        }

        void Evaluate()
        {
            foreach (var e in R.entries.ToList())
            {
                if (R.entries == null || state != PlayState.Playing) return;
                bool inside = time >= e.clip.start && time < e.clip.end;
                if (inside == e.active) continue;
                e.active = inside;
                var info = new FrameData();
                if (inside) e.playable.behaviour?.OnBehaviourPlay(e.playable, info);
                else e.playable.behaviour?.OnBehaviourPause(e.playable, info);
            }
        }

        void Awake()
        {
            if (playOnAwake && asset != null) Play();
        }

        void OnDisable() { Stop(); }

        static readonly List<PlayableDirector> live = new List<PlayableDirector>();

        static void Tick()
        {
            live.RemoveAll(d => d == null || d.state != PlayState.Playing);
            foreach (var d in live.ToList())
                if (d != null && d.state == PlayState.Playing && d.isActiveAndEnabled) d.Advance(Time.deltaTime);
        }

        void Advance(float dt)
        {
            if (R.fresh) R.fresh = false;
            else time += dt;
            double end = duration;
            if (time >= end)
            {
                if (extrapolationMode == DirectorWrapMode.None) { Evaluate(); Stop(); return; }
                if (extrapolationMode == DirectorWrapMode.Hold) time = end;
                else if (end > 0) { time %= end; PauseClips(); }
                else time = 0;
            }
            Evaluate();
        }
    }
}

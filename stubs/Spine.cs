// Stand-in for the skeletal animation runtime (Spine, Spine.Unity): no skeleton is drawn; each
// SkeletonAnimation plays the placeholder data the host gives it (animation names, durations, named
// event keys, skins), advanced by its Update with Time.deltaTime x timeScale. Written from the
// project's calls; not the runtime's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(EventData data, float time) { Data = data; Time = time; }
    }

    /// <summary>Placeholder animation: a name, a duration and its event keys.</summary>
    [Serializable]
    public class Animation
    {
        public string Name;
        public float Duration;
        public List<string> EventNames = new List<string>();
        public List<float> EventTimes = new List<float>();
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; internal set; }
        public event AnimationState.TrackEntryDelegate Interrupt, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;
        internal void OnInterrupt() => Interrupt?.Invoke(this);
        internal void OnComplete() => Complete?.Invoke(this);
        internal void OnEvent(Spine.Event e) => Event?.Invoke(this, e);
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        public event TrackEntryEventDelegate Event;

        readonly Func<string, Animation> find;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        internal AnimationState(Func<string, Animation> find) { this.find = find; }

        /// <summary>Replaces the track's entry; the old one gets Interrupt.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = find(animationName) ?? throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            tracks.TryGetValue(trackIndex, out var old);
            tracks[trackIndex] = entry;
            old?.OnInterrupt();
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;

        /// <summary>Fires each event key crossed, and Complete at the end of each loop.</summary>
        internal void Update(float delta)
        {
            foreach (var index in tracks.Keys.ToList())
            {
                var entry = tracks[index];
                float duration = Math.Max(entry.Animation.Duration, 1e-3f);
                float t = entry.TrackTime, end = t + delta;
                entry.TrackTime = end;
                while (t < end && GetCurrent(index) == entry)
                {
                    if (!entry.Loop && t >= duration) break;
                    float cycle = entry.Loop ? (float)Math.Floor(t / duration) * duration : 0;
                    float segmentEnd = Math.Min(end, cycle + duration);
                    var anim = entry.Animation;
                    for (int i = 0; i < anim.EventNames.Count && GetCurrent(index) == entry; i++)
                    {
                        float at = cycle + anim.EventTimes[i];
                        if (at > t && at <= segmentEnd)
                        {
                            var e = new Event(new EventData(anim.EventNames[i]), anim.EventTimes[i]);
                            entry.OnEvent(e);
                            Event?.Invoke(entry, e);
                        }
                    }
                    if (GetCurrent(index) != entry) break;
                    if (segmentEnd >= cycle + duration) entry.OnComplete();
                    t = segmentEnd;
                }
            }
        }
    }

    public class Skeleton
    {
        Color color = Color.white;
        public string Skin { get; private set; } = "default";
        /// <summary>
        /// Any name is kept here, unlike the runtime, which throws an ArgumentException for a skin
        /// its data does not have.
        /// </summary>
        public void SetSkin(string skinName) => Skin = skinName;
        /// <summary>
        /// Does nothing here, unlike the runtime, which resets each slot's attachment and color to
        /// the setup pose.
        /// </summary>
        public void SetSlotsToSetupPose() { }
        public Color GetColor() => color;
        public void SetColor(Color c) => color = c;
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : PropertyAttribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "") { }
    }

    /// <summary>The placeholder skeleton data the host gives a prefab.</summary>
    public class SkeletonDataAsset : UnityEngine.ScriptableObject
    {
        public List<Animation> Animations = new List<Animation>();
        public List<string> Skins = new List<string>();
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        public bool loop;
        [SerializeField] string _animationName = "";
        AnimationState animationState;
        Skeleton skeletonInstance;

        public AnimationState state => animationState ??= new AnimationState(n => skeletonDataAsset?.Animations.FirstOrDefault(a => a.Name == n));
        public Skeleton skeleton => skeletonInstance ??= new Skeleton();

        public string AnimationName
        {
            get => state.GetCurrent(0)?.Animation.Name;
            // An empty name throws here through SetAnimation, because no animation matches it,
            // unlike the runtime, which clears track 0 instead.
            set { _animationName = value; state.SetAnimation(0, value, loop); }
        }

        void Awake()
        {
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        void Update() => state.Update(Time.deltaTime * timeScale);
    }
}

// Stand-in for the Spine runtime (namespace Spine): skeleton data read from a placeholder file,
// and an AnimationState that plays named animations over time, firing their events and completions.
//
// Skeleton placeholder format (a text asset, e.g. Resources/hylm/hero01_skel.txt, loaded by
// SkeletonAnimation through Resources.Load(path) as TextAsset). One entry per line, words separated
// by spaces; blank lines and lines starting with '#' are ignored:
//   skeleton                                   optional first line, a marker
//   animation <name> <duration> [loop] [event:<name>@<time> ...]
//                                              an animation with its length in seconds and the events
//                                              it fires at the given times (0..duration); "loop" makes
//                                              it loop when it is the initial animation
//   initial <name>                             the animation playing when the skeleton is built
//   skin <name>                                a skin that initialSkinName may name
// Numbers use '.' as the decimal point. An event name runs up to the last '@' (e.g. event:attack1#@0.3).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public readonly string name;
        public EventData(string name) { this.name = name; }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        internal readonly float time;
        internal Event(EventData data, float time) { Data = data; this.time = time; }
    }

    public class Animation
    {
        public readonly string name;
        public readonly float duration;
        internal readonly List<Event> events = new List<Event>();   // sorted by time
        internal Animation(string name, float duration) { this.name = name; this.duration = duration; }
    }

    public class SkeletonData
    {
        internal readonly List<Animation> animations = new List<Animation>();
        internal readonly HashSet<string> loopDefault = new HashSet<string>();
        internal readonly List<string> skins = new List<string>();
        internal string initial;

        public Animation FindAnimation(string animationName)
        {
            foreach (Animation a in animations) if (a.name == animationName) return a;
            return null;
        }

        /// <summary>Parses the placeholder format described at the top of this file.</summary>
        internal static SkeletonData Parse(string text, string source)
        {
            var data = new SkeletonData();
            var inv = CultureInfo.InvariantCulture;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    switch (w[0])
                    {
                        case "skeleton": break;
                        case "initial": data.initial = w[1]; break;
                        case "skin": data.skins.Add(w[1]); break;
                        case "animation":
                            var anim = new Animation(w[1], float.Parse(w[2], inv));
                            for (int i = 3; i < w.Length; i++)
                            {
                                if (w[i] == "loop") { data.loopDefault.Add(anim.name); continue; }
                                if (!w[i].StartsWith("event:")) throw new FormatException(w[i]);
                                int at = w[i].LastIndexOf('@');
                                anim.events.Add(new Event(new EventData(w[i].Substring(6, at - 6)), float.Parse(w[i].Substring(at + 1), inv)));
                            }
                            anim.events.Sort((a, b) => a.time.CompareTo(b.time));
                            data.animations.Add(anim);
                            break;
                        default: throw new FormatException(w[0]);
                    }
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    Debug.LogWarning("Skeleton placeholder " + source + ": bad line \"" + line + "\"");
                }
            }
            return data;
        }
    }

    public class Skeleton
    {
        public readonly SkeletonData data;
        internal Skeleton(SkeletonData data) { this.data = data; }
    }

    public class TrackEntry
    {
        public readonly Animation animation;
        internal readonly bool loop;
        internal readonly float delay;   // for a queued entry: track time of the previous entry at which it starts
        internal float time, loopTime;   // time since start; time inside the current loop
        internal int loops;
        internal bool fresh = true, held;
        internal TrackEntry(Animation animation, bool loop, float delay) { this.animation = animation; this.loop = loop; this.delay = delay; }
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event EventDelegate Event;
        public event CompleteDelegate Complete;
        public float TimeScale = 1;

        readonly SkeletonData data;
        readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        readonly Dictionary<int, List<TrackEntry>> queued = new Dictionary<int, List<TrackEntry>>();
        static readonly TrackEntry Empty = new TrackEntry(new Animation("<empty>", 0), false, 0);

        internal AnimationState(SkeletonData data) { this.data = data; }

        Animation Find(string name)
        {
            Animation a = data.FindAnimation(name);
            if (a != null) return a;
            Debug.LogWarning("Spine: no animation \"" + name + "\" in the skeleton placeholder; played as zero-length");
            return new Animation(name, 0);
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(Find(animationName), loop, 0);
            current[trackIndex] = entry;
            queued.Remove(trackIndex);
            return entry;
        }

        /// <summary>Queues an animation to start when the previous one has played for delay seconds
        /// (delay &lt;= 0: that much after the previous one's end). With nothing playing it starts now.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (!current.TryGetValue(trackIndex, out TrackEntry last)) return SetAnimation(trackIndex, animationName, loop);
            if (!queued.TryGetValue(trackIndex, out List<TrackEntry> q)) queued[trackIndex] = q = new List<TrackEntry>();
            if (q.Count > 0) last = q[q.Count - 1];
            if (delay <= 0) delay += last.animation.duration;
            var entry = new TrackEntry(Find(animationName), loop, delay);
            q.Add(entry);
            return entry;
        }

        /// <summary>Never null: with nothing set, an empty entry named "&lt;empty&gt;".</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return current.TryGetValue(trackIndex, out TrackEntry e) ? e : Empty;
        }

        /// <summary>The name of the animation on the lowest track, as the game compares it.</summary>
        public override string ToString()
        {
            int best = int.MaxValue;
            foreach (int k in current.Keys) best = Math.Min(best, k);
            return best == int.MaxValue ? "<none>" : current[best].animation.name;
        }

        internal void Update(float delta)
        {
            delta *= TimeScale;
            foreach (int track in new List<int>(current.Keys)) Advance(track, delta);
        }

        bool IsCurrent(int track, TrackEntry e) { return current.TryGetValue(track, out TrackEntry c) && c == e; }

        /// <summary>Moves a track on by dt: events in time order, Complete at each loop end (a one-shot
        /// then holds on its end), then a queued entry whose delay has passed takes over.
        /// A handler that changes the track ends the old entry's processing.</summary>
        void Advance(int track, float dt)
        {
            if (!current.TryGetValue(track, out TrackEntry e)) return;
            float d = e.animation.duration, remaining = dt;
            while (!e.held)
            {
                float lo = e.loopTime, hi = lo + remaining;
                bool end = hi >= d;
                float top = end ? d : hi;
                foreach (Event ev in e.animation.events)
                {
                    if (ev.time > top) break;
                    if (ev.time < lo || (ev.time == lo && !e.fresh)) continue;
                    Event?.Invoke(this, track, ev);
                    if (!IsCurrent(track, e)) return;
                }
                e.fresh = false;
                if (!end) { e.loopTime = hi; e.time += remaining; remaining = 0; break; }
                remaining -= d - lo;
                e.time += d - lo;
                e.loops++;
                if (e.loop && d > 0) { e.loopTime = 0; e.fresh = true; }
                else { e.loopTime = d; e.held = true; }
                Complete?.Invoke(this, track, e.loops);
                if (!IsCurrent(track, e)) return;
            }
            e.time += remaining;
            if (queued.TryGetValue(track, out List<TrackEntry> q) && q.Count > 0 && e.time >= q[0].delay)
            {
                TrackEntry next = q[0];
                q.RemoveAt(0);
                current[track] = next;
                Advance(track, Math.Min(e.time - next.delay, dt));   // carried over, at most this update's time
            }
        }
    }
}

namespace Spine.Unity
{
    /// <summary>Placeholder: the game imports Spine.Unity but uses the global SkeletonAnimation.</summary>
    public class SpineUnityPlaceholder { }
}

// Stand-in for DOTween (DG.Tweening): Sequence with intervals and callbacks, DOLocalMoveX and
// DOShakePosition on a Transform, SetEase and OnComplete. Tweens run on the simulated clock
// (UnityEngine.Player.OnFrame), starting from the frame after they are made; callbacks fire in order.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist in this stub, where DOTween has many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: { const float s = 1.70158f; t -= 1; return t * t * ((s + 1) * t + s) + 1; }
                // Every ease other than Linear and OutBack, OutQuad included, uses the OutQuad
                // curve here.
                default: return -t * (t - 2);
            }
        }
    }

    /// <summary>A running tween: advanced by its own OnFrame handler until it completes.</summary>
    public abstract class Tween
    {
        internal float elapsed, duration;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, done;
        TweenCallback onComplete;
        readonly Action<float> tick;

        protected Tween() { tick = Tick; Player.OnFrame += tick; }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        void Tick(float dt) { if (!done && playing) Advance(dt); }
        internal abstract void Advance(float dt);

        /// <summary>Stops the tween; with complete, its OnComplete callback runs.</summary>
        internal void Finish(bool complete)
        {
            if (done) return;
            done = true;
            Player.OnFrame -= tick;
            if (complete && onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Func<Vector3, float, Vector3> at;   // position for (start, eased time 0..1)
        Vector3 start;
        bool started;

        internal Tweener(Transform target, float duration, Func<Vector3, float, Vector3> at)
        {
            this.target = target; this.duration = duration; this.at = at;
        }

        internal override void Advance(float dt)
        {
            if (target == null) { Finish(false); return; }   // the target was destroyed: stop quietly
            if (!started) { started = true; start = target.localPosition; }
            elapsed = Math.Min(elapsed + dt, duration);
            float t = duration > 0 ? elapsed / duration : 1;
            target.localPosition = at(start, t >= 1 ? 1 : DOTween.Evaluate(ease, t));
            if (t >= 1) Finish(true);
        }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        int next;

        internal Sequence() { }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < callbacks.Count; i++)
                callbacks[i] = new KeyValuePair<float, TweenCallback>(callbacks[i].Key + interval, callbacks[i].Value);
            duration += interval;
            return this;
        }
        public Sequence AppendCallback(TweenCallback callback)
        {
            callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, callback));
            return this;
        }
        public Sequence Pause() { playing = false; return this; }
        public Sequence Play() { playing = true; return this; }

        internal override void Advance(float dt)
        {
            float target = elapsed + dt;
            while (next < callbacks.Count && callbacks[next].Key <= target)
            {
                elapsed = callbacks[next].Key;
                TweenCallback cb = callbacks[next++].Value;
                cb?.Invoke();
                if (done || !playing) return;   // paused by its own callback: resume from here on Play
            }
            elapsed = target;
            if (elapsed >= duration && next >= callbacks.Count) Finish(true);
        }
    }

    /// <summary>The Transform shortcuts the game calls (always as static calls).</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, (s, t) => new Vector3(s.x + (endValue - s.x) * t, s.y, s.z));
        }

        public static Tweener DOShakePosition(Transform target, float duration, Vector3 strength)
        {
            return DOShakePosition(target, duration, strength, 10, 90, false, true);
        }

        /// <summary>Shakes localPosition through vibrato-per-second random offsets within strength
        /// (fading out if asked) and ends back at the start. randomness is accepted and not used.</summary>
        public static Tweener DOShakePosition(Transform target, float duration, Vector3 strength, int vibrato,
            float randomness, bool snapping, bool fadeOut)
        {
            int n = Math.Max(2, (int)Math.Round(duration * vibrato));
            // Seeded by the point count, so shakes with equal duration × vibrato always take the
            // same path. In DOTween the shake offsets are random on each call.
            var rnd = new System.Random(n);
            var points = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float f = fadeOut ? 1 - (float)i / n : 1;
                points[i] = new Vector3(strength.x * R(rnd) * f, strength.y * R(rnd) * f, strength.z * R(rnd) * f);
            }
            return new Tweener(target, duration, (s, t) =>
            {
                float p = Math.Clamp(t, 0, 1) * n;
                int i = Math.Min((int)p, n - 1);
                Vector3 a = points[i], b = points[i + 1];
                float k = p - i;
                var o = new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
                if (snapping) o = new Vector3((float)Math.Round(o.x), (float)Math.Round(o.y), (float)Math.Round(o.z));
                return new Vector3(s.x + o.x, s.y + o.y, s.z + o.z);
            });
        }

        static float R(System.Random r) { return (float)(r.NextDouble() * 2 - 1); }
    }
}

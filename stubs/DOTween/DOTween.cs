// Stand-in for DOTween (DG.Tweening), written for this project from the game's calls: the tweens the
// scripts start, advanced by the Unity stand-in's frame loop (World.AfterFrame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static Tween()
        {
            World.AfterFrame += () => { foreach (var t in running.ToArray()) t.Advance(Time.deltaTime); };
            World.OnReset += running.Clear;
        }

        internal Transform target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool paused, started, complete;

        /// <summary>begin reads the start value when the tween starts; apply sets the progress, 0 at the start value and 1 at the end.</summary>
        readonly Action begin;
        readonly Action<float> apply;

        private protected Tween(Transform target, float duration, Action begin, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.begin = begin; this.apply = apply;
            running.Add(this);
        }

        public bool IsPlaying() => !paused && !complete && running.Contains(this);
        internal void Resume() { paused = false; if (!complete && !running.Contains(this)) running.Add(this); }

        void Advance(float dt)
        {
            if (paused) return;
            if (target == null) { running.Remove(this); return; }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started) { started = true; begin(); }
            float run = elapsed - delay, total = duration * (loops < 0 ? float.PositiveInfinity : loops);
            if (run >= total) { run = total; complete = true; running.Remove(this); }
            int loop = duration <= 0 ? 0 : (int)(run / duration);
            float t = duration <= 0 ? 1 : run / duration - loop;
            if (complete && loops > 0) { loop = loops - 1; t = 1; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            apply(t);
        }
    }

    /// <summary>A tween of one value, eased out (DOTween's default ease).</summary>
    public class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, Action begin, Action<float> apply)
            : base(target, duration, begin, t => apply(-t * (t - 2))) { }
    }

    public class Sequence : Tween
    {
        internal Sequence(Transform target, float duration, Action begin, Action<float> apply) : base(target, duration, begin, apply) { }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.position.y, t =>
            {
                var p = target.position; p.y = start + (endValue - start) * t; target.position = p;
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            // The mode is ignored and the Euler angles are lerped one component at a time; in
            // DOTween, RotateMode.Fast takes the shortest way round instead.
            return new Tweener(target, duration, () => start = target.eulerAngles,
                t => target.rotation = Quaternion.Euler(start + (endValue - start) * t));
        }

        /// <summary>An arc of numJumps hops of height jumpPower from the current place to endValue.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here; DOTween rounds the positions to whole numbers
            // when it is true.
            Vector3 start = Vector3.zero;
            return new Sequence(target, duration, () => start = target.position, t =>
            {
                float hop = t * numJumps % 1;
                if (t >= 1) hop = 0;
                var p = start + (endValue - start) * t;
                p.y += jumpPower * 4 * hop * (1 - hop);
                target.position = p;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// The autoKill argument is ignored here, so a finished tween always leaves the running
        /// list; in DOTween, false keeps a finished tween alive so it can be replayed.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween => t;
        public static T Play<T>(this T t) where T : Tween { t.Resume(); return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>An extension, as in DOTween: on a null tween it does nothing.</summary>
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.paused = true; return t; }
    }
}

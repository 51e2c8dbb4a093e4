// A small working replacement of DOTween (DG.Tweening), written from the game's calls: tweens of a
// value or of a Transform, with the eases the game names, and sequences of tweens, intervals and
// callbacks. The stand-in engine steps every tween once a frame by scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Where none is set, a tween eases out (OutQuad).</summary>
    public enum Ease { Linear, OutQuad, OutBounce }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal bool active = true;
        internal Ease ease = Ease.OutQuad;
        /// <summary>A tween first moves in the frame after the one that made it.</summary>
        internal readonly int born = Host.frame;
        /// <summary>Spends what it needs of <paramref name="time"/>; true once it has ended.</summary>
        internal abstract bool Run(ref float time);
        internal abstract bool Dead { get; }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        readonly float duration;
        readonly UnityEngine.Object target;
        Action<float> apply;
        float elapsed;

        /// <summary><paramref name="begin"/> reads the start value when the tween starts and returns what
        /// sets the value at a given eased progress.</summary>
        internal Tweener(Func<Action<float>> begin, float duration, UnityEngine.Object target)
        {
            this.begin = begin;
            this.duration = duration;
            this.target = target;
        }

        internal override bool Dead => target is not null && !target;

        internal override bool Run(ref float time)
        {
            apply ??= begin();
            float used = Math.Min(time, duration - elapsed);
            elapsed += used;
            time -= used;
            apply(elapsed >= duration ? 1 : Eased(elapsed / duration));
            return elapsed >= duration;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default:
                    return t * (2 - t);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<object> steps = new List<object>();
        int at;

        internal override bool Dead => steps.OfType<Tween>().Any(t => t.Dead);

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            steps.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval) => Append(new Tweener(() => _ => { }, interval, null));

        public Sequence AppendCallback(TweenCallback callback)
        {
            steps.Add(callback);
            return this;
        }

        internal override bool Run(ref float time)
        {
            for (; at < steps.Count; at++)
            {
                if (steps[at] is Tween t)
                {
                    if (!t.Run(ref time)) return false;
                }
                else
                {
                    ((TweenCallback)steps[at])();
                }
            }
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Add(new Tweener(() =>
            {
                float from = getter();
                return p => setter(from + (endValue - from) * p);
            }, duration, null));

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Moves each running tween on by one frame's scaled time; one that ends, is killed or
        /// whose object is destroyed leaves.</summary>
        internal static void Step(float time)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.born == Host.frame && t.active) continue;
                bool done = true;
                if (t.active && !t.Dead)
                {
                    float left = time;
                    Host.Safe(() => done = t.Run(ref left));
                }
                if (done)
                {
                    t.active = false;
                    tweens.Remove(t);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Tweens a Vector3 of the transform from its value at the start to the end, along
        /// <paramref name="way"/> (end less start unless given).</summary>
        static Tweener Move(Transform t, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration,
            Func<Vector3, Vector3> way = null) =>
            DOTween.Add(new Tweener(() =>
            {
                Vector3 from = getter();
                Vector3 change = way == null ? end - from : way(from);
                return p => setter(from + change * p);
            }, duration, t));

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Move(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Move(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            Move(t, () => t.localScale, v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z),
                new Vector3(0, endValue, 0), duration);

        /// <summary>Turns to the angle the short way round.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            Move(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration,
                from => new Vector3(Short(endValue.x - from.x), Short(endValue.y - from.y), Short(endValue.z - from.z)));

        static float Short(float turn) => ((turn % 360) + 540) % 360 - 180;
    }

    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Does nothing on a tween that doesn't exist.</summary>
        public static void Kill(this Tween t)
        {
            if (t != null) t.active = false;
        }

        public static YieldInstruction WaitForCompletion(this Tween t) => new Completion(t);

        class Completion : YieldInstruction
        {
            readonly Tween tween;
            public Completion(Tween tween) => this.tween = tween;
            internal override bool KeepWaiting => tween.active;
        }
    }
}

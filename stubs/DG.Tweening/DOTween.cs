// Stand-in for the DOTween tweening library (the library is not available here).
// Tweens really interpolate over their duration. The frame host drives them by calling
// DOTween.ManualUpdate once per frame; start values are read on a tween's first update, as the
// library does. Tweens whose target was destroyed are killed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutSine, InOutCubic }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal float elapsed;
        internal bool started;
        internal bool killed;
        // Reads the start value; then sets the value for an eased position 0..1.
        internal Action startup;
        internal Action<float> setter;

        internal Tween()
        {
            DOTween.active.Add(this);
        }

        internal void Advance(float deltaTime)
        {
            if (!started)
            {
                started = true;
                startup?.Invoke();
            }
            elapsed += deltaTime;
            if (loops >= 0 && (duration <= 0f || elapsed >= duration * loops))
            {
                Finish();
                return;
            }
            int loop = (int)(elapsed / duration);
            float t = (elapsed - loop * duration) / duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
        }

        // Goes to the end of the last loop (the start again after an even number of yoyo loops).
        internal void Finish()
        {
            if (!started)
            {
                started = true;
                startup?.Invoke();
            }
            bool backAtStart = loopType == LoopType.Yoyo && loops % 2 == 0;
            Apply(backAtStart ? 0f : 1f);
            killed = true;
        }

        void Apply(float position)
        {
            setter?.Invoke(DOTween.Evaluate(ease, position));
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> setter)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.setter = setter;
        }
    }

    /// <summary>A sequence of tweens; the game only creates empty ones and kills them.</summary>
    public class Sequence : Tween
    {
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        /// <summary>Advances every live tween; the frame host calls this once a frame.</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed)
                    continue;
                if (!ReferenceEquals(t.target, null) && t.target == null)
                    t.killed = true;
                else
                    t.Advance(deltaTime);
            }
            active.RemoveAll(t => t.killed);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in active.ToArray())
            {
                if (!t.killed && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>loops -1 repeats forever; such a tween never completes.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete it first goes to its end value (not for infinite loops).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
                return;
            if (complete && t.loops >= 0)
                t.Finish();
            t.killed = true;
            DOTween.active.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, () => start = target.localScale, v => target.localScale = start + (end - start) * v);
        }

        /// <summary>LocalAxisAdd: turns by endValue (euler degrees) about the local axes, on top of the start rotation.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = Quaternion.identity;
            return new Tweener(target, duration, () => start = target.localRotation, v => target.localRotation = start * Quaternion.Euler(endValue * v));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = Vector2.zero;
            return new Tweener(target, duration, () => start = target.anchoredPosition, v => target.anchoredPosition = start + (endValue - start) * v);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.anchoredPosition.x, v =>
            {
                float x = start + (endValue - start) * v;
                target.anchoredPosition = new Vector2(snapping ? MathF.Round(x) : x, target.anchoredPosition.y);
            });
        }

        /// <summary>Kills the tweens made on this target; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }
    }
}

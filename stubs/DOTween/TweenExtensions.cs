// Stand-in for DOTween: the settings, control and sequence calls on a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.ease = ease;
            t.overshoot = overshoot;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            t.overshoot = amplitude;
            t.period = period;
            return t;
        }

        /// <summary>loops of -1 repeats for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : System.Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Stops the tween; with complete it first jumps to its end value and runs OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete && !t.completed)
            {
                t.EnsureStarted();
                t.Goto(t.loops < 0 ? t.duration : t.FullDuration);
                t.Finish();
            }
            t.Stop();
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        /// <summary>Waits while the tween is alive and not complete.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitWhile(() => t.active && !t.completed);
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t, s.duration);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(t, s.LastStart);
            return s;
        }
    }
}

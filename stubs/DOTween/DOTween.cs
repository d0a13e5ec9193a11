// Stand-in for DOTween: the static entry points, the runner that steps every live tween on the stand-in's loop, and DOVirtual.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills every live tween whose target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in TweenRunner.Live())
            {
                // Only the target is compared in this stub; DOTween.Kill also matches tweens whose
                // id equals the given object.
                if (ReferenceEquals(tween.target, targetOrId) && tween.active)
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        public static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 direction, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return TweenFactory.Punch(null, () => getter(), v => setter(v), direction, duration, vibrato, elasticity);
        }

        public static Tweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool ignoreZAxis = true, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            return TweenFactory.Shake(null, () => getter(), v => setter(v), duration, new Vector3(strength, strength, ignoreZAxis ? 0f : strength), vibrato, randomness, fadeOut, randomnessMode);
        }
    }

    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseEvaluator.Evaluate(easeType, lifetimePercentage, 1.70158f, 0f);
        }
    }

    /// <summary>
    /// Steps the top-level tweens once per frame, before Update, with the scaled frame time.
    /// </summary>
    internal static class TweenRunner
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static bool _hooked;

        internal static void Add(Tween tween)
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.BeforeUpdate += Step;
            }
            _tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        internal static List<Tween> Live()
        {
            return new List<Tween>(_tweens);
        }

        private static void Step()
        {
            // Every tween is stepped with the scaled frame time here; DOTween can also run a tween
            // on unscaled time, which this stub has no setting for.
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in Live())
            {
                if (!tween.active)
                {
                    continue;
                }
                try
                {
                    tween.Step(deltaTime);
                }
                catch (System.Exception exception)
                {
                    tween.Stop();
                    Debug.LogException(exception);
                }
            }
        }
    }
}

// Stand-in for DOTween: builds the tweens behind the shortcuts (straight, punch and shake), computing each frame's value.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenFactory
    {
        private static readonly System.Random _random = new System.Random();

        internal static Tweener To(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = get(), p => set(start + (end - start) * p));
        }

        internal static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = default;
            return new Tweener(target, duration, () => start = get(), p => set(start + (end - start) * p));
        }

        internal static Tweener To(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            Color start = default;
            return new Tweener(target, duration, () => start = get(), p => set(new Color(
                start.r + (end.r - start.r) * p, start.g + (end.g - start.g) * p,
                start.b + (end.b - start.b) * p, start.a + (end.a - start.a) * p)));
        }

        /// <summary>Turns Euler angles to the end ones along the shortest way on each axis.</summary>
        internal static Tweener Rotate(object target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration)
        {
            Vector3 start = default;
            Vector3 delta = default;
            return new Tweener(target, duration, () =>
            {
                start = get().eulerAngles;
                delta = new Vector3(ShortestAngle(end.x - start.x), ShortestAngle(end.y - start.y), ShortestAngle(end.z - start.z));
            }, p => set(Quaternion.Euler(start + delta * p)));
        }

        /// <summary>Swings around the start value along punch, fading out, and ends on the start value.</summary>
        internal static Tweener Punch(object target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 start = default;
            Tweener tweener = new Tweener(target, duration, () => start = get(), p =>
            {
                float swing = (float)Math.Sin(Math.PI * p * (2 * Math.Max(vibrato, 0) + 1));
                if (swing < 0f)
                {
                    swing *= Math.Clamp(elasticity, 0f, 1f);
                }
                set(start + punch * (swing * (1f - p)));
            });
            tweener.ease = Ease.Linear;
            return tweener;
        }

        /// <summary>Jumps between random offsets within strength (per axis), then back to the start value.</summary>
        internal static Tweener Shake(object target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut, ShakeRandomnessMode mode)
        {
            Vector3 start = default;
            Vector3[] points = null;
            Tweener tweener = new Tweener(target, duration, () =>
            {
                start = get();
                points = ShakePoints(strength, Math.Max(vibrato, 2), randomness, fadeOut, mode);
            }, p =>
            {
                float position = p * (points.Length - 1);
                int index = Math.Min((int)position, points.Length - 2);
                float within = position - index;
                set(start + points[index] + (points[index + 1] - points[index]) * within);
            });
            tweener.ease = Ease.Linear;
            return tweener;
        }

        private static Vector3[] ShakePoints(Vector3 strength, int count, float randomness, bool fadeOut, ShakeRandomnessMode mode)
        {
            Vector3[] points = new Vector3[count + 1];
            Vector3 direction = RandomDirection();
            for (int i = 1; i < count; i++)
            {
                if (mode == ShakeRandomnessMode.Harmonic)
                {
                    direction = (direction * -1f + RandomDirection() * (randomness / 180f)).normalized;
                }
                else
                {
                    // In the Full mode each point takes a fresh random direction and randomness is
                    // ignored, so a randomness of 0 still shakes in scattered directions; DOTween
                    // instead uses randomness as the angle a new direction may stray from the
                    // last, and 0 shakes along a single direction.
                    direction = RandomDirection();
                }
                float fade = fadeOut ? 1f - (float)i / count : 1f;
                points[i] = new Vector3(direction.x * strength.x, direction.y * strength.y, direction.z * strength.z) * fade;
            }
            return points;
        }

        private static Vector3 RandomDirection()
        {
            while (true)
            {
                Vector3 v = new Vector3((float)_random.NextDouble() * 2f - 1f, (float)_random.NextDouble() * 2f - 1f, (float)_random.NextDouble() * 2f - 1f);
                float length = v.magnitude;
                if (length > 0.01f && length <= 1f)
                {
                    return v / length;
                }
            }
        }

        private static float ShortestAngle(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }
    }
}

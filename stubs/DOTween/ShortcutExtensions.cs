// Stand-in for DOTween: the DO... shortcuts that the game calls on components; each tween's target is the component.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return TweenFactory.To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// snapping is ignored in this stub; DOTween rounds the tweened values to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenFactory.Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenFactory.Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);
        }

        /// <summary>
        /// snapping is ignored here too, unlike DOTween, which snaps the punched position to whole
        /// numbers.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return TweenFactory.Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return TweenFactory.Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return TweenFactory.Punch(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), punch, duration, vibrato, elasticity);
        }

        /// <summary>
        /// snapping is ignored here, while DOTween snaps the shaken position to whole numbers when
        /// it is true.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            return TweenFactory.Shake(target, () => target.localPosition, v => target.localPosition = v, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut, randomnessMode);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            return TweenFactory.Shake(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut, randomnessMode);
        }
    }
}

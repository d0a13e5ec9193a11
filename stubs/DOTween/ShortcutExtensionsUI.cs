// Stand-in for DOTween's UI module: fades and colour tweens on canvas groups and UI graphics (images, TextMeshPro texts).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenFactory.To(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return TweenFactory.To(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }
}

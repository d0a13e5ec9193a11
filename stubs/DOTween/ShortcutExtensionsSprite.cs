// Stand-in for DOTween's sprite module: colour tweens on sprite renderers.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return TweenFactory.To(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }
}

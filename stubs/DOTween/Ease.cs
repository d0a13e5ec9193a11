// Stand-in for DOTween: the ease curves that the game names, computed.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only six of DOTween's eases exist in this stub; any ease outside these cases would run
    /// linear.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        InOutCubic,
        OutBack,
        OutElastic
    }

    internal static class EaseEvaluator
    {
        /// <summary>Eased value of t in 0..1; overshoot drives OutBack, overshoot and period OutElastic.</summary>
        internal static float Evaluate(Ease ease, float t, float overshoot, float period)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                case Ease.OutElastic:
                    float p = period > 0f ? period : 0.3f;
                    float a = Math.Max(overshoot, 1f);
                    float s = p / (2f * (float)Math.PI) * (float)Math.Asin(1f / a);
                    return a * (float)Math.Pow(2f, -10f * t) * (float)Math.Sin((t - s) * 2f * Math.PI / p) + 1f;
                default:
                    return t;
            }
        }
    }
}

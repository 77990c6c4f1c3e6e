// Stand-in for DOTween's Ease enum (the values the game uses) and the curves behind them.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// The numbers behind these names differ from DOTween's Ease, which starts with Unset and has
    /// more members; here Linear is 0.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InQuad,
        OutQuad,
        OutCubic,
        InBack,
        OutBack,
        InOutBack
    }

    // Maps linear progress 0..1 to eased progress (Back eases overshoot past 0 or 1, as in DOTween).
    internal static class EaseCurve
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                    {
                        float s = Overshoot * 1.525f;
                        t *= 2f;
                        if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                        t -= 2f;
                        return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                    }
                default:
                    return t;
            }
        }
    }
}

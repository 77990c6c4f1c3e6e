// Stand-in for DOTween's UI shortcut extensions: the Image, Text and CanvasGroup tweens the game calls (color, fade).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration, () => from = target.color, k => target.color = Lerp(from, endValue, k));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, k =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * k;
                target.color = c;
            });
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration, () => from = target.color, k => target.color = Lerp(from, endValue, k));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.alpha, k => target.alpha = from + (endValue - from) * k);
        }

        static Color Lerp(Color from, Color to, float k)
        {
            return new Color(from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k,
                from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k);
        }
    }
}

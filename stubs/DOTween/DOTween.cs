// Stand-in for DOTween's static DOTween class: creating sequences and generic tweens, and the defaults new tweens take.
using System;

namespace DG.Tweening
{
    public static class DOTween
    {
        // New tweens run on unscaled time (Time.unscaledDeltaTime) while this is true.
        public static bool defaultTimeScaleIndependent;

        internal const Ease defaultEaseType = Ease.OutQuad;

        // The engine's Reset (a new world) drops every live tween and the defaults set by the last run.
        static DOTween()
        {
            UnityEngine.Engine.OnReset += () =>
            {
                defaultTimeScaleIndependent = false;
                DOTweenComponent.DropAll();
            };
        }

        public static Sequence Sequence()
        {
            return new DG.Tweening.Sequence();
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, null, k => setter(startValue + (endValue - startValue) * k));
        }

        // Safe mode: an error inside a tween callback is logged as a warning and the tweens go on.
        internal static void SafeInvoke(TweenCallback callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
            }
        }
    }
}

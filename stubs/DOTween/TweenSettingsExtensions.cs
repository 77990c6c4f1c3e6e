// Stand-in for DOTween's TweenSettingsExtensions: the tween settings, callbacks and Sequence building the game calls.
namespace DG.Tweening
{
    /// <summary>
    /// Each setter writes its value on the tween and returns that same tween for chaining; the
    /// Sequence methods hand each step to the sequence's own add methods.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        // Restart loops; -1 loops forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AddTween(t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddCallback(callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            s.AddIntervalAtStart(interval);
            return s;
        }
    }
}

// Stand-in for DOTween's TweenExtensions: controlling a tween once made (Kill, Play).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Kills the tween; with complete it first jumps to the end, firing what is still due.
        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.isPlaying = true;
            return t;
        }
    }
}

// Stand-in for DOTween's Tween: the base of every tween the runner advances (timeline, loops, autokill, completion).
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal int loops = 1;
        internal Ease ease;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool active = true;
        internal bool isSequenced;
        internal bool isComplete;
        internal bool started;
        // Kept in double so that whole frames add up to the nominal duration (60 frames of 1/60 s reach 1 s).
        internal double elapsed;
        internal TweenCallback onComplete;

        // Positions this close to a due time count as there (float durations against summed frame times).
        internal const double Epsilon = 1e-5;

        internal Tween(UnityEngine.Object target, float duration, Ease ease)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration < 0f ? 0f : duration;
            this.ease = ease;
            isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
            DOTweenComponent.Register(this);
        }

        // Safe mode: a tween whose target object was destroyed is dropped without callbacks.
        internal bool TargetGone
        {
            get { return hasTarget && target == null; }
        }

        // Length of the whole timeline; inside a Sequence an infinite loop count plays once.
        internal double FullDuration
        {
            get
            {
                if (loops < 0) return isSequenced ? duration : double.PositiveInfinity;
                return (double)duration * loops;
            }
        }

        internal void Advance(float dt)
        {
            if (!active || !isPlaying) return;
            if (isComplete && !isBackwards) return;
            GotoPosition(isBackwards ? elapsed - dt : elapsed + dt);
        }

        // Moves the playhead to a position on the whole timeline, applying values and firing what is due.
        internal abstract void GotoPosition(double position);

        // Puts the tween back at its start without firing callbacks (a Sequence restarting a loop).
        internal abstract void RewindSilently();

        internal void ReachedEnd()
        {
            isComplete = true;
            if (onComplete != null) DOTween.SafeInvoke(onComplete);
            if (autoKill && !isSequenced) DoKill(false);
        }

        internal virtual void DoKill(bool complete)
        {
            if (!active) return;
            if (complete && !isComplete && loops >= 0) GotoPosition(FullDuration);
            active = false;
        }
    }
}

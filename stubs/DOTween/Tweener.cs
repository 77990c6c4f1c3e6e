// Stand-in for DOTween's Tweener: a tween that moves one value from its start value to its end value.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Moves one value along an eased curve: GotoPosition clamps near-end positions, runs startup
    /// once, applies the progress within the current loop, then completes or stops; an error in
    /// either callback kills the tween.
    /// </summary>
    public class Tweener : Tween
    {
        readonly Action _startup;
        readonly Action<float> _apply;

        // startup captures the start value when the tween first runs; apply sets the value for an eased progress (0..1).
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
            : base(target, duration, DOTween.defaultEaseType)
        {
            _startup = startup;
            _apply = apply;
        }

        internal override void GotoPosition(double position)
        {
            if (!active) return;
            double full = FullDuration;
            if (position >= full - Epsilon) position = full;
            if (position <= Epsilon) position = 0;
            elapsed = position;

            if (TargetGone)
            {
                if (!isSequenced) DoKill(false);
                return;
            }

            if (!started)
            {
                started = true;
                if (_startup != null && !Run(_startup)) return;
            }

            float progress;
            if (duration <= 0f)
            {
                progress = 1f;
            }
            else if (position >= full)
            {
                progress = EaseCurve.Evaluate(ease, 1f);
            }
            else
            {
                // Position 2.5 with duration 1 gives done 2, so the eased input is 0.5.
                double done = Math.Floor(position / duration);
                progress = EaseCurve.Evaluate(ease, (float)((position - done * duration) / duration));
            }
            if (!Apply(progress)) return;

            if (!isBackwards && position >= full)
            {
                if (!isComplete) ReachedEnd();
            }
            else
            {
                isComplete = false;
                if (isBackwards && position <= 0) isPlaying = false;
            }
        }

        internal override void RewindSilently()
        {
            if (!active || !started) return;
            elapsed = 0;
            isComplete = false;
            if (TargetGone) return;
            Apply(EaseCurve.Evaluate(ease, 0f));
        }

        bool Apply(float progress)
        {
            if (_apply == null) return true;
            return Run(() => _apply(progress));
        }

        // Safe mode: an error while reading or setting the target's value kills the tween with a warning.
        bool Run(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: a tween was killed after an error in its target: " + e.Message);
                DoKill(false);
                return false;
            }
        }

        internal void PlayForward()
        {
            isBackwards = false;
            isPlaying = true;
        }

        internal void PlayBackwards()
        {
            isBackwards = true;
            isPlaying = true;
        }
    }
}

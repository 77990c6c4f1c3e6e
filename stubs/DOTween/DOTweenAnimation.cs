// Stand-in for DOTween's DOTweenAnimation component: with no animation configured it runs for `duration`, then fires onComplete.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public UnityEvent onComplete = new UnityEvent();

        Tweener _tween;

        // Plays the tween forward from where it is; once it has reached its end it stays there (no second onComplete).
        public void DOPlayForward()
        {
            EnsureTween();
            _tween.PlayForward();
        }

        public void DOPlayBackwards()
        {
            EnsureTween();
            _tween.PlayBackwards();
        }

        // The tween is made on first play (so a duration set before that counts), paused and kept after completion.
        void EnsureTween()
        {
            if (_tween != null && _tween.active) return;
            _tween = new Tweener(this, duration, null, null);
            _tween.autoKill = false;
            _tween.isPlaying = false;
            _tween.onComplete = () =>
            {
                if (onComplete != null) onComplete.Invoke();
            };
        }
    }
}

// Stand-in for DOTween's Sequence: a timeline of tweens, intervals and callbacks played forward (with loops restarting it).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            internal float at;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool fired;
        }

        readonly List<Item> _items = new List<Item>();
        int _completedLoops;

        internal Sequence() : base(null, 0f, Ease.Linear)
        {
        }

        internal void AddTween(Tween t)
        {
            t.isSequenced = true;
            _items.Add(new Item { at = duration, tween = t });
            duration += (float)t.FullDuration;
        }

        internal void AddCallback(TweenCallback callback)
        {
            _items.Add(new Item { at = duration, callback = callback });
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal void AddIntervalAtStart(float interval)
        {
            foreach (Item item in _items) item.at += interval;
            duration += interval;
        }

        internal override void GotoPosition(double position)
        {
            // Only forward moves play: a position at or before the current one is ignored, so
            // PlayBackwards and rewinding do nothing to a Sequence, unlike DOTween.
            if (!active || position <= elapsed) return;
            started = true;

            if (duration <= 0f)
            {
                elapsed = position;
                Render(0);
                if (active && !isComplete) ReachedEnd();
                return;
            }

            double full = FullDuration;
            if (position >= full - Epsilon) position = full;
            while (active && elapsed < position)
            {
                double loopStart = (double)_completedLoops * duration;
                double loopEnd = loopStart + duration;
                double step = Math.Min(position, loopEnd);
                elapsed = step;
                Render(step - loopStart);
                if (!active) return;
                if (step >= loopEnd - Epsilon)
                {
                    elapsed = loopEnd;
                    _completedLoops++;
                    if (loops >= 0 && _completedLoops >= loops)
                    {
                        if (!isComplete) ReachedEnd();
                        return;
                    }
                    // Each new loop restarts the timeline from its start; DOTween's Yoyo and
                    // Incremental loop types are not modelled.
                    RewindItems();
                }
            }
        }

        // Plays the items up to a position inside the current loop, in the order they were added.
        void Render(double position)
        {
            double pos = position;
            if (duration > 0f && position < duration && ease != Ease.Linear) pos = duration * EaseCurve.Evaluate(ease, (float)(position / duration));
            if (pos < 0) pos = 0;
            if (pos > duration) pos = duration;

            for (int i = 0; i < _items.Count; i++)
            {
                if (!active) return;
                Item item = _items[i];
                if (item.callback != null)
                {
                    if (!item.fired && item.at <= pos + Epsilon)
                    {
                        item.fired = true;
                        DOTween.SafeInvoke(item.callback);
                    }
                    continue;
                }

                Tween t = item.tween;
                if (!t.active) continue;
                double local = pos - item.at;
                if (local < 0)
                {
                    if (!t.started && local < -Epsilon) continue;
                    local = 0;
                }
                double full = t.FullDuration;
                if (local > full) local = full;
                if (t.started && local == t.elapsed) continue;
                t.GotoPosition(local);
            }
        }

        void RewindItems()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                Item item = _items[i];
                item.fired = false;
                if (item.tween != null) item.tween.RewindSilently();
            }
        }

        internal override void RewindSilently()
        {
            if (!active) return;
            elapsed = 0;
            _completedLoops = 0;
            isComplete = false;
            RewindItems();
        }

        internal override void DoKill(bool complete)
        {
            if (!active) return;
            base.DoKill(complete);
            foreach (Item item in _items)
            {
                if (item.tween != null) item.tween.DoKill(false);
            }
        }
    }
}

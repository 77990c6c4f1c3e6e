// Stand-in for Spine's AnimationState: tracks of named animations that each run a fixed length and report Event, Complete and End.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        // Every animation of the stand-in lasts this many seconds of (time-scaled) game time per cycle.
        internal const float Length = 1f;

        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        sealed class Entry
        {
            internal string name;
            internal bool loop;
            internal double time;
            internal int loopCount;
        }

        sealed class Track
        {
            internal Entry current;
            internal readonly List<Entry> queue = new List<Entry>();
        }

        readonly SortedDictionary<int, Track> _tracks = new SortedDictionary<int, Track>();

        // Replaces what the track plays (the replaced animation reports End) and drops what was queued after it.
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Track track = GetTrack(trackIndex);
            track.queue.Clear();
            Entry old = track.current;
            track.current = null;
            if (old != null && End != null) End(this, trackIndex);
            track.current = new Entry { name = animationName, loop = loop };
        }

        // Queues an animation to start when the current one finishes its cycle (any delay counts as "after it");
        // on an empty track it starts at once.
        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Track track = GetTrack(trackIndex);
            Entry entry = new Entry { name = animationName, loop = loop };
            if (track.current == null) track.current = entry;
            else track.queue.Add(entry);
        }

        // Each finished cycle fires an Event named after the animation (named ones only), then Complete;
        // then the next queued animation starts (End for the old one), a loop goes round again,
        // or a one-shot reports End and leaves the track empty.
        internal void Update(float delta)
        {
            foreach (int trackIndex in new List<int>(_tracks.Keys))
            {
                Track track = _tracks[trackIndex];
                Entry entry = track.current;
                if (entry == null) continue;
                entry.time += delta;
                while (entry != null && track.current == entry && entry.time >= Length - 1e-5)
                {
                    entry.time = Math.Max(0, entry.time - Length);
                    entry.loopCount++;

                    if (!string.IsNullOrEmpty(entry.name) && Event != null)
                    {
                        Event(this, trackIndex, new Spine.Event(new EventData(entry.name)));
                        if (track.current != entry) break;
                    }
                    if (Complete != null)
                    {
                        Complete(this, trackIndex, entry.loopCount);
                        if (track.current != entry) break;
                    }

                    if (track.queue.Count > 0)
                    {
                        Entry next = track.queue[0];
                        track.queue.RemoveAt(0);
                        if (End != null)
                        {
                            End(this, trackIndex);
                            if (track.current != entry) break;
                        }
                        next.time = entry.time;
                        track.current = next;
                        entry = next;
                    }
                    else if (!entry.loop)
                    {
                        track.current = null;
                        if (End != null) End(this, trackIndex);
                        entry = null;
                    }
                }
            }
        }

        Track GetTrack(int trackIndex)
        {
            Track track;
            if (!_tracks.TryGetValue(trackIndex, out track))
            {
                track = new Track();
                _tracks[trackIndex] = track;
            }
            return track;
        }
    }
}

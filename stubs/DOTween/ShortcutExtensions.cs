// Stand-in for DOTween's ShortcutExtensions: the Transform tweens the game calls (move, scale, blendable move, path).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.position,
                k => target.position = Lerp(from, endValue, k, snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.position.x, k =>
            {
                Vector3 p = target.position;
                p.x = Lerp(from, endValue, k, snapping);
                target.position = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.localPosition,
                k => target.localPosition = Lerp(from, endValue, k, snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.x, k =>
            {
                Vector3 p = target.localPosition;
                p.x = Lerp(from, endValue, k, snapping);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, k =>
            {
                Vector3 p = target.localPosition;
                p.y = Lerp(from, endValue, k, snapping);
                target.localPosition = p;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.localScale,
                k => target.localScale = Lerp(from, endValue, k, false));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Blendable: adds only the change since the last step, so it sums with other moves of the same object.
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = default(Vector3);
            return new Tweener(target, duration, () => applied = default(Vector3), k =>
            {
                Vector3 now = Lerp(default(Vector3), byValue, k, snapping);
                target.position = target.position + (now - applied);
                applied = now;
            });
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = default(Vector3);
            return new Tweener(target, duration, () => applied = default(Vector3), k =>
            {
                Vector3 now = Lerp(default(Vector3), byValue, k, snapping);
                target.localPosition = target.localPosition + (now - applied);
                applied = now;
            });
        }

        // Moves through the waypoints from the current local position; time is shared out by segment length.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            List<Vector3> points = new List<Vector3>();
            float[] ends = null;
            return new Tweener(target, duration, () =>
            {
                points.Clear();
                points.Add(target.localPosition);
                points.AddRange(path);
                ends = new float[points.Count];
                for (int i = 1; i < points.Count; i++) ends[i] = ends[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }, k => target.localPosition = PathPoint(points, ends, pathType, k));
        }

        static Vector3 PathPoint(List<Vector3> points, float[] ends, PathType pathType, float k)
        {
            int last = points.Count - 1;
            if (last <= 0) return points[0];
            if (k <= 0f) return points[0];
            if (k >= 1f) return points[last];

            float total = ends[last];
            int seg = 0;
            float u;
            if (total <= 0f)
            {
                float x = k * last;
                seg = Math.Min((int)x, last - 1);
                u = x - seg;
            }
            else
            {
                float d = k * total;
                while (seg < last - 1 && ends[seg + 1] < d) seg++;
                float len = ends[seg + 1] - ends[seg];
                u = len > 0f ? (d - ends[seg]) / len : 1f;
            }

            Vector3 p1 = points[seg];
            Vector3 p2 = points[seg + 1];
            if (pathType == PathType.Linear) return p1 + (p2 - p1) * u;

            // A CatmullRom path still shares time by straight-line segment lengths, and u runs
            // evenly inside a segment, so speed along the curve varies; DOTween instead measures
            // the curve itself, sampled at its path resolution, for constant speed.
            Vector3 p0 = seg > 0 ? points[seg - 1] : p1;
            Vector3 p3 = seg + 2 <= last ? points[seg + 2] : p2;
            float u2 = u * u;
            float u3 = u2 * u;
            return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }

        internal static float Lerp(float from, float to, float k, bool snapping)
        {
            float v = from + (to - from) * k;
            return snapping ? (float)Math.Round(v) : v;
        }

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float k, bool snapping)
        {
            return new Vector3(Lerp(from.x, to.x, k, snapping), Lerp(from.y, to.y, k, snapping), Lerp(from.z, to.z, k, snapping));
        }
    }
}

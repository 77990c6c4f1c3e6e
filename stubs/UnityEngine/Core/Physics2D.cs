// Stand-in for Unity's 2D physics: no dynamics; each fixed step, overlapping active colliders (one a trigger) get OnTriggerEnter2D/Stay2D/Exit2D.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Nothing here reads velocity, so bodies never move. In Unity, the physics step moves a
    /// dynamic body by its velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                // The offset is scaled but not rotated, so colliders act as if the transform had
                // no rotation. Boxes are also tested axis-aligned. In Unity both the offset and a
                // box's edges turn with the transform.
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 WorldHalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f);
            }
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetContacts()
        {
            _contacts = new HashSet<(Collider2D, Collider2D)>();
        }

        static bool Usable(Collider2D c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.IsLive;
        }

        /// <summary>Finds the trigger pairs that overlap now, and sends Enter, Stay and Exit to both sides.</summary>
        internal static void Simulate()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components)
                {
                    if (c is Collider2D col && !col._destroyed && col.enabled) colliders.Add(col);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            // Only pairs whose heights overlap can touch: sweep the colliders sorted by their lowest point, then test the
            // pairs found in the order of the collider list, as a test of every pair would.
            int n = colliders.Count;
            float[] low = new float[n], high = new float[n], radius = new float[n];
            Vector2[] center = new Vector2[n], half = new Vector2[n];
            for (int i = 0; i < n; i++)
            {
                center[i] = colliders[i].WorldCenter;
                if (colliders[i] is CircleCollider2D circle) radius[i] = circle.WorldRadius;
                else half[i] = ((BoxCollider2D)colliders[i]).WorldHalfSize;
                float extent = colliders[i] is CircleCollider2D ? radius[i] : half[i].y;
                low[i] = center[i].y - extent;
                high[i] = center[i].y + extent;
            }
            // Circle and box overlap tests, on the shapes worked out once a step.
            bool Touch(int i, int j)
            {
                bool ci = colliders[i] is CircleCollider2D, cj = colliders[j] is CircleCollider2D;
                if (ci && cj) return (center[i] - center[j]).sqrMagnitude <= (radius[i] + radius[j]) * (radius[i] + radius[j]);
                if (ci || cj)
                {
                    int c = ci ? i : j, b = ci ? j : i;
                    float dx = Mathf.Max(Mathf.Abs(center[c].x - center[b].x) - half[b].x, 0f);
                    float dy = Mathf.Max(Mathf.Abs(center[c].y - center[b].y) - half[b].y, 0f);
                    return dx * dx + dy * dy <= radius[c] * radius[c];
                }
                return Mathf.Abs(center[i].x - center[j].x) <= half[i].x + half[j].x && Mathf.Abs(center[i].y - center[j].y) <= half[i].y + half[j].y;
            }
            int[] byLow = new int[colliders.Count];
            for (int i = 0; i < byLow.Length; i++) byLow[i] = i;
            System.Array.Sort(byLow, (x, y) => low[x].CompareTo(low[y]));
            List<(int, int)> candidates = new List<(int, int)>();
            for (int k = 0; k < byLow.Length; k++)
            {
                for (int m = k + 1; m < byLow.Length && low[byLow[m]] <= high[byLow[k]]; m++)
                {
                    candidates.Add(byLow[k] < byLow[m] ? (byLow[k], byLow[m]) : (byLow[m], byLow[k]));
                }
            }
            candidates.Sort();
            foreach ((int i, int j) in candidates)
            {
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when at least one of the two objects has a
                    // Rigidbody2D; no Rigidbody2D is checked here. Pairs with no trigger get no
                    // OnCollisionEnter2D/Stay2D/Exit2D here, unlike Unity.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (!Touch(i, j)) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                }
            }
            HashSet<(Collider2D, Collider2D)> before = _contacts;
            _contacts = now;
            foreach (var pair in before)
            {
                if (now.Contains(pair)) continue;
                if (!pair.Item1._destroyed && !pair.Item2._destroyed)
                {
                    Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
                    Send(pair.Item2, pair.Item1, "OnTriggerExit2D");
                }
            }
            foreach (var pair in now)
            {
                string message = before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                if (Usable(pair.Item1) && Usable(pair.Item2)) Send(pair.Item1, pair.Item2, message);
                if (Usable(pair.Item2) && Usable(pair.Item1)) Send(pair.Item2, pair.Item1, message);
            }
        }

        static readonly Dictionary<System.Type, bool> _listens = new Dictionary<System.Type, bool>();

        static void Send(Collider2D to, Collider2D other, string message)
        {
            foreach (Component c in to.gameObject._components.ToArray())
            {
                if (!(c is MonoBehaviour) || c._destroyed) continue;
                // Most components take none of the trigger messages; that is looked up once a type.
                if (!_listens.TryGetValue(c.GetType(), out bool listens))
                {
                    listens = Messages.FindMethod(c.GetType(), "OnTriggerEnter2D", -1) != null || Messages.FindMethod(c.GetType(), "OnTriggerStay2D", -1) != null
                        || Messages.FindMethod(c.GetType(), "OnTriggerExit2D", -1) != null;
                    _listens[c.GetType()] = listens;
                }
                if (listens) Messages.CallWithArgument(c, message, other);
            }
        }
    }
}

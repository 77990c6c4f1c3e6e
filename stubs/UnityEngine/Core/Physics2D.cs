// Stand-in for Unity's 2D physics: no dynamics; each fixed step, overlapping active colliders (one a trigger) get OnTriggerEnter2D/Stay2D/Exit2D.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;
        public bool freezeRotation;
        public RigidbodyType2D bodyType;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector2 p)
        {
            transform.position = new Vector3(p.x, p.y, transform.position.z);
        }

        public void AddForce(Vector2 force)
        {
            velocity += force / (mass == 0f ? 1f : mass);
        }

        public void Sleep()
        {
        }

        public void WakeUp()
        {
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        internal abstract bool Overlaps(Collider2D other);

        public bool IsTouching(Collider2D other)
        {
            return Physics2D.IsTouching(this, other);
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

        internal override bool Overlaps(Collider2D other)
        {
            Vector2 c = WorldCenter;
            if (other is CircleCollider2D circle)
            {
                float r = WorldRadius + circle.WorldRadius;
                return (c - circle.WorldCenter).sqrMagnitude <= r * r;
            }
            if (other is BoxCollider2D box) return box.OverlapsCircle(c, WorldRadius);
            return false;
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

        internal bool OverlapsCircle(Vector2 center, float radius)
        {
            Vector2 c = WorldCenter, h = WorldHalfSize;
            float dx = Mathf.Max(Mathf.Abs(center.x - c.x) - h.x, 0f);
            float dy = Mathf.Max(Mathf.Abs(center.y - c.y) - h.y, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D circle) return OverlapsCircle(circle.WorldCenter, circle.WorldRadius);
            if (other is BoxCollider2D box)
            {
                Vector2 a = WorldCenter, b = box.WorldCenter, ha = WorldHalfSize, hb = box.WorldHalfSize;
                return Mathf.Abs(a.x - b.x) <= ha.x + hb.x && Mathf.Abs(a.y - b.y) <= ha.y + hb.y;
            }
            return false;
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetContacts()
        {
            _contacts = new HashSet<(Collider2D, Collider2D)>();
        }

        public static bool IsTouching(Collider2D a, Collider2D b)
        {
            return _contacts.Contains((a, b)) || _contacts.Contains((b, a));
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
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (!a.Overlaps(b)) continue;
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

        static void Send(Collider2D to, Collider2D other, string message)
        {
            foreach (Component c in to.gameObject._components.ToArray())
            {
                if (c is MonoBehaviour && !c._destroyed) Messages.CallWithArgument(c, message, other);
            }
        }
    }
}

// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public partial class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException, where Unity throws
        /// a UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = _gameObject.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null) p._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!_gameObject.IsLive) return;
            bool isActive = _gameObject.activeInHierarchy;
            if (isActive == wasActive) return;
            List<GameObject> subtree = new List<GameObject>();
            _gameObject.CollectSubtree(subtree);
            foreach (GameObject go in subtree)
            {
                if (!go._activeSelf) continue;
                if (isActive) go.SendActivation();
                else go.SendDeactivation();
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public void SetAsLastSibling()
        {
            if (_parent == null) return;
            _parent._children.Remove(this);
            _parent._children.Add(this);
        }

        public void SetAsFirstSibling()
        {
            if (_parent == null) return;
            _parent._children.Remove(this);
            _parent._children.Insert(0, this);
        }

        /// <summary>Finds a descendant by a path of child names, "a/b/c".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in t._children)
                {
                    if (child.name == part && !child._destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Unity derives lossyScale from the full world matrix, so parent rotations mix the axes.
        /// This stub multiplies local scales component by component and ignores rotation.
        /// TransformPoint and InverseTransformPoint rely on it, so a rotated, non-uniformly scaled
        /// parent gives different world points than in Unity.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public Vector3 TransformDirection(Vector3 d)
        {
            return rotation * d;
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
    }

    public partial class RectTransform : Transform
    {
        /// <summary>
        /// This RectTransform adds nothing to Transform; Unity's anchors, pivot, sizeDelta and rect
        /// are not here.
        /// </summary>
        internal RectTransform()
        {
        }
    }
}

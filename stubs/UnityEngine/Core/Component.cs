// Stand-in for UnityEngine.Component and Behaviour: the lifecycle (Awake, OnEnable, OnDisable) and component lookups.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _enableSent;
        internal bool _started;

        public GameObject gameObject
        {
            // A destroyed component still gives its game object here, and transform still gives
            // its transform; Unity throws MissingReferenceException when a destroyed component is
            // used this way.
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(_gameObject, null) ? null : _gameObject._transform; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        internal virtual bool IsEnabledForMessages
        {
            get { return true; }
        }

        /// <summary>Awake the first time the object is active, then OnEnable when enabled.</summary>
        internal void Activate()
        {
            if (this is Transform) return;
            if (!_awoken)
            {
                _awoken = true;
                Messages.Call(this, "Awake");
            }
            if (!_destroyed && IsEnabledForMessages && !_enableSent && _gameObject.activeInHierarchy)
            {
                _enableSent = true;
                Messages.Call(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (_enableSent)
            {
                _enableSent = false;
                Messages.Call(this, "OnDisable");
            }
            if (this is MonoBehaviour mb) Engine.StopCoroutinesOf(mb);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(transform, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t._gameObject.activeInHierarchy) return;
            foreach (Component c in t._gameObject._components)
            {
                if (!c._destroyed && c is T tc) list.Add(tc);
            }
            foreach (Transform child in t._children)
            {
                CollectInChildren(child, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                if (!t._gameObject.activeInHierarchy) continue;
                T c = t._gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default(T);
        }
    }

    public partial class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        internal override bool IsEnabledForMessages
        {
            get { return m_Enabled; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (ReferenceEquals(_gameObject, null) || !_gameObject.IsLive || !_awoken || !_gameObject.activeInHierarchy) return;
                if (value && !_enableSent)
                {
                    _enableSent = true;
                    Messages.Call(this, "OnEnable");
                }
                else if (!value && _enableSent)
                {
                    _enableSent = false;
                    Messages.Call(this, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !ReferenceEquals(_gameObject, null) && _gameObject.activeInHierarchy; }
        }
    }
}

// Stand-in for UnityEngine.GameObject: hierarchy, SetActive with OnEnable/OnDisable, AddComponent/GetComponent, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _building;
        internal bool _dontDestroyOnLoad;

        public string tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        internal GameObject(string name, bool isAsset, bool building)
        {
            this.name = name;
            _isAsset = isAsset;
            _building = building;
            // Each object gets a RectTransform here, not only UI objects. In Unity a plain
            // GameObject has a Transform, and GetComponent<RectTransform>() on it gives null; here
            // it finds one on every object.
            _transform = new RectTransform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (!isAsset) Engine.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf) return false;
                Transform p = _transform._parent;
                return p == null || p._gameObject.activeInHierarchy;
            }
        }

        /// <summary>Live objects get messages; prefab assets and objects still being built do not.</summary>
        internal bool IsLive
        {
            get { return !_destroyed && !_isAsset && !_building; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            if (!IsLive)
            {
                _activeSelf = value;
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(subtree);
            bool[] before = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].activeInHierarchy;
            _activeSelf = value;
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                if (now) go.SendActivation();
                else go.SendDeactivation();
            }
        }

        internal void CollectSubtree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in _transform._children.ToArray())
            {
                child._gameObject.CollectSubtree(list);
            }
        }

        /// <summary>Awake (first time) and OnEnable for each enabled behaviour, as the object becomes active.</summary>
        internal void SendActivation()
        {
            foreach (Component c in _components.ToArray())
            {
                if (c._destroyed || !activeInHierarchy) continue;
                c.Activate();
            }
        }

        internal void SendDeactivation()
        {
            foreach (Component c in _components.ToArray())
            {
                if (c._destroyed) continue;
                c.Deactivate();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return _transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            if (IsLive && activeInHierarchy) c.Activate();
            return c;
        }

        internal Component AttachClone(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return _transform.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _transform.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _transform.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in _components.ToArray())
            {
                if (c._destroyed || !(c is MonoBehaviour)) continue;
                if (Messages.CallWithArgument(c, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        /// <summary>Finds an active object by name, or by a path "a/b" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = path.Substring(0, slash);
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (go._transform._parent != null || go.name != rootName || !go.activeInHierarchy) continue;
                    Transform t = go._transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}

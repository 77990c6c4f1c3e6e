// Stand-in for UnityEngine.Object: destroyed objects compare equal to null; Destroy is deferred to the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        static int _nextId = 1;
        readonly int _instanceId = _nextId++;
        internal bool _destroyed;
        internal string m_Name = "";

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c._gameObject, null) ? c._gameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c && !ReferenceEquals(c._gameObject, null)) c._gameObject.m_Name = value ?? "";
                else m_Name = value ?? "";
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && !this;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            // allowDestroyingAssets is ignored here, and assets are destroyed like any other
            // object. Unity refuses to destroy an asset unless that flag is true.
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.gameObject;
            if (go == null) return;
            // As in Unity, only a root object (with its children) can be kept across scene loads.
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects");
                return;
            }
            go._dontDestroyOnLoad = true;
        }

        /// <summary>
        /// Only these four Instantiate forms exist here; Unity's overloads that take a parent
        /// Transform are absent.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go._components)
                {
                    if (type.IsInstanceOfType(c) && !c._destroyed) result.Add(c);
                }
            }
            return result.ToArray();
        }
    }
}

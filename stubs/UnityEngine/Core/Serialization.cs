// Part of the engine stand-in: Instantiate's deep copy, and the references a scene or prefab file would hold (placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> _cache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>The fields Unity would serialize: public or [SerializeField], of a serializable type, not static, readonly or [NonSerialized].</summary>
        internal static List<FieldInfo> Of(Type type)
        {
            if (_cache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            _cache[type] = list;
            return list;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return !t.IsAbstract;
            // Any struct outside the System namespaces passes here, while Unity serializes a
            // custom struct only when it is marked [Serializable].
            if (t.IsValueType) return true;
            return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsElement(Type t)
        {
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
            return IsSerializable(t);
        }
    }

    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            if (sourceGo == null && original is Component comp) sourceGo = comp.gameObject;
            if (sourceGo == null)
            {
                // A copy made this way shares every list, array and plain object with the
                // original, whereas Unity's Instantiate of such an asset copies its serialized
                // data into new ones.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy._destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneStructure(sourceGo, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
            clone.name = sourceGo.name + "(Clone)";
            if (parent != null)
            {
                clone._transform._parent = parent;
                parent._children.Add(clone._transform);
                if (worldSpace)
                {
                    Vector3 p = sourceGo.transform.position;
                    Quaternion r = sourceGo.transform.rotation;
                    clone._transform.position = p;
                    clone._transform.rotation = r;
                }
            }
            if (position.HasValue) clone._transform.position = position.Value;
            if (rotation.HasValue) clone._transform.rotation = rotation.Value;
            Placeholders.Activate(clone);
            return (Object)map[original];
        }

        static GameObject CloneStructure(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, false, true);
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            go._activeSelf = src._activeSelf;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            map[src._transform] = go._transform;
            pairs.Add(new KeyValuePair<Component, Component>(src._transform, go._transform));
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component copy = go.AttachClone(c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src._transform._children)
            {
                if (child._destroyed) continue;
                GameObject childCopy = CloneStructure(child._gameObject, map, pairs);
                childCopy._transform._parent = go._transform;
                go._transform._children.Add(childCopy._transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields.Of(src.GetType()))
            {
                object value = CloneValue(f.GetValue(src), f.FieldType, map);
                if (!ReferenceEquals(value, Skip)) f.SetValue(dst, value);
            }
        }

        static object CloneValue(object value, Type declared, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array arr)
            {
                Type elem = t.GetElementType();
                Array copy = Array.CreateInstance(elem, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object v = CloneValue(arr.GetValue(i), elem, map);
                    if (!ReferenceEquals(v, Skip)) copy.SetValue(v, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elem = t.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    object v = CloneValue(item, elem, map);
                    copy.Add(ReferenceEquals(v, Skip) ? null : v);
                }
                return copy;
            }
            if (!SerializedFields.IsSerializable(t)) return Skip;
            // A plain object reached twice gives one shared copy here, whereas Unity serializes
            // such objects by value, so each field that held it gets its own copy.
            if (map.TryGetValue(value, out object done)) return done;
            object instance = New(t);
            map[value] = instance;
            CopyFields(value, instance, map);
            return instance;
        }

        internal static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }

    /// <summary>
    /// Stands in for the references a scene or prefab file would hold: each null serialized field of a game
    /// component gets a child named after the field, carrying that component.
    /// </summary>
    internal static class Placeholders
    {
        const int MaxDepth = 3;

        internal static void Fill(GameObject root)
        {
            List<GameObject> subtree = new List<GameObject>();
            root.CollectSubtree(subtree);
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (IsGameComponent(c.GetType())) FillComponent(c, root, 0, new List<Type>());
                }
            }
        }

        /// <summary>Ends the building of a hierarchy: Awake and OnEnable for what is active.</summary>
        internal static void Activate(GameObject root)
        {
            List<GameObject> subtree = new List<GameObject>();
            root.CollectSubtree(subtree);
            foreach (GameObject go in subtree) go._building = false;
            foreach (GameObject go in subtree)
            {
                if (!go._destroyed && go.activeInHierarchy) go.SendActivation();
            }
        }

        static bool IsGameComponent(Type t)
        {
            return t.Assembly.GetName().Name != "Stubs";
        }

        static bool IsSingleton(Type t)
        {
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && (b.Name == "BaseAllSceneSingleton`1" || b.Name == "BaseSingleSceneSingleton`1")) return true;
            }
            return false;
        }

        static void FillComponent(Component comp, GameObject root, int depth, List<Type> stack)
        {
            stack.Add(comp.GetType());
            foreach (FieldInfo f in SerializedFields.Of(comp.GetType()))
            {
                if (f.GetCustomAttribute<HideInInspector>() != null) continue;
                Type t = f.FieldType;
                object value = f.GetValue(comp);
                if (t == typeof(string))
                {
                    if (value == null) f.SetValue(comp, "");
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (value == null) f.SetValue(comp, value = Activator.CreateInstance(t));
                    // The entries a description made under the field's name: "field[0]", "field[1]"...
                    Type elem = t.GetGenericArguments()[0];
                    IList list = (IList)value;
                    if (list.Count == 0 && typeof(Object).IsAssignableFrom(elem))
                    {
                        for (int i = 0; FindDescendant(comp.gameObject, f.Name + "[" + i + "]") != null; i++)
                            list.Add(FindOrCreate(comp, f.Name + "[" + i + "]", elem, root, depth, stack));
                    }
                }
                else if (t.IsArray)
                {
                    Type elem = t.GetElementType();
                    if (value == null)
                    {
                        // An array no initializer sized has the entries a description made: "field[0]", "field[1]"...
                        int n = 0;
                        while (typeof(Object).IsAssignableFrom(elem) && FindDescendant(comp.gameObject, f.Name + "[" + n + "]") != null) n++;
                        f.SetValue(comp, value = Array.CreateInstance(elem, n));
                    }
                    if (typeof(Object).IsAssignableFrom(elem))
                    {
                        Array arr = (Array)value;
                        for (int i = 0; i < arr.Length; i++)
                        {
                            if (!ReferenceEquals(arr.GetValue(i), null)) continue;
                            object made = FindOrCreate(comp, f.Name + "[" + i + "]", elem, root, depth, stack);
                            if (made != null) arr.SetValue(made, i);
                        }
                    }
                }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    if (!ReferenceEquals(value, null)) continue;
                    // In Unity a reference field that the scene or prefab left unassigned stays
                    // null, while here it may get an object found or made under the field's name.
                    object made = FindOrCreate(comp, f.Name, t, root, depth, stack);
                    if (made != null) f.SetValue(comp, made);
                }
                else if (!t.IsValueType && value == null && SerializedFields.IsSerializable(t))
                {
                    f.SetValue(comp, Cloner.New(t));
                }
            }
            stack.RemoveAt(stack.Count - 1);
        }

        static object FindOrCreate(Component owner, string name, Type t, GameObject root, int depth, List<Type> stack)
        {
            bool isGo = t == typeof(GameObject);
            bool isTransform = t == typeof(Transform) || t == typeof(RectTransform);
            // An abstract type (a field of a base class) takes a child a description made with a derived component.
            bool isComponent = typeof(Component).IsAssignableFrom(t) && !t.ContainsGenericParameters;
            if (!isGo && !isTransform && !isComponent) return null;
            if (isComponent && !isTransform && IsSingleton(t)) return null;
            GameObject found = FindDescendant(owner.gameObject, name);
            if (found == null)
            {
                if (isComponent && !isTransform && (t.IsAbstract || depth >= MaxDepth || stack.Contains(t))) return null;
                found = new GameObject(name, owner.gameObject._isAsset, owner.gameObject._building);
                found._transform._parent = owner.transform;
                owner.transform._children.Add(found._transform);
            }
            if (isGo) return found;
            if (isTransform) return found._transform;
            Component existing = found.GetComponent(t);
            if (existing != null || t.IsAbstract) return existing;
            Component added = found.AddComponent(t);
            if (IsGameComponent(t)) FillComponent(added, root, depth + 1, stack);
            return added;
        }

        static GameObject FindDescendant(GameObject from, string name)
        {
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(from._transform);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                foreach (Transform child in t._children)
                {
                    if (child._gameObject.name == name) return child._gameObject;
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}

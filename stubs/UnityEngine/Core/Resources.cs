// Stand-in for UnityEngine.Resources and TextAsset: text assets, prefab descriptions (*.prefab) and blank art placeholders from Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        public TextAsset()
        {
            _bytes = new byte[0];
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(_bytes); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only these extensions load as a TextAsset here, while Unity also imports text assets
        /// from other extensions, such as .html, .htm and .yaml.
        /// </summary>
        static readonly string[] TextExtensions = { ".json", ".txt", ".xml", ".bytes", ".csv" };
        static readonly Dictionary<string, string> ArtTypes = new Dictionary<string, string>
        {
            { ".png", "UnityEngine.Texture2D" },
            { ".jpg", "UnityEngine.Texture2D" },
            { ".wav", "UnityEngine.AudioClip" },
            { ".ogg", "UnityEngine.AudioClip" },
            { ".mp3", "UnityEngine.AudioClip" },
            { ".mat", "UnityEngine.Material" },
        };
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        static Dictionary<string, List<Type>> _componentTypes;

        internal static string Root
        {
            get { return Path.Combine(Application.dataPath, "Resources"); }
        }

        internal static void ClearCache()
        {
            _cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (_cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object loaded = LoadFile(path, systemTypeInstance);
            if (loaded != null) _cache[key] = loaded;
            return loaded;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).OfType<T>().ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            string dir = Path.Combine(Root, path);
            // Only a folder is read here, so when path names a single file this stub returns an
            // empty array, whereas Unity returns the assets in that file.
            if (!Directory.Exists(dir)) return result.ToArray();
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(Root, file);
                rel = Path.ChangeExtension(rel, null).Replace(Path.DirectorySeparatorChar, '/');
                Object o = Load(rel, systemTypeInstance);
                if (o != null && systemTypeInstance.IsInstanceOfType(o) && !result.Contains(o)) result.Add(o);
            }
            return result.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // The object is only dropped from the cache and stays usable, so a later Load of the
            // same path makes a new object, whereas Unity frees the asset's memory.
            foreach (string key in _cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList())
            {
                _cache.Remove(key);
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed and the operation is done at once, while Unity unloads unreferenced
            // assets in the background.
            return new AsyncOperation { _isDone = true };
        }

        static Object LoadFile(string path, Type type)
        {
            string basePath = Path.Combine(Root, path);
            if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(basePath + ".prefab"))
            {
                return BuildPrefab(path, File.ReadAllLines(basePath + ".prefab"));
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in TextExtensions)
                {
                    if (File.Exists(basePath + ext))
                    {
                        return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = Path.GetFileName(path) };
                    }
                }
            }
            foreach (KeyValuePair<string, string> art in ArtTypes)
            {
                if (!File.Exists(basePath + art.Key)) continue;
                Type made = typeof(Engine).Assembly.GetType(art.Value);
                if (!type.IsAssignableFrom(made))
                {
                    Type asked = typeof(Engine).Assembly.GetType("UnityEngine.Sprite");
                    if (asked == null || !type.IsAssignableFrom(asked)) continue;
                    made = asked;
                }
                // The placeholder holds none of the file's contents: a Texture2D, AudioClip,
                // Material or Sprite made here is blank, where Unity returns the imported image,
                // sound or material.
                Object placeholder = (Object)Cloner.New(made);
                placeholder.name = Path.GetFileName(path);
                return placeholder;
            }
            return null;
        }

        /// <summary>
        /// A prefab description: lines without ':' name the root's component classes; "child/path: A B" makes that child
        /// with those components; '#' starts a comment.
        /// </summary>
        static GameObject BuildPrefab(string path, string[] lines)
        {
            GameObject root = new GameObject(Path.GetFileName(path), true, false);
            Describe(root, lines, "Prefab " + path);
            Placeholders.Fill(root);
            return root;
        }

        /// <summary>
        /// Applies description lines to an object being built (a prefab, or a scene's root). Besides class names, a line
        /// may hold `inactive`, `tag=&lt;tag&gt;`, and `Class.member=value`, which sets a field or property of that
        /// component of the line's object (numbers, true/false, enum names, vectors as x|y|z; for a reference, the path of a
        /// child of the line's object or, starting with '/', of the root; for a list or array, paths with '|' between them), as the values a
        /// prefab or scene file would hold.
        /// </summary>
        internal static void Describe(GameObject root, IEnumerable<string> lines, string what)
        {
            foreach (string raw in lines)
            {
                string line = raw;
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                line = line.Trim();
                if (line.Length == 0) continue;
                GameObject target = root;
                string classes = line;
                int colon = line.IndexOf(':');
                if (colon >= 0)
                {
                    target = MakePath(root, line.Substring(0, colon).Trim());
                    classes = line.Substring(colon + 1);
                }
                foreach (string name in classes.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (name == "inactive")
                    {
                        target._activeSelf = false;
                        continue;
                    }
                    int eq = name.IndexOf('=');
                    if (eq >= 0)
                    {
                        SetValue(root, target, name.Substring(0, eq), name.Substring(eq + 1), what);
                        continue;
                    }
                    Type t = FindComponentType(name);
                    if (t == null) throw new InvalidOperationException(what + ": no component class " + name);
                    if (target.GetComponent(t) == null || t == typeof(Transform)) target.AddComponent(t);
                }
            }
        }

        static void SetValue(GameObject root, GameObject target, string key, string text, string what)
        {
            if (key == "tag")
            {
                target.tag = text;
                return;
            }
            int dot = key.LastIndexOf('.');
            Type t = dot > 0 ? FindComponentType(key.Substring(0, dot)) : null;
            Component c = t == null ? null : target.GetComponent(t);
            if (c == null) throw new InvalidOperationException(what + ": no component for " + key + " on " + target.name);
            string member = key.Substring(dot + 1);
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            System.Reflection.FieldInfo f = c.GetType().GetField(member, flags);
            System.Reflection.PropertyInfo p = f == null ? c.GetType().GetProperty(member, flags) : null;
            if (f == null && p == null) throw new InvalidOperationException(what + ": no member " + key);
            Type type = f != null ? f.FieldType : p.PropertyType;
            object value;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                // A listener the file wires in: "[path]>Class.Method" or "[path]>Class.Method(argument)", the path as for references.
                int arrow = text.IndexOf('>');
                string path = text.Substring(0, arrow), call = text.Substring(arrow + 1), argument = null;
                int open = call.IndexOf('(');
                if (open >= 0)
                {
                    argument = call.Substring(open + 1, call.Length - open - 2);
                    call = call.Substring(0, open);
                }
                GameObject at = path.Length == 0 ? target : path.StartsWith("/") ? MakePath(root, path) : MakePath(target, path);
                int callDot = call.LastIndexOf('.');
                Object listener = Reference(at, FindComponentType(call.Substring(0, callDot)));
                Events.UnityEventBase unityEvent = (Events.UnityEventBase)(f != null ? f.GetValue(c) : p.GetValue(c));
                unityEvent.AddPersistentCall(listener, call.Substring(callDot + 1), argument);
                return;
            }
            Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (typeof(Object).IsAssignableFrom(elem ?? type))
            {
                // References: child paths under the line's object ('/' first: from the root), '|' between the entries of a list.
                Object[] found = text.Split('|').Select(part => Reference(part.StartsWith("/") ? MakePath(root, part) : MakePath(target, part), elem ?? type)).ToArray();
                if (elem == null) value = found[0];
                else if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(elem, found.Length);
                    Array.Copy(found, arr, found.Length);
                    value = arr;
                }
                else
                {
                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                    foreach (Object o in found) list.Add(o);
                    value = list;
                }
                if (f != null) f.SetValue(c, value);
                else p.SetValue(c, value);
                return;
            }
            System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
            float[] n = type == typeof(Vector2) || type == typeof(Vector3) ? text.Split('|').Select(x => float.Parse(x, inv)).ToArray() : null;
            if (type == typeof(Vector2)) value = new Vector2(n[0], n[1]);
            else if (type == typeof(Vector3)) value = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            else if (type.IsEnum) value = Enum.Parse(type, text);
            else value = Convert.ChangeType(text, type, inv);
            if (f != null) f.SetValue(c, value);
            else p.SetValue(c, value);
        }

        static Object Reference(GameObject go, Type t)
        {
            if (t == typeof(GameObject)) return go;
            if (t == typeof(Transform) || t == typeof(RectTransform)) return go.transform;
            return go.GetComponent(t) ?? go.AddComponent(t);
        }

        static GameObject MakePath(GameObject root, string childPath)
        {
            GameObject at = root;
            foreach (string part in childPath.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in at._transform._children)
                {
                    if (child._gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    GameObject made = new GameObject(part, root._isAsset, root._building);
                    made._transform._parent = at._transform;
                    at._transform._children.Add(made._transform);
                    next = made._transform;
                }
                at = next._gameObject;
            }
            return at;
        }

        /// <summary>A component class by simple or full name; the game's own (global namespace) first.</summary>
        internal static Type FindComponentType(string name)
        {
            if (_componentTypes == null || !_componentTypes.ContainsKey(name))
            {
                _componentTypes = new Dictionary<string, List<Type>>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type t in types)
                    {
                        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters) continue;
                        foreach (string key in new[] { t.Name, t.FullName })
                        {
                            if (!_componentTypes.TryGetValue(key, out List<Type> list)) _componentTypes[key] = list = new List<Type>();
                            if (!list.Contains(t)) list.Add(t);
                        }
                    }
                }
            }
            if (!_componentTypes.TryGetValue(name, out List<Type> found)) return null;
            return found.FirstOrDefault(t => t.Namespace == null) ?? found.FirstOrDefault(t => t.Namespace.StartsWith("UnityEngine")) ?? found[0];
        }
    }
}

// Stand-in for UnityEngine.Shader: Find gives a named shader; global keywords are only recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        private static readonly HashSet<string> _keywords = new HashSet<string>();

        private Shader() { }

        /// <summary>The shader of that name (the same object on each call).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!_shaders.TryGetValue(name, out Shader s) || s == null)
            {
                s = new Shader { name = name };
                _shaders[name] = s;
            }
            return s;
        }

        public static void EnableKeyword(string keyword) => _keywords.Add(keyword);

        /// <summary>Every shader runs here.</summary>
        public bool isSupported => true;
    }
}

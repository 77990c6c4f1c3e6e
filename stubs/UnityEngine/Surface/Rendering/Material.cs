// Stand-in for UnityEngine.Material: a shader reference and the named colors, vectors and floats set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        /// <summary>A blank material (what a placeholder .mat asset loads as).</summary>
        public Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of source: same shader and property values.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            foreach (KeyValuePair<string, Color> kv in source._colors) _colors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Vector4> kv in source._vectors) _vectors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, float> kv in source._floats) _floats[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }

        /// <summary>The "_Color" property; white until set.</summary>
        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => _colors[name] = value;

        public Color GetColor(string name) => _colors.TryGetValue(name, out Color c) ? c : Color.white;

        public void SetVector(string name, Vector4 value) => _vectors[name] = value;

        public void SetFloat(string name, float value) => _floats[name] = value;
    }
}

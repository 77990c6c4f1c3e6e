// Stand-in for UnityEngine.LayerMask: layer names to numbers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; the project's own layers (e.g. "MYUI") get numbers from 8 up as they are first asked for.
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
        };
        private static int _nextUserLayer = 8;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (!_layers.TryGetValue(layerName, out int layer))
            {
                if (_nextUserLayer > 31) return -1;
                layer = _nextUserLayer++;
                _layers[layerName] = layer;
            }
            return layer;
        }
    }
}

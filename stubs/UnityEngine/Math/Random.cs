// Stand-in for UnityEngine.Random: a System.Random seeded by `seed`, with Unity's range semantics.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int _seed = Environment.TickCount;
        private static System.Random _rng = new System.Random(_seed);

        /// <summary>Setting the seed restarts the sequence, so the same seed gives the same numbers.</summary>
        public static int seed
        {
            get => _seed;
            set { _seed = value; _rng = new System.Random(value); }
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(_rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));

        /// <summary>Float range: min and max both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>Int range: min included, max excluded; min when they are equal; (max, min] when max &lt; min.</summary>
        public static int Range(int min, int max)
        {
            if (max > min) return (int)(min + (long)(_rng.NextDouble() * ((long)max - min)));
            if (max == min) return min;
            return (int)(min - (long)(_rng.NextDouble() * ((long)min - max)));
        }
    }
}

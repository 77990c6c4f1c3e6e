// Stand-in for UnityEngine.Animator: Play sets the state and restarts its normalizedTime, which grows by one per second of game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2,
    }

    /// <summary>The state a layer is in and how far it has played (1 = one full length).</summary>
    public struct AnimatorStateInfo
    {
        private readonly string _name;
        private readonly float _normalizedTime;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            _normalizedTime = normalizedTime;
        }

        public bool IsName(string name) => name == _name;

        public float normalizedTime => _normalizedTime;
    }

    public sealed class Animator : Behaviour
    {
        [SerializeField] private string m_StateName = "";
        [SerializeField] private float m_Speed = 1f;
        [SerializeField] private AnimatorUpdateMode m_UpdateMode = AnimatorUpdateMode.Normal;

        private float _normalizedTime;
        private bool _initialized;
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        /// <summary>True once the animator has been enabled on an active object.</summary>
        public bool isInitialized => _initialized;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        /// <summary>
        /// Switches to the state from normalizedTime. Without a time (-Infinity, the default) a new state starts at 0 and
        /// the state already playing goes on where it is, as in Unity.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            stateName = stateName ?? "";
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == m_StateName) return;
                normalizedTime = 0f;
            }
            m_StateName = stateName;
            _normalizedTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_StateName, _normalizedTime);

        public void SetBool(string name, bool value) => _bools[name] = value;

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool b) && b;

        void OnEnable()
        {
            _initialized = true;
        }

        void Update()
        {
            float dt = m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            _normalizedTime += dt * m_Speed;
        }
    }
}

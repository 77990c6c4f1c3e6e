// Stand-in for UnityEngine.Animation (legacy): Play starts the clip, which lasts one second unless it loops.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;

        private bool _playing;
        private string _clipName = "";
        private float _time;

        /// <summary>Loop and PingPong play until stopped; other modes stop after one second.</summary>
        public WrapMode wrapMode
        {
            get => m_WrapMode;
            set => m_WrapMode = value;
        }

        public bool Play() => Play("");

        public bool Play(string animation)
        {
            _clipName = animation ?? "";
            _time = 0f;
            _playing = true;
            return true;
        }

        void Update()
        {
            if (!_playing) return;
            _time += Time.deltaTime;
            if (m_WrapMode != WrapMode.Loop && m_WrapMode != WrapMode.PingPong && _time >= 1f) _playing = false;
        }
    }
}

// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: play state only, no sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>A blank clip (what a placeholder .wav/.ogg/.mp3 loads as).</summary>
        public AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;

        private bool _playing;
        private bool _paused;
        private AudioClip _lastOneShot;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        public bool playOnAwake
        {
            get => m_PlayOnAwake;
            set => m_PlayOnAwake = value;
        }

        /// <summary>True from Play until Stop or Pause (a clip here has no length, so it never ends by itself).</summary>
        public bool isPlaying => _playing && !_paused;

        /// <summary>The clip of the last PlayOneShot (one-shots do not change isPlaying here).</summary>
        public AudioClip lastOneShot => _lastOneShot;

        public void Play()
        {
            _playing = true;
            _paused = false;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        public void Pause()
        {
            if (_playing) _paused = true;
        }

        public void UnPause()
        {
            _paused = false;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            _lastOneShot = clip;
        }

        void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }

        void OnDisable()
        {
            _playing = false;
            _paused = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        private static float _volume = 1f;

        /// <summary>Pauses every sound (stored only).</summary>
        public static bool pause { get; set; }

        /// <summary>The master volume, 0..1 (stored only).</summary>
        public static float volume
        {
            get => _volume;
            set => _volume = value;
        }
    }
}

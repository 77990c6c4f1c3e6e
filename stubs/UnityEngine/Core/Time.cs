// Stand-in for UnityEngine.Time: a fixed step per frame, deltaTime = timeScale / Application.targetFrameRate.
namespace UnityEngine
{
    public static class Time
    {
        static float _time;
        static float _unscaledTime;
        static float _deltaTime;
        static int _frameCount;
        internal static bool _inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        /// <summary>The length of one frame in real seconds.</summary>
        internal static float FrameLength
        {
            get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
        }

        internal static void ResetClock()
        {
            _time = 0f;
            _unscaledTime = 0f;
            _deltaTime = 0f;
            _frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance()
        {
            _frameCount++;
            _deltaTime = FrameLength * timeScale;
            _time += _deltaTime;
            _unscaledTime += FrameLength;
        }

        public static float deltaTime
        {
            get { return _inFixedStep ? fixedDeltaTime : _deltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameLength; }
        }

        public static float time
        {
            get { return _time; }
        }

        public static float realtimeSinceStartup
        {
            // Like unscaledDeltaTime, this adds up fixed frame lengths instead of measuring
            // wall-clock time as Unity does, so it advances only when a frame does.
            get { return _unscaledTime; }
        }

        public static int frameCount
        {
            get { return _frameCount; }
        }
    }
}

// Stand-in for UnityEngine.Debug: info lines go to Engine.LogWriter (none by default), warnings to it and to standard error, errors to standard error and Engine.Errors.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.LogWriter?.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Engine.LogWarning("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Engine.LogError("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Engine.LogError("Exception: " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition) LogError("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) LogError("Assertion failed: " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}

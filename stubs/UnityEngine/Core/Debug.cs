// Stand-in for UnityEngine.Debug: info lines go to Engine.LogWriter (none by default), warnings and errors to it and to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.LogWriter?.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Engine.LogWarning("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Engine.LogError("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.LogError("Exception: " + exception);
        }
    }
}

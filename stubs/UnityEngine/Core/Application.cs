// Stand-in for UnityEngine.Application: paths (persistentDataPath from GAME_PERSISTENT_DATA_PATH), platform Android (the game's own, never the editor), Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string _dataPath;

        public static int targetFrameRate = -1;

        /// <summary>The absolute path of the Assets folder: found upward from the working folder, then from the program's folder.</summary>
        public static string dataPath
        {
            get
            {
                if (_dataPath == null)
                {
                    _dataPath = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory) ?? Path.GetFullPath("Assets");
                }
                return _dataPath;
            }
        }

        static string FindAssets(string from)
        {
            for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "Assets");
                if (Directory.Exists(Path.Combine(candidate, "Resources"))) return candidate;
            }
            return null;
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// <summary>From the environment variable GAME_PERSISTENT_DATA_PATH (each test run gives its own); else ./save.</summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                string path = string.IsNullOrEmpty(env) ? Path.GetFullPath("save") : env;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>Sends OnApplicationQuit and asks the Player to stop its frame loop.</summary>
        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.SendToAll("OnApplicationQuit", null);
            Engine.QuitRequested = true;
        }
    }
}

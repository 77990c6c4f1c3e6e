// Stand-in for UnityEngine.PlayerPrefs: a JSON file (PlayerPrefs.json) in Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store _store;
        static string _loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        /// <summary>Reads the file again (the Engine does this on Reset, as a new start of the player would).</summary>
        internal static void Reload()
        {
            _store = null;
        }

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (_store == null || _loadedFrom != path)
                {
                    _loadedFrom = path;
                    _store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                }
                return _store;
            }
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
            // Each set writes the whole file at once, whereas Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value ?? "";
            Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            _store = new Store();
            _loadedFrom = FilePath;
            Save();
        }
    }
}

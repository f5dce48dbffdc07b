// Stand-in for the Unity engine API (UnityEngine.PlayerPrefs): preferences kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// Ints, floats and strings by key, kept in the file named by env var UNITY_PLAYERPREFS
    /// (default ~/.local/share/archery/playerprefs.json); Save writes the file.
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };

        static Store s_Store;

        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (!string.IsNullOrEmpty(path)) return path;
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return Path.Combine(home, ".local", "share", "archery", "playerprefs.json");
            }
        }

        static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                s_Store = new Store();
                string path = FilePath;
                if (File.Exists(path))
                {
                    try
                    {
                        Store loaded = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), s_Json);
                        if (loaded != null)
                        {
                            if (loaded.ints != null) s_Store.ints = loaded.ints;
                            if (loaded.floats != null) s_Store.floats = loaded.floats;
                            if (loaded.strings != null) s_Store.strings = loaded.strings;
                        }
                    }
                    catch (Exception e)
                    {
                        Host.Print("PlayerPrefs: cannot read " + path + ": " + e.Message);
                    }
                }
                return s_Store;
            }
        }

        /// Forgets the cache; the next access reads the file again.
        internal static void DropCache() { s_Store = null; }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return Data.floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key) { Remove(key); }

        public static void DeleteAll()
        {
            Data.ints.Clear();
            Data.floats.Clear();
            Data.strings.Clear();
        }

        /// Writes the file.
        public static void Save()
        {
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(Data, s_Json));
            File.Move(temp, path, true);
        }
    }
}

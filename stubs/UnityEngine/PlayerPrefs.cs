// Stand-in for the Unity engine API (UnityEngine.PlayerPrefs): preferences kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// Strings by key, kept in the file named by env var UNITY_PLAYERPREFS
    /// (default ~/.local/share/archery/playerprefs.json); Save writes the file.
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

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
                if (s_Store == null)
                    s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return s_Store;
            }
        }

        /// Forgets the cache; the next access reads the file again.
        internal static void DropCache() { s_Store = null; }

        public static void SetString(string key, string value) { Data.strings[key] = value; }

        public static string GetString(string key)
        {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : "";
        }

        public static bool HasKey(string key) { return Data.strings.ContainsKey(key); }

        public static void DeleteAll() { Data.strings.Clear(); }

        /// Writes the file.
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}

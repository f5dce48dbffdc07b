// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): PlayerPrefs with hashed keys and encoded values.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each entry is stored in PlayerPrefs under a hash of its key. Its value is written as a type letter and
    /// invariant text (floats as their bit pattern, so they read back bit for bit), XORed with a byte stream
    /// seeded from the key and then Base64-encoded.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static int GetInt(string key, int defaultValue = 0)
        {
            string text = Read(key);
            return text == null ? defaultValue : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Write(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            string text = Read(key);
            return text == null ? defaultValue : text == "1";
        }

        public static void SetBool(string key, bool value)
        {
            Write(key, 'b', value ? "1" : "0");
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string text = Read(key);
            return text == null ? defaultValue : FloatFromText(text);
        }

        public static void SetFloat(string key, float value)
        {
            Write(key, 'f', FloatToText(value));
        }

        public static string GetString(string key, string defaultValue)
        {
            string text = Read(key);
            return text == null ? defaultValue : text;
        }

        public static void SetString(string key, string value)
        {
            Write(key, 's', value);
        }

        public static Vector3 GetVector3(string key, Vector3 defaultValue)
        {
            string text = Read(key);
            if (text == null)
            {
                return defaultValue;
            }
            string[] parts = text.Split(',');
            return new Vector3(FloatFromText(parts[0]), FloatFromText(parts[1]), FloatFromText(parts[2]));
        }

        public static void SetVector3(string key, Vector3 value)
        {
            Write(key, 'v', FloatToText(value.x) + "," + FloatToText(value.y) + "," + FloatToText(value.z));
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(StoredKey(key));
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        static string FloatToText(float value)
        {
            return BitConverter.SingleToInt32Bits(value).ToString("X8", CultureInfo.InvariantCulture);
        }

        static float FloatFromText(string text)
        {
            return BitConverter.Int32BitsToSingle(int.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        // FNV-1a 64-bit hash of the key, then mixed so that similar keys look unrelated; the same on every run,
        // unlike string.GetHashCode.
        static ulong Hash(string key)
        {
            ulong hash = 14695981039346656037UL;
            foreach (byte b in Encoding.UTF8.GetBytes(key))
            {
                hash = (hash ^ b) * 1099511628211UL;
            }
            hash = (hash ^ (hash >> 30)) * 0xBF58476D1CE4E5B9UL;
            hash = (hash ^ (hash >> 27)) * 0x94D049BB133111EBUL;
            return hash ^ (hash >> 31);
        }

        static string StoredKey(string key)
        {
            return "ob_" + Hash(key).ToString("x16", CultureInfo.InvariantCulture);
        }

        // XORs the bytes with a stream from a linear congruential generator seeded by the key; applying it twice restores them.
        static byte[] Scramble(string key, byte[] bytes)
        {
            ulong state = Hash("value:" + key);
            for (int i = 0; i < bytes.Length; i++)
            {
                state = state * 6364136223846793005UL + 1442695040888963407UL;
                bytes[i] ^= (byte)(state >> 56);
            }
            return bytes;
        }

        static void Write(string key, char type, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(type + text);
            PlayerPrefs.SetString(StoredKey(key), Convert.ToBase64String(Scramble(key, bytes)));
        }

        // The stored text of the key, else null.
        static string Read(string key)
        {
            string storedKey = StoredKey(key);
            if (!PlayerPrefs.HasKey(storedKey))
            {
                return null;
            }
            byte[] bytes = Scramble(key, Convert.FromBase64String(PlayerPrefs.GetString(storedKey)));
            string text = Encoding.UTF8.GetString(bytes);
            return text.Substring(1);
        }
    }
}

// Stand-in for Unity's PlayerPrefs (UnityEngine): a JSON file under the home folder (GAME_PREFS_PATH moves it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [type, value] with type "int", "float" or "string"
        static Dictionary<string, string[]> data;

        static string FilePath =>
            Environment.GetEnvironmentVariable("GAME_PREFS_PATH") is string p && p != "" ? p
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "rpg-standin", "playerprefs.json");

        static Dictionary<string, string[]> Data
        {
            get
            {
                if (data == null)
                {
                    string f = FilePath;
                    data = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(f)) : null;
                    data ??= new Dictionary<string, string[]>();
                }
                return data;
            }
        }

        /// <summary>Forgets the cached values; the next call reads the file again.</summary>
        internal static void Reset() { data = null; }

        public static void Save()
        {
            string f = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(f)));
            File.WriteAllText(f, JsonSerializer.Serialize(Data));
        }

        /// <summary>
        /// Every Set writes the whole file at once. Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, string type, string value) { Data[key] = new[] { type, value }; Save(); }
        static string Get(string key, string type) => Data.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "string", value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "float") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
    }
}

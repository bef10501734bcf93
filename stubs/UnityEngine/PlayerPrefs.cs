// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        static readonly object s_lock = new object();
        static Dictionary<string, object> s_data;
        /// <summary>
        /// Prefs are kept in a JSON file under persistentDataPath, grouped as ints, floats and
        /// strings; Unity keeps them in platform storage such as the registry or a plist file.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, object> Data => s_data ??= Load();

        static Dictionary<string, object> Load() {
            var data = new Dictionary<string, object>();
            try {
                if (!File.Exists(FilePath)) return data;
                using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                foreach (var kind in doc.RootElement.EnumerateObject())
                    foreach (var p in kind.Value.EnumerateObject())
                        data[p.Name] = kind.Name == "ints" ? p.Value.GetInt32() : kind.Name == "floats" ? p.Value.GetSingle() : p.Value.GetString();
            } catch (Exception e) {
                Debug.LogWarning("PlayerPrefs could not be read: " + e.Message);
            }
            return data;
        }

        public static void Save() {
            lock (s_lock) {
                Dictionary<string, object> Of<T>() => Data.Where(kv => kv.Value is T).ToDictionary(kv => kv.Key, kv => kv.Value);
                var all = new Dictionary<string, Dictionary<string, object>> { ["ints"] = Of<int>(), ["floats"] = Of<float>(), ["strings"] = Of<string>() };
                var tmp = FilePath + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(tmp, FilePath, true);
            }
        }

        public static void Reload() { lock (s_lock) s_data = null; }

        static T Get<T>(string key, T defaultValue) {
            lock (s_lock) return Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }
        static void Set(string key, object value) { lock (s_lock) Data[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) { lock (s_lock) return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_lock) Data.Remove(key); }
        public static void DeleteAll() { lock (s_lock) Data.Clear(); }
    }
}

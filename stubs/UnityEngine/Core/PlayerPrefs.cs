// Stand-in for the engine's PlayerPrefs: kept in memory, loaded from the JSON file named by
// PLAYERPREFS_FILE (default ./playerprefs.json) at first use and on Engine.Reset, written by Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static Store S { get { if (store == null) Load(); return store; } }
        /// <summary>
        /// Values live in memory and in this JSON file in the working directory, unlike Unity,
        /// which keeps them in the platform's own store.
        /// </summary>
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p.Length > 0 ? p : "playerprefs.json";

        internal static void Load()
        {
            store = new Store();
            try
            {
                if (File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
        }

        /// <summary>
        /// Only this call writes the file in this stub, while Unity also writes preferences when
        /// the application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true }));

        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
    }
}

// Stand-in for the Unity engine's PlayerPrefs, kept in a JSON file (not Unity's code).
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keys live in &lt;Application.persistentDataPath&gt;/PlayerPrefs.json as a JSON object
    /// (ints as integers, floats as numbers with a point, strings as strings). The file is read at
    /// the first access (again after Engine.Reset or when the path changes) and written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static JObject data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static JObject Data
        {
            get
            {
                string path = FilePath;
                if (data == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    data = new JObject();
                    if (File.Exists(path))
                    {
                        try { data = JObject.Parse(File.ReadAllText(path)); }
                        catch (JsonException e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); }
                    }
                }
                return data;
            }
        }

        internal static void Unload() => data = null;

        public static int GetInt(string key, int defaultValue = 0) =>
            Data[key] is JValue v && v.Type == JTokenType.Integer ? (int)(long)v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Data[key] is JValue v && v.Type == JTokenType.Float ? (float)(double)v : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Data[key] is JValue v && v.Type == JTokenType.String ? (string)v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, new JValue((long)value));

        public static void SetFloat(string key, float value) => Set(key, new JValue((double)value));

        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));

        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Data.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Data.RemoveAll();
            Save();
        }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            File.WriteAllText(temp, Data.ToString(Formatting.Indented));
            File.Move(temp, path, true);
        }

        static void Set(string key, JValue value)
        {
            Data[key] = value;
            Save();
        }
    }
}

// Stand-in for the Unity engine (headless): PlayerPrefs, kept in PlayerPrefs.json beside the program (read at first use, written on each change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly string _path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        private static readonly Dictionary<string, object> _values = Load();

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static bool HasKey(string key)
        {
            lock (_values)
            {
                return _values.ContainsKey(key);
            }
        }

        public static void DeleteAll()
        {
            lock (_values)
            {
                _values.Clear();
                Save();
            }
        }

        // The file's numbers are ints and its strings strings, as SetInt and SetString wrote them.
        private static Dictionary<string, object> Load()
        {
            if (!File.Exists(_path))
            {
                return new Dictionary<string, object>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_path))
                .ToDictionary(p => p.Key, p => p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString());
        }

        private static void Set(string key, object value)
        {
            lock (_values)
            {
                _values[key] = value;
                Save();
            }
        }

        private static void Save()
        {
            File.WriteAllText(_path, JsonSerializer.Serialize(_values));
        }

        // A key of another type reads as the default, as in Unity.
        private static T Get<T>(string key, T defaultValue)
        {
            lock (_values)
            {
                object value;
                return _values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
            }
        }
    }
}

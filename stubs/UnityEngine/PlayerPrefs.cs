// Stand-in for the Unity engine (headless, in memory): PlayerPrefs, kept in memory for the process.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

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
            }
        }

        private static void Set(string key, object value)
        {
            lock (_values)
            {
                _values[key] = value;
            }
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

// Stand-in for the Unity engine's PlayerPrefs (UnityEngine).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    // Key-value settings kept in <Application.persistentDataPath>/PlayerPrefs.json. Loaded on first
    // use (again when persistentDataPath changes) and written whenever a value changes.
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        private static Store store;
        private static string loadedPath;

        /// <summary>
        /// The engine keeps these values in the platform's own store, such as the registry on
        /// Windows, not in a JSON file. It writes them out on Save or when the application quits
        /// rather than on every change.
        /// </summary>
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                string path = FilePath;
                if (store == null || path != loadedPath)
                {
                    loadedPath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            if (!Data.ints.TryGetValue(key, out int old) || old != value)
            {
                DeleteKeyInMemory(key);
                store.ints[key] = value;
                Save();
            }
        }

        public static void SetFloat(string key, float value)
        {
            if (!Data.floats.TryGetValue(key, out float old) || old != value)
            {
                DeleteKeyInMemory(key);
                store.floats[key] = value;
                Save();
            }
        }

        public static void SetString(string key, string value)
        {
            value ??= "";
            if (!Data.strings.TryGetValue(key, out string old) || old != value)
            {
                DeleteKeyInMemory(key);
                store.strings[key] = value;
                Save();
            }
        }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(Data, options));
        }

        private static void DeleteKeyInMemory(string key)
        {
            Data.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }
    }
}

// Stand-in for Unity's PlayerPrefs: a dictionary kept in PlayerPrefs.json under Application.persistentDataPath (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); }
        }

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (store == null || loadedFrom != path)
                {
                    store = Load(path);
                    loadedFrom = path;
                }
                return store;
            }
        }

        static Store Load(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    Store s = JsonSerializer.Deserialize<Store>(File.ReadAllText(path));
                    if (s != null)
                    {
                        s.Ints = s.Ints ?? new Dictionary<string, int>();
                        s.Floats = s.Floats ?? new Dictionary<string, float>();
                        s.Strings = s.Strings ?? new Dictionary<string, string>();
                        return s;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return new Store();
        }

        // Written on each change, so progress survives however the program ends.
        static void Changed()
        {
            Save();
        }

        /// <summary>
        /// Unity holds PlayerPrefs changes in memory and writes them to disk when this is called or
        /// when the application quits. Here every Set and Delete already writes the file through
        /// Changed, so this call only rewrites the same contents. It does nothing until a read or
        /// write has loaded the store.
        /// </summary>
        public static void Save()
        {
            if (store == null)
            {
                return;
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
                string tmp = loadedFrom + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(tmp, loadedFrom, true);
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + loadedFrom + ": " + e.Message);
            }
        }

        static void RemoveEverywhere(Store s, string key)
        {
            s.Ints.Remove(key);
            s.Floats.Remove(key);
            s.Strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Store s = Data;
            RemoveEverywhere(s, key);
            s.Ints[key] = value;
            Changed();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Store s = Data;
            RemoveEverywhere(s, key);
            s.Floats[key] = value;
            Changed();
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return Data.Floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store s = Data;
            RemoveEverywhere(s, key);
            s.Strings[key] = value ?? "";
            Changed();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Store s = Data;
            return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            RemoveEverywhere(Data, key);
            Changed();
        }

        public static void DeleteAll()
        {
            Store s = Data;
            s.Ints.Clear();
            s.Floats.Clear();
            s.Strings.Clear();
            Changed();
        }
    }
}

// Stand-in for UnityEngine: PlayerPrefs, kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;
        private static readonly object sync = new object();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key);
            // A stored non-numeric string throws here, where Unity's GetInt returns the default
            // instead.
            return v == null ? defaultValue : int.Parse(v);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        private static string Get(string key)
        {
            lock (sync)
            {
                string v;
                return Load().TryGetValue(key, out v) ? v : null;
            }
        }

        private static void Set(string key, string value)
        {
            lock (sync)
            {
                Load()[key] = value;
                Directory.CreateDirectory(Application.persistentDataPath);
                // Writes the whole file on each set, while Unity keeps changes in memory until
                // PlayerPrefs.Save or application quit.
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }

        // Reloads when the host points the data folder elsewhere.
        private static Dictionary<string, string> Load()
        {
            if (values == null || loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
            }
            return values;
        }
    }
}

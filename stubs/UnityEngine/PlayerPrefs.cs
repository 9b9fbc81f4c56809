// Stand-in for Unity's engine: PlayerPrefs, kept as a JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Values are read from PlayerPrefs.json in Application.persistentDataPath on first use and
    /// written back only by Save, so a value set but not saved is lost on a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private static readonly object gate = new object();
        private static Dictionary<string, int> values;
        private static string filePath;

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (gate)
            {
                int value;
                return Values().TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (gate)
            {
                Values()[key] = value;
            }
        }

        /// <summary>
        /// Writes every value to the file they were read from.
        /// </summary>
        public static void Save()
        {
            lock (gate)
            {
                Dictionary<string, int> current = Values();
                File.WriteAllText(filePath, JsonSerializer.Serialize(current));
            }
        }

        /// <summary>
        /// Drops the values held in memory, as a restart does; the next call reads the file in the
        /// current Application.persistentDataPath.
        /// </summary>
        internal static void Reset()
        {
            lock (gate)
            {
                values = null;
                filePath = null;
            }
        }

        private static Dictionary<string, int> Values()
        {
            if (values != null)
            {
                return values;
            }
            filePath = Path.Combine(Application.persistentDataPath, FileName);
            values = new Dictionary<string, int>();
            if (File.Exists(filePath))
            {
                try
                {
                    values = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(filePath)) ?? values;
                }
                catch (JsonException)
                {
                    Debug.LogWarning(string.Format("PlayerPrefs file '{0}' is not valid; starting empty.", filePath));
                }
            }
            return values;
        }
    }
}

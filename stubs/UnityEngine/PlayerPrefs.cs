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

        private static Dictionary<string, int> values;
        private static string filePath;

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
        }

        /// <summary>
        /// Writes every value to the file they were read from.
        /// </summary>
        public static void Save()
        {
            string json = JsonSerializer.Serialize(Values());
            File.WriteAllText(filePath, json);
        }

        /// <summary>
        /// Drops the values held in memory, as a restart does; the next call reads the file in the
        /// current Application.persistentDataPath.
        /// </summary>
        internal static void Reset()
        {
            values = null;
            filePath = null;
        }

        private static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                filePath = Path.Combine(Application.persistentDataPath, FileName);
                values = File.Exists(filePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(filePath))
                    : new Dictionary<string, int>();
            }
            return values;
        }
    }
}

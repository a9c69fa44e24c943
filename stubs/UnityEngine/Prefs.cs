// Stands in for the Unity engine's preference storage: one JSON file, prefs.json, in
// EngineHost.DataPath, written on every change so that stored values survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Prefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath { get { return Path.Combine(EngineHost.DataPath, "prefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

        public static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void Delete(string key)
        {
            if (Values.Remove(key)) File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        /// <summary>Reads the file again on next use, as a new start of the player would.</summary>
        internal static void Reload() { values = null; }
    }
}

// Stands in for AvoEx.EncryptPrefs (encrypted player preferences): values are kept, unencrypted,
// in the engine stand-in's Prefs store.
using System.Globalization;
using UnityEngine;

namespace AvoEx
{
    public static class EncryptPrefs
    {
        public static void SetString(string key, string value) { Prefs.Set(key, value); }

        public static string GetString(string key, string defaultValue) { return Prefs.Get(key) ?? defaultValue; }

        public static void SetBool(string key, bool value) { Prefs.Set(key, value ? "1" : "0"); }

        public static bool GetBool(string key, bool defaultValue)
        {
            string v = Prefs.Get(key);
            return v == null ? defaultValue : v == "1";
        }

        public static void SetInt(string key, int value) { Prefs.Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static int GetInt(string key, int defaultValue)
        {
            return int.TryParse(Prefs.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }
    }
}

using System.Globalization;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Prefs meant to be kept encrypted with the keys LoginUIRoot sets. Those keys are
    /// placeholders here and no scheme is applied: values are kept in PlayerPrefs as they are,
    /// under the same key names. A float is kept as its text.
    /// </summary>
    public static class EncryptedPlayerPrefs
    {
        public static string[] keys;

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value = 0f;
            return float.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}

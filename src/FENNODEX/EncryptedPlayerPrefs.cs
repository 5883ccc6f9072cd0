using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Prefs meant to be kept encrypted with the keys LoginUIRoot sets. Those keys are
    /// placeholders here and no scheme is applied: values are kept in PlayerPrefs as they are,
    /// under the same key names.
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
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }
    }
}

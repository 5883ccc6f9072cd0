using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// PlayerPrefs with bools and lists. A bool is kept as the int 1 or 0; a list as one string of
    /// its items joined by LIST_SEPARATOR, so an item must not contain that character.
    /// </summary>
    public static class PJPlayerPrefs
    {
        private const char LIST_SEPARATOR = '|';

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// An unset key gives an empty list.
        /// </summary>
        public static List<string> GetList(string key)
        {
            string savedList = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(savedList))
            {
                return new List<string>();
            }

            return new List<string>(savedList.Split(LIST_SEPARATOR));
        }

        public static List<ulong> GetListByUINT64(string key)
        {
            return GetList(key).ConvertAll(item => ulong.Parse(item));
        }

        public static void SetList<T>(string key, List<T> list)
        {
            PlayerPrefs.SetString(key, string.Join(LIST_SEPARATOR.ToString(), list.ConvertAll(item => item.ToString()).ToArray()));
        }

        /// <summary>
        /// Without isAllowDuplicate an item already in the list is not added again.
        /// </summary>
        public static void AddList<T>(string key, T item, bool isAllowDuplicate)
        {
            List<string> list = GetList(key);
            if (isAllowDuplicate == false && list.Contains(item.ToString()))
            {
                return;
            }

            list.Add(item.ToString());
            SetList(key, list);
        }

        /// <summary>
        /// Removes every copy of the item.
        /// </summary>
        public static void RemoveList(string key, ulong item)
        {
            List<string> list = GetList(key);
            list.RemoveAll(savedItem => savedItem == item.ToString());
            SetList(key, list);
        }
    }
}

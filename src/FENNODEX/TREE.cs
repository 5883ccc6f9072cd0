using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Looks up the parts of a prefab by the numbers its children carry. A child whose name starts
    /// with a number ("1", "10_Title") is keyed by that number, and its own children are left for
    /// a lookup on it. A child whose name does not start with a number only groups others, so the
    /// walk goes on through its children. Keys follow the prefab's numbering, not the child order.
    /// </summary>
    public static class TREE
    {
        /// <summary>
        /// T is GameObject for the children themselves, or a component type for that component on
        /// each numbered child; a child without it is left out.
        /// </summary>
        public static Dictionary<int, T> GetChildList<T>(this GameObject parent)
        {
            Dictionary<int, T> childList = new Dictionary<int, T>();
            AddNumberedChildren(parent.transform, childList);
            return childList;
        }

        public static Dictionary<int, T> GetChildList<T>(this Component parent)
        {
            return GetChildList<T>(parent.gameObject);
        }

        public static Dictionary<int, GameObject> GetChildList(GameObject parent)
        {
            return GetChildList<GameObject>(parent);
        }

        public static void RemoveAllChildObject(GameObject parent)
        {
            for (int i = parent.transform.childCount - 1; i >= 0; --i)
            {
                Object.Destroy(parent.transform.GetChild(i).gameObject);
            }
        }

        private static void AddNumberedChildren<T>(Transform parent, Dictionary<int, T> childList)
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                int childNumber = 0;

                if (TryGetChildNumber(child.name, out childNumber) == false)
                {
                    AddNumberedChildren(child, childList);
                    continue;
                }

                if (typeof(T) == typeof(GameObject))
                {
                    childList[childNumber] = (T)(object)child.gameObject;
                    continue;
                }

                Component part = child.GetComponent(typeof(T));
                if (part != null)
                {
                    childList[childNumber] = (T)(object)part;
                }
            }
        }

        private static bool TryGetChildNumber(string childName, out int childNumber)
        {
            int digitCount = 0;
            while (digitCount < childName.Length && char.IsDigit(childName[digitCount]))
            {
                ++digitCount;
            }

            childNumber = 0;
            return digitCount > 0 && int.TryParse(childName.Substring(0, digitCount), out childNumber);
        }
    }
}

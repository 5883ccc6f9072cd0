/*
 * Displays one selectable line of fixed-chat text. CreatePrefab instantiates the prefab under a
 * parent and initializes it, caching the text label from the numbered children and hooking the
 * item's UIButton to RunItem once. SetItem stores the line's order, text and callback, and a click
 * passes that order to the callback.
 */
using System;
using UnityEngine;

using QUADABEX;

namespace FENNODEX
{
    public class FixedChatTextItem : MonoBehaviour
    {
        private const string PrefabPath = "SimpleInfo/FixedChatTextItem";

        private enum Parts
        {
            kBG = 1,
            kText = 2,
        }

        private UILabel _text;

        private Action<int> _callback;

        /// <summary>
        /// Stays -1 until SetItem assigns the line's order.
        /// </summary>
        private int _textOrder = -1;
        private bool _isInitialize = false;


        public static FixedChatTextItem CreatePrefab(Transform parentObj)
        {
            GameObject itemObj = ResourceLoader.CreatePrefab(PrefabPath, parentObj, false);
            FixedChatTextItem item = itemObj.GetComponent<FixedChatTextItem>();
            item.Initialize();

            return item;
        }

        /// <summary>
        /// Returns false if already initialized, so repeated calls never add a second click
        /// handler.
        /// </summary>
        public bool Initialize()
        {
            if (true == _isInitialize)
            {
                return false;
            }

            var childDictionary = TREE.GetChildList<GameObject>(gameObject);
            _text = childDictionary[(int)Parts.kText].GetComponent<UILabel>();

            UIButton button = this.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, this.RunItem);

            _isInitialize = true;

            return true;
        }

        public void SetItem(int textOrder, string contents, Action<int> callback)
        {
            _textOrder = textOrder;
            _text.text = contents;
            _callback = callback;
        }

        private void RunItem()
        {
            // Requires SetItem to have set a callback first, since it is invoked without a null
            // check.
            _callback.Invoke(_textOrder);
        }
    }
}

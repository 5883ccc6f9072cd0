/*
 * Displays a selectable tab in a fixed-chat list. CreatePrefab instantiates the prefab under a
 * parent and initializes it. Initialize caches the background and text from numbered children and
 * hooks the item's UIButton to RunItem. SetItem stores the tab's order, text and callback, and a
 * click passes that order to the callback. SelectTab swaps the background sprite between the
 * selected and normal names.
 */
using System;
using UnityEngine;

using QUADABEX;

namespace FENNODEX
{
    public class FixedChatTabItem : MonoBehaviour
    {
        readonly string BG_NAME = "event_reward_bg_4";
        readonly string SELECTED_BG_NAME = "event_reward_bg_3";

        private const string PrefabPath = "SimpleInfo/FixedChatTabItem";

        private enum Parts
        {
            kBG = 1,
            kText = 2,
        }

        private UISprite _bg;
        private UILabel _text;

        private Action<int> _callback;

        /// <summary>
        /// Stays -1 until SetItem assigns the tab's order.
        /// </summary>
        private int _order = -1;
        private bool _isInitialize = false;

        public int tabOrder
        {
            get { return _order; }
        }

        public static FixedChatTabItem CreatePrefab(Transform parentObj)
        {
            GameObject itemObj = ResourceLoader.CreatePrefab(PrefabPath, parentObj, false);
            FixedChatTabItem item = itemObj.GetComponent<FixedChatTabItem>();
            item.Initialize();

            return item;
        }

        /// <summary>
        /// Returns false on repeat calls, so the click handler is added to the button only once.
        /// </summary>
        public bool Initialize()
        {
            if (true == _isInitialize)
            {
                return false;
            }

            var childDictionary = TREE.GetChildList<GameObject>(gameObject);
            _bg = childDictionary[(int)Parts.kBG].GetComponent<UISprite>();
            _text = childDictionary[(int)Parts.kText].GetComponent<UILabel>();

            UIButton button = this.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, (this.RunItem));

            _isInitialize = true;

            return true;
        }

        public void SetItem(int order, string contents, Action<int> action)
        {
            _order = order;
            _text.text = contents;
            _callback = action;
        }

        public void SelectTab(bool isSelected)
        {
            _bg.spriteName = (isSelected == true) ? SELECTED_BG_NAME : BG_NAME;
        }

        private void RunItem()
        {
            // SetItem must have supplied a callback before the button is clicked, because Invoke
            // is called without a null check.
            _callback.Invoke(this._order);
        }
    }
}

/*
 * Builds an emoticon picker from a table row. SetUp loads the row's menu prefab under this
 * transform, gives each child button a sprite in order and hides the rest, and routes each click
 * by index to the action set with SetEmoticonButtonClickAction. GetEmoticonButtonTransform returns
 * a configured button's transform by that same index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX {

    public class EmoticonMenu : MonoBehaviour {

        const string EMOTICON_MENU_PATH = "Emoticons/{0}_menu";
        const string EMOTICON_FIRST = "_0";

        GameObject _emoticonMenuObject = null;

        List<UIButton> _emoticonButtonList;

        TableEmoticonData _emoticonTableData;

        System.Action<int> _emoticonButtonAction;
        
        /// <summary>
        /// setUp , tableNo is error return
        /// </summary>
        public void SetUp(TableEmoticonData emoticonTableData_, bool isShowBackground = true) {

            // The component is shown only when data is given; a repeat call with the same table
            // number keeps the existing menu.
            gameObject.SetActive(emoticonTableData_ != null);
            if (emoticonTableData_ == null) {
                QUADABEX.Debug.LogError("[EmoticonMenu] SetUp, emoticonTableData_ is null");
                return;
            }

            if ( _emoticonTableData != null) {
                if (_emoticonTableData.no == emoticonTableData_.no) {
                    return;
                }
            }

            // The previous menu is destroyed before a new one loads, so two menus never coexist
            // under this transform.
            if (_emoticonMenuObject != null) {
                GameObject.Destroy(_emoticonMenuObject);
                _emoticonMenuObject = null;
            }
            _emoticonTableData = emoticonTableData_;

            // The prefab path is "Emoticons/" plus the base resource name plus "_menu".
            string emoticonMenuPath = string.Format(EMOTICON_MENU_PATH, _emoticonTableData.baseResourceName);

            _emoticonMenuObject = ResourceLoader.CreatePrefab(emoticonMenuPath,transform);
            if (_emoticonMenuObject == null){
                QUADABEX.Debug.LogErrorWithAdditionalData("[EmoticonMenu] SetUp, _emoticonMenuObject is null. tableNo= ",_emoticonTableData.no);
                return;
            }

            _emoticonButtonList = new List<UIButton>();

            var dic = TREE.GetChildList<UIButton>(_emoticonMenuObject);
            var enumy = (System.Collections.IDictionaryEnumerator)dic.GetEnumerator();

            UIButton button;
            int i = 0;
            while (enumy.MoveNext()) {
                button = enumy.Value as UIButton;

                // Once i reaches the name count it stops increasing, so this button and every
                // later one is hidden and left out of the list.
                if (i >= _emoticonTableData.resourceNameList.Count) {
                    button.gameObject.SetActive(false);
                    continue;
                }

                // The sprite is the resource name plus "_0"; a name X gives X_0.
                button.normalSprite = _emoticonTableData.resourceNameList[i] + EMOTICON_FIRST;
                
                // Hides every child of the button, leaving only the button's own sprite.
                if (isShowBackground == false) {
                    Transform child;
                    for (int j = 0; j < button.transform.childCount; j++) {
                        child = button.transform.GetChild(j);
                        child.gameObject.SetActive(false);
                    }
                }

                // The index is bound into the delegate. Only configured buttons are listed, so it
                // matches both the resource name index and the list index.
                EventDelegate dgt = UI.MakeEventDelegate(this, "EmoticonButtonClick", i);
                EventDelegate.Add(button.onClick, dgt);

                _emoticonButtonList.Add(button);

                i++;
            }

            UIGrid uiGrid = _emoticonMenuObject.GetComponent<UIGrid>();
            if (uiGrid != null) {
                uiGrid.Reposition();
            }
        }
        public void SetEmoticonButtonClickAction(System.Action<int> action) {
            _emoticonButtonAction = action;
        }

        /// <summary>
        /// Returns null before any menu is built, or when the index is past the last configured
        /// button.
        /// </summary>
        public Transform GetEmoticonButtonTransform(int index) {
            if (_emoticonButtonList == null) {
                return null;
            }

            if (index >= _emoticonButtonList.Count) {
                return null;
            }

            return _emoticonButtonList[index].transform;
        }

        void EmoticonButtonClick(int emoticonIndex) {
            if (_emoticonButtonAction != null) {
			    _emoticonButtonAction(emoticonIndex);
            }
        }
    }
}

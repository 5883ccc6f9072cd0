/*
 * Shows a message popup with a title, a body and ok/cancel buttons, and runs a caller-supplied
 * action when a button is pressed. Initialize runs from Awake or from the first SetData; it looks
 * up child objects by the integer keys in Parts and Buttons, caches their labels and attaches the
 * click handlers. SetData fills the texts, picks button captions and visibility from the popup
 * type, stores the callbacks and records this instance in the static current-popup slot. A click
 * runs its callback, then ClosePopup clears that slot and destroys the popup's GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX {
    /// <summary>
    /// 공통 사용 메세지 팝업 - 확인, 취소(or 닫기) 제공
    /// 실제 CCG에서 사용되는 것과는 무관함.
    /// </summary>
    public class MessagePopup : MonoBehaviour {
        #region PRIVATE_CONSTANT

        /// <summary>
        /// SetLabelText recognises an optional prefix such as "[FONT_SIZE:30&amp;...]" at the very
        /// start of a text; these constants are its delimiters and the one key it acts on.
        /// </summary>
        private const string TEXT_INFO_OPEN_BRACKET = "[";

        private const string TEXT_INFO_CLOSE_BRACKET = "]";

        private const char TEXT_INFO_SPLIT_KEY = '&';

        private const char TEXT_INFO_DATA_SPLIT_KEY = ':';

        private const string TEXT_INFO_FONT_SIZE = "FONT_SIZE";

        #endregion // PRIVATE_CONSTANT
        #region PRIVATE_VARIABLE

        /// <summary>
        /// Shared by all instances: set by SetData, cleared only by ClosePopup, and read through
        /// currentMessagePopup.
        /// </summary>
        private static MessagePopup _currentMessagePopup = null;

        /// <summary>
        /// Child objects keyed by the integer values of Parts; a derived popup can fetch extra
        /// parts from it with its own keys, as MessagePopupWithDescription does with key 10.
        /// </summary>
        protected Dictionary<int, GameObject> _parts;

        protected UILabel _titleLabel;

        protected UILabel _messageLabel;

        protected UIGrid _buttonsGrid;
        /// <summary>
        /// Buttons under the grid, keyed by the integer values of Buttons (1 = ok, 2 = cancel);
        /// replaced in Initialize.
        /// </summary>
        protected Dictionary<int, UIButton> _buttonsDictionary = new Dictionary<int, UIButton>();

        protected UILabel _okLabel;
        protected UILabel _cancelLabel;

        protected Action _okButtonClickAction;
        protected Action _cancelButtonClickAction;

        protected bool _isInitialize = false;

        #endregion // PRIVATE_VARIABLE
        #region PRIVATE_ENUM
        protected enum ButtonParts {
            kLabel = 1,
        }

        protected enum Buttons {
            kOk = 1,
            kCancel = 2,
        }

        private enum Parts {
            kTitleLabel = 1,
            kMessageLabel = 2,
            kButtonsGrid = 100,
        }

        #endregion // PRIVATE_ENUM
        #region PUBLIC_PROPERTY

        public static MessagePopup currentMessagePopup {
            get {
                return _currentMessagePopup;
            }
        }

        #endregion // PUBLIC_PROPERTY
        #region UNITY_CALLBACK

        void Awake() {
            Initialize();
        }

        #endregion // UNITY_CALLBACK
        #region PROTECTED_METHOD

        /// <summary>
        /// Returns true only on the call that does the setup, so an override can check the base
        /// result and run its own lookups once. Every key fetched here must exist, or the
        /// dictionary indexer throws KeyNotFoundException.
        /// </summary>
        protected virtual bool Initialize() {
            if (_isInitialize) {
                return false;
            }

            _parts = TREE.GetChildList<GameObject>(gameObject);
            _titleLabel = _parts[(int)Parts.kTitleLabel].GetComponent<UILabel>();
            _messageLabel = _parts[(int)Parts.kMessageLabel].GetComponent<UILabel>();

            _buttonsGrid = _parts[(int)Parts.kButtonsGrid].GetComponent<UIGrid>();
            _buttonsDictionary = TREE.GetChildList<UIButton>(_buttonsGrid.gameObject);

            _okLabel = _buttonsDictionary[(int)Buttons.kOk].GetComponentInChildren<UILabel>();
            _cancelLabel = _buttonsDictionary[(int)Buttons.kCancel].GetComponentInChildren<UILabel>();

            SetButtonEvent(Buttons.kOk, OkButtonClick);
            SetButtonEvent(Buttons.kCancel, CancelButtonClick);

            _isInitialize = true;

            return true;
        }

        /// <summary>
        /// popupType과 okButtonString, cancelButtonString에 따라
        /// 팝업내부 Ok버튼, Cancel버튼의 텍스트가 변경된다.
        /// 
        /// 또한 PopupType에 따라 버튼의 노출여부도 달라진다.
        /// </summary>
        /// <param name="type"> 팝업 타입(어떤 것을 사용할것인지) </param>
        /// <param name="title"> 제목 </param>
        /// <param name="message"> 본문 </param>
        /// <param name="okCallback"> OK버튼 누를 때 콜백 </param>
        /// <param name="cancelCallback"> CANCEL버튼 누를 때 콜백 </param>
        /// <param name="okButtonString"> OK버튼의 텍스트(empty일 경우 "확인" 으로 처리) </param>
        /// <param name="cancelButtonString"> Cancel버튼의 텍스트(empty일 경우 "취소" 으로 처리) </param>
        public void SetData(GlobalMessagePopup.PopupType type, string title, string message, 
                            string okButtonString = "", Action okCallback = null, 
                            string cancelButtonString = "", Action cancelCallback = null) {
            // Covers a SetData call made before Awake has run, for instance while the object is
            // still inactive.
            if (!_isInitialize) {
                Initialize();
            }

            // An overlapping popup is only logged; the newer instance takes the static slot
            // regardless.
            if (_currentMessagePopup != null) {
                Debug.LogErrorWithAdditionalData("[MessagePopup] SetData, _currentMessagePopup already open. Message= ", message);
            }
            _currentMessagePopup = this;

            // Both texts must be non-null, because SetLabelText calls StartsWith on them, and
            // either may carry a font-size prefix.
            SetLabelText(_titleLabel, title);
            SetLabelText(_messageLabel, message);

            // A null or empty caption falls back to UI table strings 311 (ok) and 312 (cancel).
            _okLabel.text = string.IsNullOrEmpty(okButtonString) ? TableUIString.GetUIString(311) : okButtonString;
            _cancelLabel.text = string.IsNullOrEmpty(cancelButtonString) ? TableUIString.GetUIString(312) : cancelButtonString;

            bool isOkButtonActive = true;
            bool isCancelButtonActive = true;
            // Yes shows only the ok button; YesNo and any other value leave both buttons visible.
            switch (type) {
            case GlobalMessagePopup.PopupType.Yes:
                isCancelButtonActive = false;
                break;
            case GlobalMessagePopup.PopupType.YesNo:
            default:
                break;
            }
            SetButtonActive(Buttons.kOk, isOkButtonActive);
            SetButtonActive(Buttons.kCancel, isCancelButtonActive);

            _buttonsGrid.Reposition();

            // Callbacks replace any from an earlier SetData on this instance; a null callback
            // means the button only closes the popup.
            _okButtonClickAction = okCallback;
            _cancelButtonClickAction = cancelCallback;
        }

        /// <summary>
        /// Unity's Destroy takes effect at the end of the frame, so the rest of the click handler
        /// still runs.
        /// </summary>
        private void ClosePopup() {
            _currentMessagePopup = null;
            Destroy(gameObject);
        }

        protected void SetButtonEvent(Buttons buttonType, EventDelegate.Callback callBack) {
            if(_buttonsDictionary.ContainsKey((int)buttonType) == false) {
                Debug.LogWarning("[MessagePopup] SetButtonEvent, No Button! Button Type = " + buttonType.ToString());
                return;
            }
            EventDelegate.Add(_buttonsDictionary[(int)buttonType].onClick, callBack);
        }

        protected void SetButtonActive(Buttons buttonType, bool isActive) {
            if (_buttonsDictionary.ContainsKey((int)buttonType) == false) {
                Debug.LogWarning("[MessagePopup] SetButtonActive, No Button! Button Type = " + buttonType.ToString());
                return;
            }
            _buttonsDictionary[(int)buttonType].gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Example: "[FONT_SIZE:30]Hello" gives textInfo "FONT_SIZE:30", which is split on '&amp;'
        /// and then ':' into ["FONT_SIZE","30"], so the label gets size 30 and the text "Hello".
        /// "[FOO:1]Hi" and "[FONT_SIZE:1:2]Hi" keep their bracket block in the displayed text.
        /// "[FONT_SIZE:abc]Hi" logs a parse error but still strips the prefix and leaves the size
        /// unchanged.
        /// </summary>
        protected void SetLabelText(UILabel label, string text) {
            string textValue = text;
            // 삽입된 텍스트 정보가 존재한다.
            if (textValue.StartsWith(TEXT_INFO_OPEN_BRACKET)) {
                int closeBracketIndex = textValue.IndexOf(TEXT_INFO_CLOSE_BRACKET);
                if (closeBracketIndex != -1) {
                    // 텍스트 정보에 폰트 사이즈 정보가 있을때 처리
                    bool isFontSizeInfoProcessed = false;

                    // Takes the characters between the '[' at index 0 and the first ']'.
                    string textInfo = textValue.Substring(1, closeBracketIndex - 1);
                    string[] textInfoList = textInfo.Split(TEXT_INFO_SPLIT_KEY);
                    string tempTextInfo = string.Empty;
                    for (int i = 0; i < textInfoList.Length; i++) {
                        tempTextInfo = textInfoList[i];
                        string[] tempTextInfoData = tempTextInfo.Split(TEXT_INFO_DATA_SPLIT_KEY);
                        if (tempTextInfoData.Length > 0
                            && string.Compare(tempTextInfoData[0], TEXT_INFO_FONT_SIZE) == 0) {
                            // Exactly one value is required; any other part count is logged and
                            // does not count as processed.
                            if (tempTextInfoData.Length == 2) {
                                int fontSize = 0;
                                if (int.TryParse(tempTextInfoData[1], out fontSize)) {
                                    label.fontSize = fontSize;
                                }
                                else {
                                    Debug.LogErrorWithAdditionalData("[MessagePopup] SetLabelText, TEXT_INFO_FONT_SIZE - parse failed. text= ", tempTextInfoData[1]);
                                }
                                isFontSizeInfoProcessed = true;
                            }
                            else {
                                Debug.LogError("[MessagePopup] SetLabelText, TEXT_INFO_FONT_SIZE - tempTextInfoData.length is not 2");
                            }
                        }
                    }

                    // 텍스트 정보가 있다면 제거해서 넣는다.
                    if (isFontSizeInfoProcessed) {
                        // Removes everything up to and including the first ']', along with any
                        // other entries in the block.
                        textValue = textValue.Substring(closeBracketIndex+1);
                    }
                }
            }

            label.text = textValue;
        }

        /// <summary>
        /// The callback runs before ClosePopup, so during it this popup is still the registered
        /// current one.
        /// </summary>
        private void OkButtonClick() {
            if(_okButtonClickAction != null) {
                Debug.LogWarning("[MessagePopup] OkButtonClick, _okCallback : " + _okButtonClickAction.Method.Name);
                _okButtonClickAction();
            }
            ClosePopup();
        }

        private void CancelButtonClick() {
            if (_cancelButtonClickAction != null) {
                Debug.LogWarning("[MessagePopup] CancelButtonClick, _cancelCallback : " + _cancelButtonClickAction.Method.Name);
                _cancelButtonClickAction();
            }
            ClosePopup();
        }
        #endregion // PROTECTED_METHOD
    }
}

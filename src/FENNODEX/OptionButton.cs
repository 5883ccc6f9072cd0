/*
 * Wraps an existing button object as a two-state option that shows one label text when active and
 * another, plus an off image, when inactive. Initialize must run before the rest, since it caches
 * the child label and image. Clicking only runs the callback set through SetButtonClickAction; the
 * shown state changes only when the caller calls SetValue.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
    public class OptionButton {
        private enum Parts {
            kLabel = 1,
            kOffImage,
        }

        string _onText = string.Empty;
        string _offText = string.Empty;
        UILabel _label;
        GameObject _offImageObject;
        bool _isActive;
        System.Action _buttonClickAction;

        /// <summary>
        /// Hooks the click first, then reads the label and off image by child index and draws the
        /// starting state.
        /// </summary>
        public void Initialize(GameObject gameObject_, string onText_, string offText_, bool isActive_ = false) {
            var button = gameObject_.GetComponent<UIButton>();
            EventDelegate.Add( button.onClick, ButtonClick );

			var parts = TREE.GetChildList<GameObject>(gameObject_);
			_label = parts[(int)Parts.kLabel].GetComponent<UILabel>();
			_offImageObject = parts[(int)Parts.kOffImage];
            _onText = onText_;
            _offText = offText_;

            _isActive = isActive_;
            SetUI();
        }

        public void SetButtonClickAction(System.Action action) {
            _buttonClickAction = action;
        }

        public void SetValue(bool isActive) {
            _isActive = isActive;
            SetUI();
        }

        private void SetUI() {
            _label.text = _isActive ? _onText : _offText;
            // The off image is visible only while the option is inactive.
            _offImageObject.SetActive( !_isActive );
        }

        private void ButtonClick() {
            if(_buttonClickAction != null) {
                _buttonClickAction.Invoke( );
            }
        }
    }
}

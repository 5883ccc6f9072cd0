using System;

namespace QUADABEX
{
    /// <summary>
    /// 공통 메세지 팝업 - 확인, 취소 제공.
    /// No message box can be shown here: the message is logged and its callbacks are kept until
    /// it is answered through Answer. A new message replaces one still waiting, as MessagePopup
    /// does.
    /// </summary>
    public class GlobalMessagePopup : GSingleton<GlobalMessagePopup>
    {
        public enum PopupType
        {
            Yes,
            YesNo,
        }

        private Action _yesAction = null;

        private Action _noAction = null;

        private bool _isOpen = false;

        /// <summary>
        /// Whether a message is waiting for its answer.
        /// </summary>
        public bool isOpen
        {
            get { return _isOpen; }
        }

        /// <summary>
        /// The last message shown, kept for logs and tests.
        /// </summary>
        public string message { get; private set; }

        public void OpenPopup(PopupType type, string title, string message,
                              string callback1Label = "", Action callback1 = null,
                              string callback2Label = "", Action callback2 = null)
        {
            OpenDescriptionPopup(type, title, message, string.Empty, callback1Label, callback1, callback2Label, callback2);
        }

        public void OpenDescriptionPopup(PopupType type, string title, string message, string description,
                                         string callback1Label = "", Action callback1 = null,
                                         string callback2Label = "", Action callback2 = null)
        {
            if (_isOpen)
            {
                Debug.LogWarning("[GlobalMessagePopup] OpenPopup, a message is already waiting and is replaced.");
            }

            Debug.Log("[GlobalMessagePopup] " + type + " | " + title + " | " + message
                      + (string.IsNullOrEmpty(description) ? string.Empty : " | " + description));

            this.message = message;
            _yesAction = callback1;
            // A Yes popup has no second button, so its second callback can never run.
            _noAction = type == PopupType.YesNo ? callback2 : null;
            _isOpen = true;
        }

        /// <summary>
        /// Presses the first (yes) or the second (no) button: runs its callback and closes.
        /// </summary>
        public void Answer(bool isYes)
        {
            Action action = isYes ? _yesAction : _noAction;

            _yesAction = null;
            _noAction = null;
            _isOpen = false;

            if (action != null)
            {
                action();
            }
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// 팝업 기본 클래스.
    /// Each popup carries its UIPopupNo (set on the scene object) and registers under it when it is
    /// initialized, so GetPopup finds it by number. Open popups are kept in the order they were
    /// opened; the last one is current.
    /// </summary>
    public class PopupBase : MonoBehaviour
    {
        private static Dictionary<UIPopupNo, PopupBase> _popupList = new Dictionary<UIPopupNo, PopupBase>();

        private static List<PopupBase> _openPopupList = new List<PopupBase>();

        /// <summary>
        /// The object holding the scene's popups, set by the scene's UI root once they are
        /// initialized; null until then and again once that scene is gone.
        /// </summary>
        public static GameObject _popupView = null;

        [SerializeField]
        protected UIPopupNo _popupNo = UIPopupNo.kNone;

        /// <summary>
        /// The popup's children keyed by their number in the hierarchy; Parts enums index it.
        /// </summary>
        protected Dictionary<int, GameObject> parts = null;

        protected bool _isInitialize = false;

        private bool _isOpen = false;

        private EventDelegate.Callback _closeAfterFunc = null;

        /// <summary>
        /// The popup opened last of those still open, or null. Popups destroyed with their scene
        /// are dropped first.
        /// </summary>
        public static PopupBase current
        {
            get
            {
                _openPopupList.RemoveAll(popup => popup == null);
                return _openPopupList.Count > 0 ? _openPopupList[_openPopupList.Count - 1] : null;
            }
        }

        public bool isOpen
        {
            get { return _isOpen; }
        }

        /// <summary>
        /// Null when no popup has registered under the number.
        /// </summary>
        public static PopupBase GetPopup(UIPopupNo popupNo)
        {
            PopupBase popup = null;
            _popupList.TryGetValue(popupNo, out popup);
            return popup;
        }

        public static T GetPopup<T>(UIPopupNo popupNo) where T : PopupBase
        {
            return GetPopup(popupNo) as T;
        }

        /// <summary>
        /// 초기화. Registers the popup under its number and runs OnInitialize once.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }
            _isInitialize = true;

            _popupList[_popupNo] = this;
            parts = FENNODEX.TREE.GetChildList<GameObject>(gameObject);

            OnInitialize();
        }

        /// <summary>
        /// 초기화가 되면 호출 된다.
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// An independent popup opens over the popups already open; any other takes their place
        /// and closes them after it is shown, so their close callbacks see it open. The fade and
        /// scale flags only choose the opening animation.
        /// </summary>
        public virtual void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            Initialize();

            List<PopupBase> replacedPopupList = isIndependent ? new List<PopupBase>() : new List<PopupBase>(_openPopupList);

            _openPopupList.Remove(this);
            _openPopupList.Add(this);
            _isOpen = true;
            gameObject.SetActive(true);

            foreach (PopupBase popup in replacedPopupList)
            {
                if (popup != null && popup != this)
                {
                    popup.ClosePopup();
                }
            }
        }

        public void OpenDefaultPopup()
        {
            OpenPopup(false);
        }

        public void OpenSeparatePopup()
        {
            OpenPopup(true);
        }

        /// <summary>
        /// Hides the popup, then runs the close callback once; it is cleared before it runs, so
        /// the callback may set a new one.
        /// </summary>
        public virtual void ClosePopup()
        {
            _openPopupList.Remove(this);
            _isOpen = false;
            gameObject.SetActive(false);

            EventDelegate.Callback closeAfterFunc = _closeAfterFunc;
            _closeAfterFunc = null;
            if (closeAfterFunc != null)
            {
                closeAfterFunc();
            }
        }

        public static void CloseAllPopup()
        {
            foreach (PopupBase popup in new List<PopupBase>(_openPopupList))
            {
                if (popup != null)
                {
                    popup.ClosePopup();
                }
            }
            _openPopupList.Clear();
        }

        public void SetCloseAfterFunc(EventDelegate.Callback closeAfterFunc)
        {
            _closeAfterFunc = closeAfterFunc;
        }

        public T GetPart<T>(Enum partNo) where T : class
        {
            return ContentsUIBase.FindPart<T>(parts, Convert.ToInt32(partNo));
        }

        public T GetPart<T>(int partNo) where T : class
        {
            return ContentsUIBase.FindPart<T>(parts, partNo);
        }
    }
}

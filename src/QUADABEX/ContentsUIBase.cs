using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// 로비 컨텐츠 화면(View) 기본 클래스.
    /// Each view carries its UIViewNo (set on the scene object) and registers under it when it is
    /// initialized, so GetView finds it by number. One view is open at a time: opening a view
    /// closes the current one, and BackButton keeps the order they were opened in.
    /// </summary>
    public class ContentsUIBase : MonoBehaviour
    {
        private static Dictionary<UIViewNo, ContentsUIBase> _viewList = new Dictionary<UIViewNo, ContentsUIBase>();

        private static ContentsUIBase _currentView = null;

        [SerializeField]
        protected UIViewNo _viewNo = UIViewNo.kNone;

        /// <summary>
        /// The view's children keyed by their number in the hierarchy; Parts enums index it.
        /// </summary>
        protected Dictionary<int, GameObject> parts = null;

        protected bool _isInitialize = false;

        private Action _backButtonCloseViewAction = null;

        public static ContentsUIBase currentView
        {
            get { return _currentView; }
        }

        public UIViewNo viewNo
        {
            get { return _viewNo; }
        }

        /// <summary>
        /// Run by BackButton instead of closing the view, while it is set.
        /// </summary>
        internal Action backButtonCloseViewAction
        {
            get { return _backButtonCloseViewAction; }
        }

        /// <summary>
        /// Null when no view has registered under the number.
        /// </summary>
        public static ContentsUIBase GetView(UIViewNo viewNo)
        {
            ContentsUIBase view = null;
            _viewList.TryGetValue(viewNo, out view);
            return view;
        }

        public static T GetView<T>(UIViewNo viewNo) where T : ContentsUIBase
        {
            return GetView(viewNo) as T;
        }

        protected static T GetPopup<T>(UIPopupNo popupNo) where T : PopupBase
        {
            return PopupBase.GetPopup<T>(popupNo);
        }

        /// <summary>
        /// 초기화. Registers the view under its number and runs OnInitialize once.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }
            _isInitialize = true;

            _viewList[_viewNo] = this;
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
        /// Closes the current view, shows this one and puts it on top of the back button's list.
        /// </summary>
        public virtual void OpenView()
        {
            Initialize();

            if (_currentView != null && _currentView != this)
            {
                _currentView.CloseView();
            }

            _currentView = this;
            gameObject.SetActive(true);

            MonoSingleton<BackButton>.instance.AddView(_viewNo);
        }

        /// <summary>
        /// Hides the view; the back button's list is left as it is.
        /// </summary>
        public virtual void CloseView()
        {
            if (_currentView == this)
            {
                _currentView = null;
            }

            gameObject.SetActive(false);
        }

        protected void SetBackButtonCloseViewAction(Action action)
        {
            _backButtonCloseViewAction = action;
        }

        public T GetPart<T>(Enum partNo) where T : class
        {
            return FindPart<T>(parts, Convert.ToInt32(partNo));
        }

        public T GetPart<T>(int partNo) where T : class
        {
            return FindPart<T>(parts, partNo);
        }

        /// <summary>
        /// Looks a numbered part up for the UI bases that keep one: null when the part is missing
        /// or has no T, and the part itself for GameObject.
        /// </summary>
        internal static T FindPart<T>(Dictionary<int, GameObject> partList, int partNo) where T : class
        {
            GameObject part = null;
            if (partList == null || partList.TryGetValue(partNo, out part) == false || part == null)
            {
                return null;
            }

            if (typeof(T) == typeof(GameObject))
            {
                return part as T;
            }

            return part.GetComponent(typeof(T)) as T;
        }
    }
}

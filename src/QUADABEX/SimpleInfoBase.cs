using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// 리스트 한 줄(SimpleInfo) 기본 클래스.
    /// A row shows one DataStructBase. Its children are its composition, keyed by number; child 0
    /// is the background, whose button marks the row as current and runs the list's function.
    /// </summary>
    public class SimpleInfoBase : MonoBehaviour
    {
        private const int BACKGROUND_PART = 0;

        /// <summary>
        /// The row clicked last.
        /// </summary>
        protected static SimpleInfoBase _current = null;

        protected Dictionary<int, GameObject> composition = null;

        /// <summary>
        /// Child 0, or the row itself when it has none.
        /// </summary>
        protected GameObject _background = null;

        private DataStructBase _infoData = null;

        private EventDelegate.Callback _simpleInfoFunc = null;

        private bool _isInitialize = false;

        public static SimpleInfoBase current
        {
            get { return _current; }
        }

        public DataStructBase infoData
        {
            get { return _infoData; }
        }

        /// <summary>
        /// 초기화. Runs OnInitialize once.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }
            _isInitialize = true;

            composition = FENNODEX.TREE.GetChildList<GameObject>(gameObject);
            _background = GetPart<GameObject>(BACKGROUND_PART);
            if (_background == null)
            {
                _background = gameObject;
            }

            UIButton backgroundButton = _background.GetComponent<UIButton>();
            if (backgroundButton != null)
            {
                EventDelegate.Add(backgroundButton.onClick, SimpleInfoClick);
            }

            OnInitialize();
        }

        /// <summary>
        /// 초기화가 되면 호출 된다.
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        public void SetSimpleInfo(DataStructBase data)
        {
            Initialize();

            _infoData = data;
            OnSetSimpleInfo(data);
        }

        protected virtual void OnSetSimpleInfo(DataStructBase data)
        {
        }

        /// <summary>
        /// Replaces the function the row runs when clicked.
        /// </summary>
        public virtual void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            _simpleInfoFunc = func;
        }

        public T GetPart<T>(Enum partNo) where T : class
        {
            return ContentsUIBase.FindPart<T>(composition, Convert.ToInt32(partNo));
        }

        public T GetPart<T>(int partNo) where T : class
        {
            return ContentsUIBase.FindPart<T>(composition, partNo);
        }

        private void SimpleInfoClick()
        {
            _current = this;

            if (_simpleInfoFunc != null)
            {
                _simpleInfoFunc();
            }
        }
    }
}

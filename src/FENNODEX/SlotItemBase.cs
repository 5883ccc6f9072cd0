using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 슬롯 아이템 기본 클래스.
    /// A slot is a button: a click stores the slot as current, then runs the slot's event, so the
    /// event reads the clicked slot from current. Its children are its numbered parts.
    /// </summary>
    public class SlotItemBase : MonoBehaviour
    {
        /// <summary>
        /// The slot clicked last.
        /// </summary>
        protected static SlotItemBase _current = null;

        protected Dictionary<int, GameObject> parts = null;

        protected UIButton _slotButton = null;

        private EventDelegate _slotEventDelegate = null;

        private bool _isInitialize = false;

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

            parts = TREE.GetChildList<GameObject>(gameObject);
            _slotButton = GetComponent<UIButton>();
            EventDelegate.Add(_slotButton.onClick, SlotClick);

            OnInitialize();
        }

        /// <summary>
        /// 초기화가 되면 호출 된다.
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        public void SelectSlot(bool isSelect)
        {
            OnSelectSlot(isSelect);
        }

        protected virtual void OnSelectSlot(bool isSelect)
        {
        }

        /// <summary>
        /// Replaces the slot's event; null leaves the click without one.
        /// </summary>
        public void SetSlotEventDelegate(EventDelegate slotEventDelegate)
        {
            _slotEventDelegate = slotEventDelegate;
        }

        private void SlotClick()
        {
            _current = this;

            if (_slotEventDelegate != null)
            {
                _slotEventDelegate.Execute();
            }
        }
    }
}

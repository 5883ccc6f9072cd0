using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 채팅 아이템 기본 클래스.
    /// One message of the chat list. Its children are numbered parts: the backboard whose height
    /// sets the row's height, the sender's name and the time label; item types number theirs from
    /// 10. While its update is on, UpdateItem runs every second.
    /// </summary>
    public class BaseChatItem : MonoBehaviour
    {
        private enum BaseParts
        {
            kBackboard = 1,
            kNickName = 2,
            kChatTime = 3,
        }

        private const float UPDATE_INTERVAL = 1f;

        protected Dictionary<int, GameObject> _parts = null;

        protected ChatMessageData _messageData = null;

        protected UILabel _chatTime = null;

        private UIWidget _backboard = null;

        private UILabel _nickName = null;

        public ChatMessageData messageData
        {
            get { return _messageData; }
        }

        public ulong messageSequence
        {
            get { return _messageData.sequence; }
        }

        public virtual void Initialize()
        {
            _parts = TREE.GetChildList<GameObject>(gameObject);

            if (HasObject((int)BaseParts.kBackboard))
            {
                _backboard = _parts[(int)BaseParts.kBackboard].GetComponent<UIWidget>();
            }
            if (HasObject((int)BaseParts.kNickName))
            {
                _nickName = _parts[(int)BaseParts.kNickName].GetComponent<UILabel>();
            }
            if (HasObject((int)BaseParts.kChatTime))
            {
                _chatTime = _parts[(int)BaseParts.kChatTime].GetComponent<UILabel>();
            }
        }

        /// <summary>
        /// Null data is kept as it is; item types check for it after this call.
        /// </summary>
        public virtual void SetData(ChatMessageData messageData)
        {
            _messageData = messageData;

            if (_nickName != null && messageData != null)
            {
                _nickName.text = messageData.nickName;
            }
        }

        public void SetUpdateCoroutine(bool isActive)
        {
            StopCoroutine("UpdateItemSequence");

            if (isActive && gameObject.activeInHierarchy)
            {
                StartCoroutine("UpdateItemSequence");
            }
        }

        /// <summary>
        /// Lays the widgets out again after a change of text, before the row's height is read.
        /// </summary>
        public void UpdateWidgets()
        {
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
            {
                widget.UpdateAnchors();
            }
        }

        public float GetBackboardHeight()
        {
            return _backboard != null ? _backboard.height : 0f;
        }

        public bool HasObject(int partNo)
        {
            return _parts.ContainsKey(partNo);
        }

        protected virtual void UpdateItem()
        {
        }

        private IEnumerator UpdateItemSequence()
        {
            while (true)
            {
                UpdateItem();
                yield return new WaitForSeconds(UPDATE_INTERVAL);
            }
        }
    }
}

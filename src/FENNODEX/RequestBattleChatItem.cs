/*
 * Shows a battle request in chat with an accept button. SetData writes the message text and shows
 * the button only for requests from other users. The button calls BattleAccept, which sends the
 * request's mode, channel, token and sequence to the matchmaking manager.
 */
using Protocols;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class RequestBattleChatItem : BaseChatItem
    {
        private enum RequestChatParts
        {
            kMessage = 10,
            kRequestBattle = 21,
        }

        /// <summary>
        /// Reads the base _messageData as RequestBattleMessageData; the as-cast yields null when
        /// the stored data is of another type.
        /// </summary>
        private RequestBattleMessageData requesetBattleMessageData { get { return _messageData as RequestBattleMessageData; } }


        UILabel _chatMessage = null;

        UIButton _battleButton = null;


        public override void Initialize()
        {
            base.Initialize();
            _chatMessage = _parts[(int)RequestChatParts.kMessage].GetComponent<UILabel>();
            _battleButton = _parts[(int)RequestChatParts.kRequestBattle].GetComponent<UIButton>();
            EventDelegate.Add(_battleButton.onClick, () => BattleAccept());
        }

        public override void SetData(ChatMessageData messageData)
        {
            base.SetData(messageData);

            if (messageData == null)
            {
                QUADABEX.Debug.LogError("[RequestBattleChatItem] SetData, messageData is Null");
                return;
            }

            int msgTableNo = 0;
            // A purely numeric message is a UI string table number, and that string is formatted
            // with the sender's nickname as argument {0}. For example, "57" becomes table string
            // 57 with {0} replaced by the nickname, while "57a" fails to parse and is shown as it
            // is.
            if (int.TryParse(messageData.message, out msgTableNo)) // 포맷 스트링이니 파싱을 시도해봅니다.
            {
                _chatMessage.text = string.Format(TableUIString.GetUIString(msgTableNo), messageData.nickName);
            }
            else
            {
                // 익스프레션 포맷팅이 되어있지 않은 스트링(예 -내가 방을 만든다)등은 그대로 출력.
                _chatMessage.text = messageData.message;
            }
            
            // The accept button is hidden on the current user's own request.
            _battleButton.gameObject.SetActive(messageData.userNo != GSingleton<StorageUser>.instance.userNo);
        }

        // 전투 수락하기
        void BattleAccept()
        {
            MonoSingleton<MatchmakingServerManager>.instance.RequestCustomizedKingdomMatchAccept(requesetBattleMessageData.battleModeType, 
                requesetBattleMessageData.channel, requesetBattleMessageData.battleToken, requesetBattleMessageData.sequence);
        }
    }
}

/*
 * Shows an ordinary chat message and, for kingdom channel messages, the sender's kingdom member
 * type as an optional icon and label. Initialize resolves the parts from the base class's _parts
 * list, and SetData fills them for each message.
 */
using UnityEngine;

namespace FENNODEX
{
    public class NormalChatItem : BaseChatItem
    {
        /// <summary>
        /// Positions in the base class's _parts list. The two member-type parts are optional and
        /// are resolved only when HasObject reports them, so layouts without them still work.
        /// </summary>
        private enum NormalChatParts
        {
            kMessage = 10,
            kKingdomMemberTypeImage = 21,
            kKingdomMemberTypeLabel = 22
        }

        UILabel _chatMessage = null;
        UISprite _kingdomMemberTypeImageSprite = null;
        UILabel _kingdomMemberTypeLabel = null;

        public override void Initialize()
        {
            base.Initialize();
            _chatMessage = _parts[(int)NormalChatParts.kMessage].GetComponent<UILabel>();
            if(HasObject((int)NormalChatParts.kKingdomMemberTypeImage))
            {
                _kingdomMemberTypeImageSprite = _parts[(int)NormalChatParts.kKingdomMemberTypeImage].GetComponent<UISprite>();
            }
            if (HasObject((int)NormalChatParts.kKingdomMemberTypeLabel))
            {
                _kingdomMemberTypeLabel = _parts[(int)NormalChatParts.kKingdomMemberTypeLabel].GetComponent<UILabel>();
            }

        }

        /// <summary>
        /// The base data is applied before the null check. A null message still reaches
        /// base.SetData, then leaves this item's text and badge unchanged.
        /// </summary>
        public override void SetData(ChatMessageData messageData)
        {
            base.SetData(messageData);
            if(messageData == null)
            {
                QUADABEX.Debug.LogError("[NormalChatItem] SetData, response.ChatNormal is Null");
                return;
            }

            _chatMessage.text = messageData.message;
            bool isKingdomMemberTypeView = false;
            // Only the KINGDOM channel can turn the badge on, and only when the sender is found in
            // the user data pool with kingdom data. Every other case, including unknown senders,
            // leaves isKingdomMemberTypeView false.
            switch(messageData.channel)
            {
                case MessageProtocol.Target.KINGDOM:
                    {
                        var userData = GSingleton<UserDataPoolManager>.instance.GetUserData(messageData.userNo);
                        if(userData != null)
                        {
                            var kingdomUserData = userData.kingdomUserData;
                            if(kingdomUserData != null)
                            {
                                if(_kingdomMemberTypeImageSprite != null)
                                {
                                    _kingdomMemberTypeImageSprite.spriteName = FENNODEXUtil.GetKingdomMemberTypeLogoSpriteName(kingdomUserData.memberType);
                                }
                                if(_kingdomMemberTypeLabel != null)
                                {
                                    _kingdomMemberTypeLabel.text = FENNODEXUtil.GetKingdomUserMemberTypeName(kingdomUserData.memberType);
                                }
                                isKingdomMemberTypeView = true;
                            }
                        }
                    }
                    break;
            }

            // Visibility is set on every call, so a badge shown for an earlier kingdom message is
            // hidden when the same item later gets a message that does not qualify.
            if(_kingdomMemberTypeImageSprite != null)
            {
                _kingdomMemberTypeImageSprite.gameObject.SetActive(isKingdomMemberTypeView);
            }

            if (_kingdomMemberTypeLabel != null)
            {
                _kingdomMemberTypeLabel.gameObject.SetActive(isKingdomMemberTypeView);
            }
        }
    }
}

/*
 * Special settings for a user's card: which specials the user owns, applying one to a slot, and
 * buying an extra slot. SetSpecialDataList loads the owned specials, and SetSpecialInfo looks a
 * special up in that list. ApplySpecial and RequestSlotExtend send network requests, and their
 * callbacks reload the card through SetData. ExtendSlot opens a buy popup whose OK button leads to
 * RequestSlotExtend.
 */
using QUADABEX;
using System;
using System.Collections.Generic;

namespace FENNODEX
{
    public class UserCardSpecialInfoPopup : CardSpecialInfoPopupBase
    {
        /// <summary>
        /// Filled by SetSpecialDataList and searched by SetSpecialInfo.
        /// </summary>
        List<CardSpecialData> _specialDataList;

        public UserCardSpecialInfoPopup() : base()
        {
        }

        protected override void SetSpecialDataList()
        {
            _specialDataList = StorageUser.instance.GetSpecialDataList(cardData.cardNo);
            // When storage has no list, a single entry is made from the card's own table number
            // with slot index 0, so the card's own look counts as owned.
            if (_specialDataList == null)
            {
                Debug.Log("[UserCardSpecialInfoPopup] SetCostumeDataList, _specialDataList is null");
                _specialDataList = new List<CardSpecialData>();

                CardSpecialData data = new CardSpecialData(cardData.cardNo, cardData.tableNo, 0);
                _specialDataList.Add(data);
            }
        }

        protected override bool GetSpecialSettingAble()
        {
            return true;
        }

        /// <summary>
        /// Does a linear search and takes the first entry with a matching table number. If none
        /// matches, it reports not owned with slot -1.
        /// </summary>
        protected override void SetSpecialInfo(int cardTableNo, out bool isOwnedSpecial, out int specialSlotIndex)
        {
            isOwnedSpecial = false;
            specialSlotIndex = -1;
            for (int i = 0; i < _specialDataList.Count; ++i)
            {
                if (_specialDataList[i].cardTableNo == cardTableNo)
                {
                    isOwnedSpecial = true;
                    specialSlotIndex = _specialDataList[i].slotIndex;
                    break;
                }
            }
        }

        protected override void ApplySpecial(int specialCardTableNo, int specialSlotIndex)
        {
            // The callback reloads this card, so the popup refreshes only after the server has
            // answered.
            GSingleton<GameInfoNetManager>.instance.RequestUseUserSpecial(this.cardData.cardNo, specialCardTableNo, specialSlotIndex, () =>
            {
                SetData(cardData);
            });
        }

        protected override void ExtendSlot()
        {
            TableShopItemData shopItemTableData = TableShopItem.GetData(cardSpecialData.addUserSlotShopItemTableNo);
            if (shopItemTableData != null)
            {
                string wealthTypeSpriteName = string.Empty;
                // A wealth type missing from the map leaves the sprite name empty.
                if (PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME.ContainsKey(shopItemTableData.wealthType))
                {
                    wealthTypeSpriteName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[shopItemTableData.wealthType];
                }
                string value = Util.GetPriceStringFromValue(shopItemTableData.wealthValue); //재화 값

                UIMultiPurposePopup popup =
                     PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kBuyPopup);
                // Arguments are independent, no fade, with scale.
                popup.OpenPopup(true, false, true);
                popup.SetTexts(TableUIString.GetUIString(767), value); //구매 항목 글자, 가격
                popup.SetSpriteNames(wealthTypeSpriteName); //재화 Sprite Name셋팅
                // Setters run after OpenPopup, because OpenPopup clears the popup's data and OK
                // action. SetUI comes last.
                popup.SetOkButtonAction(RequestSlotExtend); 
                popup.SetCloseAfterFunc(RenderCameraOn);
                popup.SetUI();

                // The event camera is turned off while the buy popup is open. RenderCameraOn, set
                // as the close callback, runs after the popup closes.
                EventCamera.instance.SetActive(false);
            }
            else
            {
                Debug.LogErrorWithAdditionalData("[UserCardSpecailInfoPopup] ExtendSlot, shopItemTableData is null. tableNo= ", cardSpecialData.addUserSlotShopItemTableNo);
            }
        }

        void RequestSlotExtend()
        {
            // Reads the table row again at confirm time, and returns without doing anything if it
            // is gone.
            TableShopItemData shopItemTableData = TableShopItem.GetData(cardSpecialData.addUserSlotShopItemTableNo);
            if (shopItemTableData == null) return;

            // When the price is above the user's holding of that wealth type, a toast names the
            // missing wealth and no request is sent.
            if ((ulong)shopItemTableData.wealthValue > StorageUser.instance.GetUserWealthQuantity(shopItemTableData.wealthType))
            {
                string message = String.Format(TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(shopItemTableData.wealthType));
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    message,
                    "Sound/Se/", "failure_sound");
                return;
            }

            // On success this reloads the card, updates the fixed UI's wealth data and plays a
            // success sound.
            GSingleton<GameInfoNetManager>.instance.RequestUserSpecialSlotExtend(cardData.originTableNo, () =>
            {
                SetData(cardData);
                MonoSingleton<FixedUI>.instance.UpdateUIData();

                ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound", false, 0f, 0, 1f);
            });
        }

        protected override PopupBase OpenSpecialCardInfoPopup(CardData cardData)
        {
            UserCardInfoPopup cardInfoPopup = PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopupWithoutButton);
            cardInfoPopup.OpenPopup(true, false, true);
            // The kNone item type puts the inner popup on the upgrade-calculating path of
            // UserCardInfoPopup.SetData.
            cardInfoPopup.SetData(cardData, DeckInfoItem.CardInfoItemType.kNone);

            return cardInfoPopup;
        }
    }
}

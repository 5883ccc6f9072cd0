/*
 * Shows a user's card with its upgrade state, action buttons and a button that saves the card as
 * the player's saved unit. SetData works out the upgrade flags from the card's level, experience
 * and the user's gold, and then calls SetUI. SetButtonsActive reads the same flags to decide which
 * buttons are shown. The saved unit is a card table number kept in PJPlayerPrefs under a key made
 * from PJConst.SAVE_UNIT plus the user number. SetUI reads it to choose which switching object to
 * show and in which state, and SaveUnitButtonClick writes it.
 */
using QUADABEX;
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// 사용자 카드 정보 팝업  업그레이드, 장착 이후 갱신은 각각 로직에서 처리
    /// </summary>
    public class UserCardInfoPopup : CardInfoPopupBase
    {
        /// <summary>
        /// Resource path of the prefab that SetCardInfoItem creates under _cardInfoItemParent.
        /// </summary>
        const string DECK_CARD_INFO = "ListItem/DeckCardInfo";

        /// <summary>
        /// Key of the fallback switching object, used when no switching object is keyed by the
        /// current card table number.
        /// </summary>
        private const int SAVE_UNIT_BUTTON_SWITCHING_OBJECT_DEFAULT = 0;

        private const int DEACTIVE_OBJECT_INDEX = 0;
        private const int ACTIVE_OBJECT_INDEX = 1;

        /// <summary>
        /// Part keys passed to GetPart.
        /// </summary>
        enum Parts
        {
            kSaveUnitButtonParent = 10,
        }

        /// <summary>
        /// Item type given to the last SetData call. Refresh reuses it, and SetUI and
        /// SetButtonsActive read it to tell owned views from findable or info views.
        /// </summary>
        DeckInfoItem.CardInfoItemType _currentItemType;

        GameObject _saveUnitButtonParent;
        /// <summary>
        /// Switching objects under the save-unit parent, keyed by card table number. Key 0 is the
        /// fallback.
        /// </summary>
        Dictionary<int, SwitchingObject> _saveUnitButtonSwitchingObjectDictionary;

        public UserCardInfoPopup()
            : base()
        {
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _saveUnitButtonParent = GetPart<GameObject>(Parts.kSaveUnitButtonParent);
            if (_saveUnitButtonParent != null)
            {
                // Every child button gets the same handler. The handler acts on the card being
                // shown, not on the button that was pressed.
                Dictionary<int, UIButton> buttonList = _saveUnitButtonParent.GetChildList<UIButton>();
                var e = buttonList.GetEnumerator();
                UIButton button = null;
                while (e.MoveNext())
                {
                    button = e.Current.Value;
                    EventDelegate.Add(button.onClick, SaveUnitButtonClick);
                }

                _saveUnitButtonSwitchingObjectDictionary = _saveUnitButtonParent.GetChildList<SwitchingObject>();
                // SetUI falls back to this key when the card has no entry of its own. If the key
                // is missing, only an error is logged here.
                if (_saveUnitButtonSwitchingObjectDictionary.ContainsKey(SAVE_UNIT_BUTTON_SWITCHING_OBJECT_DEFAULT) == false)
                {
                    QUADABEX.Debug.LogError("[UserCardInfoPopup] OnInitialize, _saveUnitButtonSwitchingObjectDictionary not contain SAVE_UNIT_BUTTON_SWITCHING_OBJECT_DEFAULT");
                }
            }

        }

        protected override void SetCardInfoItem()
        {
            // The created item is cast to DeckInfoItem in SetUI, so the prefab needs that
            // component.
            GameObject info = QUADABEX.ResourceLoader.CreatePrefab(DECK_CARD_INFO, _cardInfoItemParent.transform, false);
            this._cardInfoItem = info.GetComponent<CardInfoItem>();
        }

        /// <summary>
        /// Reloads the card while keeping the item type from the previous SetData call.
        /// </summary>
        public void Refresh(CardData cardData)
        {
            SetData(cardData, _currentItemType);
        }

        public void SetData(CardData cardData, DeckInfoItem.CardInfoItemType itemType)
        {
            base.SetData(cardData);

            _currentItemType = itemType;

            // Findable or info views, and cards already at max level, skip all upgrade
            // calculations and clear the upgrade flags.
            if (_currentItemType == DeckInfoItem.CardInfoItemType.kFindable ||
                _currentItemType == DeckInfoItem.CardInfoItemType.kInfo ||
                cardData.level >= cardData.maxLevel)
            {
                this._isExpEnoughToUpgrade = false;
                this._isWhealthEnoughToUpgrade = false;
                this._isPossibleToUpgradeNextLevel = false;
                this._isPossibleToUpgrade = false;
                SetUI();
                return;
            }

            // A value of 0 from either helper later makes the matching "enough" flag false.
            this._nextLevelExp = FENNODEXUtil.GetNextLevelCardExp(cardData); // 다음 레벨 도달하기 위해 필요한 경험치
            this._nextLevelUpgradeCost = FENNODEXUtil.GetNextLevelCardUpgradeCost(cardData); // 업그레이드에 필요한 골드

            QUADABEX.TableCardUpgradeCostData upgradeCostTableData = QUADABEX.TableCardUpgradeCost.GetData((int)cardData.cardTableData.rarity);
            if (cardData.level > upgradeCostTableData.upgradeEXPList.Count)
            {
                QUADABEX.Debug.LogError("[UserCardInfoPopup] SetData, upgradeCostTableData.upgradeEXPList is not enough");
            }
            else
            {
                this._gainExp = upgradeCostTableData.upgradeEXPList[cardTableLevel];
            }
            this._nextUpgradeCostWealth = QUADABEX.WealthType.Gold;// 기본 골드를 비용으로..
            // A required amount of 0 counts as not enough. For example, if 20 is needed and the
            // quantity is 25, the flag is true.
            this._isExpEnoughToUpgrade = this._nextLevelExp != 0 ? cardData.quantity >= this._nextLevelExp : false; // 경험치 충분.
            // For example, a cost of 500 with 300 gold makes this false, so _isPossibleToUpgrade
            // is false as well.
            this._isWhealthEnoughToUpgrade = this._nextLevelUpgradeCost != 0 ? StorageUser.instance.gold >= (ulong)this._nextLevelUpgradeCost : false; // 강화에 필요한 골드를 보유.
            // On this path the upgrade button is always offered. The two "enough" flags decide
            // only whether it is blocked.
            this._isPossibleToUpgradeNextLevel = true;
            this._isPossibleToUpgrade = this._isExpEnoughToUpgrade && this._isWhealthEnoughToUpgrade;

            SetUI();
        }

        protected override void SetUI()
        {
            base.SetUI();

            DeckInfoItem deckCardInfo = this._cardInfoItem as DeckInfoItem;
            // The inner item always gets the kNone type and 0, whatever view this popup is
            // showing.
            deckCardInfo.SetData(cardData, DeckInfoItem.CardInfoItemType.kNone, 0);
            deckCardInfo.SetDisplayLevel(false);
            // Moves the gauge parent to (0, -125, 0).
            deckCardInfo.SetCardInfoGaugeParentPosition(Vector3.down * 125.0f);

            // The gauge is shown only for owned-style views, meaning neither findable nor info.
            bool isInfoOwn = this._currentItemType != DeckInfoItem.CardInfoItemType.kFindable && this._currentItemType != DeckInfoItem.CardInfoItemType.kInfo;
            deckCardInfo.SetCardInfoGaugeParentActive(isInfoOwn);

            if (_saveUnitButtonParent != null)
            {
                var unitType = cardTableData.unitSummonType;

                bool isUnitType = unitType == UnitSummonType.Unit;
                // The whole save-unit group is hidden for cards whose summon type is not Unit.
                _saveUnitButtonParent.SetActive(isUnitType);

                if (isUnitType)
                {
                    int currentCardTableNo = cardTableData.no;
                    SwitchingObject switchingObject = null;
                    // For example, a card with table number 12 and no entry of its own uses the
                    // object keyed 0.
                    if (_saveUnitButtonSwitchingObjectDictionary.ContainsKey(currentCardTableNo))
                    {
                        switchingObject = _saveUnitButtonSwitchingObjectDictionary[currentCardTableNo];
                    }
                    else
                    {
                        switchingObject = _saveUnitButtonSwitchingObjectDictionary[SAVE_UNIT_BUTTON_SWITCHING_OBJECT_DEFAULT];
                    }

                    var e = _saveUnitButtonSwitchingObjectDictionary.GetEnumerator();
                    SwitchingObject element = null;
                    // Only the chosen switching object stays active, and every other one is
                    // hidden.
                    while (e.MoveNext())
                    {
                        element = e.Current.Value;
                        element.gameObject.SetActive(element == switchingObject);
                    }

                    // A value of 0 means no unit has been saved for this user yet.
                    int saveUnitCardTableNo = PJPlayerPrefs.GetInt(PJConst.SAVE_UNIT + StorageUser.instance.userNo, 0);
                    // The chosen object shows index 1 when this card is the saved unit and index 0
                    // otherwise.
                    int switchingObjectIndex = currentCardTableNo == saveUnitCardTableNo ? ACTIVE_OBJECT_INDEX : DEACTIVE_OBJECT_INDEX;
                    switchingObject.SetObject(switchingObjectIndex);
                }
            }
        }

        protected override void SetButtonsActive()
        {
            // The special button stays hidden until the tutorial has reached the start table
            // number of Section15.
            int userTutoUnlock = TutorialProcessInfo.instance.currentTutorialTableNo;
            int userUnlockTutorialNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section15);
            if (userTutoUnlock < userUnlockTutorialNo)
            {
                SetButtonActive(Buttons.kSpecialButton, false);
            }
            else
            {
                //스페셜 버튼
                bool specialInfo = (cardTableData.unitSummonType == UnitSummonType.Unit) && (_currentItemType != DeckInfoItem.CardInfoItemType.kFindable && _currentItemType != DeckInfoItem.CardInfoItemType.kInfo && originCardTableData.table115Link != -1);
                SetButtonActive(Buttons.kSpecialButton, specialInfo);
            }


            //업그레이드 버튼
            bool upgradeActive = this._isPossibleToUpgradeNextLevel;
            SetButtonActive(Buttons.kUpgradeButton, upgradeActive);
            // The block overlay appears only over a shown upgrade button that lacks experience or
            // gold.
            bool isBlock = upgradeActive ? (!this._isExpEnoughToUpgrade || !this._isWhealthEnoughToUpgrade) : false;
            SetUpgradeBlockActive(isBlock);

            //비활성버튼
            bool upgradeDisableActive = !upgradeActive;
            // The disabled upgrade button is the exact opposite of the upgrade button.
            SetButtonActive(Buttons.kUpgradeDisableButton, upgradeDisableActive);

            //사용 버튼
            bool useActive = this._currentItemType == DeckInfoItem.CardInfoItemType.kOwned;
            SetButtonActive(Buttons.kUseButton, useActive);
        }

        void SaveUnitButtonClick()
        {
            int saveUnitCardTableNo = PJPlayerPrefs.GetInt(PJConst.SAVE_UNIT + StorageUser.instance.userNo, 0);
            // Saving the unit that is already saved shows a failure toast and stops there.
            if (saveUnitCardTableNo == cardTableData.no)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(942), "Sound/Se/", "failure_sound");
                return;
            }

            string message = string.Format(TableUIString.GetUIString(940), cardTableData.name);
            FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "success_sound");

            int currentTableCardNo = cardTableData.no; // unit no
            // Card table number 56 also triggers a top notification.
            if (currentTableCardNo == 56)
            {
                MonoSingleton<TopNotification>.instance.SetMessage(TableUIString.GetUIString(404), TableUIString.GetUIString(990));
            }

            // The new saved unit is stored before SetUI runs, so the refresh shows this card as
            // the active one.
            PJPlayerPrefs.SetInt(PJConst.SAVE_UNIT + StorageUser.instance.userNo, currentTableCardNo);
            SetUI();
        }
    }
}

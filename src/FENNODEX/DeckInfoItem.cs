/*
 * Drives one card slot in a card list by extending CardInfoItem. OnInitialize wires the info,
 * upgrade, use and optional donation buttons to private handlers. SetData stores the card and its
 * display mode, works out whether the user's tier unlocks the card, then calls SetUI. SetUI
 * chooses the visible parts from the mode, reads per-user new-card and new-special lists from
 * PJPlayerPrefs to decide the new mark, and fills in the gauge and upgrade cost. Selecting the
 * slot runs OnSelectSlot, which shows a toast, opens info through the callbacks given to the
 * Set...Action methods, or swaps the gauge for the buttons and enlarges the card.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
    public class DeckInfoItem : CardInfoItem {
        /// <summary>
        /// Keys into the inherited parts dictionary; both entries are optional and are checked
        /// before use.
        /// </summary>
        private enum Parts {
            kPrearrangedLabel = 30,
            kNewMark = 31,
        }

        /// <summary>
        /// Keys into the inherited buttons dictionary. Info, upgrade and use must exist because
        /// OnInitialize and SetUI index them directly. Donation is checked in OnInitialize but
        /// indexed directly by SetUI in kPersonalDonation mode.
        /// </summary>
        private enum Buttons {
            kInfoButton = 10,
            kUpgradeButton = 11,
            kUseButton = 12,
            kDonationButton = 13,
        }

        /// <summary>
        /// Child index of the cost label under the upgrade button, as returned by
        /// TREE.GetChildList.
        /// </summary>
        private enum UpgradeButtonParts {
            kCost = 1,
        }

        /// <summary>
        /// Display mode passed to SetData; it decides which parts SetUI shows and how OnSelectSlot
        /// reacts.
        /// </summary>
        public enum CardInfoItemType {
            kNone = 0,
            kDeck,
            kOwned,
            kFindable,
            kInfo,
            kPrearranged,
            kPersonalDonation,
            kBasicInfo,
        }

        private UILabel _prearangedLabel = null;
        private GameObject _newMark = null;

        private UILabel _upgradeButtonCostLabel = null;

        private CardInfoItemType _currentItemType = CardInfoItemType.kNone;
        /// <summary>
        /// Receives the card, the current mode, and true only when opened for a new special; the
        /// info, upgrade and special-info handlers all share it.
        /// </summary>
        private System.Action<CardData, CardInfoItemType, bool> _infoButtonClickAction = null;
        private System.Action<CardData> _deckSettingButtonClickAction = null;
        private System.Action<CardData> _donationButtonClickAction = null;
        /// <summary>
        /// Set from the preference lists in SetUI and cleared by the matching click handler, so the
        /// new mark stays until both are viewed.
        /// </summary>
        private bool _isNewCard = false;
        private bool _hasNewSpecial = false;

        public DeckInfoItem() { }

        public static DeckInfoItem current { get { return _current as DeckInfoItem; } }
        public CardInfoItemType currentItemType { get { return _currentItemType; } }

        protected override void OnInitialize() {
            base.OnInitialize();

            if (parts.ContainsKey((int)Parts.kPrearrangedLabel) == true) {
                _prearangedLabel = parts[(int)Parts.kPrearrangedLabel].GetComponent<UILabel>();
            }
            if (parts.ContainsKey((int)Parts.kNewMark) == true) {
                _newMark = parts[(int)Parts.kNewMark];
            }
            {
                var button = buttons[(int)Buttons.kInfoButton].GetComponent<UIButton>();
                EventDelegate.Add(button.onClick, new EventDelegate.Callback(InfoButtonClick));
            }
            {
                var button = buttons[(int)Buttons.kUpgradeButton].GetComponent<UIButton>();
                EventDelegate.Add(button.onClick, new EventDelegate.Callback(UpgradeButtonClick));
            }
            {
                var button = buttons[(int)Buttons.kUseButton].GetComponent<UIButton>();
                EventDelegate.Add(button.onClick, new EventDelegate.Callback(UseButtonClick));
            }
            if (buttons.ContainsKey((int)Buttons.kDonationButton) == true) { 
                var button = buttons[(int)Buttons.kDonationButton].GetComponent<UIButton>();
                EventDelegate.Add(button.onClick, new EventDelegate.Callback(DonationRequestClick));
            }

            // The cost label is looked up once here and rewritten by SetUI whenever a next level
            // exists.
            var upgradeButtonParts = TREE.GetChildList<GameObject>(buttons[(int)Buttons.kUpgradeButton].gameObject);
            _upgradeButtonCostLabel = upgradeButtonParts[(int)UpgradeButtonParts.kCost].GetComponent<UILabel>();
        }

        public void SetInfoButtonClickAction(System.Action<CardData, CardInfoItemType, bool> infoButtonClickAction) {
            _infoButtonClickAction = infoButtonClickAction;
        }

        public void SetDeckSettingButtonClickAction(System.Action<CardData> deckSettingButtonClickAction) {
            _deckSettingButtonClickAction = deckSettingButtonClickAction;
        }

        public void SetDonationButtonClickAction(System.Action<CardData> donationButtonClickAction) {
            _donationButtonClickAction = donationButtonClickAction;
        }

        public void SetData(CardData cardData, CardInfoItemType itemType, int slotIndex = 0) {
            base.SetData(cardData, slotIndex);

            _currentItemType = itemType;
            // True when the user's tier is at least the card's ladder tier. For example, user tier
            // 3 against card tier 5 gives false, so a findable slot shows a toast instead of
            // opening info.
            _isUnlockConfitionSatified = (((int)GSingleton<StorageUser>.instance.userData.tier >= (int)cardData.ladderTier) ? true : false);

            // These modes and max-level cards skip the next-level lookups, and SetUI then reads
            // _nextLevelExp and _nextLevelUpgradeCost as they stand.
            if (_currentItemType == CardInfoItemType.kFindable 
                || _currentItemType == CardInfoItemType.kInfo 
                || _currentItemType == CardInfoItemType.kPrearranged
                || cardData.level >= cardData.maxLevel) {
                SetUI();
            }
            else {
                _nextLevelExp = FENNODEXUtil.GetNextLevelCardExp(cardData);
                _nextLevelUpgradeCost = FENNODEXUtil.GetNextLevelCardUpgradeCost(cardData);

                SetUI();
            }
        }

        /// <summary>
        /// Does nothing when the prefab has no prearranged label part.
        /// </summary>
        protected void SetPrearrangedLabel(string labelText) {
            if (_prearangedLabel == null) {
                return;
            }

            _prearangedLabel.text = labelText;
            _prearangedLabel.gameObject.SetActive(true);
        }

        protected void SetNewMarkActive(bool isActive) {
            if (_newMark != null) {
                _newMark.SetActive(isActive);
            }
        }

        protected override void SetUI() {
            base.SetUI();

            // Cleared first, so modes that never set the mark (findable, info, prearranged, basic
            // info, donation) show none.
            SetNewMarkActive(false);

            // Each list is stored per user by appending the user number to the key. A card counts
            // as new when its number, compared as a string, is in the list.
            string newCard = PJPlayerPrefs.GetList(PJConst.NEW_CARD_LIST + GSingleton<StorageUser>.instance.userNo).Find(delegate (string cardNo) {
                return cardNo.Equals(cardData.cardNo.ToString());
            });
            _isNewCard = !string.IsNullOrEmpty(newCard);

            string newSpecial = PJPlayerPrefs.GetList(PJConst.NEW_SPECIAL_LIST + GSingleton<StorageUser>.instance.userNo).Find(delegate (string cardNo) {
                return cardNo.Equals(cardData.cardNo.ToString());
            });
            _hasNewSpecial = !string.IsNullOrEmpty(newSpecial);

            bool isNew = _isNewCard || _hasNewSpecial ? true : false;

            // Hidden by default; only the kPrearranged branch turns it back on, through
            // SetPrearrangedLabel.
            if (_prearangedLabel != null) {
                _prearangedLabel.gameObject.SetActive(false);
            }

            // Findable and info modes return early and never touch the gauge or buttons.
            // Prearranged and basic info fall through to the gauge code below.
            if (_currentItemType == CardInfoItemType.kFindable) {
                summonCard.SetCostActive(false);
                SetDisplayLevel(false);
                SetCardInfoGaugeParentActive(false);
                SetButtonsParentActive(false);
                SetDisableObjectActive(true);
                SetUnlockCardInfo(FENNODEXUtil.GetTierName(cardData.ladderTier), _isUnlockConfitionSatified);
                return;
            }
            else if (_currentItemType == CardInfoItemType.kInfo) {
                summonCard.SetCostActive(false);
                SetDisplayLevel(false);
                SetCardInfoGaugeParentActive(false);
                SetButtonsParentActive(false);
                SetDisableObjectActive(false);
                SetUnlockLabelAndNotFoundObjectActive(false);
                return;
            }
            else if (_currentItemType == CardInfoItemType.kPrearranged) {
                summonCard.SetCostActive(false);
                SetDisplayLevel(false);
                SetCardInfoGaugeParentActive(false);
                SetButtonsParentActive(false);
                SetDisableObjectActive(true);
                SetPrearrangedLabel(FENNODEXUtil.GetTierName(cardData.ladderTier));
            }
            else if (_currentItemType == CardInfoItemType.kBasicInfo){
                summonCard.SetCostActive(true);
                SetDisplayLevel(true);
                SetCardInfoGaugeParentActive(false);
                SetButtonsParentActive(false);
                SetDisableObjectActive(false);
                SetUnlockLabelAndNotFoundObjectActive(false);
            }
            else if (_currentItemType == CardInfoItemType.kDeck) {
                SetNewMarkActive(isNew);
            }
            else if (_currentItemType == CardInfoItemType.kOwned) {
                SetNewMarkActive(isNew);
            }

            bool upperLimitExp = false;
            bool maxLevel = true;
            bool enoughGold = false;
            // A zero in either value means there is no next level, so maxLevel stays true.
            // Example: 12 copies against 10 needed makes upperLimitExp true. 500 gold against a
            // cost of 800 makes enoughGold false and turns the cost label red; otherwise it is
            // white.
            if (_nextLevelExp != 0 && _nextLevelUpgradeCost != 0) {
                maxLevel = false;
                upperLimitExp = (cardData.quantity >= _nextLevelExp) ? true : false;

                enoughGold = (GSingleton<StorageUser>.instance.gold >= (ulong)_nextLevelUpgradeCost) ? true : false;
                _upgradeButtonCostLabel.text = _nextLevelUpgradeCost.ToString();
                _upgradeButtonCostLabel.color = (enoughGold == true) ? new Color32((byte)255, (byte)255, (byte)255, (byte)255) : new Color32((byte)195, (byte)15, (byte)30, (byte)255);
            }
            
            int maxValue = FENNODEXUtil.GetCardGaugeMaxValue(cardData);
            // enoughGold is passed for both trailing flags.
            cardInfoGauge.SetData(cardData.quantity, maxValue, maxLevel, enoughGold, enoughGold);

            // When the card has enough copies, the upgrade button replaces the info button. Modes
            // not listed here leave button activity unchanged.
            switch (_currentItemType) {
                case CardInfoItemType.kOwned: {
                    buttons[(int)Buttons.kInfoButton].SetActive(!upperLimitExp);
                    buttons[(int)Buttons.kUpgradeButton].SetActive(upperLimitExp);
                    buttons[(int)Buttons.kUseButton].SetActive(true);
                    break;
                }
                case CardInfoItemType.kDeck: {
                    buttons[(int)Buttons.kInfoButton].SetActive(!upperLimitExp);
                    buttons[(int)Buttons.kUpgradeButton].SetActive(upperLimitExp);
                    break;
                }
                case CardInfoItemType.kPersonalDonation: {
                    buttons[(int)Buttons.kInfoButton].SetActive(true);
                    buttons[(int)Buttons.kDonationButton].SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Findable and prearranged slots return early, so they never expand or show their buttons.
        /// </summary>
        protected override void OnSelectSlot(bool isSelect) {
            if (_currentItemType == CardInfoItemType.kFindable) {
                if (isSelect == true) {
                    if (_isUnlockConfitionSatified == true) {
                        InfoButtonClick();
                    }
                    else {
                        // Formats UI string 400 with the required tier name and plays the failure
                        // sound.
                        FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(400), FENNODEXUtil.GetTierName(cardData.ladderTier)), "Sound/Se/", "failure_sound");
                    }
                }

                return;
            }
            else if (_currentItemType == CardInfoItemType.kPrearranged) {
                if (isSelect == true) {
                    FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(401), "Sound/Se/", "failure_sound");
                }

                return;
            }

            // A pending new card takes priority over a pending new special, so one selection opens
            // at most one info view.
            if (isSelect == true && _isNewCard == true) {
                InfoButtonClick();
            }
            else if (isSelect == true && _hasNewSpecial == true) {
                SpecialInfoButtonClick();
            }

            // Selecting hides the gauge and shows the buttons; the card scales to 1.1 times its
            // original size in 0.1 seconds and scales back on deselect.
            SetCardInfoGaugeParentActive(!isSelect);
            SetButtonsParentActive(isSelect);
            if(isSelect == true) {
                iTween.ScaleTo(summonCardParent.gameObject, iTween.Hash("scale", cardOriginScale * 1.1f, "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
            }
            else {
                iTween.ScaleTo(summonCardParent.gameObject, iTween.Hash("scale", cardOriginScale, "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
            }
        }

        /// <summary>
        /// Clears only the new-card flag; the mark stays on if a new special is still pending.
        /// </summary>
        private void InfoButtonClick() {
            if(_infoButtonClickAction != null) {
                _infoButtonClickAction(cardData, _currentItemType, false);
            }

            _isNewCard = false;
            SetNewMarkActive(_isNewCard || _hasNewSpecial);
        }

        private void SpecialInfoButtonClick() {
            if (_infoButtonClickAction != null) {
                _infoButtonClickAction(cardData, _currentItemType, true);
            }

            _hasNewSpecial = false;
            SetNewMarkActive(_isNewCard || _hasNewSpecial);
        }

        /// <summary>
        /// Reuses the info callback with the special flag false, and hides the mark without
        /// clearing either new flag, so the next SetUI can show it again.
        /// </summary>
        private void UpgradeButtonClick() {
            if (_infoButtonClickAction != null) {
                _infoButtonClickAction(cardData, _currentItemType, false);
            }

            SetNewMarkActive(false);
        }

        /// <summary>
        /// Passes only the card; nothing happens if no action has been set.
        /// </summary>
        private void UseButtonClick() {
            if(_deckSettingButtonClickAction != null) {
                _deckSettingButtonClickAction(cardData);
            }
        }

        private void DonationRequestClick() {
            if (_donationButtonClickAction != null) {
                _donationButtonClickAction(cardData);
            }
        }
    }
}

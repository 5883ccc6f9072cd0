/*
 * Drives one kingdom card slot. SetData gathers the user's kingdom level, the card's unlock level,
 * its unlock and upgrade costs and its like state. SetUI then picks labels, colors and visible
 * buttons from the CardInfoItemType passed in. Cards the user lacks (kKingdomNotFound,
 * kKingdomNotFoundForKing) get a locked look with an unlock-cost label, while the other types get
 * an experience gauge plus upgrade, like, donate or use buttons. Button clicks do no work here;
 * they forward the card to callbacks stored by the Set...Action methods. SetUserLeftLikeCount and
 * SetDonationRemainingData only store values, so they must be called before SetData for SetUI to
 * see them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FENNODEX
{
    public class KingdomCardInfoItem : CardInfoItem
    {
        /// <summary>
        /// Integer keys used to index this.parts; changing a value points the matching field at a
        /// different child.
        /// </summary>
        private enum Parts
        {
            kUnlockCostLabel = 23,
            kCardLikeCountLabel = 30,
        }

        /// <summary>
        /// Integer keys into this.buttons; each one is bound to one click handler in OnInitialize
        /// and shown or hidden in SetUI.
        /// </summary>
        private enum Buttons
        {
            kInfoButton = 10,
            kUpgradeButton = 11,
            kLikeButton = 12,
            kLikeCancelButton = 13,
            kDonateButton = 14,
            kBuyButton = 15,
            kUseButton = 16,
        }

        /// <summary>
        /// Key, within the upgrade button's own child list, of the label that shows the upgrade
        /// cost.
        /// </summary>
        private enum UpgradeButtonParts
        {
            kCost = 1,
        }

        /// <summary>
        /// Only kNone and kKingdomInfo have explicit values; the rest count up from 1, so
        /// kKingdomDeckForKing is 2 and kKingdomDonationForKing is 7, and inserting a member
        /// renumbers every member after it.
        /// </summary>
        public enum CardInfoItemType
        {
            kNone = 0,

            kKingdomInfo = 1,

            kKingdomDeckForKing,
            kKingdomOwnedForKing,
            kKingdomNotFoundForKing,

            kKingdomNotFound,

            kKingdomDonation,
            kKingdomDonationForKing,
        }

        private UILabel _unlockCostLabel = null;
        private UILabel _cardLikeCountLabel = null;
        private UIGrid _buttonsGrid = null;
        private UILabel _upgradeButtonCostLabel = null;

        private KingdomCardInfoItem.CardInfoItemType _currentItemType = CardInfoItemType.kNone;
        private KingdomData _kingdomData = null;

        /// <summary>
        /// Kingdom level at which the card becomes unlockable, read from the unit table in SetData
        /// and shown in the unlock and failure texts.
        /// </summary>
        private int _unitUnlockableKingdomLv = 0;
        /// <summary>
        /// -1 means no upgrade-cost row was found for the card's rarity; SetUI then leaves the
        /// unlock-cost label hidden, and BuyButtonClick passes the -1 on.
        /// </summary>
        private int _cardUnlockCost = -1;
        private bool _isUserLikeThisCard = false;
        /// <summary>
        /// Likes the user still has; the Like button shows only while this is above 0 and the card
        /// is not already liked. SetData does not reset it.
        /// </summary>
        private int _leftLikeCount = 0;
        /// <summary>
        /// Donation inputs stored by SetDonationRemainingData. The Donate button needs both counts
        /// above 0 and the flag true. SetData does not reset them, so values from an earlier call
        /// persist.
        /// </summary>
        private int _donationRemainingLimitCount = 0;
        private int _remainingUserCardCount = 0;
        private bool _isNewMemberDonationLimitTimeOver = false;

        private Action<CardData, CardInfoItemType> _infoButtonClickAction = null;
        private Action<CardData> _likeButtonClickAction = null; 
        private Action<CardData> _likeCancelButtonClickAction = null;
        private Action<CardData, int> _kingdomCardBuyAction = null;
        private Action<CardData> _kingdomCardUseButtonClickAction = null;
        private Action<CardData, Vector3, int> _kingdomDonateButtonClickAction = null;

        /// <summary>
        /// Casts the base class's _current and yields null when that item is not a
        /// KingdomCardInfoItem.
        /// </summary>
        public static KingdomCardInfoItem current
        {
            get
            {
                return _current as KingdomCardInfoItem;
            }
        }

        public CardInfoItemType currentItemType
        {
            get
            {
                return this._currentItemType;
            }
        }

        /// <summary>
        /// Resolves the labels and the grid and binds each button's onClick to its handler; it must
        /// have run before SetUI, which dereferences every field set here.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            Dictionary<int, GameObject> childList = null;

            this._unlockCostLabel = this.parts[(int)Parts.kUnlockCostLabel].GetComponent<UILabel>();
            this._cardLikeCountLabel = this.parts[(int)Parts.kCardLikeCountLabel].GetComponent<UILabel>();
            this._buttonsGrid = this.buttonsParent.GetComponent<UIGrid>();

            UIButton button = null;

            button = this.buttons[(int)Buttons.kInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, InfoButtonClick);

            button = this.buttons[(int)Buttons.kUpgradeButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, UpgradeButtonClick);

            button = this.buttons[(int)Buttons.kLikeButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, LikeButtonClick);

            button = this.buttons[(int)Buttons.kLikeCancelButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, LikeCancelButtonClick);

            button = this.buttons[(int)Buttons.kDonateButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, DonateButtonClick);

            button = this.buttons[(int)Buttons.kBuyButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, BuyButtonClick);

            button = this.buttons[(int)Buttons.kUseButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, UseButtonClick);

            // The upgrade cost label is a child of the upgrade button, found by key kCost in that
            // button's child list.
            childList = TREE.GetChildList<GameObject>(this.buttons[(int)Buttons.kUpgradeButton].gameObject);
            this._upgradeButtonCostLabel = childList[(int)UpgradeButtonParts.kCost].GetComponent<UILabel>();
        }

        public void SetInfoButtonClickAction(Action<CardData, CardInfoItemType> action)
        {
            this._infoButtonClickAction = action;
        }

        public void SetLikeButtonClickAction(Action<CardData> action)
        {
            this._likeButtonClickAction = action;
        }

        public void SetLikeCancelButtonClickAction(Action<CardData> action)
        {
            this._likeCancelButtonClickAction = action;
        }

        public void SetCardBuyButtonClickAction(Action<CardData, int> action)
        {
            this._kingdomCardBuyAction = action;
        }

        public void SetCardUseButtonClickAction(Action<CardData> action)
        {
            this._kingdomCardUseButtonClickAction = action;
        }

        public void SetDonateButtonClickAction(Action<CardData, Vector3, int> action)
        {
            this._kingdomDonateButtonClickAction = action;
        }

        /// <summary>
        /// The resets come before any lookup, so each early return keeps the -1 unlock cost and the
        /// zero next-level values, and every path still ends in SetUI.
        /// </summary>
        public void SetData(CardData cardData, CardInfoItemType cardInfoItemType, int slotIndex = 0)
        {
            base.SetData(cardData, slotIndex);

            this._currentItemType = cardInfoItemType;
            this._unitUnlockableKingdomLv = 0;
            this._cardUnlockCost = -1;
            this._isUserLikeThisCard = false;
            // SetUI reads a zero here as max level, so the early returns below leave the card
            // treated as maxed.
            this._nextLevelExp = 0;
            this._nextLevelUpgradeCost = 0;

            // The user's kingdom must be in the pool: _kingdomData is dereferenced on the next
            // line and again in SetUI.
            ulong userKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            this._kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(userKingdomNo);
            int kingdomKingdomLevel = this._kingdomData.kingdomLevel;

            // The like state is looked up by originTableNo, while the unlock level below is looked
            // up by tableNo.
            this._isUserLikeThisCard = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.IsUserLikeCard(cardData.originTableNo);

            TableCustomDataManager.KingdomUnitKingdomLvData kingdomUnitKingdomLv = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitKingdomLvData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitKingdomLv);
            this._unitUnlockableKingdomLv = kingdomUnitKingdomLv.GetUnitAppearKingdomLv(cardData.tableNo);

            // Example: kingdom level 4 against unlock level 6 gives false, which locks the
            // not-found view and makes OnSelectSlot show the failure toast; level 6 or higher
            // gives true.
            this._isUnlockConfitionSatified = (kingdomKingdomLevel >= this._unitUnlockableKingdomLv);

            TableCustomDataManager.KingdomUnitUpgradeData kingdomUnitUpgradeData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);
            QUADABEX.TableKingdomUpgradeCostData tempKingdomUpgradeCostData = kingdomUnitUpgradeData.GetKingdomUnitUpgradeData(cardData.cardTableData.rarity);
            // Without a cost row for the rarity, the unlock cost stays -1 and no upgrade data is
            // read.
            if (tempKingdomUpgradeCostData == null)
            {
                QUADABEX.Debug.LogError("[KingdomCardInfoItem] SetData, tempKingdomUpgradeCostData is null");
                SetUI();
                return;
            }

            this._cardUnlockCost = tempKingdomUpgradeCostData.cardPurchasePoint;

            // At max level the next-level values stay 0, so SetUI leaves the upgrade button off
            // and passes the max flag to the gauge.
            if (cardData.level >= cardData.maxLevel)
            {
                SetUI();
                return;
            }

            this._nextLevelExp = FENNODEXUtil.GetNextLevelKingdomCardExp(cardData);
            this._nextLevelUpgradeCost = FENNODEXUtil.GetNextLevelKingdomCardUpgradeCost(cardData);

            SetUI();
        }

        public void SetUserLeftLikeCount(int leftLikeCount)
        {
            this._leftLikeCount = leftLikeCount;
        }

        public void SetDonationRemainingData(int remainingLimitCount, int remainingCardCount, bool isNewMemberDonationLimitTimeOver)
        {
            this._donationRemainingLimitCount = remainingLimitCount;
            this._remainingUserCardCount = remainingCardCount;
            this._isNewMemberDonationLimitTimeOver = isNewMemberDonationLimitTimeOver;
        }

        /// <summary>
        /// Works in two branches. Not-found types end after building the locked view and the
        /// unlock-cost label. All other types first work out upgrade availability and then pick
        /// buttons per type. The grid is repositioned after each button change so its layout
        /// follows the new set of active buttons.
        /// </summary>
        protected override void SetUI()
        {
            base.SetUI();

            // Hidden by default; only the not-found branch may turn it back on.
            this._unlockCostLabel.gameObject.SetActive(false);

            KingdomCardData kingdomCardData = this.cardData as KingdomCardData;

            int cardLikeCount = 0;
            if (kingdomCardData != null)
            {
                cardLikeCount = kingdomCardData.like;
            }

            // Likes come only from KingdomCardData, so any other card data shows 0.
            this._cardLikeCountLabel.text = Util.GetPriceStringFromValue(cardLikeCount);
            // Whether the count actually shows depends on the item type; see
            // SetCardLikeCountActive.
            SetCardLikeCountActive(true);            

            // For the not-found types this switch only turns buttons on, and
            // kKingdomNotFoundForKing adds Buy next to Info.
            switch (this._currentItemType)
            {
                case CardInfoItemType.kKingdomNotFoundForKing:
                    {
                        this.buttons[(int)Buttons.kInfoButton].SetActive(true);
                        this.buttons[(int)Buttons.kBuyButton].SetActive(true);
                    }
                    break;

                case CardInfoItemType.kKingdomNotFound:
                    {
                        this.buttons[(int)Buttons.kInfoButton].SetActive(true);
                    }
                    break;
            }

            this._buttonsGrid.Reposition();

            if (this._currentItemType == CardInfoItemType.kKingdomNotFoundForKing ||
                this._currentItemType == CardInfoItemType.kKingdomNotFound)
            {
                this.summonCard.SetCostActive(false);
                SetDisplayLevel(false);
                SetCardInfoGaugeParentActive(false);
                SetDisableObjectActive(true);

                string unlockCardInfoText = string.Format(QUADABEX.TableUIString.GetUIString(402), this._unitUnlockableKingdomLv);
                SetUnlockCardInfo(unlockCardInfoText, this._isUnlockConfitionSatified);

                // Skipped when SetData found no cost row (-1), which leaves the label hidden.
                if (this._cardUnlockCost != -1)
                {
                    this._unlockCostLabel.gameObject.SetActive(this._isUnlockConfitionSatified);

                    if (this._isUnlockConfitionSatified == true)
                    {
                        ulong kingdomPoint = this._kingdomData.GetKingdomWealthQuantity(QUADABEX.WealthType.KingdomPoint);
                        // White when the KingdomPoint balance covers the cost, a red tint
                        // otherwise; for example, 800 points against a cost of 1000 gives red.
                        bool isEnoughBuyCost = (kingdomPoint >= (ulong)this._cardUnlockCost);
                        this._unlockCostLabel.color = (isEnoughBuyCost == true) ? new Color32(255, 255, 255, 255) : new Color32(195, 15, 30, 255);
                    }
                    else
                    {
                        this._unlockCostLabel.color = Color.white;
                    }

                    this._unlockCostLabel.text = Util.GetPriceStringFromValue(this._cardUnlockCost);
                }

                return;
            }
            
            bool isEnabledUpgradeButton = false;
            bool isMaxCardLevel = true;
            bool isEnoughUpgradeCost = false;

            // Both next-level values are nonzero only when SetData got past the missing-cost and
            // max-level checks. Otherwise isMaxCardLevel stays true and the upgrade stays off.
            if (this._nextLevelExp != 0 &&
                this._nextLevelUpgradeCost != 0)
            {
                isMaxCardLevel = false;
                // Upgrade is offered once the owned quantity reaches the next level's experience;
                // for example, quantity 12 against 10 enables it. Affordability is shown
                // separately by the cost label's color.
                isEnabledUpgradeButton = (this.cardData.quantity >= this._nextLevelExp);

                ulong kingdomPoint = this._kingdomData.GetKingdomWealthQuantity(QUADABEX.WealthType.KingdomPoint);
                isEnoughUpgradeCost = (kingdomPoint >= (ulong)this._nextLevelUpgradeCost);

                this._upgradeButtonCostLabel.text = this._nextLevelUpgradeCost.ToString();
                this._upgradeButtonCostLabel.color = (isEnoughUpgradeCost == true) ? new Color32(255, 255, 255, 255) : new Color32(195, 15, 30, 255);
            }

            int cardMaxQuantity = FENNODEXUtil.GetKingdomCardGaugeMaxValue(this.cardData);
            this.cardInfoGauge.SetData(this.cardData.quantity, cardMaxQuantity, isMaxCardLevel, isEnoughUpgradeCost, isEnoughUpgradeCost);

            switch (this._currentItemType)
            {
                case CardInfoItemType.kKingdomOwnedForKing:
                    {
                        // Info and Upgrade take turns: exactly one of them is active, depending on
                        // isEnabledUpgradeButton.
                        this.buttons[(int)Buttons.kInfoButton].SetActive(!isEnabledUpgradeButton);
                        this.buttons[(int)Buttons.kUpgradeButton].SetActive(isEnabledUpgradeButton);
                        this.buttons[(int)Buttons.kUseButton].SetActive(true);
                    }
                    break;

                case CardInfoItemType.kKingdomDeckForKing:
                    {
                        this.buttons[(int)Buttons.kInfoButton].SetActive(!isEnabledUpgradeButton);
                        this.buttons[(int)Buttons.kUpgradeButton].SetActive(isEnabledUpgradeButton);
                    }
                    break;

                case CardInfoItemType.kKingdomDonation:
                    {
                        this.buttons[(int)Buttons.kInfoButton].SetActive(true);
                        // Like needs the card to be unliked and at least one like left; LikeCancel
                        // shows whenever the card is liked.
                        this.buttons[(int)Buttons.kLikeButton].SetActive(!this._isUserLikeThisCard && this._leftLikeCount > 0);
                        this.buttons[(int)Buttons.kLikeCancelButton].SetActive(this._isUserLikeThisCard);

                        // Donate shows only while every limit allows it and the card is neither
                        // upgradable nor maxed. Example: limit 2, 5 cards, flag true and quantity
                        // 3 of 10 needed show it, while quantity 10 of 10 hides it.
                        bool isActiveDonateButton = (this._donationRemainingLimitCount > 0 && this._remainingUserCardCount > 0 && this._isNewMemberDonationLimitTimeOver && (isEnabledUpgradeButton == false && isMaxCardLevel == false));
                        this.buttons[(int)Buttons.kDonateButton].SetActive(isActiveDonateButton);
                    }
                    break;

                case CardInfoItemType.kKingdomDonationForKing:
                    {
                        this.buttons[(int)Buttons.kInfoButton].SetActive(!isEnabledUpgradeButton);
                        this.buttons[(int)Buttons.kUpgradeButton].SetActive(isEnabledUpgradeButton);
                        this.buttons[(int)Buttons.kLikeButton].SetActive(!this._isUserLikeThisCard && this._leftLikeCount > 0);
                        this.buttons[(int)Buttons.kLikeCancelButton].SetActive(this._isUserLikeThisCard);

                        bool isActiveDonateButton = (this._donationRemainingLimitCount > 0 && this._remainingUserCardCount > 0 && this._isNewMemberDonationLimitTimeOver && (isEnabledUpgradeButton == false && isMaxCardLevel == false));
                        this.buttons[(int)Buttons.kDonateButton].SetActive(isActiveDonateButton);
                    }
                    break;
            }

            this._buttonsGrid.Reposition();
        }

        /// <summary>
        /// Only kKingdomDonation, kKingdomDonationForKing and kKingdomOwnedForKing can show the
        /// like count; for every other type the label is forced off, whatever isActive says.
        /// </summary>
        private void SetCardLikeCountActive(bool isActive = true)
        {
            bool isHideableLikeType =
                (this._currentItemType == CardInfoItemType.kKingdomDonation) ||
                (this._currentItemType == CardInfoItemType.kKingdomDonationForKing) ||
                (this._currentItemType == CardInfoItemType.kKingdomOwnedForKing);

            if (isHideableLikeType == false)
            {
                this._cardLikeCountLabel.gameObject.SetActive(false);
                return;
            }

            this._cardLikeCountLabel.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Not-found types only toggle the buttons, and they refuse selection with a toast while
        /// locked. Owned types swap the gauge and like count for the buttons and scale the card to
        /// 1.1 times its original scale over 0.1 s, or back to the original on deselect.
        /// </summary>
        protected override void OnSelectSlot(bool isSelect)
        {
            if (this._currentItemType == CardInfoItemType.kKingdomNotFoundForKing ||
                this._currentItemType == CardInfoItemType.kKingdomNotFound)
            {
                if (isSelect == true)
                {
                    // Selecting a locked card leaves the buttons hidden and shows a message with
                    // the unlock level.
                    if (this._isUnlockConfitionSatified == false)
                    {
                        string messageText = string.Format(QUADABEX.TableUIString.GetUIString(471), this._unitUnlockableKingdomLv);
                        FENNODEXUtil.OnToastMessageAndEffectSound(messageText, "Sound/Se/", "failure_sound");
                        return;
                    }
                }

                // Deselect always reaches this line, so the buttons hide even for locked cards.
                this.SetButtonsParentActive(isSelect);
                return;
            }

            this.SetCardInfoGaugeParentActive(!isSelect);
            this.SetButtonsParentActive(isSelect);
            this.SetCardLikeCountActive(!isSelect);            

            if (isSelect == true)
            {
                iTween.ScaleTo(this.summonCardParent.gameObject, iTween.Hash("scale", this.cardOriginScale * 1.1f, "islocal", true,
                                                                                             "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
            }
            else
            {
                iTween.ScaleTo(this.summonCardParent.gameObject, iTween.Hash("scale", this.cardOriginScale, "islocal", true,
                                                                                             "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
            }
        }

        private void InfoButtonClick()
        {
            if (this._infoButtonClickAction != null)
            {
                this._infoButtonClickAction(this.cardData, this._currentItemType);
            }
        }

        /// <summary>
        /// Upgrade reuses the info callback with the current item type, so SetInfoButtonClickAction
        /// handles both buttons.
        /// </summary>
        private void UpgradeButtonClick()
        {
            if (this._infoButtonClickAction != null)
            {                     
                this._infoButtonClickAction(this.cardData, this._currentItemType);
            }
        }

        private void LikeButtonClick()
        {
            if (this._likeButtonClickAction != null)
            {
                this._likeButtonClickAction(this.cardData);
            }
        }

        private void LikeCancelButtonClick()
        {
            if (this._likeCancelButtonClickAction != null)
            {
                this._likeCancelButtonClickAction(this.cardData);
            }
        }
        
        private void DonateButtonClick()
        {
            if (this._kingdomDonateButtonClickAction != null)
            {
                // Passes this item's world position and a count of 1.
                this._kingdomDonateButtonClickAction(this.cardData, this.transform.position, 1);
            }
        }

        private void BuyButtonClick()
        {
            if (this._kingdomCardBuyAction != null)
            {
                // Passes the unlock cost from SetData, which is -1 when no cost row was found.
                this._kingdomCardBuyAction(this.cardData, this._cardUnlockCost);
            }
        }

        private void UseButtonClick()
        {
            if (this._kingdomCardUseButtonClickAction != null)
            {
                this._kingdomCardUseButtonClickAction(this.cardData);
            }
        }
    }
}

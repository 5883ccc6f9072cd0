/*
 * Shows a confirmation popup for raising a kingdom's camp or guardian card by one level. It
 * compares the stats at the current and next level and shows the kingdom experience gained and the
 * kingdom point cost. Callers first call SetDataWithOpen, which loads the table rows and rejects
 * capped or unpriced levels with a toast; only after those checks does it reach OpenDefaultPopup.
 * OpenPopup then calls SetUI, which reads the fields SetDataWithOpen filled. The upgrade button
 * passes the summon type, wealth type and cost to the callback given through SetUpgradeAction;
 * without a callback the press does nothing.
 */
namespace FENNODEX
{
    using System;
    using System.Collections.Generic;
    using QUADABEX;
    using UnityEngine;
    using Debug = QUADABEX.Debug;

    public class KingdomNonUnitUpgradePopup : PopupBase
    {
        private UISprite _nonUnitSprite;

        private UILabel _beforeNonUnitLv;
        /// <summary>
        /// Stat items under the before-stats parent, indexed from 0 upward by SetUI, which fills
        /// the first ones and hides the rest.
        /// </summary>
        private Dictionary<int, CardInfoSingleStatItem> _beforeNonUnitStatsDictionary;

        private UILabel _afterNonUnitLv;
        private Dictionary<int, CardInfoSingleStatItem> _afterNonUnitStatsDictionary;

        private UILabel _gainKingdomExpLabel;
        private UILabel _upgradeCostLabel;

        /// <summary>
        /// Loaded from kingdom table row 1 only on the first SetDataWithOpen call, while
        /// _kingdomData is still null, and reused on later calls.
        /// </summary>
        private TableKingdomData _kingdomTableData;
        private TableKingdomInfoData _kingdomInfoTableData;
        private KingdomData _kingdomData;
        private KingdomNonUnitCardData _kingdomNonUnitCardData;
        private UnitSummonType _unitSummonType;
        /// <summary>
        /// Card table number of the castle or guardian, chosen by summon type in SetDataWithOpen
        /// and read by SetUI.
        /// </summary>
        private int _nonUnitTableNo;

        /// <summary>
        /// This and _upgradeCost are reset to 0 on each SetDataWithOpen and stay 0 when the cost
        /// table has too few entries for the current level.
        /// </summary>
        private int _upgradeGainKingdomExp;
        private int _upgradeCost;

        private Action<UnitSummonType, WealthType, int> _nonUnitUpgradeAction;

        /// <summary>
        /// Values are indices into the popup's parts list, so they must follow the prefab's child
        /// order; kBeforeNonUnitLv is implicitly 1.
        /// </summary>
        private enum Parts : int
        {
            kNonUnitImageSprite,

            kBeforeNonUnitLv,
            kBeforeNonUnitStatsParent = 2,

            kAfterNonUnitLv = 11,
            kAfterNonUnitStatsParent = 12,

            kGainKingdomExpLabel = 20,

            kUpgradeButton = 98
        }
        /// <summary>
        /// Index of the cost label among the upgrade button's own children.
        /// </summary>
        private enum UpgradeButtonParts : int
        {
            kCostLabel = 1,
        }

        protected override void OnInitialize()
        {
            _nonUnitSprite = GetPart<UISprite>(Parts.kNonUnitImageSprite);

            _beforeNonUnitLv = GetPart<UILabel>(Parts.kBeforeNonUnitLv);
            // Dictionary of stat items found under this parent; its size caps how many stats SetUI
            // can show.
            _beforeNonUnitStatsDictionary = TREE.GetChildList<CardInfoSingleStatItem>(parts[(int)Parts.kBeforeNonUnitStatsParent]);

            _afterNonUnitLv = GetPart<UILabel>(Parts.kAfterNonUnitLv);
            _afterNonUnitStatsDictionary = TREE.GetChildList<CardInfoSingleStatItem>(parts[(int)Parts.kAfterNonUnitStatsParent]);

            _gainKingdomExpLabel = GetPart<UILabel>(Parts.kGainKingdomExpLabel);

            var upgradeButton = GetPart<UIButton>(Parts.kUpgradeButton);
            EventDelegate.Add(upgradeButton.onClick, UpgradeButtonClick);

            var upgradeButtonChildList = TREE.GetChildList<GameObject>(parts[(int)Parts.kUpgradeButton]);
            // The cost label is found by child position inside the button rather than through the
            // parts list.
            _upgradeCostLabel = upgradeButtonChildList[(int)UpgradeButtonParts.kCostLabel].GetComponent<UILabel>();
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            // Base open runs first, then SetUI fills the labels from data that SetDataWithOpen
            // must already have stored.
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            SetUI();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        public void SetDataWithOpen(KingdomData kingdomData, UnitSummonType unitSummonType)
        {
            // _kingdomData is null only before the first call, so the kingdom table row is loaded
            // once and kept.
            if (_kingdomData == null)
            {
                _kingdomTableData = TableKingdom.GetData(1);
            }

            _kingdomData = kingdomData;
            _unitSummonType = unitSummonType;

            // The kingdom level picks the info row that holds the upgrade limits.
            var kingdomTableNo = _kingdomData.kingdomLevel;
            _kingdomInfoTableData = TableKingdomInfo.GetData(kingdomTableNo);
            if (_kingdomInfoTableData == null)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetData, _kingdomInfoTableData is null");
                // Early returns leave the popup unopened, though _kingdomData and _unitSummonType
                // already hold the new values.
                return;
            }

            _kingdomNonUnitCardData = _kingdomData.GetKingdomNonUnitCardData(unitSummonType);
            if (_kingdomNonUnitCardData == null)
            {
                Debug.LogErrorWithAdditionalData("[KingdomNonUnitUpgradePopup] SetData, _kingdomNonUnitCardData is null. type= ", unitSummonType);
                return;
            }

            // Any summon type other than Camp or Guardian leaves the limit at 0 and keeps the
            // previous _nonUnitTableNo, so a level of 0 or more ends at the limit toast below.
            var kingdomNonUnitUpgradeLevelLimit = 0;
            switch(_unitSummonType)
            {
                case UnitSummonType.Camp:
                    kingdomNonUnitUpgradeLevelLimit = _kingdomInfoTableData.campUpgradeLimit;
                    _nonUnitTableNo = _kingdomTableData.kingdomCastleLink;
                    break;
                case UnitSummonType.Guardian:
                    kingdomNonUnitUpgradeLevelLimit = _kingdomInfoTableData.guardianUpgradeLimit;
                    _nonUnitTableNo = _kingdomTableData.kingdomGuardianLink;
                    break;
            }

            // At or past the limit, for example level 5 with a limit of 5, a toast is shown and
            // the popup stays closed.
            if (_kingdomNonUnitCardData.unitLevel >= kingdomNonUnitUpgradeLevelLimit)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(0x188), 0.75f, 0);
                return;
            }

            var tableManager = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);
            var tempKingdomNonUnitUpgradeCostData = tableManager.GetKingdomNonUnitUpgradeData(unitSummonType);
            if (tempKingdomNonUnitUpgradeCostData == null)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetData, tempKingdomNonUnitUpgradeCostData is null");
                return;
            }

            _upgradeGainKingdomExp = 0;
            _upgradeCost = 0;

            // Cost lists are indexed from level 1: a level 3 card reads entry 2 for both the
            // experience gain and the point cost.
            var costDataIndex = _kingdomNonUnitCardData.unitLevel - 1;
            // A list shorter than the level only logs, leaving that value at 0 so the check below
            // blocks opening.
            if (_kingdomNonUnitCardData.unitLevel > tempKingdomNonUnitUpgradeCostData.upgradeKingdomEXPList.Count)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetData, tempKingdomUpgradeCostData.upgradeKingdomEXPList is not enough");
            }
            else
            {
                _upgradeGainKingdomExp = tempKingdomNonUnitUpgradeCostData.upgradeKingdomEXPList[costDataIndex];
            }

            if (_kingdomNonUnitCardData.unitLevel > tempKingdomNonUnitUpgradeCostData.nextUpgradePointList.Count)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetData, tempKingdomUpgradeCostData.nextUpgradePointList is not enugh");
            }
            else
            {
                _upgradeCost = tempKingdomNonUnitUpgradeCostData.nextUpgradePointList[costDataIndex];
            }

            // Either value at 0 counts as no upgrade data, so a toast is shown instead of the
            // popup.
            if (_upgradeGainKingdomExp == 0 || _upgradeCost == 0)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(0x189), 0.75f, 0);
                return;
            }
            OpenDefaultPopup();
        }

        public void SetUpgradeAction(Action<UnitSummonType, WealthType, int> action)
        {
            _nonUnitUpgradeAction = action;
        }

        private void SetUI()
        {
            // Bails out with a log when SetDataWithOpen returned before storing its data.
            if (_kingdomNonUnitCardData == null || _kingdomInfoTableData == null)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetUI, _kingdomNonUnitCardData and _kingdomInfoTableData is null");
                return;
            }

            var level = 0;
            var nextLevelDataIndex = 0;
            
            TableCardData cardTableData = null;
            TableUnitData unitTableData = null;
            TableUnitStatControlData unitStatControlData = null;
            TableUnitStatData unitStatData = null;
            TableCardInfoControlData cardInfoControlData = null;

            // Any type other than Camp shows the guardian sprite.
            _nonUnitSprite.spriteName = _unitSummonType == UnitSummonType.Camp ? "castle" : "guardian";

            level = _kingdomNonUnitCardData.unitLevel;
            // Current level: level 3 shows "3" and reads statTableLinkList[2].
            nextLevelDataIndex = (level - 1);
            _beforeNonUnitLv.text = level.ToString();
            cardTableData = TableCard.GetData(_nonUnitTableNo);
            cardInfoControlData = TableCardInfoControl.GetData(cardTableData.unitInfo);
            unitTableData = TableUnit.GetData(cardInfoControlData.baseDataUnit);
            unitStatControlData = TableUnitStatControl.GetData(cardInfoControlData.baseStat);
            unitStatData = TableUnitStat.GetData(unitStatControlData.statTableLinkList[nextLevelDataIndex]);
            // Rows are filled up to the smaller of the card's stat count and the number of stat
            // items.
            for (int i = 0; i < cardInfoControlData.unitInfoList.Count; i++)
            {
                if (i >= _beforeNonUnitStatsDictionary.Count)
                {
                    break;
                }

                _beforeNonUnitStatsDictionary[i].gameObject.SetActive(true);
                _beforeNonUnitStatsDictionary[i].SetData(nextLevelDataIndex, cardTableData, unitTableData, unitStatData, null, cardInfoControlData, i, false);
            }

            // Items past the card's stat count are hidden so values from another card do not
            // remain visible.
            for (int i = cardInfoControlData.unitInfoList.Count; i < _beforeNonUnitStatsDictionary.Count; i++)
            {
                _beforeNonUnitStatsDictionary[i].gameObject.SetActive(false);
            }

            level = _kingdomNonUnitCardData.unitLevel;
            // Next level: level 3 shows "4" and reads statTableLinkList[3], one past the current
            // index.
            nextLevelDataIndex = level;
            _afterNonUnitLv.text = (level + 1).ToString();
            cardTableData = TableCard.GetData(_nonUnitTableNo);
            cardInfoControlData = TableCardInfoControl.GetData(cardTableData.unitInfo);
            unitTableData = TableUnit.GetData(cardInfoControlData.baseDataUnit);
            unitStatControlData = TableUnitStatControl.GetData(cardInfoControlData.baseStat);
            unitStatData = TableUnitStat.GetData(unitStatControlData.statTableLinkList[nextLevelDataIndex]);
            for (int i = 0; i < cardInfoControlData.unitInfoList.Count; i++)
            {
                if (i >= _afterNonUnitStatsDictionary.Count)
                {
                    break;
                }

                _afterNonUnitStatsDictionary[i].gameObject.SetActive(true);
                _afterNonUnitStatsDictionary[i].SetData(nextLevelDataIndex, cardTableData, unitTableData, unitStatData, null, cardInfoControlData, i, false);
            }

            for (int i = cardInfoControlData.unitInfoList.Count; i < _afterNonUnitStatsDictionary.Count; i++)
            {
                _afterNonUnitStatsDictionary[i].gameObject.SetActive(false);
            }

            // An experience gain of 150 shows as "+150".
            _gainKingdomExpLabel.text = string.Format("+{0}", _upgradeGainKingdomExp);

            _upgradeCostLabel.text = Util.GetPriceStringFromValue(_upgradeCost);
            var userKPQuantity = _kingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint);
            // The cost turns red when the kingdom point balance is below the cost; this only
            // changes the label.
            _upgradeCostLabel.color = userKPQuantity >= (ulong)(long)_upgradeCost ? Color.white : Color.red;
        }

        private void UpgradeButtonClick()
        {
            // Card data left null by a failed SetDataWithOpen makes the press do nothing.
            if (_kingdomNonUnitCardData == null)
            {
                return;
            }
            
            if (_nonUnitUpgradeAction != null)
            {
                // The callback gets the card's own summon type, kingdom points as the currency,
                // and the cost computed in SetDataWithOpen, and handles the payment itself.
                _nonUnitUpgradeAction.Invoke(_kingdomNonUnitCardData.unitSummonType, WealthType.KingdomPoint, _upgradeCost);
            }
        }
    }
}

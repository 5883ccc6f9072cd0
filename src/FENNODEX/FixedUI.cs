using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 상단 고정 UI (재화 정보 바).
    /// Its children are numbered by InfoType and hold a WealthInfoBar (a UserLevelInfoGauge for
    /// the user level); missing ones are skipped. The values are read from StorageUser, and the
    /// user's kingdom for kingdom points.
    /// </summary>
    public class FixedUI : MonoSingleton<FixedUI>
    {
        public enum InfoType
        {
            kGold = 1,
            kCandy = 2,
            kKingdomPoint = 3,
            kUserLevel = 4,
            kKingdomBattleTicket = 5,
        }

        /// <summary>
        /// kNormal shows gold, candy and the user level; kKingdom shows gold, candy, kingdom points
        /// and battle tickets.
        /// </summary>
        public enum FixedUIDisplayMode
        {
            kNormal,
            kKingdom,
        }

        /// <summary>
        /// Time the gained icons take to reach the bar before it counts.
        /// </summary>
        private const float DIRECTION_DELAY = 0.5f;

        private static readonly InfoType[] NORMAL_INFO_TYPES = { InfoType.kGold, InfoType.kCandy, InfoType.kUserLevel };

        private static readonly InfoType[] KINGDOM_INFO_TYPES = { InfoType.kGold, InfoType.kCandy, InfoType.kKingdomPoint, InfoType.kKingdomBattleTicket };

        private Dictionary<InfoType, WealthInfoBar> _wealthInfoBarDictionary = new Dictionary<InfoType, WealthInfoBar>();

        private UserLevelInfoGauge _userLevelInfoGauge = null;

        private Dictionary<int, GameObject> _parts = new Dictionary<int, GameObject>();

        protected override void OnInitialize()
        {
            _parts = TREE.GetChildList<GameObject>(gameObject);

            WealthInfoBar wealthInfoBar = null;
            foreach (InfoType infoType in Enum.GetValues(typeof(InfoType)))
            {
                if (_parts.ContainsKey((int)infoType) == false)
                {
                    continue;
                }

                if (infoType == InfoType.kUserLevel)
                {
                    _userLevelInfoGauge = _parts[(int)infoType].GetComponentInChildren<UserLevelInfoGauge>();
                    continue;
                }

                wealthInfoBar = _parts[(int)infoType].GetComponentInChildren<WealthInfoBar>();
                if (wealthInfoBar != null)
                {
                    _wealthInfoBarDictionary.Add(infoType, wealthInfoBar);
                }
            }

            // The plus buttons take the player to the shop page of that currency.
            if (_wealthInfoBarDictionary.ContainsKey(InfoType.kGold))
            {
                _wealthInfoBarDictionary[InfoType.kGold].SetPlusButtonAction(() => OpenShop(ShopView.ShopCategory.kGold));
            }
            if (_wealthInfoBarDictionary.ContainsKey(InfoType.kCandy))
            {
                _wealthInfoBarDictionary[InfoType.kCandy].SetPlusButtonAction(() => OpenShop(ShopView.ShopCategory.kCandy));
            }
        }

        public void SetDisplayMode(FixedUIDisplayMode displayMode)
        {
            InfoType[] shownInfoTypes = displayMode == FixedUIDisplayMode.kKingdom ? KINGDOM_INFO_TYPES : NORMAL_INFO_TYPES;

            foreach (InfoType infoType in Enum.GetValues(typeof(InfoType)))
            {
                if (_parts.ContainsKey((int)infoType))
                {
                    _parts[(int)infoType].SetActive(Array.IndexOf(shownInfoTypes, infoType) >= 0);
                }
            }

            UpdateUIData(shownInfoTypes);
        }

        /// <summary>
        /// Counts the given bars (all of them when none is given) to the stored values.
        /// </summary>
        public void UpdateUIData(params InfoType[] infoTypes)
        {
            if (infoTypes.Length == 0)
            {
                infoTypes = (InfoType[])Enum.GetValues(typeof(InfoType));
            }

            for (int i = 0; i < infoTypes.Length; ++i)
            {
                UpdateUISingleData(infoTypes[i]);
            }
        }

        public void UpdateUISingleData(InfoType infoType, float startDelay = 0f)
        {
            if (infoType == InfoType.kUserLevel)
            {
                if (_userLevelInfoGauge != null)
                {
                    _userLevelInfoGauge.UpdateDataWithDirection(GSingleton<StorageUser>.instance.exp, GSingleton<StorageUser>.instance.userData.level, startDelay);
                }
                return;
            }

            if (_wealthInfoBarDictionary.ContainsKey(infoType))
            {
                _wealthInfoBarDictionary[infoType].UpdateDataWithDirection(GetValue(infoType), startDelay);
            }
        }

        /// <summary>
        /// The gain starts counting once it has had time to reach the bar from the given place.
        /// </summary>
        public void UpdateUISingleDataWithDirection(InfoType infoType, Vector3 startWorldPosition)
        {
            UpdateUISingleData(infoType, DIRECTION_DELAY);
        }

        /// <summary>
        /// Shows a gain already in the stored value: the bar drops back by the gain, then counts
        /// up to the value after the delay.
        /// </summary>
        public void StartForceDirection(InfoType infoType, WealthType wealthType, ulong deltaValue, float startDelay, Vector3 startWorldPosition, Vector3 endWorldPosition)
        {
            if (_wealthInfoBarDictionary.ContainsKey(infoType) == false)
            {
                return;
            }

            ulong value = GetValue(infoType);
            WealthInfoBar wealthInfoBar = _wealthInfoBarDictionary[infoType];
            wealthInfoBar.SetData(value > deltaValue ? value - deltaValue : 0);
            wealthInfoBar.UpdateDataWithDirection(value, startDelay);
        }

        public Vector3 GetInfoBarWorldPosition(InfoType infoType)
        {
            if (_parts.ContainsKey((int)infoType) == false)
            {
                return Vector3.zero;
            }

            return _parts[(int)infoType].transform.position;
        }

        public void SetInfoBarPlusButtonActive(bool isActive)
        {
            foreach (WealthInfoBar wealthInfoBar in _wealthInfoBarDictionary.Values)
            {
                wealthInfoBar.SetPlusButtonActive(isActive);
            }
        }

        private ulong GetValue(InfoType infoType)
        {
            StorageUser storageUser = GSingleton<StorageUser>.instance;
            switch (infoType)
            {
            case InfoType.kGold:
                return storageUser.gold;
            case InfoType.kCandy:
                return storageUser.candy;
            case InfoType.kKingdomBattleTicket:
                return storageUser.kingdomBattleTicket;
            case InfoType.kKingdomPoint:
                KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(storageUser.userData.GetUserKingdomNo());
                return kingdomData != null ? kingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint) : 0;
            default:
                return 0;
            }
        }

        private void OpenShop(ShopView.ShopCategory shopCategory)
        {
            ContentsUIBase.GetView<ShopView>(UIViewNo.kShopView).OpenViewWithSetCategory(shopCategory);
        }
    }
}

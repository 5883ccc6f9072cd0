using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The part of a special offer that shows what its bundle holds. SetData lists the bundle's
    /// shop item rows and sums the amounts per wealth type; Card and Special rows hold a card
    /// table number rather than an amount, and packs are items, so neither is summed.
    /// </summary>
    public abstract class ShopSpecialItemAddonBase : MonoBehaviour
    {
        protected Dictionary<int, GameObject> parts = null;

        protected List<ShopItemInfoData> shopItemInfoDataList = new List<ShopItemInfoData>();

        protected Dictionary<WealthType, int> totalContainWealthInfoDictionary = new Dictionary<WealthType, int>();

        public virtual void Initialize()
        {
            parts = TREE.GetChildList<GameObject>(gameObject);
        }

        public virtual void SetData(TableShopItemPackData shopItemPackTableData)
        {
            shopItemInfoDataList.Clear();
            totalContainWealthInfoDictionary.Clear();

            List<int> shopItemList = shopItemPackTableData.shopItemLinkList;
            List<int> shopItemCountList = shopItemPackTableData.shopItemCountList;
            for (int i = 0; i < shopItemList.Count && i < shopItemCountList.Count; i++)
            {
                ShopItemInfoData shopItemInfoData = new ShopItemInfoData();
                shopItemInfoData.shopItemTableData = TableShopItem.GetData(shopItemList[i]);
                shopItemInfoData.wealthType = shopItemInfoData.shopItemTableData.wealthType;
                shopItemInfoDataList.Add(shopItemInfoData);

                WealthType wealthType = shopItemInfoData.wealthType;
                if (wealthType == WealthType.Card || wealthType == WealthType.Special || FENNODEXUtil.IsPack(wealthType))
                {
                    continue;
                }

                int wealthValue = shopItemInfoData.shopItemTableData.wealthValue * shopItemCountList[i];
                if (totalContainWealthInfoDictionary.ContainsKey(wealthType))
                {
                    totalContainWealthInfoDictionary[wealthType] += wealthValue;
                }
                else
                {
                    totalContainWealthInfoDictionary.Add(wealthType, wealthValue);
                }
            }
        }

        public abstract void SetUI();
    }
}

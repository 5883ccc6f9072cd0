/*
 * Shop slot for a bundle of currency. SetItemData multiplies each linked shop item's wealthValue
 * by its count, adds the result to a single total for the label, and also sums it per wealth type.
 * It then marks the slot as unbuyable if adding any type's sum to the user's holdings would go
 * over that type's limit. SetUI prints the total in a color chosen by category.
 */
namespace FENNODEX
{
	using UnityEngine;

	using System.Collections;
	using System.Collections.Generic;

	public class ShopWealthItem : ShopItemBase
	{
		private enum Parts
		{
			kValueLabel = 100,
		}

		/// Fields ///////////////////////////////////////////////////////////
		private UILabel _valueLabel;
		private int _itemValue = 0;

		/// Method ///////////////////////////////////////////////////////////
		protected override void OnInitialize()
		{
			base.OnInitialize();

			_valueLabel = GetPart<UILabel>(Parts.kValueLabel);
		}

		public override void SetItemData(QUADABEX.TableShopItemPackData shopItemPackTableData, ShopView.ShopCategory category)
		{
			base.SetItemData(shopItemPackTableData, category);

			Dictionary<QUADABEX.WealthType, int> wealthInfoDic = new Dictionary<QUADABEX.WealthType, int>();

			List<int> shopItemList = shopItemPackTableData.shopItemLinkList;
			List<int> shopItemCountList = shopItemPackTableData.shopItemCountList;

			QUADABEX.TableShopItemData shopItemTableData = null;
			QUADABEX.WealthType wealthType = QUADABEX.WealthType.NONE;
			int wealthValue = 0;

			_itemValue = 0;

			for (int i = 0, count = shopItemList.Count; i < count; i++)
			{
				// If the count list is shorter than the link list, the remaining links are ignored
				// and an error is logged.
				if (i >= shopItemCountList.Count)
				{
					QUADABEX.Debug.LogError("[ShopWealthItem] SetItemData, shopItemCountList is not enough");
					break;
				}

				shopItemTableData = QUADABEX.TableShopItem.GetData(shopItemList[i]);

				wealthType = shopItemTableData.wealthType;
				// Example: wealthValue 100 with count 3 gives 300, which is added both to the
				// total and to that type's sum.
				wealthValue = shopItemTableData.wealthValue * shopItemCountList[i];
				_itemValue += wealthValue;

				if (!wealthInfoDic.ContainsKey(wealthType))
				{
					wealthInfoDic.Add(wealthType, wealthValue);
				}
				else
				{
					wealthInfoDic[wealthType] += wealthValue;
				}
			}

			ShopItemPackData packageData = GSingleton<StorageShop>.instance.GetShopItemPackData(shopItemPackTableData.no);
			SetSoldOutFlag(packageData);

			bool canAddWealth = true;

			// If there are no entries, the loop does not run and canAddWealth stays true, so the
			// slot stays buyable.
			IDictionaryEnumerator wealthDc = wealthInfoDic.GetEnumerator();
			while (wealthDc.MoveNext())
			{
				wealthType = (QUADABEX.WealthType)wealthDc.Key;
				wealthValue = (int)wealthDc.Value;

				ulong currentWealth = GSingleton<StorageUser>.instance.GetUserWealthQuantity(wealthType);

				// Stops at the first type that would go over its limit; one such type is enough to
				// block the purchase.
				canAddWealth = !(FENNODEXUtil.IsCurrentWealthOverLimit(wealthType, currentWealth, (ulong)wealthValue));
				if (!canAddWealth)
				{
					break;
				}
			}

			bool isCannotBuy = !canAddWealth;
			SetItemToCantBuy(isCannotBuy);
		}

		public override void SetUI()
		{
			base.SetUI();

			_valueLabel.text = Util.GetPriceStringFromValue(_itemValue);
			// The candy category gets one color, and every other category gets the other.
			_valueLabel.color = (currentItemCategory == ShopView.ShopCategory.kCandy)
				? new Color32(250, 92, 91, 255)
				: new Color32(255, 189, 22, 255);
		}

		protected override void TimerEnd()
		{
			base.TimerEnd();
		}

		protected override void OnSelectSlot(bool isSelect)
		{
			base.OnSelectSlot(isSelect);
		}
	}
}

/*
 * Shows the guaranteed cards of a booster pack item. Initialize caches the BoosterPackContainInfo
 * from part 1. SetData gets the pack's limit and guarantee card lists from FENNODEXUtil and hands
 * the guarantee list to that component, so SetUI has nothing left to draw.
 */
namespace FENNODEX
{
	using UnityEngine;

	using System.Collections.Generic;

	public class ShopSpecialItemAddonPack : ShopSpecialItemAddonBase
	{
		private enum Parts
		{
			kContainInfo = 1,
		}

		/// Fields ///////////////////////////////////////////////////////////
		private BoosterPackContainInfo _packContainInfo;

		/// Method ///////////////////////////////////////////////////////////
		public override void Initialize()
		{
			base.Initialize();

			_packContainInfo = parts[(int)Parts.kContainInfo].GetComponent<BoosterPackContainInfo>();
		}

		public override void SetData(QUADABEX.TableShopItemPackData shopItemPackTableData)
		{
			base.SetData(shopItemPackTableData);

			List<int> limitCardTableNoList = null;
			List<int> guaranteeCardTableNoList = null;
			FENNODEXUtil.SetShopItemPackTableNoList(shopItemPackTableData.no, out limitCardTableNoList, out guaranteeCardTableNoList);

			_packContainInfo.SetData(guaranteeCardTableNoList);
			SetUI();
		}

		public override void SetUI()
		{

		}
	}
}

/*
 * Shop slot for a booster pack, built on the shared shop item base. During initialization it also
 * caches the textures inside the sold-out and can't-buy overlays. SetUI loads the pack image from
 * the table's route plus image name into both textures, so either overlay shows the pack.
 * SetItemData updates the sold-out state from the stored pack data.
 */
using QUADABEX;
using UnityEngine;
using BW;


namespace FENNODEX
{
    /// <summary>
    /// 부스터팩 상품 아이템
    /// </summary>
	public class ShopBoosterPackItem : ShopItemBase
    {

		private UITexture _soldOutImage;
		private UITexture _cantBuyImage;

		#region event method

		protected override void OnInitialize()
        {
			base.OnInitialize();
			GameObject parts = null;

			parts = GetPart<GameObject>(BaseParts.kSoldOut);
			_soldOutImage = parts.GetComponentInChildren<UITexture>();

			parts = GetPart<GameObject>(BaseParts.kCantBuy);
			_cantBuyImage = parts.GetComponentInChildren<UITexture>();
        }

        public override void SetItemData(TableShopItemPackData shopItemPackTableData, ShopView.ShopCategory category)
        {
			base.SetItemData(shopItemPackTableData, category);
			ShopItemPackData shopItemPackData = GSingleton<StorageShop>.instance.GetShopItemPackData(shopItemPackTableData.no);
			SetSoldOutFlag(shopItemPackData);
			// Booster packs are always marked buyable here; only the sold-out state changes.
			SetItemToCantBuy(false);

			
        }

		public void SetIncreaseValue(int increaseValue) {
			// Negative increases are ignored and zero changes nothing. For example, a wealth value
			// of 100 with an increase of 20 becomes 120.
			if(increaseValue < 0) { return; }
			_wealthValue += increaseValue;
		}

		public override void SetUI() {
			base.SetUI();

			string texturepath = _shopItemPackTableData.shopUIRoute + _shopItemPackTableData.imagePackName;
			var matrial = ResourceLoader.LoadResource<Texture>(texturepath, true);
			_soldOutImage.mainTexture = matrial;
			_cantBuyImage.mainTexture = matrial;
		}
		#endregion

		#region protected, privaate

		protected override void TimerEnd() {
			base.TimerEnd();
		}

		protected override void OnSelectSlot(bool isSelect)
		{
			base.OnSelectSlot(isSelect);

		}

		#endregion
	}
}

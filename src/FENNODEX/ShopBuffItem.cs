/*
 * Shop slot for a buff item. SetItemData resets the slot to not applied. SetShopItemPackData then
 * checks the active buffs: if any active buff comes from one of this pack's linked shop items, the
 * slot becomes applied. The slot is marked unbuyable when some buff is active and this pack's own
 * buff is not. SetUI shows the applied button only for applied packs. Holding the info button
 * shows the description, and releasing it hides the description.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;
using BW;


namespace FENNODEX
{
    /// <summary>
    /// 버프아이템
    /// </summary>
	public class ShopBuffItem : ShopItemBase
    {
		private enum Parts
		{
			/// <summary>
			/// Part numbers start at 100, and kInfoButton follows as 111.
			/// </summary>
			kSelectBackground = 100,
			kApplyButtonsParent = 110,
			kInfoButton,
		}

		private enum BuffState
        {
			kApplied = 1,
			kNotApply,
        }

		private GameObject _selectBackgroundObject;

		private ShopItemPackData _shopItemPackData;
		private bool _isInfoDescpritionOpen;
		private bool _isAlreadyBuffApplied;

		/// <summary>
		/// Looked up by the BuffState values kApplied (1) and kNotApply (2).
		/// </summary>
		private Dictionary<int, GameObject> _applyStates = new Dictionary<int, GameObject>();
		private BuffState _currentBuffState = BuffState.kNotApply;

		#region event method

		protected override void OnInitialize()
        {
			base.OnInitialize();

			_selectBackgroundObject = GetPart<GameObject>(Parts.kSelectBackground);
			GameObject parts = null;
			UIButton buttonParts = null;

			parts = GetPart<GameObject>(Parts.kApplyButtonsParent);
			_applyStates = parts.GetChildList<GameObject>();
			buttonParts = _applyStates[(int)BuffState.kApplied].GetComponent<UIButton>();
			EventDelegate.Add(buttonParts.onClick, AppliedButtonClick);

			buttonParts = GetPart<UIButton>(Parts.kInfoButton);
			UIEventListener.Get(buttonParts.gameObject).onPress = InfoButtonPress;
        }

        public override void SetItemData(TableShopItemPackData shopItemPackTableData, ShopView.ShopCategory category)
        {
			base.SetItemData(shopItemPackTableData, category);
			_currentBuffState = BuffState.kNotApply;
			_isInfoDescpritionOpen = false;

			ShopItemPackData shopItemPackData = GSingleton<StorageShop>.instance.GetShopItemPackData(shopItemPackTableData.no);
			SetShopItemPackData(shopItemPackData);
			SetSoldOutFlag(shopItemPackData);
			// Example: with one unrelated buff active, _isAlreadyBuffApplied is true and the state
			// stays kNotApply, so the slot can't be bought. If that buff came from this pack, the
			// state is kApplied and the slot stays buyable.
			SetItemToCantBuy(_isAlreadyBuffApplied && _currentBuffState == BuffState.kNotApply);
		}

		public void SetShopItemPackData(ShopItemPackData shopItemPackData)
		{
			this._shopItemPackData = shopItemPackData;
			List<BuffData> appliedBufflist = GSingleton<BuffDataManager>.instance.GetAppliedBuffDataList();
			// Computed before the null check, so even a slot without stored pack data knows
			// whether any buff is active.
			_isAlreadyBuffApplied = appliedBufflist.Count > 0;

			if (this._shopItemPackData == null) {
				_currentBuffState = BuffState.kNotApply;
				return;
			}

			TableShopItemPackData shopItemPackTableData = TableShopItemPack.GetData(shopItemPackData.tableNo);

			var itemLinkList = shopItemPackTableData.shopItemLinkList;

			BuffData buffTable;

			// Stops at the first active buff whose shop item number appears in this pack's link
			// list. If no buff matches, the state set by the caller remains.
			for (int i = 0; i < appliedBufflist.Count; i++)
			{
				buffTable = appliedBufflist[i];

				for (int j = 0; j < itemLinkList.Count; j++)
				{
					if (buffTable.shopItemTableData.no == itemLinkList[j])
					{
						_currentBuffState = BuffState.kApplied;
						return;
					}
				}
			}
		}

		public override void SetUI() {
			base.SetUI();

			SetItemDescriptionActive(false);
			_selectBackgroundObject.SetActive(false);
			_applyStates[(int)BuffState.kApplied].gameObject.SetActive(_currentBuffState == BuffState.kApplied);
			_applyStates[(int)BuffState.kNotApply].gameObject.SetActive(false);

		}
		#endregion

		#region UIEvent

		private void AppliedButtonClick() {
			// Tapping the applied button only shows a toast message and does not change any state.
			MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(403), 0.75f, 0f);
		}

		private void InfoButtonPress(GameObject obj, bool isPress) {
			if(isPress) {
				// The open flag makes repeated press or release events change the description only
				// when its visibility actually flips.
				if(!_isInfoDescpritionOpen) {
					_isInfoDescpritionOpen = true;
					InfoButtonOnOff(true);
				}
			}
			else {
				if(_isInfoDescpritionOpen) {
					_isInfoDescpritionOpen = false;
					InfoButtonOnOff(false);
				}
			}
		}
		#endregion

		#region Private, Protected
		private void InfoButtonOnOff(bool isOpen) {
			SetItemDescriptionActive(isOpen);
		}

		protected override void TimerEnd()
		{
			base.TimerEnd();

		}

		protected override void OnSelectSlot(bool isSelect)
		{
			base.OnSelectSlot(isSelect);

		}

		#endregion
	}
}

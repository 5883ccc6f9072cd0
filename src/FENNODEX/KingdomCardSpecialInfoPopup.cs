/*
 * Shows and edits a card's specials for a kingdom rather than for the user. Special assignments
 * and kingdom resources come from the KingdomData, and only members whose
 * kingdomUserData.memberType is King may assign, buy or extend slots. Apply, slot-extension and
 * purchase calls go through GameInfoNetManager, and each success callback calls SetData(cardData)
 * again to refresh. The kingdom overload of SetData must run first, because the overrides read
 * _kingdomData. Paid actions open a confirmation UIMultiPurposePopup and turn EventCamera off;
 * RenderCameraOn runs once that popup closes.
 */
using QUADABEX;
using System.Collections.Generic;

namespace FENNODEX
{
	public class KingdomCardSpecialInfoPopup : CardSpecialInfoPopupBase
	{
		enum Parts
		{
			/// <summary>
			/// Index passed to GetPart to find the special buy button among the popup's parts.
			/// </summary>
			kBuyButton = 21,
		}

		#region 非公開変数
		private UIButton _specialBuyButton;

		/// <summary>
		/// Loaded once in OnInitialize and keyed by special type; a type with no entry is bought
		/// without a confirmation dialog.
		/// </summary>
		private Dictionary<SpecialType, TableKingdomSpecialPurchase.KingdomSpecialPurchaseUnitData> _kingdomSpecialPurchaseUnitDataDictionary;

		/// <summary>
		/// Chosen in SpecialBuyButtonClick and read by KingdomCardSpecialBuy for the cost type and
		/// amount.
		/// </summary>
		private TableKingdomSpecialPurchase.KingdomSpecialPurchaseUnitData _currentSpecialPurchaseUnitData;

		private KingdomData _kingdomData;

		private List<KingdomSpecialData> _specialDataList;

		/// <summary>
		/// Starts true, but SetData overwrites it with its parameter, which defaults to false.
		/// </summary>
		private bool _isSpecialSettingAble = true;

		#endregion

		#region 実装

		protected override void OnInitialize()
		{
			base.OnInitialize();

			this._specialBuyButton = GetPart<UIButton>(Parts.kBuyButton);
			// Clicks start the purchase flow in SpecialBuyButtonClick.
			EventDelegate.Add(this._specialBuyButton.onClick, SpecialBuyButtonClick);

			this._kingdomSpecialPurchaseUnitDataDictionary = TableKingdomSpecialPurchase.GetKingdomSpecialPurchaseUnitDataDictionary();
		}

		/// <summary>
		/// 王国からの使用系のデータの設定
		/// </summary>
		public void SetData(KingdomData kingdomData, CardData cardData, bool isSpecialSettingAble = false)
		{
			this._kingdomData = kingdomData;

			// On null the flag is not stored and the base SetData is not called, so the popup
			// keeps its previous content.
			if (this._kingdomData == null)
			{
				Debug.LogError("[KingdomCardSpecialInfoPopup] SetData, _kingdomData is null");
				return;
			}

			this._isSpecialSettingAble = isSpecialSettingAble; 
			SetData(cardData);

		}

		/// <summary>
		///  SPECIALに表示したいキャラの情報を設定
		/// </summary>
		protected override void SetSpecialDataList()
		{
			// Assignments are looked up by the card's origin table number, cast to ulong for the
			// kingdom lookup.
			var originTableNo = (ulong)cardData.originTableNo;
			this._specialDataList = this._kingdomData.GetSpecialDataList(originTableNo);

			// With no kingdom assignments, the list holds a single entry built from the card's own
			// tableNo, so SetSpecialInfo still finds a match for it.
			if (this._specialDataList == null)
			{
				Debug.Log("[KingdomCardSpecialInfoPopup] SetSpecialDataList, _specialDataList is null");
				this._specialDataList = new List<KingdomSpecialData>();
				var data = new KingdomSpecialData(cardData.tableNo, 1);
				this._specialDataList.Add(data);
			}
		}

		/// <summary>
		/// 特性を設定可能か
		/// </summary>
		protected override bool GetSpecialSettingAble()
		{
			// Both must hold: the user is King and the caller allowed special setting in SetData.
			bool isSpecialSettingAble = StorageUser.instance.userData.kingdomUserData.memberType == KingdomMemberType.King && this._isSpecialSettingAble;

			return isSpecialSettingAble;
		}


		/// <summary>
		/// cardTableNoがついているものは 所有中としてtrueを返す、 スロットはindexで返す
		/// </summary>
		/// <param name="cardTableNo">cardTableNo</param>
		/// <param name="isOwnedSpecial">所有中か</param>
		/// <param name="specialSlotIndex">付与中のスロットindex</param>
		protected override void SetSpecialInfo(int cardTableNo, out bool isOwnedSpecial, out int specialSlotIndex)
		{
			isOwnedSpecial = false;
			specialSlotIndex = -1;

			// First match wins; with no match the outputs stay false and -1.
			for (var i = 0; i < this._specialDataList.Count; i++)
			{
				if (this._specialDataList[i].cardTableNo == cardTableNo)
				{
					isOwnedSpecial = true;
					specialSlotIndex = this._specialDataList[i].slotIndex;
					break;
				}
			}
		}

		protected override void SetUI(int tableNo = 0)
		{
			base.SetUI(tableNo);

			var specialListItemBase = GetCurrentSelectedSpecialListItemBase();
			// With nothing selected isOwn stays true, which hides the buy button.
			var isOwn = true;
			if (specialListItemBase != null)
			{
				isOwn = specialListItemBase.isOwn;
			}
			// True only for a King viewing a special that is not yet owned, despite the name.
			var isKing = StorageUser.instance.userData.kingdomUserData.memberType == QUADABEX.KingdomMemberType.King && !isOwn;

			this._specialBuyButton.gameObject.SetActive(isKing);
		}

		/// <summary>
		/// 指定スロットに付与して、当該情報をセットアップする
		/// </summary>
		protected override void ApplySpecial(int specialCardTableNo, int specialSlotIndex)
		{
			if (this._kingdomData == null)
			{
				return;
			}

			// Non-kings get a toast and no request is sent.
			if (StorageUser.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f, 0);
				return;
			}

			// The callback reloads the popup so the new slot assignment shows.
			GameInfoNetManager.instance.RequestUseKingdomSpecial(this._kingdomData.kingdomNo, this.cardData.originTableNo, specialCardTableNo, specialSlotIndex,
				() =>{
					SetData(this.cardData);
				});
		}

		/// <summary>
		/// スロット拡張
		/// </summary>
		protected override void ExtendSlot()
        {
			// The slot-extension price comes from the shop item referenced by the card's special
			// data.
			var shopItemTableData = TableShopItem.GetData(this.cardSpecialData.addKingdomSlotShopItemTableNo);

			if (shopItemTableData != null)
            {
				// 値段の設定
				var wealthImageName = "";

				// A wealth type with no sprite mapping leaves the price icon name empty.
				if (PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME.ContainsKey(shopItemTableData.wealthType))
				{
					wealthImageName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[shopItemTableData.wealthType];
				}

				var priceString = Util.GetPriceStringFromValue(shopItemTableData.wealthValue);

				//　まとめて購入ダイアログのセットアップ
				var kingdomBuyPopup = PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kKingdomBuyPopup);
				kingdomBuyPopup.OpenPopup(true, false, true);
				kingdomBuyPopup.SetTexts(new string[] { TableUIString.GetUIString(767), priceString });
				kingdomBuyPopup.SetSpriteNames(new string[] { wealthImageName });
				// OK runs RequestSlotExtend; closing the dialog turns rendering back on.
				kingdomBuyPopup.SetOkButtonAction(this.RequestSlotExtend);
				kingdomBuyPopup.SetCloseAfterFunc(RenderCameraOn);
				kingdomBuyPopup.SetUI();

				// The event camera stays off while the dialog is open and is restored through
				// RenderCameraOn.
				EventCamera.instance.SetActive(false);
            }
            else
            {
				Debug.LogErrorWithAdditionalData("[KingdomCardSpecialInfoPopup] ExtendSlot, shopItemTableData is null. tableNo= ", this.cardSpecialData.addKingdomSlotShopItemTableNo);
            }
        }

		/// <summary>
		/// 王国内のスロット数が増える
		/// </summary>
		void RequestSlotExtend()
        {
			// The shop item is looked up again here because the dialog passes no data to its OK
			// action.
			var shopItemTableData = TableShopItem.GetData(this.cardSpecialData.addKingdomSlotShopItemTableNo);

			if (shopItemTableData == null)
            {
				return;
            }

			// 王国のもっているリソース
			if ((ulong)(long)shopItemTableData.wealthValue > this._kingdomData.GetKingdomWealthQuantity(shopItemTableData.wealthType))
			{
				var wealthName = FENNODEXUtil.GetWealthName(shopItemTableData.wealthType);
				var toastMessage = string.Format(TableUIString.GetUIString(702), wealthName);
				FENNODEXUtil.OnToastMessageAndEffectSound(toastMessage, "Sound/Se/", "failure_sound");

				return;
			}

			// On success the popup refreshes, the fixed UI updates its shown data and a success
			// sound plays.
			GameInfoNetManager.instance.RequestKingdomSpecialSlotExtend(this._kingdomData.kingdomNo, this.cardData.originTableNo,
			() =>
			{
				SetData(this.cardData);

				MonoSingleton<FixedUI>.instance.UpdateUIData();
				ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound");
			}
			);
		}

		/// <summary>
		/// 特性情報ポップアップを開くのをオーバーライドして画面遷移不可＆ボタン無しでOpenPopupを実行する
		/// </summary>
		protected override PopupBase OpenSpecialCardInfoPopup(CardData cardData)
		{
			// Uses the variant of the card info popup without buttons, and passes kNone as the
			// item type.
			var kingdomCardInfoPopup = PopupBase.GetPopup<KingdomCardInfoPopup>(UIPopupNo.kKingdomCardInfoPopupWithoutButton);
			kingdomCardInfoPopup.OpenPopup(true, false, true);
			kingdomCardInfoPopup.SetData(cardData, KingdomCardInfoItem.CardInfoItemType.kNone);

			return kingdomCardInfoPopup;
		}

		/// <summary>
		/// キングによる特性の購入
		/// </summary>
		private void SpecialBuyButtonClick()
		{
			if (this._kingdomData == null)
			{
				return;
			}

			if (StorageUser.instance.userData.kingdomUserData.memberType != QUADABEX.KingdomMemberType.King)
            {
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f, 0);
				return;
			}

			// The buy targets whichever special list item is currently selected.
			var currentSelectedListItemBase = GetCurrentSelectedSpecialListItemBase();
			if (currentSelectedListItemBase == null)
			{
				Debug.LogError("[KingdomCardSpecialInfoPopup] SpecialBuyButtonClick, currentSelectedListItemBase is null");
				return;
			}

			int specialCardTableNo = currentSelectedListItemBase.specialCardTableNo;
			// The special type for the pricing lookup comes from detailSpecialData, not from the
			// selected list item.
			var specialType = this.detailSpecialData.specialType;

			// Cleared first so a pricing entry from an earlier click is not reused.
			this._currentSpecialPurchaseUnitData = null;
			if (this._kingdomSpecialPurchaseUnitDataDictionary.ContainsKey(specialType))
			{
				this._currentSpecialPurchaseUnitData = this._kingdomSpecialPurchaseUnitDataDictionary[specialType];
			}

			// 特性追加の確認ダイアログを出すかどうかのチェック
			if (this._currentSpecialPurchaseUnitData != null)
			{
				string name = string.Empty;
				// If the card table has no entry, the confirmation text uses an empty name.
				var cardData = TableCard.GetData(specialCardTableNo);
				if(cardData != null)
                {
					name = cardData.name;
				}

				// 特性を付与するキャラのテキスト
				var confirmationText = string.Format(TableUIString.GetUIString(66), name);

				// 値段に表示するリソースのリソースName
				var purchaseImageName = "";
				if (PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME.ContainsKey(this._currentSpecialPurchaseUnitData.kingdomSpecialPurchaseWealthType))
				{
					purchaseImageName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[this._currentSpecialPurchaseUnitData.kingdomSpecialPurchaseWealthType];
				}

				//　ダイアログのセットアップ
				EventCamera.instance.SetActive(false);

				// The dialog shows the confirmation text and the formatted price, and its OK
				// action runs KingdomCardSpecialBuy.
				var kingdomSpecialBuyPopup = PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kKingdomSpecialBuyPopup);
				kingdomSpecialBuyPopup.OpenPopup(true, false, true);
				kingdomSpecialBuyPopup.SetTexts(new string[] { confirmationText, Util.GetPriceStringFromValue(this._currentSpecialPurchaseUnitData.kingdomSpecialPurchaseWealthValue) });
				kingdomSpecialBuyPopup.SetSpriteNames(new string[] { purchaseImageName });
				kingdomSpecialBuyPopup.SetOkButtonAction(this.KingdomCardSpecialBuy);
				kingdomSpecialBuyPopup.SetCloseAfterFunc(RenderCameraOn);
				kingdomSpecialBuyPopup.SetUI();
			}
			else
			{
				// Types with no pricing entry skip the dialog and buy at once.
				KingdomCardSpecialBuy();
			}
		}

		/// <summary>
		/// 特性の購入
		/// </summary>
		private void KingdomCardSpecialBuy()
		{
			if (this._kingdomData == null)
			{
				return;
			}

			if (StorageUser.instance.userData.kingdomUserData.memberType != QUADABEX.KingdomMemberType.King)
            {
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f, 0);
				return;
			}

			// The selection is read again when the purchase is confirmed.
			var currentSelectedListItemBase = GetCurrentSelectedSpecialListItemBase();
			if (currentSelectedListItemBase == null)
			{
				Debug.LogError("[KingdomCardSpecialInfoPopup] SpecialBuyButtonClick, currentSelectedListItemBase is null");
				return;
			}

			// キングダム特性購入の際に費やすリソース
			var purchaseWealth = this._currentSpecialPurchaseUnitData.kingdomSpecialPurchaseWealthType;
			var purchaseWealthValue = (ulong)this._currentSpecialPurchaseUnitData.kingdomSpecialPurchaseWealthValue;

			bool hasResourceFlag = false;
			// KingdomPoint is checked against the kingdom's stock, while Gold and Candy are
			// checked against the user's own balance. For example, a Gold cost of 1000 with 999
			// gold fails.
			if (purchaseWealth == WealthType.KingdomPoint)
			{
				hasResourceFlag = this._kingdomData.GetKingdomWealthQuantity(purchaseWealth) >= purchaseWealthValue;
			}
			else
			{
				// Any other wealth type leaves the flag false, so it is treated as not enough
				// resources.
				switch (purchaseWealth)
				{
					case WealthType.Gold:
						hasResourceFlag = (StorageUser.instance.gold >= purchaseWealthValue);
						break;
					case WealthType.Candy:
						hasResourceFlag = (StorageUser.instance.candy >= purchaseWealthValue);
						break;
				}
			}

			if (hasResourceFlag == false)
			{
				// 王国のもっているリソース
				var wealthName = FENNODEXUtil.GetWealthName(purchaseWealth);
				var toastMessage = string.Format(TableUIString.GetUIString(702), wealthName);
				FENNODEXUtil.OnToastMessageAndEffectSound(toastMessage, "Sound/Se/", "failure_sound");

				return;
			}

			// The request is keyed by kingdom number and the selected special's card table number,
			// not by the viewed card.
			GameInfoNetManager.instance.RequestKingdomCardSpecialBuy(this._kingdomData.kingdomNo, currentSelectedListItemBase.specialCardTableNo, 
			() =>
			{
				SetData(this.cardData);

				// The unit model is hidden while the result popup is open and shown again when it
				// closes.
				currentUnitController.gameObject.SetActive(false);
				var shopGetSpecialPopup = PopupBase.GetPopup<ShopGetSpecialPopup>(UIPopupNo.kShopGetSpecialPopup);
				shopGetSpecialPopup.OpenSeparatePopup();
				shopGetSpecialPopup.SetData(currentSelectedListItemBase.specialCardTableNo, TableUIString.GetUIString(805));
				shopGetSpecialPopup.SetCloseAfterFunc(() =>
				{
					this.currentUnitController.gameObject.SetActive(true);
					RenderCameraOn();
				});
				ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound");
			});
		}
		
		#endregion
	}
}

/*
 * Runs the reward presentation after a shop purchase as a coroutine. First it groups rewarded
 * values by wealth type, taking only emoticons from the shop item pack table and every type from
 * the product list. Then it shows one popup per special card, kingdom special card and emoticon,
 * in that order, waiting for each to close. Next it shows the pack open popup when pack products
 * exist. Finally it refreshes gold and candy in the fixed UI with an effect starting from the
 * given world position, then runs the end action. _isDirecting rejects a second start while a
 * sequence is running.
 */
using QUADABEX;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	/// <summary>
	/// 상품 연출 컴포넌트 입니다.
	/// </summary>
	public class ProductDirectingComponent : MonoBehaviour
	{
		/// <summary>
		/// 현재 연출중인지 여부
		/// </summary>
		private bool _isDirecting;
		/// <summary>
		/// Handle to the last started sequence; StartDirecting stops it before starting another.
		/// </summary>
		private Coroutine _itemDirectingCoroutine;

		/// <summary>
		/// 연출 중 추가 연출에 필요한 데이터
		/// </summary>
		public class PackDirectingAdditionalData
		{
			private bool _isKingdom;
			private bool _isCombine;

			private List<int> _packShopItemTableNoList;
			private List<ProductData> _additionalGainProductDataList;

			private string _packIamgePath = string.Empty;
			private string _packSoundName = string.Empty;

			public PackDirectingAdditionalData(string packImagePath_, string packSoundName_, bool isKingdom_, bool isCombine_, List<int> packShopItemTableNoList_, List<ProductData> additionalGainProductDataList_)
			{
				_packIamgePath = packImagePath_;
				_packSoundName = packSoundName_;
				_isKingdom = isKingdom_;
				_isCombine = isCombine_;
				_packShopItemTableNoList = packShopItemTableNoList_;
				_additionalGainProductDataList = additionalGainProductDataList_;
			}

			public string packIamgePath
			{
				get { return _packIamgePath; }
			}
			public string packSoundName
			{
				get { return _packSoundName; }
			}
			public bool isKingdom
			{
				get { return _isKingdom; }
			}
			public bool isCombine
			{
				get { return _isCombine; }
			}
			public List<int> packShopItemTableNoList
			{
				get { return _packShopItemTableNoList; }
			}
			public List<ProductData> additionalGainProductDataList
			{
				get { return _additionalGainProductDataList; }
			}
		}

		/// <summary>
		/// UI를 제외한 상품 연출을 시작합니다.
		/// </summary>
		/// <param name="shopItemPackTableNo">상점 상품 팩 테이블 번호</param>
		/// <param name="productDataList">상품 데이터 리스트</param>
		/// <param name="productDataListFromPack">팩에서 나온 상품 데이터</param>
		/// <param name="fixedDirectingStartWorldPosition">고유 재화 연출 시작 월드 위치</param>
		/// <param name="directingEndAction">연출 종료 시 액션</param>
		public void StartDirecting(int shopItemPackTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, Vector3 fixedDirectingStartWorldPosition, System.Action directingEndAction, PackDirectingAdditionalData packDirectingAdditionlData = null)
		{
			//이미 연출 중인 경우 실행되지 않음
			if (_isDirecting)
			{
				Debug.LogError("[DirectingComponent] StartDirecting, Already started other directing");
				return;
			}

			// This point is reached only when no sequence is marked running, so at most this ends
			// one that is sitting at its final yield.
			if (_itemDirectingCoroutine != null)
				StopCoroutine(_itemDirectingCoroutine);
			_itemDirectingCoroutine = StartCoroutine(ItemDirecting(shopItemPackTableNo, productDataList, productDataListFromPack, fixedDirectingStartWorldPosition, directingEndAction, packDirectingAdditionlData));
		}

		/// <summary>
		/// 상품 연출 코루틴입니다.
		/// </summary>
		/// <param name="shopItemPackTableNo">상점 상품 팩 테이블 번호</param>
		/// <param name="productDataList">상품 데이터 리스트</param>
		/// <param name="fixedDirectingStartWorldPosition">고유 재화 연출 시작 월드 위치</param>
		/// <param name="directingEndAction">연출 종료 시 액션</param>
		/// <returns></returns>
		private IEnumerator ItemDirecting(int shopItemPackTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, Vector3 fixedDirectingStartWorldPosition, System.Action directingEndAction, PackDirectingAdditionalData packDirectingAdditionlData)
		{
			// StartCoroutine runs this body up to its first yield immediately, so the flag is
			// already set when StartDirecting returns.
			_isDirecting = true;

			//재화 타입 별 연출을 하기 위한 딕셔너리
			Dictionary<WealthType, List<int>> directionDataDictionary = new Dictionary<WealthType, List<int>>();

			//상품 상점 테이블 번호 리스트
			List<int> packShopItemTableNoList = null;
			List<int> packTableNoList = null;

			//팩 구매의 경우 상점 상품 팩 테이블 번호에 따른 구성품이 먼저 나와 일단 추가
			FENNODEXUtil.SetShopItemPackTableNoList(shopItemPackTableNo, out packShopItemTableNoList, out packTableNoList);

			TableShopItemPackData tableShopItemPackData = TableShopItemPack.GetData(shopItemPackTableNo);

			//상품 상점 테이블 번호로 상점 상품 구매 데이터 세팅
			WealthType tempWealthType = WealthType.NONE;

			if (tableShopItemPackData != null)
			{
				List<int> tempShopItemLinkNoList = tableShopItemPackData.shopItemLinkList;
				List<int> tempItemCountList = tableShopItemPackData.shopItemCountList;

				TableShopItemData tempTableShopItemData = null;
				int tempCount = 0;
				int tempWealthValue = 0;

				for (int i = 0; i < tempShopItemLinkNoList.Count; i++)
				{
					// Iteration stops at the shorter of the link and count lists, with an error
					// logged when the counts run out.
					if (i >= tempItemCountList.Count)
					{
						Debug.LogError("[DirectingComponent] ItemDirecting, shopItemCountList is not enough");
						break;
					}

					tempTableShopItemData = TableShopItem.GetData(tempShopItemLinkNoList[i]);
					tempCount = tempItemCountList[i];

					//갯수가 제대로 세팅됐는지 확인함
					if (tempCount <= 0)
					{
						continue;
					}

					// Each unit of count queues one popup. Example: a link with count 3 and
					// emoticon value 17 adds 17 three times, giving three emoticon popups.
					tempWealthType = tempTableShopItemData.wealthType;
					tempWealthValue = tempTableShopItemData.wealthValue;

					//주말 주국왕으로 인해서 이모티콘만 뺌
					if (tempWealthType != WealthType.Emoticon)
					{
						continue;
					}

					if (!directionDataDictionary.ContainsKey(tempWealthType))
					{
						directionDataDictionary.Add(tempWealthType, new List<int>());
					}

					for (int j = 0; j < tempCount; j++)
					{
						directionDataDictionary[tempWealthType].Add(tempWealthValue);
					}
				}
			}

			ProductData tempProductData = null;
			int tempDirectingValue = 0;

			//상품 데이터 리스트에 따른 상점 상품 구매 데이터 세팅
			for (int i = 0; i < productDataList.Count; i++)
			{
				tempProductData = productDataList[i];
				tempWealthType = tempProductData.wealthType;
				// Ordinary entries store their delta quantity, but later only the presence of gold
				// or candy is checked, so these amounts are not shown here.
				tempDirectingValue = tempProductData.deltaQuantity;

				//스페셜 타입인 경우 카드 변수 값
				if (tempWealthType == WealthType.Special || tempWealthType == WealthType.KingdomSpecial)
				{
					// For special types the queued value is the card table number held in
					// subValue. If CardSpecialData returns that same number as the origin card,
					// the entry is skipped and gets no popup.
					tempDirectingValue = (int)tempProductData.subValue;

					int tempOriginCardTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData).GetOriginCardTableNoBySpecialCardTableNo(tempDirectingValue);

					if (tempOriginCardTableNo == tempDirectingValue)
					{
						continue;
					}
				}

				if (!directionDataDictionary.ContainsKey(tempWealthType))
				{
					directionDataDictionary.Add(tempWealthType, new List<int>());
				}

				directionDataDictionary[tempWealthType].Add(tempDirectingValue);
			}

			//스페셜
			List<int> tempDirectionValueList = null;

			// Each special card opens the shared special popup in turn. The loop yields every
			// frame until that popup's close callback sets the flag, so popups appear strictly one
			// after another.
			if (directionDataDictionary.ContainsKey(WealthType.Special))
			{
				tempDirectionValueList = directionDataDictionary[WealthType.Special];

				bool isPopupClose = false;

				for (int i = 0; i < tempDirectionValueList.Count; i++)
				{
					// Reset for each card, because every close callback captures the same local
					// flag.
					isPopupClose = false;

					ShopGetSpecialPopup shopGetSpecialPopup = PopupBase.GetPopup<ShopGetSpecialPopup>(UIPopupNo.kShopGetSpecialPopup);

					shopGetSpecialPopup.OpenSeparatePopup();
					shopGetSpecialPopup.SetData(tempDirectionValueList[i], TableUIString.GetUIString(805));
					shopGetSpecialPopup.SetCloseAfterFunc(() => { isPopupClose = true; });

					while (!isPopupClose)
					{
						yield return null;
					}
				}
			}

			//킹덤 스페셜
			if (directionDataDictionary.ContainsKey(WealthType.KingdomSpecial))
			{
				// Kingdom special cards use the same popup and UI string 805 as special cards and
				// are shown after all of them.
				tempDirectionValueList = directionDataDictionary[WealthType.KingdomSpecial];

				bool isPopupClose = false;

				for (int i = 0; i < tempDirectionValueList.Count; i++)
				{
					isPopupClose = false;

					ShopGetSpecialPopup shopGetSpecialPopup = PopupBase.GetPopup<ShopGetSpecialPopup>(UIPopupNo.kShopGetSpecialPopup);

					shopGetSpecialPopup.OpenSeparatePopup();
					shopGetSpecialPopup.SetData(tempDirectionValueList[i], TableUIString.GetUIString(805));
					shopGetSpecialPopup.SetCloseAfterFunc(() => { isPopupClose = true; });

					while (!isPopupClose)
					{
						yield return null;
					}
				}
			}

			//이모티콘
			if (directionDataDictionary.ContainsKey(WealthType.Emoticon))
			{
				// Emoticon values come from both sources, with pack table entries first.
				tempDirectionValueList = directionDataDictionary[WealthType.Emoticon];

				bool isPopupClose = false;

				for (int i = 0; i < tempDirectionValueList.Count; i++)
				{
					isPopupClose = false;

					int tempKey = tempDirectionValueList[i];

					ShopGetEmoticonPopup shopGetEmoticonPopup = PopupBase.GetPopup<ShopGetEmoticonPopup>(UIPopupNo.kShopGetEmoticonPopup);

					shopGetEmoticonPopup.OpenSeparatePopup();
					shopGetEmoticonPopup.SetData(tempDirectionValueList[i]);
					shopGetEmoticonPopup.SetCloseAfterFunc(() => { isPopupClose = true; });

					while (!isPopupClose)
					{
						yield return null;
					}
				}
			}

			// One popup is shown for all pack products together, after the individual popups.
			if (productDataListFromPack != null && productDataListFromPack.Count > 0)
			{
				bool isPopupClose = false;

				PackOpenPopup packOpenPopup = PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);

				packOpenPopup.OpenSeparatePopup();

				if (packDirectingAdditionlData != null)
				{
					packOpenPopup.SetPackImagePath(packDirectingAdditionlData.packIamgePath);
					packOpenPopup.SetPackSoundName(packDirectingAdditionlData.packSoundName);
					packOpenPopup.SetInfo(packDirectingAdditionlData.packShopItemTableNoList, productDataListFromPack, packDirectingAdditionlData.additionalGainProductDataList, packDirectingAdditionlData.isKingdom, packDirectingAdditionlData.isCombine);
				}
				else
				{
					packOpenPopup.SetInfo(packShopItemTableNoList, productDataListFromPack, null, false, true);
				}

				packOpenPopup.SetAutoFixedUIUpdate(false);
				packOpenPopup.SetCloseAfterFunc(() => { isPopupClose = true; });

				while (!isPopupClose)
				{
					yield return null;
				}
			}

			//고유 재화 업데이트
			if (directionDataDictionary.ContainsKey(WealthType.Gold))
			{
				// Gold and candy are refreshed only if the product list contained that type; the
				// amounts themselves are not passed.
				MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kGold, fixedDirectingStartWorldPosition);
			}

			if (directionDataDictionary.ContainsKey(WealthType.Candy))
			{
				MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kCandy, fixedDirectingStartWorldPosition);
			}

			// The end action runs before _isDirecting is cleared, so a StartDirecting call made
			// from inside it is rejected.
			if (directingEndAction != null)
			{
				directingEndAction();
			}

			_isDirecting = false;

			yield return null;
		}
	}
}

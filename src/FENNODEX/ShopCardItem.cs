/*
 * Shop slot that sells one card. SetItemData loads the stored shop card entry and falls back to a
 * new CardData built from the card table number when the player doesn't own the card. It marks the
 * card unbuyable when the utility check says it can't be gained, and it raises the price by the
 * table's per-card increase for each earlier purchase. It also records the advertisement shop item
 * number used for resets. SetCardResetData supplies the lock flag, ad readiness, next ad time and
 * callback, and fetches that ad item's limit and table data. SetUI reads all of this to decide
 * whether the reset button shows and whether it is white or gray.
 */
using System;
using QUADABEX;
using UnityEngine;
using BW;

/// <summary>
/// 카드 상점 아이템
/// </summary>
namespace FENNODEX
{
	public class ShopCardItem : ShopItemBase {
		private enum Parts {
			kCardParent = 100,
			kCardGaugeParent = 101,
			kRarityLabel = 102,
			kResetButton = 103,
		}

		private GameObject _cardParent;
		private GameObject _gaugeParent;
		private UILabel _rarityLabel;		//희귀도 텍스트

		private UIButton _resetButton;

		private CardInfoGauge _cardInfoGauge;
		private InGameCard _summonCard;

        private ShopCardData _shopCardData;
		private CardData _cardData;

		private bool _ableToBuyCard;

		/// <summary>
		/// Read from the card's shop table row in SetItemData; stays 0 when that row is missing.
		/// </summary>
		private int _adShopItemTableNo = 0;
		private ShopItemLimitData _adShopItemLimitData = null;
		private TableShopItemData _adShopItemTableData = null;
		private bool _isCardResetLock = false;
		private bool _isAbleToShowAd = false;
		private DateTime _nextAdTime = new DateTime();

		private Action<ShopCardItem> _cardResetAction = null;

		public ShopCardData shopCardData {
			get {
				return _shopCardData;
			}
		}

		public CardData cardData {
			get {
				return _cardData;
			}
		}

		

		public bool ableToBuyCard {
			get {
				return _ableToBuyCard;
			}
		}

		public ShopItemLimitData adShopItemLimitData {
			get {
				return _adShopItemLimitData;
			}
		}

		public TableShopItemData adShopItemTableData {
			get {
				return _adShopItemTableData;
			}
		}

		public bool isCardResetLock {
			get {
				return _isCardResetLock;
			}
		}

		public bool isAbleToShowAd {
			get {
				return _isAbleToShowAd;
			}
		}

		public DateTime nextAdTime {
			get {
				return _nextAdTime;
			}
		}

		protected override void OnInitialize() {
		    base.OnInitialize();
			_cardParent = GetPart<GameObject>(Parts.kCardParent);
			_gaugeParent = GetPart<GameObject>(Parts.kCardGaugeParent);
			_rarityLabel = GetPart<UILabel>(Parts.kRarityLabel);

			_resetButton = GetPart<UIButton>(Parts.kResetButton);
			EventDelegate.Add(_resetButton.onClick, ResetButtonClick);

			_cardInfoGauge = _gaugeParent.GetComponentInChildren<CardInfoGauge>();
			_cardInfoGauge.Initialize();

			_summonCard = ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", _cardParent.transform, false).GetComponent<InGameCard>();

        }

		public override void SetItemData(TableShopItemPackData shopItemPackTableData, ShopView.ShopCategory category)
        {
			base.SetItemData(shopItemPackTableData, category);
			ShopCardData shopCardData = GSingleton<StorageShop>.instance.GetShopCardData(shopItemPackTableData.no);
			SetShopCardData(shopCardData);
			SetSoldOutFlag(shopCardData);

			_adShopItemTableNo = 0;
			TableShopCardDataData tempTable = TableShopCardData.GetData(shopItemPackTableData.no);
			if(tempTable != null) {
				_adShopItemTableNo = tempTable.advertisementRarityLimitLink;
			}
		}

		public void SetShopCardData(ShopCardData shopCardData) {
			_shopCardData = shopCardData;
			// Looked up by origin table number. A card the player does not own comes back null and
			// gets a placeholder CardData, so the slot can still render.
			_cardData = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(_shopCardData.cardTableNo);

			if(_cardData == null) {
				_cardData = new CardData(0, shopCardData.cardTableNo, 1, 0, 0);
			}

			_ableToBuyCard = FENNODEXUtil.CheckAbleToGetCard(_cardData);
			SetItemToCantBuy(!_ableToBuyCard);

			//가격 수정
			int baseValue		= _shopItemPackTableData.wealthValue;
			int increaseValue	= _shopItemPackTableData.cardIncrease;
			// Example: a base of 100, an increase of 20 and 3 earlier purchases give 100 + 20 * 3
			// = 160.
			_wealthValue = GetBuyOneCardWealthValue(baseValue, increaseValue, _shopCardData.buyCount);
		}

		public void SetCardResetData(bool isLock, bool isAdReady, DateTime nextAdTime, Action<ShopCardItem> action) {
			_isCardResetLock = isLock;
			_isAbleToShowAd = isAdReady;
			_nextAdTime = nextAdTime;
			_cardResetAction = action;

			// Both lookups use the number saved by SetItemData, so SetItemData has to run first
			// for the ad data to match this card.
			_adShopItemLimitData = GSingleton<StorageUser>.instance.GetShopItemLimitData(_adShopItemTableNo);
			_adShopItemTableData = TableShopItem.GetData(_adShopItemTableNo);
		}
		
		//특수 카드의 가격(별도 가격)이 있는 카드(특별 카드, 프로모션 카드) => 패키지 상품 데이터에서 얻어옴.
		//일반 카드(기본 카드) => 공식으로 계산
		private int GetBuyOneCardWealthValue(int baseWealthValue, int increaseWealthValue, int buyCount) {
			return baseWealthValue + (increaseWealthValue * buyCount);
		}

		public override void SetUI() {
			base.SetUI();
			if(_cardData == null) {
				gameObject.SetActive(false);
				return;
			}

			_summonCard.SetData(_cardData);
			_summonCard.SetCostActive(false);

			// A card at or above its max level shows the gauge in its master-max state.
			bool isMasterMax = _cardData.level >= _cardData.maxLevel;
			int maxValue = FENNODEXUtil.GetCardGaugeMaxValue(cardData);
			_cardInfoGauge.SetData(cardData.quantity, maxValue, isMasterMax, false, false);

            string cardRarity = FENNODEXUtil.GetCardRarityName(_cardData.cardTableData.rarity);
            _rarityLabel.text = cardRarity;
            // The gauge is hidden once the item is sold out.
            _gaugeParent.SetActive(!isSoldOut);

			bool ableToBuy = false;
			bool ableToReset = false;

			bool isNextAdTime = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _nextAdTime);
			// If locked, the button is hidden. If unlocked with no ad limit data, it shows. If
			// there is limit data but no ad table row, it is hidden. If both exist, it shows when
			// ableToGainCount is above 0. Example: ableToGainCount 3 with a used count of 1 shows
			// the button with reset allowed, while a used count of 3 shows it without reset
			// allowed.
			if(!_isCardResetLock) {
				ableToBuy = true;   //구매 가능.
				if(_adShopItemLimitData != null) {
					if(_adShopItemTableData != null) {
						ableToBuy = _adShopItemTableData.ableToGainCount > 0;   //구매하는 아이템 리밋이 기본적으로 0. 0 보다 크면, 구매 가능하도록.
						ableToReset = _adShopItemLimitData.count < _adShopItemTableData.ableToGainCount;
					} else {
						ableToBuy = false;
					}
				}
			}
			_resetButton.gameObject.SetActive(ableToBuy);
			// White only when an ad is ready, the reset limit still has room, and the lobby server
			// time has passed _nextAdTime. Any other case draws all three button states gray; the
			// color alone does not block clicks.
			_resetButton.defaultColor = _resetButton.hover = _resetButton.pressed = (_isAbleToShowAd && ableToReset && isNextAdTime) ? Color.white : Color.gray;
        }

		protected override void TimerEnd() {
			base.TimerEnd();
		}

		protected override void OnSelectSlot(bool isSelect) {
			base.OnSelectSlot(isSelect);
		}

		private void ResetButtonClick() {
			// Nothing runs before SetItemData has stored table data. After that, the caller's
			// action receives this slot and decides what to do.
			if(_shopItemPackTableData == null) {
				return;
			}

			if(_cardResetAction != null) {
				_cardResetAction.Invoke(this);
			}
		}
	}
}

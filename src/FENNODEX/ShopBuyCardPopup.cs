/*
 * Runs the single-card shop popup. It shows a card's progress gauge, how many copies are still for
 * sale, and prices for buying one copy or all of them, and it plays a fly-to-gauge effect after a
 * purchase. OpenPopupWithSetData opens the popup, calls SetData, then sets the gauge limit;
 * CardBuySuccess refreshes through the same SetData and starts the GainCardEffect coroutine only
 * while the popup is visible. SetData derives counts and prices from the shop pack table and the
 * card data, then SetUI switches between the buy buttons and the sold-out view. Effect objects are
 * pooled and reused once inactive, and the buy buttons send a ShopBuyItemData, the card data and a
 * count to the SetAction callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using QUADABEX;
using MTool;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class ShopBuyCardPopup : PopupBase
	{
		private const string CARD_INFO_GAUGE_PREFAB = "UIComponentPrefab/CardInfoGauge";
		private const string SHOP_BUY_CARD_DIRECTION_OBJECT = "Directing/ShopCardBuyDirectionObject";

		/// <summary>
		/// Horizontal step between stacked remaining-card objects: the object at index i sits at x
		/// = -15 * i, so index 2 is at -30.
		/// </summary>
		private const float CARD_GAP = -15f;

		private UILabel _cardName = null;
		private UILabel _remainingCardQuantityLabel = null;

		private GameObject _gaugeParent = null;
		private CardInfoGauge _cardInfoGauge = null;

		private ShopCardBuyDirectionObject _displayCardObject = null;

		private GameObject _remainingCardObjectParent = null;
		/// <summary>
		/// Filled once in OnInitialize from the children of the remaining-card group; its length
		/// caps how many remaining cards can be drawn.
		/// </summary>
		private List<ShopCardBuyDirectionObject> _remainingCardObjectList = new List<ShopCardBuyDirectionObject>();

		private Transform _directionCardObjectParent = null;
		/// <summary>
		/// Pool of effect objects created on demand under _directionCardObjectParent; entries are
		/// never removed and are reused when inactive.
		/// </summary>
		private List<ShopCardBuyDirectionObject> _directionCardObjectList = new List<ShopCardBuyDirectionObject>();

		private GameObject _buyAllButtonParent = null;
		private UILabel _buyAllWealthValueLabel = null;
		private UILabel _buyAllCardTextLabel = null;

		private GameObject _buyOneButtonParent = null;
		private UILabel _buyOneWealthValueLabel = null;
		private UILabel _buyOneCardTextLabel = null;

		private GameObject _soldOutObject = null;
		
		private CardData _cardData = null;
		private ShopCardData _shopCardData = null;
		private TableShopItemPackData _shopItemPackTableData = null;

		private int _nextLevelExp = 0;
		/// <summary>
		/// Pack repeatCount minus copies already bought; drives the "x N" label and the sold-out
		/// check.
		/// </summary>
		private int _remainingCardCount = 0;
		private int _buyAllWealthValue = 0;
		private int _buyOneWealthValue = 0;
		
		/// <summary>
		/// Count sent by the buy-all button: starts equal to the remaining count and is lowered to
		/// FENNODEXUtil.GetRemainingCardCountToMaximum when that is smaller.
		/// </summary>
		private int _buyCardRepeatCount = 0;
		/// <summary>
		/// maxCardValue of the card upgrade cost row for the card's rarity; used as the gauge limit
		/// at max level.
		/// </summary>
		private int _maxLevelContainCardQuantity = 0;

		private Action< ShopView.ShopBuyItemData,ShopCardData,CardData,int > _buyButtonAction = null;

		//------------------------------------------------------------
		//	Public Client Methods
		//------------------------------------------------------------
		/// <summary>
		/// now card data setting후 open
		/// </summary>
		public void OpenPopupWithSetData( ShopCardData shopCardData,CardData cardData )
		{
			// Opening before SetData means the open-time stop of leftover effects happens first,
			// and a ClosePopup from SetData's toast branch runs after the open.
			OpenPopup( isIndependent:false,isFadeDirecting:true,isScaleDirecitng:true );

			SetData( shopCardData,cardData );

			// 다음 레벨이 현재 레벨과 같으면 맥스
			bool isMaxLevel = ( _cardData.level == _cardData.maxLevel );
			int maxLimitExp = _nextLevelExp;
			if( isMaxLevel == true )
			{
				maxLimitExp = _maxLevelContainCardQuantity;
			}
			_cardInfoGauge.SetData( _cardData.quantity,maxLimitExp,isMaxLevel,false,false );
		}

		public override void OpenPopup( bool isIndependent,bool isFadeDirecting = true,bool isScaleDirecitng = true )
		{
			base.OpenPopup( isIndependent,isFadeDirecting,isScaleDirecitng );

			// 카드 정보 창에서 카드를 구매 했을때 연출중이었던 오브젝트들이 그대로 남아있는 토글하고 있는(?) 문제가 있어서 켜질때 정지시킨다.
			for( int i = 0; i < _directionCardObjectList.Count; i++ )
			{
				_directionCardObjectList[ i ].StopDirection();
			}
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
		}

		//------------------------------------------------------------
		//	Public Instance Method
		//------------------------------------------------------------
		/// <summary>
		/// 부모 카드 팩 목록에서 이미 가공되어진 shopCardDataList를 받아서 개수 표시 갱신
		/// </summary>
		public void CardBuySuccess( ShopCardData shopCardData,CardData cardData,int buyCount )
		{
			SetData( shopCardData,cardData );

			// 현재 팝업이 열려 있는 상태이면
			// 카드 획득 연출( 별 개수로 연출 )
			if( this.gameObject.activeInHierarchy == true ) 
			{
				// Started by method name, so the string must match GainCardEffect, and
				// StopCoroutine with the same string can stop it.
				StartCoroutine( "GainCardEffect",buyCount );
			}
		}

		private void SetRemainingCardActive( int remainingCount )
		{
			Vector3 remainingPosition = Vector3.zero;
			// Objects at index >= remainingCount are hidden; the rest are laid out from x = 0 at
			// scale 1. Example: remainingCount 2 with 5 objects shows indices 0 and 1 at x 0 and
			// -15.
			for( int i = 0; i < _remainingCardObjectList.Count; i++ )
			{
				if( i >= remainingCount )
				{
					_remainingCardObjectList[ i ].gameObject.SetActive( false );
					continue;
				}

				remainingPosition.x = CARD_GAP * i;
				_remainingCardObjectList[ i ].transform.localPosition = remainingPosition;

				_remainingCardObjectList[ i ].transform.localScale = Vector3.one;
				_remainingCardObjectList[ i ].gameObject.SetActive( true );
			}
		}

		private ShopCardBuyDirectionObject CreateShopCardBuyDirectionObject()
		{
			// A new effect object is bound to the current card's table data; SetUI rebinds all
			// pooled objects whenever the card changes.
			GameObject loaded = ResourceLoader.CreatePrefab( SHOP_BUY_CARD_DIRECTION_OBJECT,_directionCardObjectParent,false );
			ShopCardBuyDirectionObject cardDirectionObject = loaded.GetComponent<ShopCardBuyDirectionObject>();
			cardDirectionObject.SetData( _cardData.cardTableData );
			return cardDirectionObject;
		}

		/// <summary>
		/// 카드 연출을 만들어서 ( or 사용하지 않는 카드 연출 오브젝트 ) 사용
		/// </summary>
		private ShopCardBuyDirectionObject GetShopCardBuyDirectionObject()
		{
			ShopCardBuyDirectionObject cardDirectionObject = null;
			// The first inactive object is reused; a new one is created only when all are active,
			// so the pool grows to the largest number of overlapping effects.
			for( int i = 0; i < _directionCardObjectList.Count; i++ )
			{
				if( _directionCardObjectList[ i ].gameObject.activeInHierarchy == false )
				{
					cardDirectionObject = _directionCardObjectList[ i ];
					break;
				}
			}

			if( cardDirectionObject == null )
			{
				cardDirectionObject = CreateShopCardBuyDirectionObject();
				_directionCardObjectList.Add( cardDirectionObject );
			}

			cardDirectionObject.gameObject.SetActive( true );
			return cardDirectionObject;
		}

		/// <summary>
		/// 카드 구매 결과로 로버 연출 실행
		/// </summary>
		/// <param name="buyCount"></param>
		private IEnumerator GainCardEffect( int buyCount )
		{
			// Above 10 purchases only a fifth are animated, truncated: 25 gives 5 effects and 0.4
			// s of gauge time, 14 gives 2; 10 or fewer animate each one, so 3 gives 0.24 s.
			int loopCount = ( buyCount > 10 )? (int)( buyCount * 0.2f ) : buyCount;
			_cardInfoGauge.SetDirectionTime( loopCount * 0.08f );

			// Several effects start 0.05 s apart; with a loop count of 0 or 1 the else branch
			// launches exactly one effect.
			if( loopCount > 1 )
			{
				for( int i = 0; i < loopCount; i++ )
				{
					GetShopCardBuyDirectionObject().StartGainCardDirection( Vector3.zero,_gaugeParent.transform.position );
					yield return new WaitForSeconds( 0.05f );
				}
			}
			else
			{
				GetShopCardBuyDirectionObject().StartGainCardDirection( Vector3.zero,_gaugeParent.transform.position );
			}

			// 남아있는 카드 목록 이동 시키기, startPosition을 targetPosition으로 targetPosition 개수번큼 돌리기
			Vector3 startPosition = Vector3.zero;
			Vector3 targetPosition = startPosition;
			// Each remaining-card object, hidden ones included, slides from x = -15 * (i + 1) to
			// -15 * i, one object started per frame.
			for( int i = 0; i < _remainingCardObjectList.Count; i++ )
			{
				startPosition.x = CARD_GAP * ( i + 1 );
				targetPosition.x = CARD_GAP * i;
				_remainingCardObjectList[ i ].StartMoveCardPosition( startPosition,targetPosition ); 
				yield return null;
			}

			yield return null;
		}

		//------------------------------------------------------------
		//	Public Instance Method
		//------------------------------------------------------------
		public void SetAction( Action< ShopView.ShopBuyItemData,ShopCardData,CardData,int > buyButtonAction )
		{
			_buyButtonAction = buyButtonAction;
		}
		//------------------------------------------------------------
		//	Private Instance Methods
		//------------------------------------------------------------
		/// <summary>
		/// 팝업 정보 설정
		/// </summary>
		private void SetData( ShopCardData shopCardData,CardData cardData )
		{
			_shopCardData = shopCardData;
			_cardData = cardData;

			// The fields are assigned before this check, so a rejected call still replaces the
			// stored card and shop data.
			if( _cardData == null || _shopCardData == null )
			{
				Debug.LogError( "[ShopBuyCardPopup] SetData, Data is null" );
				return;
			}

			// The shop pack row is found by the shop card's table number.
			_shopItemPackTableData = TableShopItemPack.GetData( _shopCardData.tableNo );

			// 구매 가능 개수
			_remainingCardCount = _shopItemPackTableData.repeatCount - _shopCardData.buyCount;

			// 카드 한방에 구매 element 계산
			bool isMaxLevel = ( _cardData.level >= _cardData.maxLevel );

			_buyCardRepeatCount = _shopItemPackTableData.repeatCount - _shopCardData.buyCount;

			// 만렙일때 거래 개수가 만렙에서 팔 수 있는 카드 개수보다 크면 그 이상은 팔아주지 말아라
			TableCardUpgradeCostData tableCardUpgradeCostData = TableCardUpgradeCost.GetData( (int)cardData.cardTableData.rarity );
			_maxLevelContainCardQuantity = tableCardUpgradeCostData.maxCardValue;

			// Example: 7 remaining but a maximum of 4 sets the buy-all count to 4, while the label
			// still reads "x 7".
			int maximumFreeSellingCount = FENNODEXUtil.GetRemainingCardCountToMaximum( cardData );
			if( _remainingCardCount > maximumFreeSellingCount )
			{
				_buyCardRepeatCount = maximumFreeSellingCount;
			}

			// When nothing more can be sold, a toast with a UI string is shown and the popup
			// closes before prices, gauge data and UI are updated.
			if( maximumFreeSellingCount <= 0 &&
				_buyCardRepeatCount <= 0 )
			{
				MonoSingleton<ToastMessage>.instance.SetMessage( TableUIString.GetUIString( 108 ),0.75f,0 );
				ClosePopup();
				return;
			}

			// 카드 구매 금액 설정
			int baseWealtValue = _shopItemPackTableData.wealthValue;
			int increaseWealtValue = _shopItemPackTableData.cardIncrease;
			// Prices rise by cardIncrease for every copy already bought, and buy-all adds up that
			// rising sequence.
			_buyAllWealthValue = GetBuyAllCardWealthValue( baseWealtValue,increaseWealtValue,_shopCardData.buyCount,_buyCardRepeatCount );
			_buyOneWealthValue = GetBuyOneCardWealthValue( baseWealtValue,increaseWealtValue,_shopCardData.buyCount );

			// 다음 레벨에 필요한 카드 경험치
			_nextLevelExp = FENNODEXUtil.GetNextLevelCardExp( cardData );

			SetUI();
		}

		/// <summary>
		/// Price of the next copy is base + increase * copies bought: base 100, increase 20, 3
		/// bought gives 160.
		/// </summary>
		private int GetBuyOneCardWealthValue( int baseWealthValue,int increaseWealthValue,int buyCount )
		{
			return ( baseWealthValue + ( increaseWealthValue * buyCount ) );
		}

		/// <summary>
		/// Sums the next repeatCount copies: base 100, increase 20, 3 bought, 2 copies gives 160 +
		/// 180 = 340; a count of 0 or less gives 0.
		/// </summary>
		private int GetBuyAllCardWealthValue( int baseWealthValue,int increaseWealthValue,int buyCount,int repeatCount )
		{
			int totalWealthValue = 0;
			for( int i = 0; i < repeatCount; i++ )
			{
				totalWealthValue += GetBuyOneCardWealthValue( baseWealthValue,increaseWealthValue,( buyCount + i ) );
			}

			return totalWealthValue;
		}

		private void SetUI()
		{
			// 카드 이름 라벨 설정
			_cardName.text = _cardData.cardTableData.name;

			// 카드 인포 설정
			_cardInfoGauge.UpdateDataWithDirection( _cardData.quantity,true,false );

			// 남아있는 카드 개수 라벨 설정
			_remainingCardQuantityLabel.text = "x " + _remainingCardCount.ToString();

			// 카드 디스플레이 설정
			_displayCardObject.SetData( _cardData.cardTableData );

			// 남아있는 카드 set data
			for( int i = 0; i < _remainingCardObjectList.Count; i++ )
			{
				_remainingCardObjectList[ i ].SetData( _cardData.cardTableData );
			}

			// 연출 object set data
			for( int i = 0; i < _directionCardObjectList.Count; i++ )
			{
				_directionCardObjectList[ i ].SetData( _cardData.cardTableData );
			}

			// 남아있지 않은 카드는 가려주기
			SetRemainingCardActive( _remainingCardCount );

			// 구매 가능 개수에 따른 오브젝트 숨기기
			bool isOutOfStock = ( _remainingCardCount <= 0 );
			// The single display card is shown only when sold out, while the remaining stack and
			// both buy buttons are shown only while copies remain.
			_displayCardObject.gameObject.SetActive( isOutOfStock );
			_soldOutObject.SetActive( isOutOfStock );
			_buyAllButtonParent.SetActive( !isOutOfStock );
			_buyOneButtonParent.SetActive( !isOutOfStock );
			_remainingCardObjectParent.SetActive( !isOutOfStock );

			// When sold out, the text and price labels keep their previous values because they are
			// only set below.
			if( isOutOfStock == true )
			{
				return;
			}

			// 구매 금액 설정
			int formatKey = ( _buyCardRepeatCount == 1 )? 110 : 109;
			string buyAllTextString = string.Format( TableUIString.GetUIString( formatKey ),_buyCardRepeatCount );
			_buyAllCardTextLabel.text = buyAllTextString;

			string buyOneTextString = string.Format( TableUIString.GetUIString( 110 ),1 );
			_buyOneCardTextLabel.text = buyOneTextString;

			// 재화
			WealthLabelSetting( _buyAllWealthValueLabel,_buyAllWealthValue );
			WealthLabelSetting( _buyOneWealthValueLabel,_buyOneWealthValue );
		}

		private void WealthLabelSetting( UILabel label,int wealth )
		{
			// Compares the held quantity of the pack's wealth type with the price and turns the
			// label red when it is short.
			bool hasWealth = ( StorageUser.instance.GetUserWealthQuantity( _shopItemPackTableData.wealthType ) >= (ulong)wealth );
			label.color = ( hasWealth )? Color.white : Color.red;
			label.text = Util.GetPriceStringFromValue( wealth );
		}

		private void ShopBuyCardBackgroundClick()
		{
			UserCardInfoPopup userCardInfoPopup = PopupBase.GetPopup<UserCardInfoPopup>( UIPopupNo.kUserCardInfoPopupWithoutButton );
			// The card info popup is opened first, independent and without fade, then given the
			// card data.
			userCardInfoPopup.OpenPopup( true,false );
			userCardInfoPopup.SetData( _cardData,DeckInfoItem.CardInfoItemType.kNone );
		}

		/// <summary>
		/// 구매 가능한 카드 모두 사주기
		/// </summary>
		private void BuyAllButtonClick()
		{
			if( _buyButtonAction != null )
			{
				ShopView.ShopBuyItemData itemData = new ShopView.ShopBuyItemData( _shopItemPackTableData,_buyAllWealthValue );
				// Buy-all sends the capped _buyCardRepeatCount, which can be smaller than the
				// remaining count on the label.
				_buyButtonAction( itemData,_shopCardData,_cardData,_buyCardRepeatCount );
			}
		}

		/// <summary>
		/// 카드 묶음 1개를 사준다
		/// </summary>
		private void BuyOneButtonClick()
		{
			if( _buyButtonAction != null )
			{
				ShopView.ShopBuyItemData itemData = new ShopView.ShopBuyItemData( _shopItemPackTableData,_buyOneWealthValue );
				_buyButtonAction( itemData,_shopCardData,_cardData,1 );
			}
		}

		//------------------------------------------------------------
		//	Instance Method ( MonoBehaviour )
		//------------------------------------------------------------
		protected override void OnInitialize()
		{
			//--------------------------------------------------
			// 에셋 연결
			//--------------------------------------------------
			UIButton btn = null;
			GameObject payload = null;
			Dictionary<int,GameObject> children = null;

			_cardName = GetPart<UILabel>( Parts.kCardName );
			_remainingCardQuantityLabel = GetPart<UILabel>( Parts.kRemainingCardQuantity );

			//--------------------------------------------------
			// 팝업 중앙에 위치한 카드 정보
			//--------------------------------------------------
			_gaugeParent = GetPart<GameObject>( Parts.kGaugeParent );
			// The gauge prefab is created under the gauge parent and initialized once here;
			// OpenPopupWithSetData and SetUI depend on it.
			payload = ResourceLoader.CreatePrefab( CARD_INFO_GAUGE_PREFAB,_gaugeParent.transform,false );
			_cardInfoGauge = payload.GetComponent<CardInfoGauge>();
			_cardInfoGauge.Initialize();

			//--------------------------------------------------
			// 카드 구매 창
			//--------------------------------------------------
			// 배경
			payload = GetPart<GameObject>( Parts.kShopBuyCardPrent );
			children = TREE.GetChildList<GameObject>( payload );
			
			// ShopBuyCardParts keys start at 0, while ButtonParts keys start at 1.
			btn = children[ (int)ShopBuyCardParts.kBackground ].GetComponent<UIButton>();
			EventDelegate.Add( btn.onClick,ShopBuyCardBackgroundClick );

			_displayCardObject = children[ (int)ShopBuyCardParts.kDisplayCard ].GetComponent<ShopCardBuyDirectionObject>();
			_directionCardObjectParent = children[ (int)ShopBuyCardParts.kDirectionCardList ].transform;

			// 남아있는 카드 그룹화
			_remainingCardObjectParent = children[ (int)ShopBuyCardParts.kRemainingCardList ];
			children = TREE.GetChildList<GameObject>( _remainingCardObjectParent );
			GameObject remiainingCard = null;
			// The list follows the enumeration order of the child dictionary, and each object's
			// index in the list sets its slot position.
			foreach( KeyValuePair<int,GameObject> entry in children )
			{
				remiainingCard = entry.Value as GameObject;
				_remainingCardObjectList.Add( remiainingCard.GetComponent<ShopCardBuyDirectionObject>() );
			}

			// 남은 카드 모두 사주기 버튼
			_buyAllButtonParent = GetPart<GameObject>( Parts.kCardBuyAllButton );
			children = TREE.GetChildList<GameObject>( _buyAllButtonParent );
			_buyAllWealthValueLabel = children[ (int)ButtonParts.kWealthValue ].GetComponent<UILabel>();
			_buyAllCardTextLabel = children[ (int)ButtonParts.kTextLabel ].GetComponent<UILabel>();
			// The same part is fetched as a GameObject for its child labels and as a UIButton for
			// the click handler.
			btn = GetPart<UIButton>( Parts.kCardBuyAllButton );
			EventDelegate.Add( btn.onClick,BuyAllButtonClick );
			
			// 카드 한장 사주기 버튼
			_buyOneButtonParent = GetPart<GameObject>( Parts.kCardBuyOneButton );
			children = TREE.GetChildList<GameObject>( _buyOneButtonParent );
			_buyOneWealthValueLabel = children[ (int)ButtonParts.kWealthValue ].GetComponent<UILabel>();
			_buyOneCardTextLabel = children[ (int)ButtonParts.kTextLabel ].GetComponent<UILabel>();
			btn = GetPart<UIButton>( Parts.kCardBuyOneButton );
			EventDelegate.Add( btn.onClick,BuyOneButtonClick );

			// 더 이상 준비된 카드 팩이 없습니다 오브젝트
			_soldOutObject = GetPart<GameObject>( Parts.kCardSoldOut );
		}

		/// <summary>
		/// GetPart keys: kCardName 1, kGaugeParent 2, kRemainingCardQuantity 3, kShopBuyCardPrent
		/// 4, then 10, 11 and 12 for the two buttons and the sold-out object.
		/// </summary>
		private enum Parts
		{
			kCardName	= 1,

			kGaugeParent,
			kRemainingCardQuantity,

			kShopBuyCardPrent,

			kCardBuyAllButton = 10,
			kCardBuyOneButton,
			kCardSoldOut,
		}

		private enum ShopBuyCardParts
		{
			kBackground = 0,
			kDisplayCard,
			kRemainingCardList,
			kDirectionCardList,
		}

		private enum ButtonParts
		{
			kWealthValue	= 1,
			kTextLabel,
		}
	}
}

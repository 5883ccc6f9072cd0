/*
 * Shows a booster pack purchase popup. SetData takes a shop pack table row and a price from the
 * caller, expands the row into shop item and booster pack table numbers, fills the contents view,
 * and calls SetUI to set the labels, image, sound and price. OnInitialize must run first, because
 * it binds every label, sprite and view that SetData and SetUI write to, and it wires the buy
 * button. A click goes through BuyButtonClick, which may first ask for confirmation in a yes/no
 * global popup. BuyButtonAction then closes the popup and hands a ShopBuyItemData and the shop
 * item number list to the callback registered by SetAction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class ShopBuyBoosterPackPopup : PopupBase
	{
		/// <summary>
		/// Folder prefix passed to ResourceLoader.PlayEffectSound ahead of the sound name taken
		/// from the shop item table.
		/// </summary>
		private const string SOUND_PATH = "Sound/Se/";

		private UILabel _seasonName = null;
		private UILabel _boosterName = null;
		private UITexture _boosterPackImage = null;
		private BoosterPackContainInfo _boosterPackContainInfo = null;
		private UISprite _wealthType = null;
		private UILabel _wealthValueLabel = null;

		/// <summary>
		/// Row from the last SetData call; SetUI and BuyButtonAction read it, so both need a
		/// non-null SetData first.
		/// </summary>
		private TableShopItemPackData _shopItemPackTableData = null;

		/// <summary>
		/// Both lists are out parameters of FENNODEXUtil.SetShopItemPackTableNoList, so each
		/// SetData replaces them instead of appending to them.
		/// </summary>
		private List<int> _boosterPackTableNoList = new List<int>();

		private List<int> _boosterPackShopItemTableNoList = new List<int>();

		/// <summary>
		/// Price supplied by the caller; it is shown for non-cash packs, compared with held gold or
		/// candy, and sent in ShopBuyItemData, while the row's own wealthValue is not read here.
		/// </summary>
		private int _increasedWealthValue = 0;

		/// <summary>
		/// Set through SetAction; while it is null the buy path only closes the popup.
		/// </summary>
		private Action< ShopView.ShopBuyItemData, List<int> > _buyButtonClickAction = null;

		//------------------------------------------------------------
		//	Public Client Methods
		//------------------------------------------------------------

		/// <summary>
		/// 시즌 이름, 부스터 이름, 부스터팩 이미지, 이미지, (무료 or 별 X 개수)
		/// </summary>
		public void SetData( TableShopItemPackData shopItemPackTableData,int increasedWealthValue )
		{
			_shopItemPackTableData = shopItemPackTableData;
			_increasedWealthValue = increasedWealthValue;

			// Both fields are already overwritten when a null row is rejected here, and the
			// visible UI keeps the previous pack's values.
			if( _shopItemPackTableData == null )
			{
				Debug.LogError( "[ShopBuyBoosterPackPopup] SetData, _shopItemPackData is null" );
				return;
			}

			// 부스터 팩 리스트 정보
			FENNODEXUtil.SetShopItemPackTableNoList( _shopItemPackTableData.no, out _boosterPackShopItemTableNoList, out _boosterPackTableNoList );
			// The contents view receives the booster pack numbers, while the shop item numbers are
			// kept for choosing the sound and for the buy callback.
			_boosterPackContainInfo.SetData( _boosterPackTableNoList );

			SetUI();
		}

		/// <summary>
		/// 팝업 정보 설정
		/// </summary>
		private void SetUI()
		{
			// 시즌 이름
			_seasonName.text = FENNODEXUtil.GetTierName( StorageUser.instance.userData.tier );

			_boosterName.text = _shopItemPackTableData.packageName;
			
			string packImageName = _shopItemPackTableData.shopUIRoute + _shopItemPackTableData.imagePackName;
			_boosterPackImage.mainTexture = ResourceLoader.LoadResource<Texture>( packImageName,isCacheData:true );

			// 부스터 팩 소리 재생 ( 패킷에 들어가는 부스터 팩 중에서 가장 큰 테이블 넘버에서 사운드를 결정한다 )
			int topTableNo = 0;
			// Takes the largest shop item number, e.g. {301, 305, 302} gives 305; an empty list
			// leaves 0, and if the lookup returns null the sound name stays empty and nothing
			// plays.
			for( int i = 0; i < _boosterPackShopItemTableNoList.Count; i++ )
			{
				topTableNo = ( topTableNo > _boosterPackShopItemTableNoList[ i ] )? topTableNo : _boosterPackShopItemTableNoList[ i ];
			}
			TableShopItemData tableBoosterPackData = TableShopItem.GetData( topTableNo );
			string soundName = string.Empty;
			if( tableBoosterPackData != null )
			{
				soundName = tableBoosterPackData.soundName;
			}

			if( FENNODEXUtil.HasStringValue( soundName ) == true )
			{
				ResourceLoader.PlayEffectSound( SOUND_PATH,soundName,isUI:false,volume:0.4f );
			}

			// 재화 ( 특정 타입 반지르 돈 가격)
			string wealthTypeSpriteName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[ _shopItemPackTableData.wealthType ];

			// The wealth icon is hidden when the sprite table has a null or empty name for this
			// wealth type.
			bool isValidWealthTypeSprite = ( string.IsNullOrEmpty( wealthTypeSpriteName ) == false );
			_wealthType.spriteName = wealthTypeSpriteName;
			_wealthType.gameObject.SetActive( isValidWealthTypeSprite );

			string valueString = string.Empty;
			if( _shopItemPackTableData.wealthType == WealthType.Cash )
			{
				valueString = IAPManager.instance.GetProductLocalizedPrice( _shopItemPackTableData.no );
			}
			else
			{
				valueString = Util.GetPriceStringFromValue( _increasedWealthValue );
			}
			// activeInHierarchy is also false while a parent is inactive, so the padding depends
			// on the popup's own active state at this moment, not only on the icon.
			if( _wealthType.gameObject.activeInHierarchy == false )
			{
				valueString += "     ";
			}
			_wealthValueLabel.text = valueString;

			// 가지고 있는 금액보다 더 큰 금액을 주어야 하는 패킷인지 체크하여 붉은색으로 표시
			bool hasWealth = true;
			// Only Gold and Candy are compared with the held amount; Cash and any other type keep
			// hasWealth true, so their label stays white.
			switch( _shopItemPackTableData.wealthType )
			{
				case WealthType.Gold:
					hasWealth = ( StorageUser.instance.gold >= (ulong)_increasedWealthValue );
					break;

				case WealthType.Candy:
					hasWealth = ( StorageUser.instance.candy >= (ulong)_increasedWealthValue );
					break;
			}
			_wealthValueLabel.color = ( hasWealth )? Color.white : Color.red;
		}

		private void PlayPackSound(){}

		/// <summary>
		/// 바이 버튼 클릭
		/// </summary>
		private void BuyButtonClick()
		{
			if( _boosterPackContainInfo == null )
			{
				return;
			}

			// When FENNODEXUtil.IsCurrentWealthOverLimit reports the held gold over its limit, a
			// yes/no popup with two UI strings asks first: yes runs BuyButtonAction, no closes
			// this popup.
			bool isLackGem = FENNODEXUtil.IsCurrentWealthOverLimit( WealthType.Gold, StorageUser.instance.GetUserWealthQuantity( WealthType.Gold ) );
			if( isLackGem == true )
			{
				string titleString = TableUIString.GetUIString( 570 );
				string mainString = TableUIString.GetUIString( 750 );
				GSingleton<GlobalMessagePopup>.instance.OpenPopup( GlobalMessagePopup.PopupType.YesNo,titleString,mainString,callback1:BuyButtonAction,callback2:ClosePopup );
				return;
			}

			BuyButtonAction();
		}

		private void BuyButtonAction()
		{
			// The popup closes before the callback runs, so anything the callback opens appears
			// with this popup already closed.
			ClosePopup();

			if( _buyButtonClickAction != null )
			{
				ShopView.ShopBuyItemData itemData = new ShopView.ShopBuyItemData( _shopItemPackTableData,_increasedWealthValue );
				_buyButtonClickAction( itemData,_boosterPackShopItemTableNoList );
			}
		}

		//------------------------------------------------------------
		//	Public Instance Method
		//------------------------------------------------------------
		public void SetAction( Action< ShopView.ShopBuyItemData,List<int> > buyButtonAction )
		{
			_buyButtonClickAction = buyButtonAction;
		}

		//------------------------------------------------------------
		//	Instance Method ( MonoBehaviour )
		//------------------------------------------------------------
		protected override void OnInitialize()
		{
			//--------------------------------------------------
			// 에셋 연결
			//--------------------------------------------------
			GameObject payload = null;
			Dictionary<int,GameObject> children = null;

			// 상위 오브젝트
			_seasonName = GetPart<UILabel>( Parts.kSeasonName );
			_boosterName = GetPart<UILabel>( Parts.kBoosterName );
			_boosterPackImage = GetPart<UITexture>( Parts.kBoosterPackImage );
			_boosterPackContainInfo = GetPart<BoosterPackContainInfo>( Parts.kBoosterPackContainInfo );
			payload = GetPart<GameObject>( Parts.kBuyButton );
			// TREE.GetChildList yields children keyed by int, and BuyButtonParts supplies keys 1
			// and 2 for the icon and the price label.
			children = TREE.GetChildList<GameObject>( payload );

			_wealthType = children[ (int)BuyButtonParts.kWealthType ].GetComponent<UISprite>();
			_wealthValueLabel = children[ (int)BuyButtonParts.kWealthValue ].GetComponent<UILabel>(); 

			UIButton btn = payload.GetComponent<UIButton>();
			EventDelegate.Add( btn.onClick, BuyButtonClick );
		}

		public override void OpenPopup( bool isIndependent,bool isFadeDirecting = true,bool isScaleDirecitng = true )
		{
			base.OpenPopup( isIndependent,isFadeDirecting,isScaleDirecitng );
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
		}

		/// <summary>
		/// Keys for GetPart: kSeasonName through kBoosterPackContainInfo are 1 to 4, and kBuyButton
		/// is 10.
		/// </summary>
		private enum Parts
		{
			kSeasonName	= 1,
			kBoosterName,
			kBoosterPackImage,
			kBoosterPackContainInfo,

			kBuyButton = 10,
		}

		private enum BuyButtonParts
		{
			kWealthType	= 1,
			kWealthValue,
		}
	}
}

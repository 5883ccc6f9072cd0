/*
 * Shows a package purchase popup. SetData takes a shop pack table row and a special-package flag,
 * turns the row's parallel item and count lists into text entries, and calls SetUI to fill the
 * image, question, contents, terms link and price. OnInitialize must run first, since it binds
 * these parts and wires the terms and buy buttons. BuyButtonClick closes the popup and sends a
 * ShopBuyItemData priced at the row's wealthValue, along with the flag, to the SetAction callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class ShopBuyPackagePopup : PopupBase
	{
		private GameObject _normalItemPackBackground = null;

		private UITexture _packageImage = null;
		private UILabel _packageBuyQuestionLabel = null;
		private UILabel _packageInfoLabel = null;
		private GameObject _termsParent = null;

		private UISprite _wealthType = null;
		private UILabel _wealthValueLabel = null;

		private TableShopItemPackData _shopItemPackTableData = null;
		/// <summary>
		/// Rebuilt on each accepted SetData, with one text entry for each item whose count is
		/// positive.
		/// </summary>
		private List<string> _packageInfoList = new List<string>();

		/// <summary>
		/// When true the normal background is hidden; the flag is also passed on to the buy
		/// callback.
		/// </summary>
		private bool _isSpecialPackage = false;

		private Action< ShopView.ShopBuyItemData,bool > _buyButtonClickAction = null;

		//------------------------------------------------------------
		//	Public Client Methods
		//------------------------------------------------------------
		public override void OpenPopup( bool isIndependent,bool isFadeDirecting = true,bool isScaleDirecitng = true )
		{
			base.OpenPopup( isIndependent,isFadeDirecting,isScaleDirecitng );
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
		}

		public void SetAction( Action< ShopView.ShopBuyItemData,bool > buyButtonAction )
		{
			_buyButtonClickAction = buyButtonAction;
		}

		public void SetData( TableShopItemPackData shopItemPackTableData,bool isSpecialPackage = false )
		{
			_shopItemPackTableData = shopItemPackTableData;
			_isSpecialPackage = isSpecialPackage;

			// The fields are already replaced when a null row is rejected, and the UI keeps its
			// previous contents.
			if( _shopItemPackTableData == null )
			{
				Debug.LogError( "[ShopBuyPackagePopup] SetData, _shopItemPackTableData is null" );
				return;
			}

			// 팩키지에 들은 목록 정보 가내로 개수를 텍스트로 만들기
			_packageInfoList.Clear();

			List<int> itemLinkList = _shopItemPackTableData.shopItemLinkList;
			List<int> countList = _shopItemPackTableData.shopItemCountList;
			TableShopItemData itemData = null;

			int count = 0;
			// The link and count lists are read in parallel; if the count list is shorter, the
			// loop logs and stops at its end, and items with a count of zero or less are skipped.
			for( int i = 0; i < itemLinkList.Count; i++ )
			{
				if( i >= countList.Count )
				{
					Debug.LogError( "[ShopBuyPackagePopup] SetData, shopItemCountList is not enough" );
					break;
				}

				itemData = TableShopItem.GetData( itemLinkList[ i ] );
				count = countList[ i ];

				if( count <= 0 )
				{
					continue;
				}

				string itemInfoString = string.Empty;
				// A count of 1 shows the name alone; a larger count appends " x" and the count
				// formatted by Util.GetPriceStringFromValue.
				if( count == 1 )
				{
					itemInfoString = itemData.name;
				}
				else
				{
					itemInfoString = Util.StringFormat( itemData.name," x",Util.GetPriceStringFromValue( count ) );
				}

				_packageInfoList.Add( itemInfoString );
			}

			SetUI();
		}

		//------------------------------------------------------------
		//	UI Method
		//------------------------------------------------------------
		/// <summary>
		/// 팩 이미지, 팩 이미지 이름, 안의 내용물 리스틀 이용한 텍스트 만들기, 돈 이미지( 별 or 골드 or 캔디)
		/// </summary>
		private void SetUI()
		{
			_normalItemPackBackground.SetActive( !_isSpecialPackage );

			// 팩 이미지
			string packImageName = _shopItemPackTableData.shopUIRoute + _shopItemPackTableData.imagePackName;
			_packageImage.mainTexture = ResourceLoader.LoadResource<Texture>( packImageName,isCacheData:true );

			// 구매하시겠습니까?
			_packageBuyQuestionLabel.text = string.Format( TableUIString.GetUIString( 153 ),_shopItemPackTableData.packageName );

			// 상품 정보
			string packageInfoString = string.Empty;
			// No entries gives an empty string, one entry is used as is, and more are joined with
			// ", " and no trailing separator: A, B, C gives "A, B, C".
			if( _packageInfoList.Count == 1 )
			{
				packageInfoString = _packageInfoList[ 0 ];
			}
			else if( _packageInfoList.Count > 1 )
			{
				StringBuilder sb = new StringBuilder();
				for( int i = 0; i < _packageInfoList.Count; i++ )
				{
					sb.Append( _packageInfoList[ i ] );
					if( i == _packageInfoList.Count - 1 )
					{
						break;
					}

					sb.Append( ", " );
				}
				packageInfoString = sb.ToString();
			}
			_packageInfoLabel.text = string.Format( TableUIString.GetUIString( 154 ),packageInfoString );

			// 약관
			_termsParent.SetActive( _shopItemPackTableData.wealthType == WealthType.Cash );

			// 재화
			string wealthTypeSpriteName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[ _shopItemPackTableData.wealthType ];

			bool isCashProduct = ( _shopItemPackTableData.wealthType == WealthType.Cash );
			// For cash the icon is always hidden even when a sprite name exists, so the price text
			// then gets the padding below.
			bool isValidWealthTypeSprite = ( ( string.IsNullOrEmpty( wealthTypeSpriteName ) == false ) && ( isCashProduct == false ) );
			_wealthType.spriteName = wealthTypeSpriteName;
			_wealthType.gameObject.SetActive( isValidWealthTypeSprite );

			string valueString = string.Empty;
			if( _shopItemPackTableData.wealthType == WealthType.Cash )
			{
				valueString = IAPManager.instance.GetProductLocalizedPrice( _shopItemPackTableData.no );
			}
			else
			{
				valueString = Util.GetPriceStringFromValue( _shopItemPackTableData.wealthValue );
			}
			// activeInHierarchy also depends on the parent objects, so the padding follows the
			// icon's effective visibility at this moment.
			if( _wealthType.gameObject.activeInHierarchy == false )
			{
				valueString += "     ";
			}
			_wealthValueLabel.text = valueString;

			// 가지고 있는 금액보다 더 큰 금액을 주어야 하는 패킷인지 체크하여 붉은색으로 표시
			bool hasWealth = true;
			// Only Gold and Candy are compared with the held amount, so cash prices always stay
			// white.
			switch( _shopItemPackTableData.wealthType )
			{
				case WealthType.Gold:
					hasWealth = ( StorageUser.instance.gold >= (ulong)_shopItemPackTableData.wealthValue );
					break;

				case WealthType.Candy:
					hasWealth = ( StorageUser.instance.candy >= (ulong)_shopItemPackTableData.wealthValue );
					break;
			}
			_wealthValueLabel.color = ( hasWealth )? Color.white : Color.red;
		}

		/// <summary>
		/// 패킷 구매
		/// </summary>
		private void BuyButtonClick()
		{
			ClosePopup();

			if( _buyButtonClickAction != null )
			{
				ShopView.ShopBuyItemData itemData = new ShopView.ShopBuyItemData( _shopItemPackTableData,_shopItemPackTableData.wealthValue );
				_buyButtonClickAction( itemData,_isSpecialPackage );
			}
		}

		private void OpenShopTermsLink()
		{
			// The link is PJConst.SHOPPING_TERMS_URL with the lowercase nation string from
			// FENNODEXUtil appended, and Application.OpenURL opens it outside the app.
			string nationString = PJConst.SHOPPING_TERMS_URL + ( FENNODEXUtil.GetCurrentLocalizingNationLowerString() );

			Application.OpenURL( nationString );
		}

		//------------------------------------------------------------
		//	Instance Method ( MonoBehaviour )
		//------------------------------------------------------------
		protected override void OnInitialize()
		{
			//--------------------------------------------------
			// 에셋 연결
			//--------------------------------------------------
			_normalItemPackBackground = GetPart<GameObject>( Parts.kNormalItemPackBackground );

			_packageImage			= GetPart<UITexture>( Parts.kPackageImage );
			_packageBuyQuestionLabel= GetPart<UILabel>( Parts.kPackageBuyQuestionLabel );
			_packageInfoLabel		= GetPart<UILabel>( Parts.kPackageInfoLabel );
			_termsParent			= GetPart<GameObject>( Parts.kTermsParent );

			GameObject payload = null;
			Dictionary<int,GameObject> children = null;
			UIButton btn = null;

			children = TREE.GetChildList<GameObject>( _termsParent );
			// The terms group's child keyed 1 is the button that opens the terms link.
			btn = children[ (int)TermsParts.kButton ].GetComponent<UIButton>();
			EventDelegate.Add( btn.onClick,OpenShopTermsLink );

			// The buy part is used both as a GameObject for its children and as the UIButton whose
			// click calls BuyButtonClick.
			payload = GetPart<GameObject>( Parts.kBuyButton );
			btn = GetPart<UIButton>( Parts.kBuyButton );
			EventDelegate.Add( btn.onClick,BuyButtonClick );
			children = TREE.GetChildList<GameObject>( payload );

			_wealthType		= children[ (int)BuyButtonParts.kWealthType ].GetComponent<UISprite>();
			_wealthValueLabel = children[ (int)BuyButtonParts.kWealthValue ].GetComponent<UILabel>(); 


		}

		/// <summary>
		/// GetPart keys: 0 to 4 for the background, image, two labels and terms group, and 10 for
		/// the buy button.
		/// </summary>
		private enum Parts
		{
			kNormalItemPackBackground = 0,
			kPackageImage			= 1,
			kPackageBuyQuestionLabel= 2,
			kPackageInfoLabel		= 3,
			kTermsParent			= 4,

			kBuyButton = 10,
		}

		private enum TermsParts
		{
			kButton	= 1,
		}

		private enum BuyButtonParts
		{
			kWealthType	= 1,
			kWealthValue,
		}
	}
}

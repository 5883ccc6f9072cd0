/*
 * Shows a kingdom card's info and works out whether it can be upgraded with kingdom points.
 * SetData reads the user's kingdom level and the rarity-based unit upgrade cost row to set the
 * upgrade flags. SetUI and SetButtonsActive then show the gauge and buttons according to the
 * stored item type. The item type is kept so Refresh can recompute with new card data. SetUI casts
 * the prefab loaded by SetCardInfoItem to KingdomCardInfoItem.
 */
namespace FENNODEX
{
	using UnityEngine;
	using QUADABEX;
	using Debug = QUADABEX.Debug;

	public class KingdomCardInfoPopup : CardInfoPopupBase
	{
		private const string			KINGDOM_CARD_INFO					= "ListItem/DeckCardInfoForKingdom";

		/// <summary>
		/// Kept so Refresh can reuse it. SetUI and SetButtonsActive also read it.
		/// </summary>
		private KingdomCardInfoItem.CardInfoItemType		_currentItemType;
		private KingdomData				_kingdomData;
		private TableKingdomInfoData	_kingdomInfoTableData;

		// *** 		base function		*** //

		protected override void OnInitialize()
		{
			base.OnInitialize();
		}

		// *** 		protected & private function		*** //

		protected override void SetCardInfoItem()
		{
			GameObject cardInfoItem = ResourceLoader.CreatePrefab( KINGDOM_CARD_INFO, _cardInfoItemParent.transform, false );
			_cardInfoItem = cardInfoItem.GetComponent<CardInfoItem>();
		}

		// *** 		public function		*** //

		public void Refresh( CardData cardData )
		{
			SetData( cardData, _currentItemType );
		}

		/// <summary>
		/// The kingdom level of the user's kingdom selects the kingdom info row. If the row is
		/// missing, it logs and returns without calling SetUI.
		/// </summary>
		public void SetData( CardData cardData, KingdomCardInfoItem.CardInfoItemType itemType )
		{
			base.SetData( cardData );

			_currentItemType		= itemType;

			ulong							kingdomNo						= StorageUser.instance.userData.GetUserKingdomNo();
			_kingdomData 					= GSingleton<KingdomDataPoolManager>.instance.GetKingdomData( kingdomNo );
			int								kingdomLevel					= _kingdomData.kingdomLevel;
			_kingdomInfoTableData			= TableKingdomInfo.GetData( kingdomLevel );

			if( _kingdomInfoTableData == null ) {

				Debug.LogError( "[KingdomCardInfoItem] SetData, _tableKingdomInfoData is null" );
				return;
			}

			// Lookup-only item types and max-level cards skip all upgrade calculation. The upgrade
			// flags are then cleared.
			if( _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomNotFound
				|| _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomNotFoundForKing
				|| _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomInfo
				|| cardData.level >= cardData.maxLevel ) {

				_isExpEnoughToUpgrade			= false;
				_isWhealthEnoughToUpgrade		= false;
				_isPossibleToUpgradeNextLevel	= false;
				_isPossibleToUpgrade			= false;
				SetUI();
				return;
			}

			// The cost row is chosen by card rarity. If it is missing, the UI is drawn with
			// whatever upgrade flags were left from an earlier call.
			TableCustomDataManager.KingdomUnitUpgradeData				tableCustomDataKingdomUnitUpgradeData		= TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>( TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData );
			TableKingdomUpgradeCostData									tempKingdomUpgradeCostData					= tableCustomDataKingdomUnitUpgradeData.GetKingdomUnitUpgradeData( cardData.cardTableData.rarity );
			if( tempKingdomUpgradeCostData == null ) {

				Debug.LogError( "[KingdomCardInfoPopup] SetData, tempKingdomUpgradeCostData is null" );
				SetUI();
				return;
			}

			_nextLevelExp					= FENNODEXUtil.GetNextLevelKingdomCardExp( cardData );
			_nextLevelUpgradeCost			= FENNODEXUtil.GetNextLevelKingdomCardUpgradeCost( cardData );

			if( cardData.level > tempKingdomUpgradeCostData.upgradeKingdomEXPList.Count ) {

				Debug.LogError( "[KingdomCardInfoItem] SetData, tempKingdomUpgradeCostData.upgradeKingdomEXPList is not enough" );
			}
			else {

				_gainExp = tempKingdomUpgradeCostData.upgradeKingdomEXPList[ cardTableLevel ];
			}

			_nextUpgradeCostWealth			= WealthType.KingdomPoint;

			// A zero required exp or cost counts as not enough. For example, a required exp of 10
			// with a quantity of 12 gives true, but 0 gives false.
			_isExpEnoughToUpgrade			= ( _nextLevelExp != 0 ) ? ( cardData.quantity >= _nextLevelExp ) : false;
			_isWhealthEnoughToUpgrade		= ( _nextLevelUpgradeCost != 0 ) ? ( _kingdomData.GetKingdomWealthQuantity( WealthType.KingdomPoint ) >= (ulong)( _nextLevelUpgradeCost ) ) : false;
			// Becomes true whenever calculation gets this far. An actual upgrade also needs both
			// resources.
			_isPossibleToUpgradeNextLevel	= true;
			_isPossibleToUpgrade			= ( _isExpEnoughToUpgrade && _isWhealthEnoughToUpgrade );

			SetUI();
		}

		/// <summary>
		/// The list item always gets kNone and hides its level. The gauge shows only for types
		/// other than the three lookup-only ones.
		/// </summary>
		protected override void SetUI()
		{
			base.SetUI();

			KingdomCardInfoItem		cardInfoItem			= _cardInfoItem as KingdomCardInfoItem;
			cardInfoItem.SetData( cardData, KingdomCardInfoItem.CardInfoItemType.kNone );
			cardInfoItem.SetDisplayLevel( false );
			// Moves the gauge parent 125 units down.
			cardInfoItem.SetCardInfoGaugeParentPosition( Vector3.down * 125.0f );

			bool					isKingdomCardInfo		= ( _currentItemType != KingdomCardInfoItem.CardInfoItemType.kKingdomNotFoundForKing
															&& _currentItemType != KingdomCardInfoItem.CardInfoItemType.kKingdomNotFound 
															&& _currentItemType != KingdomCardInfoItem.CardInfoItemType.kKingdomInfo );
			cardInfoItem.SetCardInfoGaugeParentActive( isKingdomCardInfo );
		}

		/// <summary>
		/// Builds the button set from the item type and the upgrade flags set by SetData.
		/// </summary>
		protected override void SetButtonsActive()
		{
			// 왕국 도감 정보는 특성 확인 버튼 필요 없음.
			// 특성 정보가 대체되어 있으면 특성 확인은 버튼 자체가 생기지 않도록 처리
			bool					isPossibleToCheckSpecialAttack			= ( cardTableData.unitSummonType == UnitSummonType.Unit )
																			&& ( _currentItemType != KingdomCardInfoItem.CardInfoItemType.kKingdomNotFoundForKing )
																			&& ( _currentItemType != KingdomCardInfoItem.CardInfoItemType.kKingdomNotFound )
																			&& ( _currentItemType != KingdomCardInfoItem.CardInfoItemType.kKingdomInfo )
																			&& ( originCardTableData.table115Link != -1 );
			SetButtonActive( Buttons.kSpecialButton, isPossibleToCheckSpecialAttack );

			bool					isPossibleToUpgradeNextLevel			= ( _isPossibleToUpgradeNextLevel == true )
																			&& (
																				( _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomDeckForKing )
																				|| ( _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomOwnedForKing )
																				|| ( _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomDonationForKing )
																			);
			SetButtonActive( Buttons.kUpgradeButton, isPossibleToUpgradeNextLevel );

			// The block only matters while the upgrade button is visible. It shows when exp or
			// kingdom points fall short.
			bool					upgradeBlockActive						= ( isPossibleToUpgradeNextLevel == true ) ? ( ( _isExpEnoughToUpgrade == false ) || ( _isWhealthEnoughToUpgrade == false ) ) : false;
			SetUpgradeBlockActive( upgradeBlockActive );		// 강화하기 버튼 위에 덮는거

			bool					isPossibleToUpgradeNextLevelDisable		= ( ( isPossibleToUpgradeNextLevel == false )
																			&& (
																				( _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomDeckForKing )
																				|| ( _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomOwnedForKing )
																				|| ( _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomDonationForKing )
																			) );
			// For the three king types, exactly one of the upgrade and disabled-upgrade buttons
			// shows. Other types show neither.
			SetButtonActive( Buttons.kUpgradeDisableButton, isPossibleToUpgradeNextLevelDisable );

			// Only the owned-for-king type offers the use button.
			bool					isPossibleToUseUnit						= ( _currentItemType == KingdomCardInfoItem.CardInfoItemType.kKingdomOwnedForKing );
			SetButtonActive( Buttons.kUseButton, isPossibleToUseUnit );
		}
	}
}

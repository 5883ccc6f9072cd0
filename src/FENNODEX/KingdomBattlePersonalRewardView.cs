/*
 * Shows the user's personal kingdom-battle reward for the previous season or round, and lets the
 * user claim it. SetData takes a ranking record and resolves its reward table row through
 * SetPersonal806RewardData. It expands each linked item box into gold and candy totals plus a
 * tier-specific pack list, decides whether the claim button shows, then calls SetUI to fill labels
 * and buttons. The record and button flags are kept so RefreshView can re-run SetData on OpenView
 * and after the claim animation. A claim goes OpenButtonClick, an optional confirmation, then
 * RequestKingdomRankingPlayerReward, whose playback ends in RefreshView.
 */
namespace FENNODEX
{
	using QUADABEX;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Debug = QUADABEX.Debug;

	public class KingdomBattlePersonalRewardView : ContentsUIBase
	{
		/// <summary>
		/// Values are part indices read by GetPart and parts[]. kRankLabel to kRewardInfoLabel take
		/// 1 to 3 implicitly, and the value labels are pinned at 4 and 5. The gaps at 11, 21, 90
		/// and 99 start separate groups.
		/// </summary>
		private enum Parts
		{
			kRankLabel = 1,
			kScoreLabel,
			kRewardInfoLabel,

			kRankValueLabel = 4,
			kScoreValueLabel = 5,

			kItemBoxNameLabel = 11,
			kItemBoxImageTexture,
			kItemBoxPackContainInfo,
			kGoldInfoLabel,
			kCandyInfoLabel,

			kMyRewardLabel = 21,
			kRewardBoxNameLabel,

			kOpenButton = 90,
			kMainViewButton,
			kReturnKingRewardViewButton,

			kBackButton = 99,
		}

		private ProductDirectingComponent	_productDirectingComponent;

		private UILabel						_itemBoxNameLabel;
		private UITexture					_itemBoxImageTexture;
		private BoosterPackContainInfo		_itemBoxPackContainInfo;
		private UILabel						_itemBoxGoldQuantityLabel;
		private UILabel						_itemBoxCandyQuantityLabel;

		private UILabel						_rankLabel;
		private UILabel						_scoreLabel;
		private UILabel						_rewardInfoLabel;
		private UILabel						_rankValueLabel;
		private UILabel						_scoreValueLabel;

		private UILabel						_myRewardLabel;
		private UILabel						_rewardBoxNameLabel;

		private UIButton					_openButton;
		private UIButton					_mainViewButton;
		private UIButton					_returnKingRewardViewButton;

		/// <summary>
		/// Set to the first item box found during SetData. SetUI and the claim callback read its
		/// name, image and pack art from it.
		/// </summary>
		private TableItemBoxData			_displayItemBoxTableData				= null;
		/// <summary>
		/// Holds one entry per unit of reward count for each tiered shop item, already resolved to
		/// the user's tier. It is handed to BoosterPackContainInfo.
		/// </summary>
		private List<int>					_itemBoxPackTableNoList					= new List<int>();
		/// <summary>
		/// Holds one entry per tiered shop item row, whatever the reward count.
		/// </summary>
		private List<int>					_itemBoxPackShopItemTableNoList			= new List<int>();
		/// <summary>
		/// Sums wealthValue times reward count over untiered gold shop items. The candy field below
		/// does the same for candy.
		/// </summary>
		private int							_itemBoxGoldQuantity					= 0;
		private int							_itemBoxCandyQuantity					= 0;

		private bool						_isSeasonReward							= false;
		/// <summary>
		/// The last record passed to SetData. While it is null, RefreshView rebuilds nothing.
		/// </summary>
		private KingdomRankingInfoData		_previousKingdomRankingInfoData			= null;
		private TableKingdomSeasonRewardData	_kingdomSeasonRewardTableData			= null;
		private TableKingdomRoundRewardData		_kingdomRoundRewardTableData			= null;

		/// <summary>
		/// Computed in SetData from the previous schedule's end time and the last ranking the user
		/// claimed.
		/// </summary>
		private bool						_isOpenButtonActive							= false;
		/// <summary>
		/// Kept together with the next field so RefreshView can pass the same flags back into
		/// SetData.
		/// </summary>
		private bool						_isMainViewButtonActiveAble					= true;
		private bool						_isReturnKingRewardButtonActive				= false;
		/// <summary>
		/// Parallel lists copied from the season or round reward row. Entry i of the count list
		/// applies to link i.
		/// </summary>
		private List<int>					_reward806TableLinkList						= null;
		private List<int>					_reward806TableItemCountList					= null;

		// *** 		base function		*** //

		protected override void OnInitialize()
		{
			// Added once at init and used only to play the reward animation after a successful
			// claim.
			_productDirectingComponent = gameObject.AddComponent<ProductDirectingComponent>();

			_itemBoxNameLabel				= this.GetPart< UILabel >				( Parts.kItemBoxNameLabel );
			_itemBoxImageTexture			= this.GetPart< UITexture >				( Parts.kItemBoxImageTexture );
			_itemBoxPackContainInfo			= this.GetPart< BoosterPackContainInfo >( Parts.kItemBoxPackContainInfo );
			_itemBoxGoldQuantityLabel		= this.GetPart< UILabel >				( Parts.kGoldInfoLabel );
			_itemBoxCandyQuantityLabel		= this.GetPart< UILabel >				( Parts.kCandyInfoLabel );

			_rankLabel						= this.GetPart< UILabel >				( Parts.kRankLabel );
			_scoreLabel						= this.GetPart< UILabel >				( Parts.kScoreLabel );
			_rewardInfoLabel				= this.GetPart< UILabel >				( Parts.kRewardInfoLabel );
			_rankValueLabel					= this.GetPart< UILabel >				( Parts.kRankValueLabel );
			_scoreValueLabel				= this.GetPart< UILabel >				( Parts.kScoreValueLabel );

			_myRewardLabel					= this.GetPart< UILabel >				( Parts.kMyRewardLabel );
			_rewardBoxNameLabel				= this.GetPart< UILabel >				( Parts.kRewardBoxNameLabel );

			_openButton						= this.GetPart< UIButton >				( Parts.kOpenButton );
			// Each click handler is registered once here, so repeated OpenView calls add no
			// duplicates.
			EventDelegate.Add( _openButton.onClick, OpenButtonClick );

			_mainViewButton					= this.GetPart< UIButton >				( Parts.kMainViewButton );
			EventDelegate.Add( _mainViewButton.onClick, MainViewButtonClick );

			_returnKingRewardViewButton		= this.GetPart< UIButton >				( Parts.kReturnKingRewardViewButton );
			EventDelegate.Add( _returnKingRewardViewButton.onClick, ReturnKingRewardViewButtonClick );

			UIButton	backButton			= null;

			// Unlike the other parts, the back button is found among the children of its part.
			backButton						= parts[ (int)(Parts.kBackButton) ].GetComponentInChildren<UIButton>();
			EventDelegate.Add( backButton.onClick, BackButtonClick );
		}

		public override void OpenView()
		{
			base.OpenView();

			// Routes the global back action to the same handler as the on-screen back button.
			SetBackButtonCloseViewAction( BackButtonClick );

			// Rebuilds only if SetData ran earlier. Otherwise only the fixed UI updates.
			RefreshView();
		}

		public override void CloseView()
		{
			base.CloseView();
		}

		// *** 		private & protected function		*** //

		private void RefreshView()
		{
			MonoSingleton< FixedUI >.instance.UpdateUIData();

			if( _previousKingdomRankingInfoData != null ) {

				SetData( _previousKingdomRankingInfoData, _isMainViewButtonActiveAble, _isReturnKingRewardButtonActive );
			}
		}

		/// <summary>
		/// Looks up the season or round reward row for the stored record, caches it for SetUI's
		/// rank-range text and returns its link and count lists. If no row exists, it shows a
		/// toast, logs an error and leaves both lists null, which makes SetData stop before SetUI.
		/// _previousKingdomRankingInfoData must already be set.
		/// </summary>
		private void SetPersonal806RewardData( bool isSeasonReward, out List<int> table806LinkList, out List<int> table806ItemCountList )
		{
			// Null here is the failure signal the caller checks. The out parameters also have to
			// be assigned on every path.
			table806LinkList			= null;
			table806ItemCountList		= null;

			if( isSeasonReward == true ) {

				_kingdomSeasonRewardTableData = FENNODEXUtil.GetSeasonRewardTableData( _previousKingdomRankingInfoData );
				if( _kingdomSeasonRewardTableData == null ) {

					MonoSingleton<ToastMessage>.instance.SetMessage( TableUIString.GetUIString(414), 0.75f, 0.0f );
					Debug.LogError( "[KingdomBattlePersonalRewardView] SetPersonal806RewardData, _kingdomSeasonRewardTableData is null." );

					return;
				}

				table806LinkList				= _kingdomSeasonRewardTableData.seasonRewardLinkList;
				table806ItemCountList			= _kingdomSeasonRewardTableData.seasonRewardCountList;

			} else {

				_kingdomRoundRewardTableData = FENNODEXUtil.GetRoundRewardTableData( _previousKingdomRankingInfoData );
				if( _kingdomRoundRewardTableData == null ) {

					MonoSingleton<ToastMessage>.instance.SetMessage( TableUIString.GetUIString(414), 0.75f, 0.0f );
					Debug.LogError( "[KingdomBattlePersonalRewardView] SetPersonal806RewardData, _kingdomRoundRewardTableData is null." );

					return;
				}

				table806LinkList				= _kingdomRoundRewardTableData.roundRewardLinkList;
				table806ItemCountList			= _kingdomRoundRewardTableData.roundRewardCountList;
			}
		}

		// *** 		public function		*** //

		public void SetData( KingdomRankingInfoData kingdomRankingInfoData, bool isMainViewButtonActiveAble = true, bool isReturnKingRewardButtonActive = false )
		{
			// NONE and DeckSetting records are rejected. Every other type continues, and only
			// Season picks the season tables; all other types use the round tables.
			switch( kingdomRankingInfoData.kingdomBattleScheduleType ) {

				case QUADABEX.KingdomBattleScheduleType.NONE:
				case QUADABEX.KingdomBattleScheduleType.DeckSetting:		Debug.LogError( "[KingdomBattlePersonalRewardView] SetData, kingdomRankingInfoData.kingdomBattleScheduleType is not correct." );		return;

				default:											break;
			}

			_isSeasonReward							= ( kingdomRankingInfoData.kingdomBattleScheduleType == QUADABEX.KingdomBattleScheduleType.Season );
			// Stored before SetPersonal806RewardData runs, because that method reads this field.
			_previousKingdomRankingInfoData			= kingdomRankingInfoData;

			_isMainViewButtonActiveAble				= isMainViewButtonActiveAble;
			_isReturnKingRewardButtonActive			= isReturnKingRewardButtonActive;

			// clear data
			{
				// The loop below accumulates into these, so repeated refreshes would double the
				// totals without this reset.
				_itemBoxPackTableNoList.Clear();
				_itemBoxPackShopItemTableNoList.Clear();

				_displayItemBoxTableData			= null;
				_isOpenButtonActive					= false;
				_itemBoxGoldQuantity				= 0;
				_itemBoxCandyQuantity				= 0;
			}

			SetPersonal806RewardData( _isSeasonReward, out _reward806TableLinkList, out _reward806TableItemCountList );
			if( _reward806TableLinkList == null || _reward806TableItemCountList == null ) {
				return;
			}

			// Tier becomes a zero-based index into tierLinkList, so tier 3 reads tierLinkList[2].
			int					userTier		= (int)( StorageUser.instance.userData.tier - 1 );

			TableItemBoxData	tempItemBoxTableData	= null;
			TableShopItemData	tempShopItemTableData	= null;
			int					shopItemTableNo			= 0;
			int					rewardCount				= 0;

			// Stops with an error when the count list runs out. For example, links [A,B,C] with
			// counts [2,1] never process C.
			for( int i1 = 0; i1 < _reward806TableLinkList.Count; ++i1 ) {

				if( i1 >= _reward806TableItemCountList.Count ) {

					Debug.LogError( "[KingdomBattlePersonalRewardView] SetData, table806ItemCount is not enough" );
					break;
				}

				// An unknown item box is skipped, and its count goes unused.
				tempItemBoxTableData = TableItemBox.GetData( _reward806TableLinkList[ i1 ] );
				if( tempItemBoxTableData == null ) {

					Debug.LogErrorWithAdditionalData( "[KingdomBattlePersonalRewardView] SetData, tempItemBoxTableData is null. table806Link= ", _reward806TableLinkList[ i1 ] );
					continue;
				}

				// The first link whose item box is found supplies the box name, image and pack art.
				if( _displayItemBoxTableData == null ) {

					_displayItemBoxTableData = tempItemBoxTableData;
				}

				rewardCount = _reward806TableItemCountList[ i1 ];
				if( rewardCount <= 0 ) {
					continue;
				}

				for( int i2 = 0; i2 < tempItemBoxTableData.rewardLinkList.Count; ++i2 ) {

					tempShopItemTableData = TableShopItem.GetData( tempItemBoxTableData.rewardLinkList[ i2 ] );
					if( tempShopItemTableData == null ) {
						continue;
					}

					// Shop items with no tier links are plain currency. For example, wealthValue
					// 500 with count 3 adds 1500 to gold. Wealth types other than gold and candy
					// are ignored.
					if( tempShopItemTableData.tierLinkList.Count == 0 ) {

						int		temporaryWealthValue	= tempShopItemTableData.wealthValue * rewardCount;

						switch( tempShopItemTableData.wealthType ) {
						case WealthType.Gold:	_itemBoxGoldQuantity	+= temporaryWealthValue;	break;
						case WealthType.Candy:	_itemBoxCandyQuantity	+= temporaryWealthValue;	break;
						}
						continue;
					}

					// A tiered item needs an entry for the user's tier. Otherwise it is logged and
					// skipped.
					if( userTier >= tempShopItemTableData.tierLinkList.Count ) {

						string		errorKey		= Util.StringFormat( "[KingdomBattlePersonalRewardView] SetData, shopItemTierLink is Not Enough UserTier = ", ((LadderTier)userTier).ToString(), ". tempShopItemTableData.no= " );
						Debug.LogErrorWithAdditionalData( errorKey, tempShopItemTableData.no );
						continue;
					}

					// The row number is recorded once, but the tier entry is added rewardCount
					// times. With a count of 2, the pack list gets it twice.
					_itemBoxPackShopItemTableNoList.Add( tempShopItemTableData.no );
					shopItemTableNo		= tempShopItemTableData.tierLinkList[ userTier ];

					for( int i3 = 0; i3 < rewardCount; ++i3 ) {

						_itemBoxPackTableNoList.Add( shopItemTableNo );
					}
				}
			}
			// Set even when the list is empty, so the pack display never keeps stale entries from
			// a previous record.
			_itemBoxPackContainInfo.SetData( _itemBoxPackTableNoList );

			DateTime?			prevScheduleStartDateTime;
			DateTime?			prevScheduleEndDateTime;
			// Season records look up the previous season schedule. All other types look up the
			// previous round.
			KingdomBattleScheduleType		kingdomBattleScheduleType		= ( _isSeasonReward == true ) ? QUADABEX.KingdomBattleScheduleType.Season : QUADABEX.KingdomBattleScheduleType.Round;


			if( GSingleton<KingdomDataPoolManager>.instance.GetPrevKingdomSchedule( kingdomBattleScheduleType, _previousKingdomRankingInfoData.rankingNo, out prevScheduleStartDateTime, out prevScheduleEndDateTime ) == true ) {

				DateTime		kingdomJoinTime			= Util.ConvertUnixTimeToDateTime( StorageUser.instance.userData.kingdomUserData.kingdomJoinTime );

				// Rewards are claimable only if the previous schedule ended after the user joined
				// the kingdom. If it didn't, or no schedule is found, _isOpenButtonActive stays
				// false.
				if( prevScheduleEndDateTime.HasValue && prevScheduleEndDateTime.Value > kingdomJoinTime ) {

					// 보상을 조회
					KingdomRankingMemberRewardData			prevRankingMemberRewardData		= GSingleton<KingdomDataPoolManager>.instance.GetRankingMemberRewardDataByKingdomBattleScheduleType( StorageUser.instance.userNo, kingdomBattleScheduleType );
					if( prevRankingMemberRewardData != null ) {

						// Active only when this record's rankingNo differs from the last one the
						// user claimed. If no reward data is stored, nothing has been claimed yet,
						// so the button is active.
						_isOpenButtonActive			= ( _previousKingdomRankingInfoData.rankingNo != prevRankingMemberRewardData.lastRankingNo );
					} else {
						_isOpenButtonActive			= true;
					}
				}
			}

			// Reached only when both reward lists were found.
			SetUI();
		}

		/// <summary>
		/// Writes every label from the state SetData left: the display item box, the currency
		/// totals and the cached season or round row. Season records use the season row's rank
		/// range and strings, and all others use the round row.
		/// </summary>
		protected void SetUI()
		{
			_itemBoxNameLabel.text								= _displayItemBoxTableData.itemBoxString;
			// The image path is the route string concatenated with the file name.
			string		itemBoxImagePath						= _displayItemBoxTableData.itemBoxRoute + _displayItemBoxTableData.itemBoxImageName;
			_itemBoxImageTexture.mainTexture					= ResourceLoader.LoadResource< Texture >( itemBoxImagePath );
			_itemBoxGoldQuantityLabel.text						= Util.GetPriceStringFromValue( _itemBoxGoldQuantity );
			_itemBoxCandyQuantityLabel.text						= Util.GetPriceStringFromValue( _itemBoxCandyQuantity );


			if( _isSeasonReward == true ) {

				_rankLabel.text									= TableUIString.GetUIString(618);
				_scoreLabel.text								= TableUIString.GetUIString(619);
				_rewardInfoLabel.text							= string.Format( TableUIString.GetUIString(620), _previousKingdomRankingInfoData.rankingNo );
				_myRewardLabel.text								= string.Format( TableUIString.GetUIString(622), FENNODEXUtil.ConvertConditionRankToString( _kingdomSeasonRewardTableData.rankCalculateType, _kingdomSeasonRewardTableData.seasonRankMin, _kingdomSeasonRewardTableData.seasonRankMax ) );

			} else {

				_rankLabel.text									= TableUIString.GetUIString(264);
				_scoreLabel.text								= TableUIString.GetUIString(265);
				_rewardInfoLabel.text							= string.Format( TableUIString.GetUIString(388), _previousKingdomRankingInfoData.rankingNo );
				_myRewardLabel.text								= string.Format( TableUIString.GetUIString(621), FENNODEXUtil.ConvertConditionRankToString( _kingdomRoundRewardTableData.rankCalculateType, _kingdomRoundRewardTableData.roundRankMin, _kingdomRoundRewardTableData.roundRankMax ) );
			}

			_rankValueLabel.text								= _previousKingdomRankingInfoData.rank.ToString();
			_scoreValueLabel.text								= _previousKingdomRankingInfoData.score.ToString();
			_rewardBoxNameLabel.text							= FENNODEXUtil.ConvertReward806TableToString( _reward806TableLinkList, _reward806TableItemCountList );

			// Open and main-view buttons never show together, because the main-view button needs
			// the open button hidden and the caller's permission. The return button depends only
			// on its own flag.
			_openButton.gameObject.SetActive( _isOpenButtonActive );
			_mainViewButton.gameObject.SetActive( _isOpenButtonActive == false && _isMainViewButtonActiveAble == true );
			_returnKingRewardViewButton.gameObject.SetActive( _isReturnKingRewardButtonActive == true );
		}

		/// <summary>
		/// Checks current gold and candy against their limits before claiming. If either is over, a
		/// Yes/No popup asks first and Yes runs the request; otherwise the request goes out at
		/// once. The message number differs for both, candy only and gold only.
		/// </summary>
		private void OpenButtonClick()
		{
			if( _previousKingdomRankingInfoData == null ) {

				Debug.LogError( "[KingdomBattlePersonalRewardView] OpenButtonClick, _previousKingdomRankingInfoData is null." );
				return;
			}

			bool		isGoldOverlimit			= FENNODEXUtil.IsCurrentWealthOverLimit( WealthType.Gold, StorageUser.instance.GetUserWealthQuantity( WealthType.Gold ), 0 );
			bool		isCandyOverlimit		= FENNODEXUtil.IsCurrentWealthOverLimit( WealthType.Candy, StorageUser.instance.GetUserWealthQuantity( WealthType.Candy ), 0 );

			int			messageTableNo			= 0;
			if( isGoldOverlimit == true && isCandyOverlimit == true ) {

				messageTableNo = 789;

			} else if( isCandyOverlimit == true ) {

				messageTableNo = 788;

			} else if( isGoldOverlimit == true ) {

				messageTableNo = 787;
			}

			if( messageTableNo != 0 ) {

				GSingleton<GlobalMessagePopup>.instance.OpenPopup( GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), TableUIString.GetUIString(messageTableNo), string.Empty, RequestKingdomRankingPlayerReward, string.Empty, null );

			} else {

				RequestKingdomRankingPlayerReward();
			}
		}

		/// <summary>
		/// Sends the claim for the record's schedule type. On response it refreshes the gold and
		/// candy display and plays the pack animation with the display box's pack art and the
		/// returned shop items. When the animation ends, RefreshView re-runs SetData with the
		/// stored record.
		/// </summary>
		private void RequestKingdomRankingPlayerReward()
		{
			GSingleton<GameInfoNetManager>.instance.RequestKingdomRankingPlayerReward( _previousKingdomRankingInfoData.kingdomBattleScheduleType, delegate( int tableNo, List<int> shopItemTableNoList, List<ProductData> productDataList, List<ProductData> productDataListFromPack )
				{
					MonoSingleton<FixedUI>.instance.UpdateUIData( FixedUI.InfoType.kGold, FixedUI.InfoType.kCandy );

					ProductDirectingComponent.PackDirectingAdditionalData		packDirectingAdditionalData		= new ProductDirectingComponent.PackDirectingAdditionalData( _displayItemBoxTableData.itemBoxPackImageName, _displayItemBoxTableData.itemBoxPackSoundName, true, false, shopItemTableNoList, null );
					_productDirectingComponent.StartDirecting( 0, productDataList, productDataListFromPack, Vector3.zero, RefreshView, packDirectingAdditionalData );
				});
		}

		/// <summary>
		/// Clears the view stack and pushes the contents main view before opening the kingdom main
		/// view, so going back from there lands on contents main.
		/// </summary>
		private void MainViewButtonClick()
		{
			MonoSingleton<BackButton>.instance.CloseAllOpenView();
			MonoSingleton<BackButton>.instance.AddView( UIViewNo.kContentsMainView );

			ContentsUIBase.GetView<KingdomMainView>( UIViewNo.kKingdomMainView ).OpenViewWithSetData();
		}

		/// <summary>
		/// Clearing the close action first means this back step does not run BackButtonClick, which
		/// would close every view.
		/// </summary>
		private void ReturnKingRewardViewButtonClick()
		{
			SetBackButtonCloseViewAction( null );
			MonoSingleton<BackButton>.instance.RunBackButton();
		}

		/// <summary>
		/// Closes all open views and goes straight to the contents main view.
		/// </summary>
		private void BackButtonClick()
		{
			MonoSingleton<BackButton>.instance.CloseAllOpenView();
			ContentsUIBase.GetView( UIViewNo.kContentsMainView ).OpenView();
		}
	}
}

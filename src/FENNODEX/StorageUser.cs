/*
 * Keeps the signed-in player's client-side state in one shared singleton. That state covers cards,
 * several kinds of booster pack slots, currencies, costumes, items, quests, battle results,
 * emoticons, and restart and server connection details. SetUserData rebuilds everything from one
 * response. It calls DestroyAllData first, then decodes each array and routes entries through the
 * same Set/Add helpers that later incremental updates use. The player profile is not held here: it
 * lives in UserDataPoolManager and is looked up by userNo on every access. The Has* methods answer
 * UI questions such as whether a pack can be opened or an upgrade is possible. They scan these
 * collections and compare stored Unix times against the lobby server clock kept by
 * ServerTimeManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// One shared object reached as GSingleton&lt; StorageUser &gt;.instance. Several members below
	/// read userNo, tilePoint or userData through that instance rather than through this.
	/// </summary>
	public class StorageUser : GSingleton< StorageUser >
	{
		public StorageUser(/* uScript Alteration */)
		{
		}

		/// <summary>
		/// Stays 0 until SetUserData copies it from the decoded profile or a caller assigns userNo.
		/// It keys the profile lookup in UserDataPoolManager and is appended to the PlayerPrefs
		/// list names for new cards and new costumes, so those lists are kept per user.
		/// DestroyAllData does not reset it.
		/// </summary>
		private ulong _userNo = 0;
		public ulong userNo
		{
			get { return _userNo; }
			set { _userNo = value; }
		}

		/// <summary>
		/// Resolved from the pool on every read instead of being cached, so it follows whatever
		/// profile the pool holds for the current userNo. Members such as SetUserLevelInfo,
		/// ClearKingdomData, JoinKingdomChannel and GetDeckData dereference it directly, so the
		/// profile must already be stored.
		/// </summary>
		public UserData userData
		{
			get
			{
				return GSingleton< UserDataPoolManager >.instance.GetUserData( userNo );
			}
		}

		// 보유 부스터팩 Dictionar
		private Dictionary< int, BoosterData > _boosterPackDictionary = new Dictionary< int, BoosterData >();
		/// <summary>
		/// Keyed by BoosterData.slotNo, as filled by SetUserData and SetBoosterPackData. The live
		/// dictionary is returned, so callers can change it directly.
		/// </summary>
		public Dictionary< int, BoosterData > boosterPackDictionary
		{
			get { return _boosterPackDictionary; }
		}

		/// <summary>
		/// Ad-slot packs keyed by slotNo. Entries may be placeholders: GetAdsSlotBoosterPackCount
		/// counts only those with tableNo &gt; 0.
		/// </summary>
		private Dictionary< int, BoosterData > _adsSlotBoosterPackDic = new Dictionary< int, BoosterData >();
		public Dictionary< int, BoosterData > adsSlotBoosterPackDic
		{
			get { return _adsSlotBoosterPackDic; }
		}

		/// <summary>
		/// Open or closed flag for each ad slot index, kept apart from the ad pack dictionary.
		/// SetUserData stores the inverse of the server's "closed" value, and any slot never set
		/// reads as closed.
		/// </summary>
		private Dictionary< int, bool > _isOpenAdsSlots = new Dictionary< int, bool >();
		public void SetAdsSlotState( int slotIdx, bool isOpen )
		{
			if( _isOpenAdsSlots.ContainsKey( slotIdx ) )
			{
				_isOpenAdsSlots[slotIdx] = isOpen;
			}
			else
			{
				_isOpenAdsSlots.Add( slotIdx, isOpen );
			}
		}

		/// <summary>
		/// A slot index that was never recorded returns false, the same as an explicitly closed
		/// slot.
		/// </summary>
		public bool IsOpenAdsSlotByIdx( int slotIdx )
		{
			if( _isOpenAdsSlots.ContainsKey( slotIdx ) )
			{
				return _isOpenAdsSlots[slotIdx];
			}
			return false;
		}

		// 보유 무료팩 Dictionary
		private Dictionary< ulong, FreeBoosterData > _freePackDictionary = new Dictionary< ulong, FreeBoosterData >();
		/// <summary>
		/// The free and huge free packs are keyed by boosterNo. The setters replace the whole
		/// dictionary, and DestroyAllData then clears whichever dictionary is assigned at that
		/// moment.
		/// </summary>
		private Dictionary< ulong, FreeBoosterData > _freeHugePackDictionary = new Dictionary< ulong, FreeBoosterData >();
		public Dictionary< ulong, FreeBoosterData > freePackDictionary
		{
			get { return _freePackDictionary; }
			set { _freePackDictionary = value; }
		}
		public Dictionary< ulong, FreeBoosterData > freeHugePackDictionary
		{
			get { return _freeHugePackDictionary; }
			set { _freeHugePackDictionary = value; }
		}

		//타일 보상 팩
		private Dictionary< ulong, FreeBoosterData > _tilePackDictionary = new Dictionary< ulong, FreeBoosterData >();
		/// <summary>
		/// Tile reward packs, also keyed by boosterNo. Whether one can be opened depends on
		/// tilePoint as well as time; see HasOpenTileBoosterPack.
		/// </summary>
		public Dictionary< ulong, FreeBoosterData > tileBoosterPackDictionary
		{
			get { return _tilePackDictionary; }
			set { _tilePackDictionary = value; }
		}

		// 사용중인 Key 값
		private string _key;
		/// <summary>
		/// Only this setter changes it; DestroyAllData leaves it as it is.
		/// </summary>
		public string key
		{
			set { this._key = value; }
			get { return this._key; }
		}

		/// <summary>
		/// Set only through this property; DestroyAllData resets it to an empty string.
		/// </summary>
		private string _battleConnectToken;
		public string battleConnectToken
		{
			set { this._battleConnectToken = value; }
			get { return this._battleConnectToken; }
		}

		private int _exp = 0;
		/// <summary>
		/// Read-only from outside. It is written by SetUserData, SetPlayerData and SetUserExpInfo.
		/// </summary>
		public int exp
		{
			get
			{
				return this._exp;
			}
		}

		private int _tilePoint = 0;
		/// <summary>
		/// HasOpenTileBoosterPack compares this against the tier's required tile points.
		/// </summary>
		public int tilePoint
		{
            set { _tilePoint = value; }
            get { return _tilePoint; }
		}

		private int _season = 0;
		public int season
		{
			set { this._season = value; }
			get { return this._season; }
		}

		private bool _isRestart = false;
		/// <summary>
		/// The restart fields below are read-only from outside. SetUserData changes each one only
		/// when its key is present in the response, SetRestartInfo sets all five together, and
		/// ResetRestartInfo clears them.
		/// </summary>
		public bool isRestart
		{
			get { return this._isRestart; }
		}

		private ulong _restartRoomNo = 0;
		public ulong RestartRoomNo
		{
			get { return _restartRoomNo; }
		}

		private string _restartIp;
		public string RestartIp
		{
			get { return _restartIp; }
		}

		/// <summary>
		/// Starts at -1, and ResetRestartInfo restores -1. DestroyAllData sets it to 0, so after a
		/// SetUserData whose response has no "port" key it reads 0.
		/// </summary>
		private int _restartPort = -1;
		public int RestartPort
		{
			get { return _restartPort; }
		}

		private string _restartToken;
		public string RestartToken
		{
			get { return _restartToken; }
		}

		/// <summary>
		/// Both server addresses are overwritten on every SetUserData, whatever the response holds,
		/// unlike the restart fields, which change only when their key is present.
		/// </summary>
		private string _messageServerAddress;
		public string MessageServerAddress
		{
			get { return _messageServerAddress; }
		}

		private string _matchmakingServerAddress;
		public string MatchmakingServerAddress
		{
			get { return _matchmakingServerAddress; }
		}

		// 유저 데이터 업데이트 됬는지 확인
		private bool _isUpdateCardData = false;
		/// <summary>
		/// Cleared by DestroyAllData and otherwise changed only through this setter.
		/// </summary>
		public bool isUpdateCardData
		{
            set { this._isUpdateCardData = value; }
			get { return this._isUpdateCardData; }
		}

		/// <summary>
		/// Rebuilt from the "emoticons" array in SetUserData. UpdateEmoticon then keeps at most one
		/// entry per tableNo by updating matches in place.
		/// </summary>
		private List< EmoticonData > _ownedEmoticonList = new List< EmoticonData >();
		public List< EmoticonData > ownedEmoticonList
		{
			get { return _ownedEmoticonList; }
		}

		// 부스터팩 전투획득 여부
		private bool _isBoosterPackBattleGet = false;
		public bool isBoosterPackBattleGet
		{
			get { return false; }
		}

		// 페이스북 연동 여부
		private bool _isBindedFacebook = false;
		/// <summary>
		/// Set only by SetUserData, and only when "bindedToFacebook" is not empty. DestroyAllData
		/// does not reset it, so an absent key keeps the earlier value.
		/// </summary>
		public bool isBindedFacebook
		{
			get{ return _isBindedFacebook; }
		}

		/// <summary>
		/// Upserts each entry by casting its "tableNo" to WealthType, so any integer is accepted
		/// even if it is not a defined member. Types missing from the array keep their old
		/// quantities, and a later entry for the same type overwrites an earlier one. Example: Gold
		/// holds 100 and the array has {Gold, 250}, so Gold becomes 250. A null array leaves
		/// everything unchanged.
		/// </summary>
		public void SetUserWealthDataDictionary( HTTPResponse[] responseArray )
		{
			if( responseArray == null ) return;

			HTTPResponse res = null;
			WealthType wealthType = WealthType.NONE;
			ulong quantity = 0;

			for( int i = 0; i < responseArray.Length; i++ )
			{
				res = responseArray[ i ];

				wealthType = ( WealthType )res.DecodeInt( "tableNo" );
				quantity = res.DecodeUInt64( "quantity" );

				if( this._userWealthDictionary.ContainsKey( wealthType ) )
				{
					this._userWealthDictionary[ wealthType ] = quantity;
				}
				else
				{
					this._userWealthDictionary.Add( wealthType, quantity );
				}
			}
		}

		/// <summary>
		/// Merges by tableNo. A matching entry is updated in place through UpdateData, so
		/// references other code already holds see the new values; an entry with no match is
		/// appended. Each response is checked against the whole list by a linear search.
		/// </summary>
		public void SetShopItemLimitDataList( HTTPResponse[] responseArray )
		{
			if( responseArray == null ) return;

			HTTPResponse res = null;
			ShopItemLimitData newData = null;

			for( int i = 0; i < responseArray.Length; i++ )
			{
				res = responseArray[ i ];
				newData = ShopItemLimitData.ConvertToData( res );

				bool has = false;
				for( int j = 0; j < _shopItemLimitDataList.Count; j++ )
				{
					if( _shopItemLimitDataList[j].tableNo == newData.tableNo )
					{
						_shopItemLimitDataList[j].UpdateData( newData );
						has = true;
						break;
					}
				}

				if( has == false )
				{
					_shopItemLimitDataList.Add( newData );
				}
			}
		}

		/// <summary>
		/// Empties every collection and resets the scalar fields, as a precondition for
		/// SetUserData's Dictionary.Add calls. It leaves userNo, key, isBindedFacebook and the
		/// profile stored in UserDataPoolManager untouched.
		/// </summary>
		public void DestroyAllData()
		{
			this._userWealthDictionary.Clear();
			this._allCardList.Clear();
			this._boosterPackDictionary.Clear();
			this._adsSlotBoosterPackDic.Clear();
			this._isOpenAdsSlots.Clear();
			this._freePackDictionary.Clear();
			this._freeHugePackDictionary.Clear();
			this._tilePackDictionary.Clear();
			this._specialDatasDictionary.Clear();
			this._itemDataList.Clear();
			this._questDataDictionary.Clear();
			this._shopItemLimitDataList.Clear();

			// The restart and server strings are reset to empty strings, not null.
			this._battleConnectToken = string.Empty;
			this._exp = 0;
			this._tilePoint = 0;
			this._season = 0;
			this._isRestart = false;
			this._restartRoomNo = 0;
			this._restartIp = string.Empty;
			this._restartPort = 0;
			this._restartToken = string.Empty;
			this._messageServerAddress = string.Empty;
			this._matchmakingServerAddress = string.Empty;
			this._isUpdateCardData = false;
			this._battleResultDataListDictionary.Clear();
			this._ownedEmoticonList.Clear();
			this._isBoosterPackBattleGet = false;
		}

		/// <summary>
		/// Rebuilds the whole state from one response, and the order of steps matters. The cards
		/// must already be in _allCardList before the costume loop matches costumes to them. The
		/// profile is added to the pool only after the emoticons are read, so the userData property
		/// returns the new profile only from that point on. Dictionary.Add throws if one response
		/// repeats a card no, a booster slotNo or a quest tableNo.
		/// </summary>
		public void SetUserData( HTTPResponse res )
		{
			this.DestroyAllData();

			//
			// Card
			//
			HTTPResponse[] cardDataResArr = res.DecodeArr( "cards" );
			for( int i = 0; i < cardDataResArr.Length; i++ )
			{
				ulong no = cardDataResArr[i].DecodeUInt64( "no" );
				int cardTableNumber = cardDataResArr[i].DecodeInt( "tableNo" );
				int level = cardDataResArr[i].DecodeInt( "level" );
				int quantity = cardDataResArr[i].DecodeInt( "quantity" );
				int slotCount = cardDataResArr[i].DecodeInt( "slotCount" );
				CardData cardData = new CardData( no, cardTableNumber, level, quantity, slotCount );
				// Keyed by the card instance number "no". AddSpecialData later looks cards up by a
				// special entry's unitNo, using this same key.
				this._allCardList.Add( no, cardData );
			}

			//
			// 유저 데이터
			//
			UserData userData = UserData.ConvertToData( res );
			// userNo is switched to the new user here, before the profile is placed in the pool a
			// few steps later.
			_userNo = userData.userNo;

			PrivateUserData privateUserData = PrivateUserData.ConvertToData( res );
			// The private and kingdom base data are linked into the profile by reference before
			// the profile is added to the pool.
			userData.SetPrivateUserDataLink( ref privateUserData );

			KingdomBaseData kingdomBaseData = KingdomBaseData.ConvertToData( res );
			userData.SetKingdomBaseDataLink( ref kingdomBaseData );

			// 에모티콘
			HTTPResponse[] emoticonDataResArr = res.DecodeArr( "emoticons" );
			HTTPResponse emoticonDataRes = null;
			_ownedEmoticonList.Clear();
			for( int i = 0; i < emoticonDataResArr.Length; i++ )
			{
				emoticonDataRes = emoticonDataResArr[i];
				_ownedEmoticonList.Add( EmoticonData.ConvertToData( emoticonDataRes ) );
			}
			QUADABEX.Debug.LogWarning( "Owned Emoticon Count : " + _ownedEmoticonList.Count );

			// From this point on, the userData property and userNo agree on the new profile.
			GSingleton< UserDataPoolManager >.instance.AddUserData( userData );

			// 부스터팩
			emoticonDataResArr = res.DecodeArr( "packs" );
			for( int i = 0; i < emoticonDataResArr.Length; i++ )
			{
				emoticonDataRes = emoticonDataResArr[i];

				BoosterData boosterData = BoosterData.ConvertToData( emoticonDataRes, false );
				// Add rather than upsert, which relies on DestroyAllData having emptied the
				// dictionary. A repeated slotNo in "packs" throws.
				this._boosterPackDictionary.Add( boosterData.slotNo, boosterData );
			}

			emoticonDataResArr = res.DecodeArr( "adsPacks" );
			for( int i = 0; i < emoticonDataResArr.Length; i++ )
			{
				emoticonDataRes = emoticonDataResArr[i];
				// The server sends "closed", so the slot state stored below is its inverse. For
				// example, closed = false records the slot as open.
				var isClose = emoticonDataRes.DecodeBool( "closed" );
				var boosterData = BoosterData.ConvertToData( emoticonDataRes, true );
				SetAdsSlotBoosterPack( boosterData );
				SetAdsSlotState( boosterData.slotNo, !isClose );
			}

			// The huge free, free and tile pack arrays all go through upsert setters keyed by
			// boosterNo, so a repeated boosterNo keeps the last entry instead of throwing.
			emoticonDataResArr = res.DecodeArr( "freeHugePacks" );
			for( int i = 0; i < emoticonDataResArr.Length; i++ )
			{
				emoticonDataRes = emoticonDataResArr[i];

				FreeBoosterData fboosterData = FreeBoosterData.ConvertToData( emoticonDataRes );
				SetFreeHugeBoosterPack( fboosterData );
			}

			// 무료팩
			emoticonDataResArr = res.DecodeArr( "freePacks" );
			for( int i = 0; i < emoticonDataResArr.Length; i++ )
			{
				emoticonDataRes = emoticonDataResArr[i];

				FreeBoosterData fboosterData = FreeBoosterData.ConvertToData( emoticonDataRes );
				SetFreeBoosterPack( fboosterData );
			}

			emoticonDataResArr = res.DecodeArr( "tilePacks" );
			for( int i = 0; i < emoticonDataResArr.Length; i++ )
			{
				emoticonDataRes = emoticonDataResArr[i];

				FreeBoosterData fboosterData = FreeBoosterData.ConvertToData( emoticonDataRes );
				SetTileBoosterPack( fboosterData );
			}

			// 계정 재화
			HTTPResponse[] wealthDataResArr = res.DecodeArr( "wealth" );
			SetUserWealthDataDictionary( wealthDataResArr );

			// 계정 경험치 여부
			_exp = res.DecodeInt( "exp" );

			// 계정 시즌 정보
			_season = res.DecodeInt( "season" );

			// exp, season and tilePoint are decoded unconditionally. The restart fields below
			// change only when their key exists, and otherwise keep the values DestroyAllData gave
			// them.
			_tilePoint = res.DecodeInt( "tilePoint" );

			// 재시작 응답
			if( res.DecodeDic().ContainsKey( "isRestart" ) == true )
			{
				_isRestart = res.DecodeBool( "isRestart" );
			}

			// roomNo
			if( ( res.DecodeDic().ContainsKey( "roomNo" ) == true ) && ( string.IsNullOrEmpty( res.DecodeStr( "roomNo" ) ) == false ) )
			{
				// Decoded only when the key exists and its string form is not empty; otherwise the
				// room number stays 0.
				_restartRoomNo = res.DecodeUInt64( "roomNo" );
			}

			// IP
			if( res.DecodeDic().ContainsKey( "ipAddr" ) == true )
			{
				_restartIp = res.DecodeStr( "ipAddr" );
			}

			// port
			if( res.DecodeDic().ContainsKey( "port" ) == true )
			{
				// When "port" is absent this stays at 0, the value DestroyAllData set, not -1.
				_restartPort = res.DecodeInt( "port" );
			}

			// token
			if( res.DecodeDic().ContainsKey( "token" ) == true )
			{
				_restartToken = res.DecodeStr( "token" );
			}

			// messageServer
			_messageServerAddress = res.DecodeStr( "messageServerHost" );

			// matchmakingServer
			_matchmakingServerAddress = res.DecodeStr( "matchmakingServerHost" );

			// 의상
			Dictionary< int, TableCardSpecialRenewalData > specialTableDictionary = TableCardSpecialRenewal.GetSheet();

			// Each costume is matched to an owned card through its table row. The row's
			// baseCardIndex is the origin table number, and the first card whose originTableNo
			// equals it receives the costume. A costume whose row is missing is logged and
			// skipped; one with no matching card is dropped without a log. Example: costume row 5
			// has baseCardIndex 101 and card no 9001 has originTableNo 101, so the special list
			// for 9001 gains (9001, cardTableNo, slotIdx).
			HTTPResponse[] specialDataResArr = res.DecodeArr( "costumes" );
			int tableNo = 0;
			int cardTableNo = 0;
			int slotIdx = -1;
			for( int i = 0; i < specialDataResArr.Length; i++ )
			{
				emoticonDataRes = specialDataResArr[i];
				tableNo = emoticonDataRes.DecodeInt( "tableNo" );
				cardTableNo = emoticonDataRes.DecodeInt( "cardTableNo" );
				slotIdx =emoticonDataRes.DecodeInt( "slotIdx" );

				if( specialTableDictionary.ContainsKey( tableNo ) == false )
				{
					QUADABEX.Debug.LogErrorWithAdditionalData( "[StorageUser] SetUserData, Special - No Table Data Key = ", tableNo );
					continue;
				}

				int originTableNo = specialTableDictionary[tableNo].baseCardIndex;
				ulong cardNo = 0;
				CardData cardData = null;
				// Boxing the struct enumerator as IDictionaryEnumerator makes Key and Value plain
				// objects, so they are cast back below.
				IDictionaryEnumerator enumer = _allCardList.GetEnumerator() as IDictionaryEnumerator;
				while( enumer.MoveNext() == true )
				{
					cardNo = ( ulong )enumer.Key;
					cardData = enumer.Value as CardData;

					if( cardData.originTableNo == originTableNo )
					{
						CardSpecialData csd = new CardSpecialData( cardNo, cardTableNo, slotIdx );
						// isFirstUserData is true here, so costumes loaded at login are never
						// written to the new-costume list in PlayerPrefs.
						AddSpecialData( csd, true );

                        // The costume is applied to the card only when slotIdx > 0. An entry with
                        // 0 or a negative index is recorded in the special list but not set on the
                        // card.
                        if( slotIdx > 0 )
						    this._allCardList[cardNo].SetSpecialData( cardTableNo, slotIdx );
						break;
					}
				}
			}

			// Item
			HTTPResponse[] itemResArr = res.DecodeArr( "items" );
			// Each item also goes through BuffDataManager inside AddItemData, so item-based buffs
			// are registered during login.
			for( int i = 0; i < itemResArr.Length; i++ )
			{
				emoticonDataRes = itemResArr[i];
				ItemData itemData = ItemData.ConvertToData( emoticonDataRes );
				this.AddItemData( itemData );
			}

			// Quest
			HTTPResponse[] questResArr = res.DecodeArr( "quests" );
			int detailTableNo = 0;
			int count = 0;
			bool isComplete = false;
			double nextRefreshTime = 0;
			for( int i = 0; i < questResArr.Length; i++ )
			{
				emoticonDataRes = questResArr[i];
				tableNo = emoticonDataRes.DecodeInt( "tableNo" );
				detailTableNo = emoticonDataRes.DecodeInt( "detailTableNo" );
				count = emoticonDataRes.DecodeInt( "count" );
				isComplete = emoticonDataRes.DecodeBool( "isComplete" );
				nextRefreshTime = Convert.ToDouble( emoticonDataRes.DecodeStr( "nextRefreshTime" ) );

				AchievementData aData = new AchievementData( tableNo, detailTableNo, count, isComplete, nextRefreshTime );
				_questDataDictionary.Add( aData.tableNo, aData );
			}

			// 클라자체 보유 퀘스트 리스트 ( 서버에 퀘스트 데이터가 없는 경우 )
			Dictionary< int, QUADABEX.TableQuestData>.Enumerator questInter = TableQuest.GetSheet().GetEnumerator();
			// Every quest in the TableQuest sheet that the server did not send gets a default
			// entry: its beginDetailNo, count 0, not complete and refresh time 0. After login,
			// every quest table key therefore has an entry.
			while( questInter.MoveNext() )
			{
				if( _questDataDictionary.ContainsKey( questInter.Current.Key ) ) continue;

				_questDataDictionary.Add( questInter.Current.Key, new AchievementData( questInter.Current.Key, questInter.Current.Value.beginDetailNo, 0, false, 0 ) );
			}

			// When "battleResults" is empty, the battle result dictionary stays as DestroyAllData
			// left it, empty.
			if( res.IsEmpty( "battleResults" ) == false )
			{
				HTTPResponse[] battleResultResArr = res.DecodeArr( "battleResults" );
				SetBattleResultDataListDictionary( battleResultResArr );
			}

			if( res.IsEmpty( "bindedToFacebook" ) == false )
			{
				_isBindedFacebook = res.DecodeBool( "bindedToFacebook" );
			}
		}

		/// <summary>
		/// Keyed by WealthType. A type that is missing reads as 0 through GetUserWealthQuantity, so
		/// a missing type and a zero balance look the same.
		/// </summary>
		private Dictionary< WealthType, ulong > _userWealthDictionary = new Dictionary< WealthType, ulong >();

		private void SetUserWealth( WealthType wealthType, ulong quantity )
		{
			if( _userWealthDictionary.ContainsKey( wealthType ) == false )
			{
				_userWealthDictionary.Add( wealthType, quantity );
				return;
			}

			_userWealthDictionary[ wealthType ] = quantity;
		}

		public void SetGoldInfo( ulong quantity )
		{
			SetUserWealth( WealthType.Gold, quantity );
		}

		/// <summary>
		/// Applies purchase or reward deltas product by product. Gold and Candy add to the stored
		/// balance, Card adds a new card or changes the quantity of an owned one, and Special
		/// attaches a costume to an owned card.
		/// </summary>
		public void SetProductDataList( List< ProductData > products )
		{
			ProductData product = null;
			WealthType type = WealthType.NONE;
			int quantity = 0;

			for( int i = 0; i < products.Count; i++ )
			{
				product = products[i];

				type = product.wealthType;
				quantity = product.deltaQuantity;

				switch( type )
				{
				case WealthType.Gold: // 골드
				case WealthType.Candy: // 캔디
				{
					ulong value = GetUserWealthQuantity( type );
					// deltaQuantity is an int cast to ulong. In the default unchecked context a
					// negative delta wraps, so the sum still drops by that amount. Example: 300
					// plus a delta of -50 gives 250.
					value += ( ulong )quantity;

					SetUserWealth( type, value );
				}
				break;
				case WealthType.Card: // 카드
				{
					ulong no = product.no;
					CardData cardData = GetCardData( no );
					if( cardData == null )
					{
						int cardTableNo = ( int )product.subValue;
						int originTableNo = TableCustomDataManager.GetTableCustomData< TableCustomDataManager.CardSpecialData >( TableCustomDataManager.TableCustomDataType.kCardSpecialData ).GetOriginCardTableNoBySpecialCardTableNo( cardTableNo );

						// A card not yet owned is created at level 1. slotCount is 1 only when the
						// card's table number is its own origin, meaning it is a base card, and 0
						// when it maps to a different origin. SetCardData then adds it and marks
						// it as new.
						cardData = new CardData( no, cardTableNo, 1, quantity, ( cardTableNo == originTableNo ) ? 1 : 0 );
						SetCardData( cardData );
						break;
					}

					cardData.UpdateDeltaQtyCardData( quantity );
				}
				break;
				case WealthType.Special: // 의상
				{
					int cardTableNo = ( int )product.subValue;
					int originTableNo = TableCustomDataManager.GetTableCustomData< TableCustomDataManager.CardSpecialData >( TableCustomDataManager.TableCustomDataType.kCardSpecialData ).GetOriginCardTableNoBySpecialCardTableNo( cardTableNo );
					// The costume goes to whichever owned card GetCardDataByOriginTableNo returns.
					// With no such card the product is ignored. slotIdx 0 and isFirstUserData
					// false let AddSpecialData mark it as new.
					CardData cardData = GetCardDataByOriginTableNo( originTableNo );
					if( cardData != null )
					{
						CardSpecialData data = new CardSpecialData( cardData.cardNo, cardTableNo, 0 );
						AddSpecialData( data );
					}
				}
				break;
				// An unhandled wealth type logs an error and is skipped, so any products after it in
				// the list are still applied.
				default:
					QUADABEX.Debug.LogErrorWithAdditionalData( "[StorageUser] SetProductDataList, No process. Type= ", type );
					break;
				}
			}
		}

		public ulong gold
		{
			get { return GetUserWealthQuantity( WealthType.Gold ); }
		}

		public ulong candy
		{
			get { return GetUserWealthQuantity( WealthType.Candy ); }
		}

		public ulong kingdomBattleTicket
		{
			get { return GetUserWealthQuantity( WealthType.KingdomBattleTicket ); }
		}

		/// <summary>
		/// Returns 0 for any type that has never been set.
		/// </summary>
		public ulong GetUserWealthQuantity( WealthType wealthType )
		{
			if( _userWealthDictionary.ContainsKey( wealthType ) == false )
			{
				return 0;
			}

			return _userWealthDictionary[ wealthType ];
		}

		private List< ShopItemLimitData > _shopItemLimitDataList = new List< ShopItemLimitData >();
		/// <summary>
		/// Linear search by tableNo; returns null when nothing matches.
		/// </summary>
		public ShopItemLimitData GetShopItemLimitData( int tableNo )
		{
			for( int i = 0; i < _shopItemLimitDataList.Count; i++ )
			{
				if( _shopItemLimitDataList[i].tableNo == tableNo )
				{
					return _shopItemLimitDataList[i];
				}
			}
			return null;
		}

		public void SetUserExpInfo( int exp_ )
		{
			this._exp = exp_;
		}

		public void SetUserLevelInfo( int lv )
		{
			this.userData.SetLevel( lv );
		}

		/// <summary>
		/// Overwrites all five restart fields together, with no check on their values.
		/// </summary>
		public void SetRestartInfo( bool restart, ulong roomno, string ip, int port, string token )
		{
			_isRestart = restart;
			_restartRoomNo = roomno;
			_restartIp = ip;
			_restartPort = port;
			_restartToken = token;
		}

		/// <summary>
		/// Restores the initial values, with port set to -1.
		/// </summary>
		public void ResetRestartInfo()
		{
			_isRestart = false;
			_restartRoomNo = 0;
			_restartIp = string.Empty;
			_restartPort = -1;
			_restartToken = string.Empty;
		}

		private Dictionary< ulong, CardData > _allCardList = new Dictionary< ulong, CardData >();

		/// <summary>
		/// The enumerator runs over the live dictionary. Adding or removing cards while it is in
		/// use invalidates it, and its next MoveNext throws.
		/// </summary>
		public IDictionaryEnumerator GetAllCardListEnumerator()
		{
			return _allCardList.GetEnumerator() as IDictionaryEnumerator;
		}

		/// <summary>
		/// An owned card is updated in place, which keeps references held elsewhere valid. A new
		/// card is added and its number appended to the PlayerPrefs list named NEW_CARD_LIST plus
		/// the user number.
		/// </summary>
		public void SetCardData( CardData data )
		{
			ulong cardNo = data.cardNo;

			CardData cardData = GetCardData( cardNo );
			if( cardData != null )
			{
				cardData.UpdateCardData( data );
			}
			else
			{
				_allCardList.Add( cardNo, data );

				PJPlayerPrefs.AddList< ulong >( PJConst.NEW_CARD_LIST + GSingleton< StorageUser >.instance.userNo.ToString(), cardNo, false );
			}
		}

		public CardData GetCardData( ulong cardNo )
		{
			if( _allCardList.ContainsKey( cardNo ) == false )
			{
				return null;
			}

			return _allCardList[ cardNo ];
		}

		/// <summary>
		/// Scans every card and keeps the last match, so with several cards sharing an origin the
		/// result depends on dictionary enumeration order. The costume loop in SetUserData takes
		/// the first match instead. Returns null when no card matches.
		/// </summary>
		public CardData GetCardDataByOriginTableNo( int originTableNo )
		{
			CardData result = null;

			IDictionaryEnumerator enumerator = _allCardList.GetEnumerator() as IDictionaryEnumerator;
			CardData cardData = null;
			while( enumerator.MoveNext() == true )
			{
				cardData = enumerator.Value as CardData;
				if( cardData.originTableNo == originTableNo )
					result = cardData;
			}

			return result;
		}

		/// <summary>
		/// True at the first card that is below maxLevel and holds at least the quantity the next
		/// level requires. A requirement of 0 is skipped. Example: a level 3 card needing 20 with
		/// quantity 25 returns true.
		/// </summary>
		public bool HasUpgradePossibleCard() // 강화 가능한 카드 있는지 체크
		{
			CardData val = null;
			int requireQuantity = 0;

			IDictionaryEnumerator enumer = _allCardList.GetEnumerator() as IDictionaryEnumerator;
			while( enumer.MoveNext() == true )
			{
				val = enumer.Value as CardData;

				if( val.level >= val.maxLevel ) continue;

				requireQuantity = FENNODEXUtil.GetNextLevelCardExp( val );

				if( requireQuantity == 0 ) continue;

				if( val.quantity >= requireQuantity )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null when the profile has no private data or the deck index is unknown. The
		/// profile itself must exist.
		/// </summary>
		public OutGameDeckData GetDeckData( int deckIndex )
		{
			UserData userData = this.userData;
			if( userData.privateUserData == null )
			{
				return null;
			}

			Dictionary< int, OutGameDeckData > privateUserDeckDictionary = userData.privateUserData.deckDataDictionary;
			if( privateUserDeckDictionary.ContainsKey( deckIndex ) == false )
			{
				return null;
			}

			return privateUserDeckDictionary[ deckIndex ];
		}

		/// <summary>
		/// Replaces the stored object for that slotNo instead of updating it.
		/// </summary>
		public void SetBoosterPackData( BoosterData data )
		{
			if( _boosterPackDictionary.ContainsKey( data.slotNo ) == true )
			{
				_boosterPackDictionary[ data.slotNo ] = data;
			}
			else
			{
				_boosterPackDictionary.Add( data.slotNo, data );
			}
		}

		public BoosterData GetBoosterPackData( int slotNo )
		{
			if( _boosterPackDictionary.ContainsKey( slotNo ) == false )
			{
				return null;
			}

			return _boosterPackDictionary[ slotNo ];
		}
		public int GetBoosterPackCount()
		{
			return _boosterPackDictionary.Count;
		}

		public BoosterData GeAdsSlotBoosterPackData( int slotNo )
		{
			if( _adsSlotBoosterPackDic.ContainsKey( slotNo ) == false )
				return null;

			return _adsSlotBoosterPackDic[ slotNo ];
		}

		/// <summary>
		/// Counts only entries with tableNo &gt; 0. Example: entries with tableNo 12, 0 and 7 give
		/// 2.
		/// </summary>
		public int GetAdsSlotBoosterPackCount()
		{
            int count = 0;
			IDictionaryEnumerator enumer = _adsSlotBoosterPackDic.GetEnumerator() as IDictionaryEnumerator;
			while( enumer.MoveNext() == true )
			{
                var data = enumer.Value as BoosterData;
                if( data.tableNo > 0 )
                {
                    ++count;
                }
            }
			return count;
		}

		public void SetAdsSlotBoosterPack( BoosterData data )
		{
			if( _adsSlotBoosterPackDic.ContainsKey( data.slotNo ) == true )
			{
				_adsSlotBoosterPackDic[data.slotNo] = data;
			}
			else
			{
				_adsSlotBoosterPackDic.Add( data.slotNo, data );
			}
		}

		/// <summary>
		/// index is the slotNo key. Removing a slot that is not present does nothing.
		/// </summary>
		public void RemoveAdsSlotBoosterPack( int index )
		{
			_adsSlotBoosterPackDic.Remove( index );
		}

		/// <summary>
		/// Counts slots flagged open in _isOpenAdsSlots, whether or not a pack is stored for them.
		/// </summary>
		public int GetOpenAdPackSlotCount()
		{
			int count = 0;
			IDictionaryEnumerator enumer = _isOpenAdsSlots.GetEnumerator() as IDictionaryEnumerator;
			while( enumer.MoveNext() == true )
			{
				if( ( bool )enumer.Value == true )
				{
					++count;
				}
			}
			return count;
		}

		public void SetFreeBoosterPack( FreeBoosterData data )
		{
			if( _freePackDictionary.ContainsKey( data.boosterNo ) == true )
			{
				_freePackDictionary[ data.boosterNo ] = data;
			}
			else
			{
				_freePackDictionary.Add( data.boosterNo, data );
			}
		}

		public void SetFreeHugeBoosterPack( FreeBoosterData data )
		{
			if( _freeHugePackDictionary.ContainsKey( data.boosterNo ) == true )
			{
				_freeHugePackDictionary[data.boosterNo] = data;
			}
			else
			{
				_freeHugePackDictionary.Add( data.boosterNo, data );
			}
		}

		public void SetTileBoosterPack( FreeBoosterData data )
		{
			if( _tilePackDictionary.ContainsKey( data.boosterNo ) == true )
			{
				_tilePackDictionary[ data.boosterNo ] = data;
			}
			else
			{
				_tilePackDictionary.Add( data.boosterNo, data );
			}
		}

		/// <summary>
		/// index is the slotNo key used by _boosterPackDictionary.
		/// </summary>
		public void RemoveBoosterPack( int index )
		{
			_boosterPackDictionary.Remove( index );
		}

		// 개봉 가능한 부스터팩
		public bool HasOpenBoosterPack()
		{
			// Returns true at the first unlocked pack whose openTime, a Unix time, has passed on
			// the lobby clock. Locked packs are ignored whatever their time. With no packs it
			// returns false.
			IDictionaryEnumerator enumer = _boosterPackDictionary.GetEnumerator() as IDictionaryEnumerator;
			BoosterData boosterData = null;
			System.DateTime serverTime = new System.DateTime();

			while( enumer.MoveNext() == true )
			{
				boosterData = enumer.Value as BoosterData;
				if( boosterData.isUnlocked == false )
				{
					continue;
				}

				serverTime = Util.ConvertUnixTimeToDateTime( boosterData.openTime );
				if( GSingleton< ServerTimeManager >.instance.IsTimeOver( ServerType.kLobby, serverTime ) == true )
				{
					return true;
				}
			}

			return false;
		}

		public bool HasUnlockedBoosterPack() // 보유한 부스터팩이 있는지
		{
			// With no packs at all this returns true. Otherwise it returns true only when at least
			// one pack is unlocked.
			if( _boosterPackDictionary.Count <= 0 )
			{
				return true;
			}

			IDictionaryEnumerator enumer = _boosterPackDictionary.GetEnumerator() as IDictionaryEnumerator;
			BoosterData boosterData = null;
			while( enumer.MoveNext() == true )
			{
				boosterData = enumer.Value as BoosterData;
				if( boosterData.isUnlocked == true )
				{
					return true;
				}
			}

			return false;
		}

		// 개봉 가능한 무료 부스터팩
		public bool HasOpenFreeBoosterPack()
		{
			// Only the pack with the earliest activateTime is checked, because if it has not
			// opened yet no later one has. Ties keep the first pack met, since the comparison is
			// strict. Example: times 1000 and 2000 with the server at 1500 give true. No packs
			// gives false.
			var enumer = _freePackDictionary.GetEnumerator() as IDictionaryEnumerator;
			FreeBoosterData closestFreeBoosterData = null;
			FreeBoosterData freeBoosterData = null;
			double time = 0;
			double closestTime = double.MaxValue;

			while( enumer.MoveNext() == true )
			{
				freeBoosterData = enumer.Value as FreeBoosterData;

				time = Convert.ToDouble( freeBoosterData.activateTime );

				if (closestTime > time )
				{
					closestTime = time;
					closestFreeBoosterData = freeBoosterData;
				}
			}

			if (closestFreeBoosterData == null)
			{
				return false;
			}

            System.DateTime boosterDataOpenTime = Util.ConvertUnixTimeToDateTime( closestFreeBoosterData.activateTime );

			return GSingleton< ServerTimeManager >.instance.IsTimeOver( ServerType.kLobby, boosterDataOpenTime );
		}

		public bool HasOpenFreeHugeBoosterPack()
		{
			// Same earliest-time check as HasOpenFreeBoosterPack, applied to the huge free packs.
			var enumer = _freeHugePackDictionary.GetEnumerator() as IDictionaryEnumerator;
			FreeBoosterData closestFreeBoosterData = null;
			FreeBoosterData freeBoosterData = null;
			double time = 0;
			double closestTime = double.MaxValue;

			while( enumer.MoveNext() == true )
			{
				freeBoosterData = enumer.Value as FreeBoosterData;

				time = Convert.ToDouble( freeBoosterData.activateTime );

				if (closestTime > time)
				{
					closestTime = time;
					closestFreeBoosterData = freeBoosterData;
				}
			}

			if (closestFreeBoosterData == null)
			{
				return false;
			}

            System.DateTime boosterDataOpenTime = Util.ConvertUnixTimeToDateTime( closestFreeBoosterData.activateTime );

			return GSingleton< ServerTimeManager >.instance.IsTimeOver( ServerType.kLobby, boosterDataOpenTime );
		}

		public bool HasOpenTileBoosterPack()
		{
			// Finds the earliest pack the same way, but after its time has passed it also needs
			// enough tile points. Example: the time has passed, tilePoint is 40 and the tier needs
			// 50, so the result is false.
			var enumer = _tilePackDictionary.GetEnumerator() as IDictionaryEnumerator;
			FreeBoosterData closestFreeBoosterData = null;
			FreeBoosterData freeBoosterData = null;
			double time = 0;
			double closestTime = double.MaxValue;

			while( enumer.MoveNext() == true )
			{
				freeBoosterData = enumer.Value as FreeBoosterData;

				time = Convert.ToDouble( freeBoosterData.activateTime );

				if (closestTime > time)
				{
					closestTime = time;
					closestFreeBoosterData = freeBoosterData;
				}
			}

			if (closestFreeBoosterData == null)
			{
				return false;
			}
			
			System.DateTime serverTime = Util.ConvertUnixTimeToDateTime( closestFreeBoosterData.activateTime );
			bool isTimeOvered = GSingleton< ServerTimeManager >.instance.IsTimeOver( ServerType.kLobby, serverTime );
            if( isTimeOvered )
            {
                int tilePoint = GSingleton< StorageUser >.instance.tilePoint;
                int baseNeedTilePoint = TableLadderTier.GetNeedTilePointForReward( ( int )GSingleton< StorageUser >.instance.userData.tier );
                return tilePoint >= baseNeedTilePoint;
            }
            return false;
		}

		public bool HasOpenAdsBoosterPack()
		{
			// Same check as HasOpenBoosterPack, run over the ad slot packs. It does not consult
			// the open or closed flags in _isOpenAdsSlots.
			var enumer = _adsSlotBoosterPackDic.GetEnumerator() as IDictionaryEnumerator;
			BoosterData boosterData = null;
			System.DateTime serverTime = new System.DateTime();

			while( enumer.MoveNext() == true )
			{
				boosterData = enumer.Value as BoosterData;
				if( boosterData.isUnlocked == false )
				{
					continue;
				}

				serverTime = Util.ConvertUnixTimeToDateTime( boosterData.openTime );
				if( GSingleton< ServerTimeManager >.instance.IsTimeOver( ServerType.kLobby, serverTime ) == true )
				{
					return true;
				}
			}

			return false;
		}

		public bool HasAbleToShowAd()
		{
			var totalWinCount = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
			var needTutorialCount = TableInitTable.GetAdvertisementTutorialWinCount( 1 );
			// The tutorial gate compares the current tutorial table number, held in totalWinCount,
			// with the value from TableInitTable. Only a strictly greater number passes.
			var isTutorialClear = totalWinCount > needTutorialCount;
            if( isTutorialClear == false )
            {
                return false;
            }

			System.DateTime resetTime;
			// An ad can be shown when AdManager allows the pack-open ad and its returned reset
			// time has passed on the lobby clock.
			bool tModeBase = AdManager.AbleToShowAd( PJConst.ADS_PACK_OPEN_TABLE_NO, out resetTime );
			bool tResetBase = GSingleton< ServerTimeManager >.instance.IsTimeOver( ServerType.kLobby, resetTime );

			if( tModeBase == true && tResetBase == true )
			{
				return true;
			}

			BoosterData tAdsPackData = GSingleton< StorageUser >.instance.GeAdsSlotBoosterPackData( PJConst.FIXED_ADS_SLOT_IDX );
			// As a fallback, the fixed ad slot is checked only when its entry exists, holds no
			// pack (tableNo <= 0) and is locked. The slot-open ad is then tested the same way, and
			// resetTime is overwritten by that second call.
			if( tAdsPackData != null && tAdsPackData.tableNo <= 0 && tAdsPackData.isUnlocked == false )
			{
				tModeBase = AdManager.AbleToShowAd( PJConst.ADS_SLOT_OPEN_TABLE_NO, out resetTime );
				tResetBase = GSingleton< ServerTimeManager >.instance.IsTimeOver( ServerType.kLobby, resetTime );
				if( tModeBase == true && tResetBase == true )
				{
					return true;
				}
			}

            return false;
		}

		public void ClearKingdomData()
		{
			if( userData.privateUserData != null )
			{
				// If private data exists, the current lobby server time is stored as the kingdom
				// withdraw time, as a Unix time string.
				System.DateTime servertime = GSingleton<ServerTimeManager>.instance.GetServerTime( ServerType.kLobby );
				string unixtime = Util.ConvertDateTimeToUnixTime( servertime ).ToString();
				userData.privateUserData.SetKingdomWithdrawTime( unixtime );
			}

			// The kingdom is removed from the pool using the current kingdom number before the
			// profile's kingdom links are cleared.
			GSingleton< KingdomDataPoolManager >.instance.RemoveKingdomData( userData.GetUserKingdomNo() );

			// Kingdom 데이터 Clear
			userData.ClearKingdomBaseDataLink();
			userData.ClearKingdomUserDataLink();
			userData.ClearKingdomPrivateUserDataLink();

			// 왕국 채팅 데이터 Clear
			GSingleton< StorageChatMessage >.instance.ClearChannelData( MessageProtocol.Target.KINGDOM );
		}

		/// <summary>
		/// Does nothing unless kingdom base data exists with kingdomNo &gt; 0. Otherwise it joins
		/// the same kingdom on both the message server and the matchmaking server.
		/// </summary>
		public void JoinKingdomChannel()
		{
			if( userData.kingdomBaseData == null )
			{
				return;
			}
			if( userData.kingdomBaseData.kingdomNo <= 0 )
			{
				return;
			}

			MonoSingleton< MessageServerManager >.instance.JoinKingdomChannel( userData.kingdomBaseData.kingdomNo );
			MonoSingleton< MatchmakingServerManager >.instance.JoinKingdomChannel( userData.kingdomBaseData.kingdomNo );
		}

		public void SetKingdomWithdrawTime( string kingdomWithdrawTime )
		{
			// Unlike ClearKingdomData, this does not check privateUserData, so the private data
			// must already be linked.
			userData.privateUserData.SetKingdomWithdrawTime( kingdomWithdrawTime );
		}

		/// <summary>
		/// A partial refresh. The profile is added to the pool if none is found, or updated in
		/// place, and exp and tilePoint are replaced. userNo is not changed here.
		/// </summary>
		public void SetPlayerData( HTTPResponse res )
		{
			UserData userData = this.userData;
			UserData newData = UserData.ConvertToData( res );

			if( userData == null )
			{
				GSingleton< UserDataPoolManager >.instance.AddUserData( newData );
			}
			else
			{
				userData.UpdateData( newData );
			}

			_exp = res.DecodeInt( "exp" );
			_tilePoint = res.DecodeInt( "tilePoint" );
		}

		/// <summary>
		/// Maps a card number to the costume entries recorded for it. AddSpecialData appends
		/// without checking, so one list can hold several entries with the same cardTableNo.
		/// </summary>
		private Dictionary< ulong, List< CardSpecialData > > _specialDatasDictionary = new Dictionary< ulong, List< CardSpecialData > >();

		/// <summary>
		/// Always appends the entry. When isFirstUserData is false, the card number is also written
		/// to the new-costume list in PlayerPrefs, unless one of these holds: the card is not
		/// owned, the costume equals the card's origin table number, the origin table row is
		/// missing, or the card's table115Link is -1.
		/// </summary>
		public void AddSpecialData( CardSpecialData data, bool isFirstUserData = false )
		{
			ulong unitNo = data.unitNo;

			if( _specialDatasDictionary.ContainsKey( unitNo ) == false )
			{
				_specialDatasDictionary.Add( unitNo, new List< CardSpecialData >() );
			}
			_specialDatasDictionary[ unitNo ].Add( data );

			if( isFirstUserData == false )
			{
				var findCardData = this.GetCardData( unitNo );
				if( findCardData == null )
				{
					return;
				}

				// 기본 스킨 변경은 뉴 리스트에 적지 않음.
				if( findCardData.originTableNo == data.cardTableNo )
				{
					return;
				}

				var originCardData = TableCard.GetData( findCardData.originTableNo );
				if( originCardData == null )
				{
					return;
				}

				int skin = findCardData.cardTableData.table115Link;
				if( skin == -1 )
				{
					return;
				}

				PJPlayerPrefs.AddList< ulong >( PJConst.NEW_SPECIAL_LIST + GSingleton< StorageUser >.instance.userNo.ToString(), unitNo, false );
			}
		}

		public List< CardSpecialData > GetSpecialDataList( ulong unitNo )
		{
			if( _specialDatasDictionary.ContainsKey( unitNo ) == false )
			{
				return null;
			}

			// Returns the live list, so callers that change it change the stored data.
			return _specialDatasDictionary[ unitNo ];
		}

		public CardSpecialData GetSpecialData( ulong unitNo, int cardTableNo )
		{
			// Returns the first entry whose cardTableNo matches, or null when there is no list or
			// no match.
			var list = GetSpecialDataList( unitNo );
			if( list == null )
			{
				return null;
			}

			CardSpecialData data = null;
			for( int i = 0; i < list.Count; ++i )
			{
				data = list[ i ];
				if( data.cardTableNo == cardTableNo )
				{
					return data;
				}
			}

			return null;
		}

		private List< ItemData > _itemDataList = new List< ItemData >();

		public void AddItemData( ItemData data )
		{
			// The buff is registered on every call, including when the item replaces an existing
			// one with the same no.
			GSingleton< BuffDataManager >.instance.AddBuffDataFromItemData( data );

			ItemData findData = null;
			for( int i = 0; i < _itemDataList.Count; ++i )
			{
				findData = _itemDataList[ i ];
				if( findData.no == data.no )
				{
					// Replaces the object at the same index, so list order is kept.
					_itemDataList[ i ] = data;
					return;
				}
			}

			_itemDataList.Add( data );
		}

		public IEnumerator GetItemDataListEnumerator()
		{
			return _itemDataList.GetEnumerator();
		}

		/// <summary>
		/// Keyed by quest tableNo. After SetUserData it holds an entry for every quest in the
		/// TableQuest sheet.
		/// </summary>
		private Dictionary< int, AchievementData > _questDataDictionary = new Dictionary< int, AchievementData >();

		public AchievementData GetQuestData( int tableNo )
		{
			if( _questDataDictionary.ContainsKey( tableNo ) == false )
			{
				return null;
			}

			return _questDataDictionary[ tableNo ];
		}

		public void SetQuestData( int tableNo, AchievementData data )
		{
			// Upserts under the tableNo argument, not under data.tableNo.
			_questDataDictionary[ tableNo ] = data;
		}

		public bool HasGetReceiveAbleAchievementByQuestType( QUADABEX.QuestType questType ) // 보상 받을 수 있는 퀘스트가 있는지 확인
		{
			var questDatas = GetAchievementDataListByQuestType( questType );
			AchievementData tempAchievementData = null;

			int questDetailCount = 0;
			// True at the first quest of this type that is not complete and whose count has
			// reached the required count for its detail. Example: count 5 against a requirement of
			// 5 returns true. Completed quests are skipped.
			for( int i = 0; i < questDatas.Count; i++ )
			{
				tempAchievementData = questDatas[ i ] as AchievementData;

				if(tempAchievementData.isComplete)
				{
					continue;
				}

				questDetailCount = TableQuestDetail.GetQuestCount( tempAchievementData.detailTableNo);
				if( tempAchievementData.count >= questDetailCount )
				{
					return true;
				}
			}

			return false;
		}

		// 클라에서 자체적으로 QuestType 이용해서 Achievement 데이터 가져옴
		public List< AchievementData > GetAchievementDataListByQuestType( QUADABEX.QuestType questType )
		{
			// Builds a new list on each call. Entries with no TableQuest row are logged and left
			// out.
			List< AchievementData > list = new List< AchievementData >();

			IDictionaryEnumerator enumerator = _questDataDictionary.GetEnumerator() as IDictionaryEnumerator;
			AchievementData tempAchievementData = null;
			TableQuestData tempQuestTableData = null;
			while( enumerator.MoveNext() == true )
			{
				tempAchievementData = enumerator.Value as AchievementData;
				tempQuestTableData = TableQuest.GetData( tempAchievementData.tableNo );
				if( tempQuestTableData == null )
				{
					QUADABEX.Debug.LogErrorWithAdditionalData( "[StorageUser] GetAchievementDataListByQuestType, tempQuestTableData is null. tableNo= ", tempAchievementData.tableNo );
					continue;
				}
				if( tempQuestTableData.questType != questType )
				{
					continue;
				}

				list.Add( tempAchievementData );
			}

			return list;
		}

		// 승/패 횟수 관련
		private Dictionary< QUADABEX.BattleModeType, List< BattleResultData > > _battleResultDataListDictionary = new Dictionary< QUADABEX.BattleModeType, List< BattleResultData > >();
		/// <summary>
		/// Each battle mode keeps at most one entry per resultType, and a newer entry with the same
		/// resultType replaces the older one. The dictionary is not cleared first, so modes and
		/// result types missing from this response keep their earlier data.
		/// </summary>
		public void SetBattleResultDataListDictionary( HTTPResponse[] responseArray )
		{
			if( responseArray == null ) return;

			HTTPResponse res = null;
			BattleResultData battleResultData = null;
			QUADABEX.BattleModeType battleModeType = QUADABEX.BattleModeType.NONE;

			for( int i = 0; i < responseArray.Length; i++ )
			{
				res = responseArray[ i ];
				battleResultData = BattleResultData.ConvertToData( res );

				battleModeType = battleResultData.battleModeType;

				if( _battleResultDataListDictionary.ContainsKey( battleModeType ) == false )
				{
					_battleResultDataListDictionary.Add( battleModeType, new List< BattleResultData >() );
				}

				bool hasNewData = false;

				for( int j = 0; j < _battleResultDataListDictionary[ battleModeType ].Count; j++ )
				{
					if( _battleResultDataListDictionary[ battleModeType ][ j ].resultType == battleResultData.resultType )
					{
						_battleResultDataListDictionary[ battleModeType ][ j ] = battleResultData;
						hasNewData = true;
						break;
					}
				}

				if( hasNewData == false )
				{
					_battleResultDataListDictionary[ battleModeType ].Add( battleResultData );
				}
			}
		}

		public int GetBattleResultCount( QUADABEX.BattleModeType battleModeType, params QUADABEX.GameResult[] resultType )
		{
			if( _battleResultDataListDictionary.ContainsKey( battleModeType ) == false )
			{
				return 0;
			}

			int resultCount = 0;

			// When no result types are passed, every entry except NONE is summed. Example: Win 10,
			// Lose 4 and Draw 1 give 11 for (mode, Win, Draw) and 15 with no types. Listing a type
			// twice does not count it twice, because of the break. An unknown mode returns 0.
			bool isAllResult = ( resultType.Length == 0 ) ? true : false;
			QUADABEX.GameResult getResultType = QUADABEX.GameResult.NONE;
			int count = 0;

			for( int i = 0; i < _battleResultDataListDictionary[ battleModeType ].Count; i++ )
			{
				getResultType = _battleResultDataListDictionary[ battleModeType ][ i ].resultType;
				count = _battleResultDataListDictionary[ battleModeType ][ i ].count;

				if( getResultType == QUADABEX.GameResult.NONE )
				{
					continue;
				}

				if( isAllResult )
				{
					resultCount += count;
					continue;
				}

				for( int j = 0; j < resultType.Length; j++ )
				{
					if( getResultType == resultType[ j ] )
					{
						resultCount += count;
						break;
					}
				}
			}

			return resultCount;
		}

		public void UpdateEmoticon( EmoticonData emoticonData )
		{
			// A null argument is logged and ignored. An entry with a matching tableNo is updated
			// in place; otherwise the new one is appended.
			if( emoticonData == null )
			{
				QUADABEX.Debug.LogError( "[StorageUser] UpdateEmoticon, emoticonData is null" );
				return;
			}

			EmoticonData tempData = null;

			for( int i = 0; i < _ownedEmoticonList.Count; i++ )
			{
				tempData = _ownedEmoticonList[i];
				if( tempData.tableNo == emoticonData.tableNo )
				{
					tempData.UpdateData( emoticonData );
					return;
				}
			}

			_ownedEmoticonList.Add( emoticonData );
		}

		public int GetUsingEmoticonTableNo()
		{
			EmoticonData data = null;

			// Returns the tableNo of the first emoticon marked isUsed, or 0 when none is marked.
			for( int i = 0; i < _ownedEmoticonList.Count; i++ )
			{
				data = _ownedEmoticonList[i];
				if( data.isUsed )
				{
					return data.tableNo;
				}
			}

			return 0;
		}

		public bool HasEmoticon( int tableNo )
		{
			for( int i = 0; i < _ownedEmoticonList.Count; i++ )
			{
				if( _ownedEmoticonList[i].tableNo == tableNo )
				{
					return true;
				}
			}

			return false;
		}
	}
}

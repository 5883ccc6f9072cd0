/*
 * Loads a tab-separated settings sheet from a text resource into a dictionary of
 * TableInitTableData rows keyed by each row's no, and exposes every column through static getters.
 * The constructor does all parsing once; every getter then reads through the shared instance from
 * TableSingleton. The getters take a row key and return one typed field of that row. The ByOrder
 * getters also take a position in one of the row's lists. GetData is the one lookup that returns
 * null for an unknown key instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace QUADABEX
{
	//Table ↓
	internal class TableInitTable : TableSingleton< TableInitTable>
	{
		private LocalizingNations _localize;
		/// <summary>
		/// Filled only in the constructor. Every static getter reads it through the shared
		/// instance.
		/// </summary>
		private Dictionary<int, TableInitTableData> _sheet = new Dictionary<int, TableInitTableData>();

		/// <summary>
		/// Reads all the Table.
		/// </summary>
		public TableInitTable()
		{
			string TablePath = @"tabledata/902_InitTable";

			// The whole sheet arrives as one text block, which is then cut into rows on line
			// feeds.
			TextAsset txt = ResourceLoader.LoadResource<TextAsset>(TablePath, true);
			string [] lines = txt.text.Split( '\n' );

			// Starting at 1 skips the first line of the file, so it is never parsed as data. With
			// a one-line file the loop doesn't run and the sheet stays empty.
			for( int i = 1; i < lines.Length; i++ )
			{
				// Splitting on the carriage return and keeping element 0 drops the '\r' that CRLF
				// line endings leave at the end of a row. For example, "3\t10\t5\r" becomes
				// "3\t10\t5".
				string [] columns = lines[ i ].Split( '\r' );
				string [] splitColumn = columns[ 0 ].Split( '\t' );

				// A row with no tab yields a single column. This catches blank lines and the empty
				// string after a final line feed, so they are skipped rather than passed to the
				// row constructor.
				if (splitColumn.Length <= 1)
				{
					continue;
				}

				// How the columns map to fields, including which one becomes no, is decided inside
				// TableInitTableData.
				TableInitTableData prepareData = new TableInitTableData( splitColumn );
				// Dictionary.Add throws ArgumentException if two rows share the same no. A
				// duplicate key therefore stops the load instead of one row replacing another.
				_sheet.Add( prepareData.no, prepareData );
			}
		}

		public LocalizingNations localize	{ get { return _localize; } }


		public static int GetTableCount()
		{
			// The count of loaded data rows: lines after the first that contain at least one tab.
			return instance._sheet.Count;
		}

		/// <summary>
		/// Gets a data.
		/// </summary>
		/// <returns>TableInitTable data.</returns>
		/// <param name="tableNo">TableNo.</param>
		public static TableInitTableData GetData(int tableNo)
		{
			// Unlike the typed getters below, an unknown key here returns null without logging, so
			// callers must check for null.
			if ( false == instance._sheet.ContainsKey(tableNo))
			{
				return null;
			}

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// Gets all the table data.
		/// </summary>
		/// <returns>Sheet data.</returns>
		public static Dictionary<int, TableInitTableData> GetSheet()
		{
			// Returns the live dictionary, not a copy. Adding, removing or replacing entries
			// through it changes what every getter sees.
			return instance._sheet;
		}

		public static int GetNo( int tableNo )
		{
			// All typed getters share this pattern. A missing key is logged, but execution
			// continues to the indexer, which then throws KeyNotFoundException. The error log
			// therefore appears just before the exception rather than replacing it.
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// Rows are keyed by their own no, so for any key that exists this returns tableNo
			// unchanged.
			return instance._sheet[tableNo].no;
		}

		public static int GetOneChannelLimitCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].oneChannelLimitCount;
		}

		public static int GetChannelAutoJoinLimitCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].channelAutoJoinLimitCount;
		}

		public static int GetChannelMaxCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].channelMaxCount;
		}

		public static int GetChattingOverlapTimeLimit( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].chattingOverlapTimeLimit;
		}

		public static int GetChattingOverlapCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].chattingOverlapCount;
		}

		public static int GetChattingBlockTime( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].chattingBlockTime;
		}

		public static int GetChattingStringLimitMin( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// Minimum and maximum chat lengths come from separate columns of the same row and are
			// returned independently.
			return instance._sheet[tableNo].chattingStringLimitMin;
		}

		public static int GetChattingStringLimitMax( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].chattingStringLimitMax;
		}

		public static int GetNickNameLimitMin( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// Same pattern as the chat limits: the minimum and maximum nickname lengths are read
			// from two columns of the row.
			return instance._sheet[tableNo].nickNameLimitMin;
		}

		public static int GetNickNameLimitMax( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].nickNameLimitMax;
		}

		public static int GetTutorialGiveItem( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].tutorialGiveItem;
		}

		public static int GetAdvertisementTutorialWinCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].advertisementTutorialWinCount;
		}

		public static int GetInitLadderPoint( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initLadderPoint;
		}

		public static int GetInitGold( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initGold;
		}

		public static int GetInitCandy( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initCandy;
		}

		public static int GetInitWinCardTicket( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initWinCardTicket;
		}

		public static int GetPlunderAddTicketLink( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].plunderAddTicketLink;
		}

		public static int GetInitKingdomBattleTicket( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initKingdomBattleTicket;
		}

		public static int GetKingdomBattleAddTicket( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].kingdomBattleAddTicket;
		}

		public static int GetInitBmoGameCoin( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initBmoGameCoin;
		}

		public static int GetBmoGameCoinAdd( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].bmoGameCoinAdd;
		}

		public static int GetSnsConnectedAge( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].snsConnectedAge;
		}

		/// <summary>
		/// Returns the LadderTier value already stored in the row. Turning the column text into the
		/// enum happens in TableInitTableData, not here.
		/// </summary>
		public static LadderTier GetInitTier( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initTier;
		}

		public static LadderTier GetLadderTierLimit( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].ladderTierLimit;
		}

		public static int GetMaxLadderPoint( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].maxLadderPoint;
		}

		public static int GetGameTipRotationTime( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].gameTipRotationTime;
		}

		/// <summary>
		/// Float-valued setting: the return type follows the field's type, so no rounding or
		/// conversion happens in this getter.
		/// </summary>
		public static float GetMatchingResumeTime( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].matchingResumeTime;
		}

		public static int GetUserMaxLvLimit( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].userMaxLvLimit;
		}

		public static int GetNickNameChangeCandy( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].nickNameChangeCandy;
		}

		public static int GetDeckNameLimitMin( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].deckNameLimitMin;
		}

		public static int GetDeckNameLimitMax( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].deckNameLimitMax;
		}

		public static string GetKingdomDeckName( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// The only getter here that returns a string. The text is returned exactly as stored
			// in the row.
			return instance._sheet[tableNo].kingdomDeckName;
		}

		public static int GetDeckCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].deckCount;
		}

		public static int GetDeckListCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].deckListCount;
		}

		public static int GetBoosterPackSlotCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].boosterPackSlotCount;
		}

		public static int GetAdvertisementLimitInfo( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].advertisementLimitInfo;
		}

		public static int GetAdvertisementPackSlotCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].advertisementPackSlotCount;
		}

		public static float GetCardSummonReservationCost( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].cardSummonReservationCost;
		}

		/// <summary>
		/// Row numbers of the heart-beat settings, handed straight to GetHeartBeatTime.
		/// </summary>
		public static class HeartBeatIndex
		{
			/// <summary>
			/// GetHeartBeatTime(HeartBeatIndex.kMatching) reads heartBeatTime from the row whose no
			/// is 1. If no row 1 was loaded, that call logs and throws like any other missing key.
			/// </summary>
			public const int kMatching = 1;
		}

		public static int GetHeartBeatTime( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// The key picks the row, so each HeartBeatIndex constant selects a different row of
			// the same heartBeatTime column.
			return instance._sheet[tableNo].heartBeatTime;
		}

		public static float GetBoosterRightOffOpenTime( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].boosterRightOffOpenTime;
		}

		public static float GetBoosterRightOffOpenCandy( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].boosterRightOffOpenCandy;
		}

		public static float GetSpeechBubbleImgReExposure( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].speechBubbleImgReExposure;
		}

		public static float GetPlunderModeCardSelectTime( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].plunderModeCardSelectTime;
		}

		public static int GetUserStartEmoticon( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].userStartEmoticon;
		}

		public static int GetInGameEmoticonLimitCount( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].inGameEmoticonLimitCount;
		}

		public static List<int> GetInitUnitNoList( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// Returns the list held by the row. GetInitUnitNoByOrder below indexes into this same
			// list.
			return instance._sheet[tableNo].initUnitNoList;
		}

		public static int GetInitUnitNoByOrder( int tableNo, int order )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// order is zero-based. An order outside 0 to Count-1 throws
			// ArgumentOutOfRangeException; for example, order 3 on a three-entry list fails.
			return instance._sheet[tableNo].initUnitNoList[order];
		}

		public static List<int> GetInitUnitLevelList( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initUnitLevelList;
		}

		public static int GetInitUnitLevelByOrder( int tableNo, int order )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// Reads position order of initUnitLevelList. The same zero-based bounds apply, and an
			// out-of-range order throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].initUnitLevelList[order];
		}

		public static List<int> GetInitUnitQuantityList( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			return instance._sheet[tableNo].initUnitQuantityList;
		}

		public static int GetInitUnitQuantityByOrder( int tableNo, int order )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// Last of the ByOrder getters. The row key is checked first; then the list indexer
			// throws for an order outside 0 to Count-1.
			return instance._sheet[tableNo].initUnitQuantityList[order];
		}
	}
	//Table ↑
}

/*
 * Loads the tab-separated game table from resources into TableBmoGameData rows keyed by their
 * number. It then overlays each row's title, description and help descriptions with strings from a
 * sheet for the current language. TableBmoGame is reached through the inherited instance. Its
 * constructor parses the base sheet before calling ReloadStringSheet, because localized strings
 * are written into rows that must already exist in _sheet. The getters that return localized text
 * first compare the loaded language with StringTableLoader's current one and reload on a change,
 * so a language switch takes effect on the next such read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using QUADABEX;

namespace QUADABEX
{
	/// <summary>
	/// One parsed row of the game table. The constructor reads columns by fixed position, so a row
	/// needs at least 29 tab-separated columns (indices 0 to 28) or indexing throws. Any numeric
	/// column that is not an integer makes Convert.ToInt32 throw.
	/// </summary>
	public class TableBmoGameData
	{
		//reference to table, declaration only
		protected int 						_no;
		protected string 					_gamePackImageRoute;
		protected string 					_gamePackImage;
		protected string 					_gameTitle;
		protected string 					_gameDescription;
		protected int 						_bmoGameCoinSpendValue;
		protected BmoGameType 				_bmoGameType;
		protected string 					_gamePrefab;
		protected BmoGameLifeType 			_bmoGameLifeType;
		protected int 						_lifeValue;
		protected BmoGameLifeType 			_aDWatchLifeType;
		protected int 						_aDWatchAddLifeValue;
		/// <summary>
		/// Holds 0 to 3 entries from columns 12 to 14. A column with exactly the text -1 adds
		/// nothing, so later entries move up and an order index counts only the rewards that are
		/// present.
		/// </summary>
		protected List<int> 				_rewardList = new List<int>();
		protected int 						_eventStartDay;
		protected int 						_eventStartTime;
		protected int 						_eventEndDay;
		protected int 						_eventEndTime;
		/// <summary>
		/// Images come from columns 19, 21, 23, 25 and 27, and descriptions from 20, 22, 24, 26 and
		/// 28. Each list skips -1 on its own, so with 19=a, 20=-1, 21=b, 22=d the lists are [a, b]
		/// and [d], and index 0 of the two lists no longer comes from the same column pair.
		/// </summary>
		protected List<string> 				_gameHelpImageList = new List<string>();
		protected List<string> 				_gameHelpDescriptionList = new List<string>();

		public TableBmoGameData( string[] splitData )
		{
			_no = System.Convert.ToInt32( splitData[ 0 ] );

			_gamePackImageRoute = splitData[ 1 ];
			_gamePackImage = splitData[ 2 ];
			_gameTitle = splitData[ 3 ];
			_gameDescription = splitData[ 4 ];
			_bmoGameCoinSpendValue = System.Convert.ToInt32( splitData[ 5 ] );
			// Integer columns are cast to enums without a range check, so a number outside the
			// enum's members is stored as it is.
			_bmoGameType = (BmoGameType)System.Convert.ToInt32( splitData[ 6 ] );
			_gamePrefab = splitData[ 7 ];
			_bmoGameLifeType = (BmoGameLifeType)System.Convert.ToInt32( splitData[ 8 ] );
			_lifeValue = System.Convert.ToInt32( splitData[ 9 ] );
			_aDWatchLifeType = (BmoGameLifeType)System.Convert.ToInt32( splitData[ 10 ] );
			_aDWatchAddLifeValue = System.Convert.ToInt32( splitData[ 11 ] );
			if ( splitData[ 12 ] != "-1" )
			{
				_rewardList.Add( System.Convert.ToInt32( splitData[ 12 ] ) );
			}
			if ( splitData[ 13 ] != "-1" )
			{
				_rewardList.Add( System.Convert.ToInt32( splitData[ 13 ] ) );
			}
			if ( splitData[ 14 ] != "-1" )
			{
				_rewardList.Add( System.Convert.ToInt32( splitData[ 14 ] ) );
			}
			_eventStartDay = System.Convert.ToInt32( splitData[ 15 ] );
			_eventStartTime = System.Convert.ToInt32( splitData[ 16 ] );
			_eventEndDay = System.Convert.ToInt32( splitData[ 17 ] );
			_eventEndTime = System.Convert.ToInt32( splitData[ 18 ] );
			if ( splitData[ 19 ] != "-1" )
			{
				_gameHelpImageList.Add( splitData[ 19 ] );
			}
			if ( splitData[ 20 ] != "-1" )
			{
				_gameHelpDescriptionList.Add( splitData[ 20 ] );
			}
			if ( splitData[ 21 ] != "-1" )
			{
				_gameHelpImageList.Add( splitData[ 21 ] );
			}
			if ( splitData[ 22 ] != "-1" )
			{
				_gameHelpDescriptionList.Add( splitData[ 22 ] );
			}
			if ( splitData[ 23 ] != "-1" )
			{
				_gameHelpImageList.Add( splitData[ 23 ] );
			}
			if ( splitData[ 24 ] != "-1" )
			{
				_gameHelpDescriptionList.Add( splitData[ 24 ] );
			}
			if ( splitData[ 25 ] != "-1" )
			{
				_gameHelpImageList.Add( splitData[ 25 ] );
			}
			if ( splitData[ 26 ] != "-1" )
			{
				_gameHelpDescriptionList.Add( splitData[ 26 ] );
			}
			if ( splitData[ 27 ] != "-1" )
			{
				_gameHelpImageList.Add( splitData[ 27 ] );
			}
			if ( splitData[ 28 ] != "-1" )
			{
				_gameHelpDescriptionList.Add( splitData[ 28 ] );
			}
		}

		public int 					no { get{ return _no; } }
		public string 				gamePackImageRoute { get{ return _gamePackImageRoute; } }
		public string 				gamePackImage { get{ return _gamePackImage; } }
		public string 				gameTitle { get{ return _gameTitle; } }
		public string 				gameDescription { get{ return _gameDescription; } }
		public int 					bmoGameCoinSpendValue { get{ return _bmoGameCoinSpendValue; } }
		public BmoGameType 			bmoGameType { get{ return _bmoGameType; } }
		public string 				gamePrefab { get{ return _gamePrefab; } }
		public BmoGameLifeType 		bmoGameLifeType { get{ return _bmoGameLifeType; } }
		public int 					lifeValue { get{ return _lifeValue; } }
		public BmoGameLifeType 		aDWatchLifeType { get{ return _aDWatchLifeType; } }
		public int 					aDWatchAddLifeValue { get{ return _aDWatchAddLifeValue; } }
		/// <summary>
		/// These getters hand out the stored List objects themselves, so a caller that edits one
		/// changes the cached row for every later reader.
		/// </summary>
		public List<int> 			rewardList { get{ return _rewardList; } }
		public int 					eventStartDay { get{ return _eventStartDay; } }
		public int 					eventStartTime { get{ return _eventStartTime; } }
		public int 					eventEndDay { get{ return _eventEndDay; } }
		public int 					eventEndTime { get{ return _eventEndTime; } }
		public List<string> 		gameHelpImageList { get{ return _gameHelpImageList; } }
		public List<string> 		gameHelpDescriptionList { get{ return _gameHelpDescriptionList; } }

		/// <summary>
		/// Maps a localize row onto the text fields: entry 0 is the title, 1 the description, and 2
		/// to 6 replace help descriptions by position. Descriptions are only replaced where they
		/// already exist, never added. The list must therefore hold at least 2 plus that count;
		/// with 3 descriptions, entries 0 to 4 are read.
		/// </summary>
		public void ChangeLocalizeData( List<string> localizeString )
		{
			_gameTitle = localizeString[ 0 ];
			_gameDescription = localizeString[ 1 ];
			if ( _gameHelpDescriptionList.Count > 0 )
			{
				_gameHelpDescriptionList[ 0 ] = localizeString[ 2 ];
			}
			if ( _gameHelpDescriptionList.Count > 1 )
			{
				_gameHelpDescriptionList[ 1 ] = localizeString[ 3 ];
			}
			if ( _gameHelpDescriptionList.Count > 2 )
			{
				_gameHelpDescriptionList[ 2 ] = localizeString[ 4 ];
			}
			if ( _gameHelpDescriptionList.Count > 3 )
			{
				_gameHelpDescriptionList[ 3 ] = localizeString[ 5 ];
			}
			if ( _gameHelpDescriptionList.Count > 4 )
			{
				_gameHelpDescriptionList[ 4 ] = localizeString[ 6 ];
			}
		}
	}

	class TableBmoGame : TableSingleton< TableBmoGame >
	{
		/// <summary>
		/// Language whose strings are currently written into the rows; ReloadStringSheet compares
		/// against it to skip a repeat load.
		/// </summary>
		LocalizingNations 															_localize;
		/// <summary>
		/// Localized strings per row number as loaded, without the key column; cleared on every
		/// language change.
		/// </summary>
		Dictionary< int, List< string > > _stringSheet = new Dictionary< int, List< string > >();
		Dictionary< int, TableBmoGameData > 		_sheet = new Dictionary< int, TableBmoGameData >();
		

		public TableBmoGame()
		{
			string path = "tabledata/1601_BmoGame";
			
			TextAsset t = ResourceLoader.LoadResource< TextAsset >( path, true );
			
			string[] line = t.text.Split( '\n' );
			
			for ( int i = 1; i < line.Length; ++i )
			{
				string[] index = line[ i ].Split( '\r' );
				
				string[] token = index[ 0 ].Split( '\t' );
				
				// A line with no tab, such as the empty piece after a final newline, yields one
				// token and is skipped.
				if ( token.Length > 1 )
				{
					TableBmoGameData table = new TableBmoGameData( token );
					// Dictionary.Add throws ArgumentException if two rows share a number.
					_sheet.Add( table.no, table );
				}
			}
			ReloadStringSheet( StringTableLoader.instance.localizing );
		}

		public LocalizingNations						localize							{ get { return _localize; } }

		public static int 								GetTableCount()
		{
			return instance._sheet.Count;
		}
		
		/// <summary>
		/// Unlike the getters below, returns null for an unknown number instead of indexing.
		/// </summary>
		public static TableBmoGameData					GetData( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				return null;
			}
			return instance._sheet[ tableNo ];
		}

		public static Dictionary<int, TableBmoGameData > 	GetSheet()
		{
			return instance._sheet;
		}

		public static int 									GetNo( int tableNo )
		{
			// For an unknown key the error is only logged, and the indexer after it still throws
			// KeyNotFoundException; the same holds for every getter that follows.
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].no;
		}

		public static string 								GetGamePackImageRoute( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].gamePackImageRoute;
		}

		public static string 								GetGamePackImage( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].gamePackImage;
		}

		public static string 								GetGameTitle( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// The reload must come before the read, since ChangeLocalizeData overwrites titles in
			// place when the language changes.
			if ( instance.localize != StringTableLoader.instance.localizing ) instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[ tableNo ].gameTitle;
		}

		public static string 								GetGameDescription( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			if ( instance.localize != StringTableLoader.instance.localizing ) instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[ tableNo ].gameDescription;
		}

		public static int 									GetBmoGameCoinSpendValue( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].bmoGameCoinSpendValue;
		}

		public static BmoGameType 							GetBmoGameType( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].bmoGameType;
		}

		public static string 								GetGamePrefab( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].gamePrefab;
		}

		public static BmoGameLifeType 						GetBmoGameLifeType( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].bmoGameLifeType;
		}

		public static int 									GetLifeValue( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].lifeValue;
		}

		public static BmoGameLifeType 						GetADWatchLifeType( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].aDWatchLifeType;
		}

		public static int 									GetADWatchAddLifeValue( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].aDWatchAddLifeValue;
		}

		public static List<int> 							GetRewardList( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].rewardList;
		}

		public static int 									GetRewardByOrder( int tableNo, int order )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			// order runs from 0 to rewardList.Count - 1, which is at most 2 and lower when reward
			// columns held -1.
			return instance._sheet[ tableNo ].rewardList[ order ];
		}

		public static int 									GetEventStartDay( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].eventStartDay;
		}

		public static int 									GetEventStartTime( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].eventStartTime;
		}

		public static int 									GetEventEndDay( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].eventEndDay;
		}

		public static int 									GetEventEndTime( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].eventEndTime;
		}

		/// <summary>
		/// Help images are not localized, so unlike the description getters this one has no reload
		/// step.
		/// </summary>
		public static List<string> 							GetGameHelpImageList( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].gameHelpImageList;
		}

		public static string 								GetGameHelpImageByOrder( int tableNo, int order )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}

			return instance._sheet[ tableNo ].gameHelpImageList[ order ];
		}

		public static List<string> 							GetGameHelpDescriptionList( int tableNo )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			// The returned list is the same object ChangeLocalizeData writes into, so a list held
			// by a caller shows new text after a later reload.
			if ( instance.localize != StringTableLoader.instance.localizing ) instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[ tableNo ].gameHelpDescriptionList;
		}

		public static string 								GetGameHelpDescriptionByOrder( int tableNo, int order )
		{
			if ( !instance._sheet.ContainsKey( tableNo ) )
			{
				Debug.LogError( "The key is not valid : " + tableNo );
			}
			if ( instance.localize != StringTableLoader.instance.localizing ) instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[ tableNo ].gameHelpDescriptionList[ order ];
		}

		/// <summary>
		/// Loads the sheet named after the nation's enum name and writes each row into the matching
		/// _sheet entry. _localize is set before loading, so a second call with the same nation
		/// returns at once.
		/// </summary>
		public void ReloadStringSheet( LocalizingNations nation )
		{
			if ( _localize == nation ) return;
			_localize = nation;
			
			_stringSheet.Clear();
			
			string path = "tabledatalocalize/1601_BmoGame_" + nation.ToString();
			
			TextAsset t = ResourceLoader.LoadResource< TextAsset >( path, true );
			
			string[] line = t.text.Split( '\n' );
			
			for ( int i = 1; i < line.Length; ++i )
			{
				string[] index = line[ i ].Split( '\r' );
				
				string[] token = index[ 0 ].Split( '\t' );
				
				// Rows are matched to _sheet by the number in column 0, not by line position, so
				// the two sheets may list rows in different orders.
				if ( token.Length > 1 )
				{
					int key = 0;
					
					try
					{
						// A first column that is not an integer is logged with its line index, and
						// that row is skipped rather than stopping the load.
						key = System.Convert.ToInt32( token[ 0 ] );
					}
					catch( System.Exception e )
					{
						Debug.LogError( "[TableBmoGameData] Exception, Message = " + e.Message + " Line = " + i );
						continue;
					}
					
					List< string > stringStruct = new List< string >();
					for ( int j = 1; j < token.Length; ++j )
					{
						// The sheet stores line breaks as the two characters backslash and n, and
						// they become real newlines here. stringStruct[0] is token 1, the title.
						stringStruct.Add( token[ j ].Replace( "\\n", "\n" ) );
					}
					// Add throws on a repeated number, and _sheet[key] throws when the localize
					// sheet has a number the base sheet lacks.
					_stringSheet.Add( key, stringStruct );
					_sheet[ key ].ChangeLocalizeData( stringStruct );
				}
			}
		}

		/// <summary>
		/// Linear scan that returns the first row whose type matches, or null. If several rows
		/// share a type, which one is returned follows the dictionary's enumeration order.
		/// </summary>
		public static TableBmoGameData				GetBmoGameDataByBmoGameType( BmoGameType gameType )
		{
			// The generic Dictionary enumerator also implements IDictionaryEnumerator; Value comes
			// back as object, hence the as cast.
			System.Collections.IDictionaryEnumerator	iter = (System.Collections.IDictionaryEnumerator)instance._sheet.GetEnumerator();
			TableBmoGameData							data = null;
			while ( iter.MoveNext() )
			{
				data = iter.Value as TableBmoGameData;
				if ( data.bmoGameType == gameType )
				{
					return data;
				}
			}

			return null;
		}
	}
}

/*
 * Loads help entries from a tab-separated base table, each with an order, a list name, a HelpType
 * link, explanation text and an image name. It then replaces the two text fields with those of the
 * current language. TableHelpData turns one split row into fields and takes localized
 * replacements. TableHelp keeps the rows in a dictionary keyed by row number and exposes static
 * getters over its shared instance. Only GetListName and GetExplanationString check the active
 * language and reload before reading, matching the two fields ChangeLocalizeData rewrites.
 */
namespace QUADABEX
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// [962]도움말 테이블(_clientTable)
	/// </summary>
	public	class	TableHelpData
	{
		protected int _no;
		protected int _listOrder;
		protected string _listName;
		protected HelpType _helpLinkSend;
		protected string _explanationString;
		protected string _explanationImage;

		/// <summary>
		/// Expects at least six columns in fixed order: number, order, list name, link type,
		/// explanation text and image. A short row, or a non-integer in column 0, 1 or 3, throws
		/// out of the table constructor.
		/// </summary>
		public TableHelpData(string[] splitData) 
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_listOrder = System.Convert.ToInt32(splitData[1]);
			_listName = splitData[2];
			// The integer is cast to HelpType without a range check, so a number with no named
			// member still yields a value.
			_helpLinkSend = (HelpType)System.Convert.ToInt32(splitData[3]);
			_explanationString = splitData[4];
			_explanationImage = splitData[5]; 
		}

		public	int	no 
		{
			get { return _no; }
		}

		public	int	listOrder 
		{
			get { return _listOrder; }
		}

		public	string	listName 
		{
			get { return _listName; }
		}

		public	HelpType	helpLinkSend 
		{
			get { return _helpLinkSend; }
		}

		public	string	explanationString 
		{
			get { return _explanationString; }
		}

		public	string	explanationImage 
		{
			get { return _explanationImage; }
		}

		/// <summary>
		/// Index 0 of the list is column 1 of the language file and index 1 is column 2. A language
		/// row "3\tMenu\tTap here" therefore sets listName to "Menu" and explanationString to "Tap
		/// here", while a row with only two columns throws ArgumentOutOfRangeException.
		/// </summary>
		public void ChangeLocalizeData( List<string> localizeString )
		{
			_listName = localizeString[0]; 
			_explanationString = localizeString[1]; 
		}
	}
	
	internal	class	TableHelp	:	TableSingleton<TableHelp>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		Dictionary<int, TableHelpData> 				_sheet = new Dictionary<int, TableHelpData>();

		public TableHelp() 
		{
			string tableName = "tabledata/962_Help";
			TextAsset ta = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			string[] split = ta.text.Split("\n"[0]);

			for(int i = 1; i < split.Length; ++i)
			{
				string[] s = split[i].Split("\r"[0]);
				string[] data = s[0].Split("\t"[0]);

				if( data.Length <= 1 )
					continue;

				TableHelpData sd = new TableHelpData(data);
				_sheet.Add( sd.no, sd );
			}

			ReloadStringSheet(StringTableLoader.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableHelpData GetData( int tableNo)
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				return null;
			}
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableHelpData> GetSheet()
		{
			return instance._sheet;
		}

		public static	int GetNo( int tableNo )
		{
			// A missing key is logged, and then the indexer throws KeyNotFoundException. The same
			// holds in every getter below that takes a row number; GetData returns null instead.
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].no;
		}

		public static	int GetListOrder( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].listOrder;
		}

		public static	string GetListName( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			if( instance.localize != StringTableLoader.instance.localizing )
				instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[tableNo].listName;
		}

		public static	HelpType GetHelpLinkSend( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].helpLinkSend;
		}

		public static	string GetExplanationString( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			if( instance.localize != StringTableLoader.instance.localizing )
				instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[tableNo].explanationString;
		}

		public static	string GetExplanationImage( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].explanationImage;
		}

		public	void	ReloadStringSheet( LocalizingNations nation )
		{
			// Returns at once when this language is already applied, so repeated getter calls do
			// not reread the resource.
			if( _localize == nation )
				return;

			_localize = nation;				

			_stringSheet.Clear();

			string tableName = "tabledatalocalize/962_Help_" + nation.ToString();

			TextAsset ta = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			string[] split = ta.text.Split("\n"[0]);

			for(int i = 1; i < split.Length; ++i)
			{
				string[] s = split[i].Split("\r"[0]);
				string[] data = s[0].Split("\t"[0]);

				if( data.Length <= 1 )
					continue;

				int no = 0;

				try
				{
					no = System.Convert.ToInt32(data[0]);				
				}
				catch ( Exception e)
				{
					Debug.LogError("[TableHelpData] Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}
				List<string > localizeData = new List<string>();
				for( int j = 1 ; j < data.Length ; j++ )
					localizeData.Add( data[j].Replace("\\n","\n") );
				
				_stringSheet.Add(no, localizeData);
				_sheet [ no ].ChangeLocalizeData ( localizeData );
			}			
		}
	}
}

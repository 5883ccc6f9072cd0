/*
 * Holds game tips, each a row number and one text string, read from a tab-separated base table and
 * then overwritten with the current language's text. TableGameTipData parses one split row and
 * accepts a replacement string through ChangeLocalizeData. TableGameTip owns the dictionary of
 * rows, fills it in its constructor and then calls ReloadStringSheet, which must run after the
 * rows exist because it indexes them by number. GetGameTipString reloads when the active language
 * has changed before returning the text.
 */
namespace QUADABEX
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// [964]게임팁 테이블(_clientTable)
	/// </summary>
	public	class	TableGameTipData
	{
		protected int _no;
		protected string _gameTipString;

		public TableGameTipData(string[] splitData) 
		{
			// Column 0 must parse as an integer and column 1 must exist; otherwise Convert or the
			// array index throws, and the table constructor fails.
			_no = System.Convert.ToInt32(splitData[0]);
			_gameTipString = splitData[1]; 
		}

		public	int	no 
		{
			get { return _no; }
		}

		public	string	gameTipString 
		{
			get { return _gameTipString; }
		}

		public void ChangeLocalizeData( List<string> localizeString )
		{
			// Takes only the first localized value, which is column 1 of the language file; any
			// extra columns are ignored.
			_gameTipString = localizeString[0]; 
		}
	}
	
	internal	class	TableGameTip	:	TableSingleton<TableGameTip>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		Dictionary<int, TableGameTipData> 				_sheet = new Dictionary<int, TableGameTipData>();

		public TableGameTip() 
		{
			string tableName = "tabledata/964_GameTip";
			TextAsset ta = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			string[] split = ta.text.Split("\n"[0]);

			for(int i = 1; i < split.Length; ++i)
			{
				string[] s = split[i].Split("\r"[0]);
				string[] data = s[0].Split("\t"[0]);

				if( data.Length <= 1 )
					continue;

				TableGameTipData sd = new TableGameTipData(data);
				_sheet.Add( sd.no, sd );
			}

			ReloadStringSheet(StringTableLoader.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableGameTipData GetData( int tableNo)
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				return null;
			}
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableGameTipData> GetSheet()
		{
			return instance._sheet;
		}

		public static	int GetNo( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].no;
		}

		public static	string GetGameTipString( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			if( instance.localize != StringTableLoader.instance.localizing )
				instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[tableNo].gameTipString;
		}
		

		public	void	ReloadStringSheet( LocalizingNations nation )
		{
			if( _localize == nation )
				return;

			_localize = nation;				

			_stringSheet.Clear();

			string tableName = "tabledatalocalize/964_GameTip_" + nation.ToString();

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
					Debug.LogError("[TableGameTipData] Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}
				List<string > localizeData = new List<string>();
				for( int j = 1 ; j < data.Length ; j++ )
					localizeData.Add( data[j].Replace("\\n","\n") );
				
				_stringSheet.Add(no, localizeData);
				// A row number present in the language file but not in the base table makes this
				// indexer throw KeyNotFoundException, and a repeated number makes the Add above
				// throw ArgumentException. Only a non-numeric first column is caught and skipped.
				_sheet [ no ].ChangeLocalizeData ( localizeData );
			}			
		}
	}
}

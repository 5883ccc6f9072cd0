/*
 * Loads a tab-separated base table into TableFixedChattingDetailData rows keyed by row number. It
 * then overlays the text for the current language from a per-language table. The constructor
 * parses the base table and immediately calls ReloadStringSheet, and every static getter reads
 * through the shared instance. Of the getters, only GetFixedChattingContent compares the cached
 * language with StringTableLoader.instance.localizing and reloads when they differ, so that text
 * follows a language switch while the other fields are read as loaded.
 */
namespace QUADABEX
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// [1702]챗봇 상세 데이터 테이블(_clientTable)
	/// </summary>
	internal	class	TableFixedChattingDetail	:	TableSingleton<TableFixedChattingDetail>
	{
		/// <summary>
		/// Language last applied by ReloadStringSheet. It starts at the enum's default value, so if
		/// the current language equals that default, the constructor's reload returns early and the
		/// base-table text stays.
		/// </summary>
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		Dictionary<int, TableFixedChattingDetailData> 				_sheet = new Dictionary<int, TableFixedChattingDetailData>();

		public TableFixedChattingDetail() 
		{
			string tableName = "tabledata/1702_FixedChattingDetail";
			TextAsset ta = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			string[] split = ta.text.Split("\n"[0]);

			for(int i = 1; i < split.Length; ++i)
			{
				string[] s = split[i].Split("\r"[0]);
				string[] data = s[0].Split("\t"[0]);

				if( data.Length <= 1 )
					continue;

				TableFixedChattingDetailData sd = new TableFixedChattingDetailData(data);
				_sheet.Add( sd.no, sd );
			}

			ReloadStringSheet(StringTableLoader.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableFixedChattingDetailData GetData( int tableNo)
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				return null;
			}
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableFixedChattingDetailData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// An unknown key is logged, and then the indexer below throws KeyNotFoundException. This
		/// holds for every getter here that takes a row number; GetData returns null instead.
		/// </summary>
		public static	int GetNo( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].no;
		}

		public static	int GetNextContentLink( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].nextContentLink;
		}
			
		public static	FixedChatType GetType( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].type;
		}
		
		public static	string GetFixedChattingContent( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			if( instance.localize != StringTableLoader.instance.localizing )
				instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[tableNo].fixedChattingContent;
		}
		

		public	void	ReloadStringSheet( LocalizingNations nation )
		{
			if( _localize == nation )
				return;

			_localize = nation;				

			_stringSheet.Clear();

			string tableName = "tabledatalocalize/1702_FixedChattingDetail_" + nation.ToString();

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
					Debug.LogError("[TableFixedChattingDetailData] Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}
				List<string > localizeData = new List<string>();
				// Column 0 is the row number and the remaining columns are handed to
				// ChangeLocalizeData, with each literal backslash-n turned into a newline; for
				// example, "7\tHi\\nthere" gives no 7 and ["Hi\nthere"].
				for( int j = 1 ; j < data.Length ; j++ )
					localizeData.Add( data[j].Replace("\\n","\n") );
				
				_stringSheet.Add(no, localizeData);
				_sheet [ no ].ChangeLocalizeData ( localizeData );
			}			
		}
	}
}

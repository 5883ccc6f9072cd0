/*
 * Loads the help control list from a tab-separated base table. Each row holds an exposure order, a
 * list name, an image name, a HelpType link, a list value and a detailDataBeginNo.
 * TableHelpControlData parses one split row. TableHelpControl stores the rows by row number, then
 * overlays the list name for the current language through ReloadStringSheet. Static getters read
 * from the shared instance, and GetHelpListName alone rechecks StringTableLoader's language and
 * reloads first, since the list name is the only field a language file changes.
 */
namespace QUADABEX
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// [961]도움말 컨트롤 테이블(_clientTable)
	/// </summary>
	public	class	TableHelpControlData
	{
		protected int _no;
		protected int _helpExposureOrder;
		protected string _helpListName;
		protected string _listImage;
		protected HelpType _helpLinkType;
		protected int _listValue;
		protected int _detailDataBeginNo;

		/// <summary>
		/// Needs seven columns, and columns 0, 1, 4, 5 and 6 must parse as integers. A short or
		/// malformed row throws out of the table constructor, because only the language loader
		/// catches parse errors.
		/// </summary>
		public TableHelpControlData(string[] splitData) 
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_helpExposureOrder = System.Convert.ToInt32(splitData[1]);
			_helpListName = splitData[2];
			_listImage = splitData[3];
			// The integer is cast to HelpType without a range check, so an unnamed number is kept
			// as is.
			_helpLinkType = (HelpType)System.Convert.ToInt32(splitData[4]);
			_listValue = System.Convert.ToInt32(splitData[5]);
			_detailDataBeginNo = System.Convert.ToInt32(splitData[6]); 
		}

		public	int	no 
		{
			get { return _no; }
		}

		public	int	helpExposureOrder 
		{
			get { return _helpExposureOrder; }
		}

		public	string	helpListName 
		{
			get { return _helpListName; }
		}

		public	string	listImage 
		{
			get { return _listImage; }
		}

		public	HelpType	helpLinkType 
		{
			get { return _helpLinkType; }
		}

		public	int	listValue 
		{
			get { return _listValue; }
		}

		public	int	detailDataBeginNo 
		{
			get { return _detailDataBeginNo; }
		}

		public void ChangeLocalizeData( List<string> localizeString )
		{
			// Only the list name is localized; extra columns in the language row are ignored, and
			// the image name and numbers keep their base-table values.
			_helpListName = localizeString[0]; 
		}
	}
	
	internal	class	TableHelpControl	:	TableSingleton<TableHelpControl>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		Dictionary<int, TableHelpControlData> 				_sheet = new Dictionary<int, TableHelpControlData>();

		public TableHelpControl() 
		{
			string tableName = "tabledata/961_HelpControl";
			TextAsset ta = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			string[] split = ta.text.Split("\n"[0]);

			for(int i = 1; i < split.Length; ++i)
			{
				string[] s = split[i].Split("\r"[0]);
				string[] data = s[0].Split("\t"[0]);

				if( data.Length <= 1 )
					continue;

				TableHelpControlData sd = new TableHelpControlData(data);
				_sheet.Add( sd.no, sd );
			}

			ReloadStringSheet(StringTableLoader.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableHelpControlData GetData( int tableNo)
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
			{
				return null;
			}
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableHelpControlData> GetSheet()
		{
			return instance._sheet;
		}

		public static	int GetNo( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].no;
		}

		public static	int GetHelpExposureOrder( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].helpExposureOrder;
		}

		public static	string GetHelpListName( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			// Rechecks the language on each call, so a language switch made after construction is
			// applied before the name is read.
			if( instance.localize != StringTableLoader.instance.localizing )
				instance.ReloadStringSheet( StringTableLoader.instance.localizing );

			return instance._sheet[tableNo].helpListName;
		}

		public static	string GetListImage( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].listImage;
		}

		public static	HelpType GetHelpLinkType( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].helpLinkType;
		}

		public static	int GetListValue( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].listValue;
		}

		public static	int GetDetailDataBeginNo( int tableNo )
		{
			if( false == instance._sheet.ContainsKey( tableNo ) )
				Debug.LogError("The key is not valid : " + tableNo );

			return instance._sheet[tableNo].detailDataBeginNo;
		}
		

		public	void	ReloadStringSheet( LocalizingNations nation )
		{
			if( _localize == nation )
				return;

			_localize = nation;				

			_stringSheet.Clear();

			string tableName = "tabledatalocalize/961_HelpControl_" + nation.ToString();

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
					Debug.LogError("[TableHelpControlData] Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}
				List<string > localizeData = new List<string>();
				// Literal backslash-n sequences in the language file become real line breaks in
				// the stored name.
				for( int j = 1 ; j < data.Length ; j++ )
					localizeData.Add( data[j].Replace("\\n","\n") );
				
				_stringSheet.Add(no, localizeData);
				// The base rows must already exist: a number in the language file that is absent
				// from the base table throws KeyNotFoundException here.
				_sheet [ no ].ChangeLocalizeData ( localizeData );
			}			
		}
	}
}

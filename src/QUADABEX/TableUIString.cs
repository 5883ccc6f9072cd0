/*
 * Holds UI strings keyed by number. A base table gives each row its number and default text, and a
 * per-language table then overwrites that text. The constructor parses the base table and
 * immediately applies the language that StringTableLoader currently reports. GetUIString compares
 * the stored language with the loader's current one on every call and reloads when they differ, so
 * a language switch takes effect at the next lookup. TableUIStringData carries one row and its
 * replaceable text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	public class TableUIStringData
	{
		protected int		_no;
		protected string _uIString;
		/// <summary>
		/// Expects at least two fields: column 0 parsed as an int, which throws FormatException on
		/// non-numeric text, and column 1 as the text.
		/// </summary>
		public TableUIStringData(string[] splitData)
		{
			_no				  = System.Convert.ToInt32(splitData[0]);
			_uIString = splitData[1];
		}

		public int		no 					{	get { return _no; }	}
		public string uIString { get { return _uIString; } }


        // ================================================================================================================
        /// <summary>
        /// change function.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
			// Only the first localized column is used. An empty list would throw
			// ArgumentOutOfRangeException.
			_uIString = localizeString[0];
        }
	}





	/// <summary>
	/// Table data.
	/// </summary>
	class TableUIString : TableSingleton<TableUIString>
	{
		LocalizingNations _localize;

		/// <summary>
		/// Field initializers run before this body, so _sheet already exists here even though it is
		/// declared further down.
		/// </summary>
		public TableUIString()
		{
			string tablePath = "tabledata/1001_UIString";
			TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(tablePath, true);

			string[] a0= tableData.text.Split('\n');
			for(int i = 1; i < a0.Length; i++) //<주의> 범위 
			{
				string[]a1= a0[i].Split('\r');
				string[] data= a1[0].Split('\t');
				if(data.Length <= 1)  continue; //<주의> 범위 
							
				TableUIStringData tableUIStringData  = new TableUIStringData(data);
				_sheet.Add(tableUIStringData.no, tableUIStringData);
			}

			// Must follow the base load, because the reload writes into existing _sheet entries by
			// number.
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}




        // ================================================================================================================
        /// <summary>
        /// Sheet
        /// </summary>
        private Dictionary<int, TableUIStringData> _sheet = new Dictionary<int, TableUIStringData>();

        public LocalizingNations localize	{ get { return _localize; } }

        /// <summary>
        /// Localized columns per row number for the language in _localize. The whole dictionary is
        /// cleared and rebuilt on each reload.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();





        // ================================================================================================================
        /// <summary>
        /// get count function.
        /// </summary>	
        public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		/// <summary>
		/// get table data fucntions.
		/// </summary>
		public static TableUIStringData GetData(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				return null;
            }
			return instance._sheet[tableNo];
		}

        public static Dictionary<int, TableUIStringData> GetSheet()
            { return instance._sheet;}



		public static int GetNo(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				Debug.LogError("The key is not valid : " + tableNo);
            }
			return instance._sheet[tableNo].no;
		}
		public static string GetUIString(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				Debug.LogError("The key is not valid : " + tableNo);
            }
			// The reload runs before the read, so the returned text is already in the loader's
			// current language.
			if(instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].uIString;
		}



        // ================================================================================================================
        /// <summary>
        /// localize function.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            // Returning early when the language is unchanged keeps GetUIString from re-reading the
            // resource on every call.
            if (_localize == nation)		return;
			_localize = nation;

			_stringSheet.Clear();

			// The path appends the enum value's name, so a value named X loads
			// tabledatalocalize/1001_UIString_X.
			string tablePath = "tabledatalocalize/1001_UIString_" + nation.ToString();
			TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(tablePath, true);

			string[] a0= tableData.text.Split('\n');
			for(int i = 1; i < a0.Length; i++) //<주의> 범위 
			{
				string[]a1= a0[i].Split('\r');
				string[] data= a1[0].Split('\t');   
				if(data.Length <= 1)  continue; //<주의> 범위 
							
				int no = 0;
				try
				{
					// A non-numeric first column is logged with its line index and that row is
					// skipped, rather than aborting the whole load.
					no = System.Convert.ToInt32(data[0]);
				}
				catch(System.Exception ex)
				{
					Debug.LogError("[TableUIStringData] Exception, Message = " + ex.Message + " Line = " + i);
					continue;
				}
									
				List<string> localizeString = new List<string>();
				// Load Name
				for(int j = 1; j < data.Length; j ++)
				{
					// Turns the two-character sequence backslash-n into a real newline, so
					// "Hi\\nthere" is stored as two lines.
					localizeString.Add(data[j].Replace("\\n", "\n"));
				}
				_stringSheet.Add(no, localizeString);
				// _sheet[no] throws KeyNotFoundException if the localized file has a number absent
				// from the base table. The Add above throws on a repeated number.
				_sheet[no].ChangeLocalizeData(localizeString);
			}
        }
    }
}

/*
 * Loads the kingdom filter table from a tab-separated text resource into a dictionary keyed by row
 * number, then overlays per-language strings from a second resource chosen by the current
 * language. The constructor parses the base rows first and only then calls ReloadStringSheet,
 * because that reload writes into rows already in the sheet. Static getters reach the one shared
 * instance. The string getters compare the remembered language with StringTableLoader's current
 * one and reload on a mismatch, so text follows language switches made after loading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace QUADABEX
{
	internal class TableKingdomFilter : TableSingleton<TableKingdomFilter>
	{
		/// <summary>
		/// Language whose strings are currently applied to the rows; ReloadStringSheet compares
		/// against it to skip repeat loads.
		/// </summary>
		private LocalizingNations _localize;
		/// <summary>
		/// Raw localized strings per row number, rebuilt on each reload; the rows receive these
		/// same list instances through ChangeLocalizeData.
		/// </summary>
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		private Dictionary<int, TableKingdomFilterData> _sheet = new Dictionary<int, TableKingdomFilterData>();

		public TableKingdomFilter()
		{
			string path = "tabledata/520_KingdomFilter";
			TextAsset csvFile = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = csvFile.text.Split('\n');
			//why ? index 0 is comments row.
			for (int i = 1; i < lines.Length; ++i)
			{
				// Splitting on '\r' and keeping part 0 drops the carriage return of CRLF line
				// endings, e.g. "3<tab>1<tab>5<CR>" becomes "3<tab>1<tab>5" before the tab split.
				string[] line = lines[i].Split('\r');
				string[] splitData = line[0].Split('\t');
				// Rows with at most one field, such as the empty string after the final newline,
				// are skipped rather than parsed.
				if(splitData.Length <= 1)
					continue;
				TableKingdomFilterData data = new TableKingdomFilterData(splitData);
				// Row numbers must be unique: Dictionary.Add throws on a duplicate and aborts
				// construction.
				_sheet.Add(data.no, data);
			}
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}
		public LocalizingNations localize {get{return _localize;}}

		public static int GetTableCount()
		{
			return TableSingleton<TableKingdomFilter>.instance._sheet.Count;
		}
		
		/// <summary>
		/// Returns null for an unknown number instead of throwing, unlike the getters below.
		/// </summary>
		public static TableKingdomFilterData GetData(int tableNo)
        {
			if (TableSingleton<TableKingdomFilter>.instance._sheet.ContainsKey(tableNo) == false) {
                return null;
			}
			return TableSingleton<TableKingdomFilter>.instance._sheet[tableNo];
		}

        public static Dictionary<int, TableKingdomFilterData>  GetSheet()
        {
            return TableSingleton<TableKingdomFilter>.instance._sheet;
        }

		/// <summary>
		/// Here and in the getters that follow, an unknown key is only logged; the dictionary
		/// indexer then throws KeyNotFoundException.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if (TableSingleton<TableKingdomFilter>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomFilter>.instance._sheet[tableNo].no;
		}

		public static KingdomFilterType GetKingdomFilterType(int tableNo)
		{
			if (TableSingleton<TableKingdomFilter>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomFilter>.instance._sheet[tableNo].kingdomFilterType;
		}

		public static int GetFilterBaseValue(int tableNo)
		{
			if (TableSingleton<TableKingdomFilter>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomFilter>.instance._sheet[tableNo].filterBaseValue;
		}

		public static List<int> GetFilterValueList(int tableNo)
		{
			if (TableSingleton<TableKingdomFilter>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomFilter>.instance._sheet[tableNo].filterValueList;
		}

		/// <summary>
		/// order indexes filterValueList directly and must lie in 0 to Count-1, or the list throws.
		/// </summary>
		public static int GetFilterValueByOrder(int tableNo, int order)
		{
			if (TableSingleton<TableKingdomFilter>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomFilter>.instance._sheet[tableNo].filterValueList[order];
		}

		public static List<string> GetKingdomFilterStringList(int tableNo)
		{
			if (TableSingleton<TableKingdomFilter>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			// Reloading before the read makes the returned strings match StringTableLoader's
			// current language.
			if( TableSingleton<TableKingdomFilter>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TableSingleton<TableKingdomFilter>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			return TableSingleton<TableKingdomFilter>.instance._sheet[tableNo].kingdomFilterStringList;
		}

		public static string GetKingdomFilterStringByOrder(int tableNo, int order)
		{
			if (TableSingleton<TableKingdomFilter>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			if( TableSingleton<TableKingdomFilter>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TableSingleton<TableKingdomFilter>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			return TableSingleton<TableKingdomFilter>.instance._sheet[tableNo].kingdomFilterStringList[order];
		}

		public void ReloadStringSheet (LocalizingNations nation)
		{
			// The same language means the strings are already applied, so the sheet is neither
			// cleared nor reread.
			if (_localize == nation) return;
			_localize = nation;

			_stringSheet.Clear();
			
			// The resource name is the base table name plus the language enum's name.
			string path = "tabledatalocalize/520_KingdomFilter_" + nation.ToString();
			TextAsset csvFile = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = csvFile.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] line = lines[i].Split('\r');
				string[] splitData = line[0].Split('\t');
				if(splitData.Length <= 1)
					continue;
				int tableNo = 0;
				// A row whose first field is not an integer is logged with its line index and
				// skipped, so one bad row does not stop the rest.
				try 
				{
					tableNo = Convert.ToInt32(splitData[0]);
				}
				catch(Exception e) {
					Debug.LogError("[TableKingdomFilterData] Exception, Message = " + e.Message + " Line = " + i );
					continue;
				}

				List<string> datas = new List<string>();
				// Fields after the number are the strings in column order; a literal backslash-n
				// in the file becomes a real line break, e.g. A\nB shows on two lines.
				for(int c = 1; c < splitData.Length; c++)
				{
					datas.Add(splitData[c].Replace("\\n","\n"));
				}
				// Each number may appear once per file, since a repeat throws on Add; it must also
				// exist in the base sheet, or the indexer on the next line throws.
				_stringSheet.Add(tableNo, datas);
				_sheet[tableNo].ChangeLocalizeData(datas);
			}
		}

		public static TableKingdomFilterData GetKingdomFilterByFilterType(KingdomFilterType kingdomFilterType)
		{
			// Walks all rows through the non-generic dictionary enumerator and returns the first
			// whose filter type matches, or null; with several matches, the row returned depends
			// on enumeration order.
			System.Collections.IDictionaryEnumerator emu = (System.Collections.IDictionaryEnumerator)TableSingleton<TableKingdomFilter>.instance._sheet.GetEnumerator();
			TableKingdomFilterData val = null;
			while( emu.MoveNext())
			{
				val = emu.Value as TableKingdomFilterData;
				if(val.kingdomFilterType == kingdomFilterType)
					return val;
			}
			return null;
		}
	}
}

/*
 * Parses a tab-separated card info control table into TableCardInfoControlData rows keyed by their
 * first column, then overwrites each row's unit info and type strings with text from a
 * per-language table. The singleton's constructor reads the base table and then calls
 * ReloadStringSheet for StringTableLoader's current language. ReloadStringSheet records that
 * language in _localize and passes each localized row to the matching data row through
 * ChangeLocalizeData. Static getters reach the rows through the singleton instance. The getters
 * for localized strings reload first whenever the active language differs from _localize, so the
 * lists they return are edited in place rather than replaced.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace QUADABEX
{
	/// <summary>
	/// One table row, read by fixed column position. Columns 0 to 2 are integers and 3 to 6 fill
	/// cardUpgradeUseList. Columns 7 to 46 form ten groups of four: unit info type, unit info
	/// string, resource string and type string. Any cell equal to "-1" is left out of its list.
	/// </summary>
	public class TableCardInfoControlData
	{
		protected int _no;
		protected int _baseDataUnit;
		protected int _baseStat;
		/// <summary>
		/// Holds up to four entries, taken from columns 3 to 6 in order.
		/// </summary>
		protected List<UnitInfoControlType> _cardUpgradeUseList = new List<UnitInfoControlType>();
		/// <summary>
		/// Holds up to ten entries, one from the first column of each four-column group (7, 11,
		/// ..., 43).
		/// </summary>
		protected List<UnitInfoControlType> _unitInfoList = new List<UnitInfoControlType>();
		/// <summary>
		/// ChangeLocalizeData overwrites these entries in place whenever a language sheet is
		/// applied.
		/// </summary>
		protected List<string> _unitInfoStringList = new List<string>();
		protected List<string> _infoResourceStringList = new List<string>();
		protected List<string> _unitInfoTypeStringList = new List<string>();

		/// <summary>
		/// splitData needs at least 47 cells, and every kept enum cell must be an integer, since
		/// Convert.ToInt32 throws FormatException on other text. Skipped cells leave no
		/// placeholder, so the lists can fall out of step. If group one's string cell is "-1" but
		/// group two's is not, unitInfoStringList[0] comes from column 12 while unitInfoList[0]
		/// still comes from column 7.
		/// </summary>
		public TableCardInfoControlData (string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_baseDataUnit = Convert.ToInt32(splitData[1]);
			_baseStat = Convert.ToInt32(splitData[2]);
			// The test is an exact string match. A cell such as "-01" is not skipped; it parses to
			// -1 and is stored.
			if (splitData[3] != "-1")
			{
				_cardUpgradeUseList.Add((UnitInfoControlType)Convert.ToInt32(splitData[3]));
			}
			if (splitData[4] != "-1")
			{
				_cardUpgradeUseList.Add((UnitInfoControlType)Convert.ToInt32(splitData[4]));
			}
			if (splitData[5] != "-1")
			{
				_cardUpgradeUseList.Add((UnitInfoControlType)Convert.ToInt32(splitData[5]));
			}
			if (splitData[6] != "-1")
			{
				_cardUpgradeUseList.Add((UnitInfoControlType)Convert.ToInt32(splitData[6]));
			}
			if (splitData[7] != "-1")
			{
				// The first four-column group starts here, and the same pattern repeats every four
				// columns through column 46.
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[7]));
			}
			if (splitData[8] != "-1")
			{
				_unitInfoStringList.Add(splitData[8]);
			}
			if (splitData[9] != "-1")
			{
				_infoResourceStringList.Add(splitData[9]);
			}
			if (splitData[10] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[10]);
			}
			if (splitData[11] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[11]));
			}
			if (splitData[12] != "-1")
			{
				_unitInfoStringList.Add(splitData[12]);
			}
			if (splitData[13] != "-1")
			{
				_infoResourceStringList.Add(splitData[13]);
			}
			if (splitData[14] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[14]);
			}
			if (splitData[15] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[15]));
			}
			if (splitData[16] != "-1")
			{
				_unitInfoStringList.Add(splitData[16]);
			}
			if (splitData[17] != "-1")
			{
				_infoResourceStringList.Add(splitData[17]);
			}
			if (splitData[18] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[18]);
			}
			if (splitData[19] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[19]));
			}
			if (splitData[20] != "-1")
			{
				_unitInfoStringList.Add(splitData[20]);
			}
			if (splitData[21] != "-1")
			{
				_infoResourceStringList.Add(splitData[21]);
			}
			if (splitData[22] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[22]);
			}
			if (splitData[23] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[23]));
			}
			if (splitData[24] != "-1")
			{
				_unitInfoStringList.Add(splitData[24]);
			}
			if (splitData[25] != "-1")
			{
				_infoResourceStringList.Add(splitData[25]);
			}
			if (splitData[26] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[26]);
			}
			if (splitData[27] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[27]));
			}
			if (splitData[28] != "-1")
			{
				_unitInfoStringList.Add(splitData[28]);
			}
			if (splitData[29] != "-1")
			{
				_infoResourceStringList.Add(splitData[29]);
			}
			if (splitData[30] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[30]);
			}
			if (splitData[31] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[31]));
			}
			if (splitData[32] != "-1")
			{
				_unitInfoStringList.Add(splitData[32]);
			}
			if (splitData[33] != "-1")
			{
				_infoResourceStringList.Add(splitData[33]);
			}
			if (splitData[34] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[34]);
			}
			if (splitData[35] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[35]));
			}
			if (splitData[36] != "-1")
			{
				_unitInfoStringList.Add(splitData[36]);
			}
			if (splitData[37] != "-1")
			{
				_infoResourceStringList.Add(splitData[37]);
			}
			if (splitData[38] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[38]);
			}
			if (splitData[39] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[39]));
			}
			if (splitData[40] != "-1")
			{
				_unitInfoStringList.Add(splitData[40]);
			}
			if (splitData[41] != "-1")
			{
				_infoResourceStringList.Add(splitData[41]);
			}
			if (splitData[42] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[42]);
			}
			if (splitData[43] != "-1")
			{
				_unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[43]));
			}
			if (splitData[44] != "-1")
			{
				_unitInfoStringList.Add(splitData[44]);
			}
			if (splitData[45] != "-1")
			{
				_infoResourceStringList.Add(splitData[45]);
			}
			if (splitData[46] != "-1")
			{
				_unitInfoTypeStringList.Add(splitData[46]);
			}
		}

		public int no {
			get { return _no; }
		}

		public int baseDataUnit {
			get { return _baseDataUnit; }
		}

		public int baseStat {
			get { return _baseStat; }
		}

		/// <summary>
		/// Returns the stored list itself, so a caller that modifies it changes the row for every
		/// later reader.
		/// </summary>
		public List<UnitInfoControlType> cardUpgradeUseList {
			get { return _cardUpgradeUseList; }
		}

		public List<UnitInfoControlType> unitInfoList {
			get { return _unitInfoList; }
		}

		public List<string> unitInfoStringList {
			get { return _unitInfoStringList; }
		}

		public List<string> infoResourceStringList {
			get { return _infoResourceStringList; }
		}

		public List<string> unitInfoTypeStringList {
			get { return _unitInfoTypeStringList; }
		}

		/// <summary>
		/// Copies localized text over the first ten unit info and type strings, reading
		/// localizeString in alternating pairs: index 2*i goes to unitInfoStringList[i] and index
		/// 2*i+1 to unitInfoTypeStringList[i]. For example, with two unit info strings and one type
		/// string, entries 0 and 2 replace the strings, entry 1 replaces the type string, and entry
		/// 3 is never read. Every index that is read must exist in localizeString, or the indexer
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			if (_unitInfoStringList.Count > 0)
				_unitInfoStringList[0] = localizeString[0];
			if (_unitInfoTypeStringList.Count > 0)
				_unitInfoTypeStringList[0] = localizeString[1];
			if (_unitInfoStringList.Count > 1)
				_unitInfoStringList[1] = localizeString[2];
			if (_unitInfoTypeStringList.Count > 1)
				_unitInfoTypeStringList[1] = localizeString[3];
			if (_unitInfoStringList.Count > 2)
				_unitInfoStringList[2] = localizeString[4];
			if (_unitInfoTypeStringList.Count > 2)
				_unitInfoTypeStringList[2] = localizeString[5];
			if (_unitInfoStringList.Count > 3)
				_unitInfoStringList[3] = localizeString[6];
			if (_unitInfoTypeStringList.Count > 3)
				_unitInfoTypeStringList[3] = localizeString[7];
			if (_unitInfoStringList.Count > 4)
				_unitInfoStringList[4] = localizeString[8];
			if (_unitInfoTypeStringList.Count > 4)
				_unitInfoTypeStringList[4] = localizeString[9];
			if (_unitInfoStringList.Count > 5)
				_unitInfoStringList[5] = localizeString[10];
			if (_unitInfoTypeStringList.Count > 5)
				_unitInfoTypeStringList[5] = localizeString[11];
			if (_unitInfoStringList.Count > 6)
				_unitInfoStringList[6] = localizeString[12];
			if (_unitInfoTypeStringList.Count > 6)
				_unitInfoTypeStringList[6] = localizeString[13];
			if (_unitInfoStringList.Count > 7)
				_unitInfoStringList[7] = localizeString[14];
			if (_unitInfoTypeStringList.Count > 7)
				_unitInfoTypeStringList[7] = localizeString[15];
			if (_unitInfoStringList.Count > 8)
				_unitInfoStringList[8] = localizeString[16];
			if (_unitInfoTypeStringList.Count > 8)
				_unitInfoTypeStringList[8] = localizeString[17];
			if (_unitInfoStringList.Count > 9)
				_unitInfoStringList[9] = localizeString[18];
			if (_unitInfoTypeStringList.Count > 9)
				_unitInfoTypeStringList[9] = localizeString[19];
		}
	}

	/// <summary>
	/// The singleton that owns the parsed table; the static getters reach it through instance,
	/// which is inherited from TableSingleton.
	/// </summary>
	class TableCardInfoControl : TableSingleton<TableCardInfoControl> 
	{
		// 현재 로딩된 국가
		private LocalizingNations _localize;

		// key : KeyNo, value : String
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		// key : No, value : TableCardInfoControlData
		private Dictionary<int, TableCardInfoControlData> _sheet = new Dictionary<int, TableCardInfoControlData>();

		public TableCardInfoControl()
		{
			string tableName = "tabledata/54_CardInfoControl";
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(tableName, true);

			// Each element is one text line, and element 0 is the header row.
			string[] lines = textAsset.text.Split('\n');

			for (int i = 1; i < lines.Length; ++i)
			{
				// Keeping only the text before the first '\r' removes the carriage return from
				// CRLF line endings.
				string[] splitLines = lines[i].Split('\r');
				string[] splitData = splitLines[0].Split('\t');

				// An empty or trailing line splits into a single cell and is skipped. Any row with
				// two or more cells goes to the data constructor, which indexes up to column 46.
				if (splitData.Length <= 1)
					continue;

				TableCardInfoControlData newData = new TableCardInfoControlData(splitData);
				// Dictionary.Add throws ArgumentException when two rows share the same
				// first-column number.
				_sheet.Add(newData.no, newData);
			}

			// Applies the current language right away. ReloadStringSheet returns without loading
			// if that language already equals _localize.
			ReloadStringSheet(StringTableLoader.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			// Counts parsed rows only; header and blank lines are not included.
			return instance._sheet.Count;
		}

		// 데이터를 아예 가져온다.
		public static TableCardInfoControlData GetData(int tableNo)
		{
			// GetData returns null for an unknown number, while the single-value getters below log
			// an error and then index the dictionary.
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				return null;
			}

			return instance._sheet[tableNo];
		}

		// 시트를 가져온다.
		public static Dictionary<int, TableCardInfoControlData> GetSheet()
		{
			// Returns the live dictionary, so changes made by a caller affect every getter.
			return instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Rows are keyed by their no, so for a present key this returns tableNo itself.
			return instance._sheet[tableNo].no;
		}

		public static int GetBaseDataUnit(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].baseDataUnit;
		}

		public static int GetBaseStat(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].baseStat;
		}

		public static List<UnitInfoControlType> GetCardUpgradeUseList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].cardUpgradeUseList;
		}

		public static UnitInfoControlType GetCardUpgradeUseByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// order indexes the list after "-1" cells were dropped. For example, if column 4 is
			// "-1", order 1 reads column 5.
			return instance._sheet[tableNo].cardUpgradeUseList[order];
		}

		public static List<UnitInfoControlType> GetUnitInfoList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].unitInfoList;
		}

		public static UnitInfoControlType GetUnitInfoByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// order k is the type from the (k+1)-th group whose first cell was not "-1", which
			// need not be group k+1.
			return instance._sheet[tableNo].unitInfoList[order];
		}

		public static List<string> GetUnitInfoStringList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// 만일, 로딩된 국가와 다르다면 다시 불러온다.
			if (instance.localize != StringTableLoader.instance.localizing)
				instance.ReloadStringSheet(StringTableLoader.instance.localizing);

			// A row missing from the current language sheet keeps whatever text it held before,
			// which is either the base-table text or an earlier language's text.
			return instance._sheet[tableNo].unitInfoStringList;
		}

		public static string GetUnitInfoStringByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// 만일, 로딩된 국가와 다르다면 다시 불러온다.
			if (instance.localize != StringTableLoader.instance.localizing)
				instance.ReloadStringSheet(StringTableLoader.instance.localizing);

			return instance._sheet[tableNo].unitInfoStringList[order];
		}

		/// <summary>
		/// No language check is needed here because ChangeLocalizeData never rewrites
		/// infoResourceStringList.
		/// </summary>
		public static List<string> GetInfoResourceStringList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].infoResourceStringList;
		}

		public static string GetInfoResourceStringByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].infoResourceStringList[order];
		}

		public static List<string> GetUnitInfoTypeStringList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// 만일, 로딩된 국가와 다르다면 다시 불러온다.
			if (instance.localize != StringTableLoader.instance.localizing)
				instance.ReloadStringSheet(StringTableLoader.instance.localizing);

			return instance._sheet[tableNo].unitInfoTypeStringList;
		}

		public static string GetUnitInfoTypeStringByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// 만일, 로딩된 국가와 다르다면 다시 불러온다.
			if (instance.localize != StringTableLoader.instance.localizing)
				instance.ReloadStringSheet(StringTableLoader.instance.localizing);

			return instance._sheet[tableNo].unitInfoTypeStringList[order];
		}

		/// <summary>
		/// Loads the language table for nation, stores each row's text in _stringSheet, and pushes
		/// the text into the matching data row. Rows are matched by the key in column 0.
		/// </summary>
		public void ReloadStringSheet(LocalizingNations nation)
		{
			// 만일, 로딩된 국가와 같다면 로딩할 필요가 없다.
			if (_localize == nation)
				return;

			// _localize is set before loading, so the early return above stops any later call with
			// the same nation from loading again.
			this._localize = nation;

			// Clearing first means keys from the previous language cannot collide with the Add
			// calls below.
			_stringSheet.Clear();

			// 테이블을 로딩한다.
			string tableName = "tabledatalocalize/54_CardInfoControl_" + nation;
			// The asset path ends with the enum member's name, joined by string concatenation.
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(tableName, true);

			string[] lines = textAsset.text.Split('\n');

			for (int i = 1; i < lines.Length; ++i)
			{
				string[] splitLines = lines[i].Split('\r');
				string[] splitData = splitLines[0].Split('\t');

				if (splitData.Length <= 1)
					continue;

				// A non-numeric key logs the line index and skips only that row, so the rest of
				// the sheet still loads.
				int newKey = 0;
				try
				{
					newKey = Convert.ToInt32(splitData[0]);
				}
				catch (Exception exception)
				{
					Debug.LogError("[TableCardInfoControlData] Exception, Message = " + exception.Message + " Line = " + i);
					continue;
				}


				List<string> temp = new List<string>();
				// Starting at 1 drops the key column, so localize column n becomes temp[n-1], the
				// indexing ChangeLocalizeData expects.
				for (int j = 1; j < splitData.Length; ++j)
				{
					// A literal two-character backslash-n in the sheet becomes a real line break.
					temp.Add(splitData[j].Replace("\\n", "\n"));
				}

				// A repeated key throws ArgumentException here. The next step also indexes _sheet
				// by this key, so the key must exist in the base table.
				_stringSheet.Add(newKey, temp);

				// 테이블 값을 변경한다.
				_sheet[newKey].ChangeLocalizeData(temp);
			}
		}
	}
}

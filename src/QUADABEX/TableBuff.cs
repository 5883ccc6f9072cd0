using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// 810 버프 Table 을 Load 및 String Table 에 대한 Localizing 을 control
    /// </summary>
    internal class TableBuff : TableSingleton<TableBuff>
	{
		//--------------------------------------------------------------------------------		

		private LocalizingNations _localize;
		/// <summary>
		/// Localized rows keyed by table number; each list holds the row's columns after the
		/// number, in file order, with literal "\n" already turned into line breaks.
		/// </summary>
		private Dictionary<int, List<string>> _stringSheet;
		private Dictionary<int, TableBuffData> _sheet;

		//--------------------------------------------------------------------------------

		/// <summary>
		/// 생성자
		/// </summary>
		public TableBuff()
		{
			_stringSheet = new Dictionary<int, List<string>>();
			_sheet = new Dictionary<int, TableBuffData>();

			// Row 0 of the resource is a header and is skipped; each later line is split on tab
			// after dropping anything from the first carriage return, so files with either line
			// ending parse the same.
			string tableRoute = "tabledata/810_Buff";
			UnityEngine.TextAsset ta = ResourceLoader.LoadResource<UnityEngine.TextAsset>(tableRoute, true);
			string[] rows = ta.text.Split('\n');
			for (int i = 1; i < rows.Length; i++)
			{
				string[] data = rows[i].Split('\r');
				string[] splitData = data[0].Split('\t');
				// Blank lines, including the one after a trailing newline, split into a single
				// field and are skipped here rather than failing in the row parser.
				if (splitData.Length <= 1)
					continue;
				TableBuffData tableData = new TableBuffData(splitData);
				// Dictionary.Add throws on a repeated number, so two rows with the same no abort
				// the whole table load.
				_sheet.Add(tableData.no, tableData);
			}
			// Must run after _sheet is filled, because the reload writes localized strings into
			// the rows already in the sheet.
			this.ReloadStringSheet(StringTableLoader.instance.localizing);
		}

		//--------------------------------------------------------------------------------

		public LocalizingNations localize { get { return _localize; } }

		/// <summary>
		/// Table 데이터의 Row 갯수를 반환하는 접근자
		/// </summary>
		/// <returns>Table 데이터의 Row 갯수를 반환한다.</returns>
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		/// <summary>
		/// TableNo 에 해당하는 데이터 Structure 를 반환함.
		/// </summary>
		/// <param name="tableNo">찾고자 하는 TableNo를 넣어준다.</param>
		/// <returns>TableNo 에 해당하는 데이터 Structure 를 반환함.</returns>
		public static TableBuffData GetData(int tableNo)
		{
			// Unlike the Get* accessors below, this returns null for an unknown number instead of
			// throwing.
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				return null;
			}

			return instance._sheet[tableNo];
		}


		/// <summary>
		/// Table 데이터 전체를 반환하는 접근자
		/// </summary>
		/// <returns>Table 데이터 전체를 반환한다.</returns>
		public static Dictionary<int, TableBuffData> GetSheet()
		{
			// Returns the live dictionary, not a copy; callers that add or remove entries change
			// the table for everyone.
			return instance._sheet;
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static int GetNo(int tableNo)
		{
			// The missing key is only logged; the indexer below still throws KeyNotFoundException,
			// so every accessor of this shape fails for an unknown number.
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].no;
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static string GetBuffUIRoute(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffUIRoute;
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static string GetBuffIconName(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffIconName;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static string GetSubBuffIconName(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].subBuffIconName;
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static int GetImmediatelyEffect(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].immediatelyEffect;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static int GetImmediatelyEffectValue(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].immediatelyEffectValue;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static int GetBuffContinueTime(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffContinueTime;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static int GetBuffCoolDownTime(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffCoolDownTime;
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static ShopBuffType GetBuffContinueImmediately(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffContinueImmediately;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static RankCalculateType GetCalculateType(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].calculateType;
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static float GetBuffContinueImmediatelyValue(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffContinueImmediatelyValue;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static List<WealthType> GetBuffApplyTypeList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffApplyTypeList;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static WealthType GetBuffApplyTypeByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// order is a position in the list built from the row's columns, so it throws if it is
			// at or past the count of columns that held a value.
			return instance._sheet[tableNo].buffApplyTypeList[order];
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static string GetBuffApplyTooltipString(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Strings are refreshed lazily, so a language switch only takes effect the next time a
			// localized string is read here.
			if (instance.localize != StringTableLoader.instance.localizing)
			{
				instance.ReloadStringSheet(StringTableLoader.instance.localizing);
			}

			return instance._sheet[tableNo].buffApplyTooltipString;
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static string GetPackOpenString(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			if (instance.localize != StringTableLoader.instance.localizing)
			{
				instance.ReloadStringSheet(StringTableLoader.instance.localizing);
			}

			return instance._sheet[tableNo].packOpenString;
		}


		//--------------------------------------------------------------------------------

		/// <summary>
		/// 언어 변경시, 다시 로딩하는 함수
		/// </summary>
		public void ReloadStringSheet(LocalizingNations nation)
		{
			// Same language is a no-op; this also makes the constructor's call cheap when the
			// language has not changed since an earlier load.
			if (_localize == nation)
			{
				return;
			}

			_localize = nation;

			_stringSheet.Clear();
			// The resource name is built from the enum name, so renaming a LocalizingNations
			// member needs a matching resource file.
			string tableRoute = "tabledatalocalize/810_Buff_" + nation.ToString();
			UnityEngine.TextAsset ta = ResourceLoader.LoadResource<UnityEngine.TextAsset>(tableRoute, true);
			string[] rows = ta.text.Split('\n');
			for (int i = 1; i < rows.Length; i++)
			{
				string[] data = rows[i].Split('\r');
				string[] splitData = data[0].Split('\t');
				if (splitData.Length <= 1)
					continue;
				int parsingNumber = 0;
				// A row whose first column is not an int is logged with its line index and
				// skipped, leaving that row's strings in the previous language.
				try
				{
					parsingNumber = Convert.ToInt32(splitData[0]);
				}
				catch (Exception e)
				{
					Debug.LogError("[TableBuffData] Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}

				List<string> strList = new List<string>();
				for (int j = 1; j < splitData.Length; j++)
				{
					// Escaped "\n" in the sheet becomes a real line break, e.g. "A\\nB" shows as
					// two lines.
					strList.Add(splitData[j].Replace("\\n", "\n"));
				}
				// Throws on a duplicated number in the localized file, since the string sheet was
				// cleared just above.
				_stringSheet.Add(parsingNumber, strList);
				// Throws if the localized file has a number not present in the main table.
				_sheet[parsingNumber].ChangeLocalizeData(strList);
			}
		}

		public static float GetBuffApplyInfoValue(int buffTableNo)
		{
			TableBuffData tTable = TableBuff.GetData(buffTableNo);

			if (tTable == null)
			{
				Debug.LogErrorWithAdditionalData("[TableBuffWrap] GetBuffApplyInfoValue, buffTableData is null. TableNo= ", buffTableNo);
				return 0;
			}
			else
			{
				return GetBuffApplyInfoValue(tTable);
			}
		}

		public static float GetBuffApplyInfoValue(TableBuffData buffTableData)
		{
			if (buffTableData == null)
			{
				Debug.LogError("[TableBuffWrap] GetBuffApplyInfoValue, buffTableData is null.");
				return 0;
			}

			float returnValue = 0;
			// Percentage values are stored as fractions: 0.15 returns 15; any other calculate type
			// returns 0.
			switch (buffTableData.calculateType)
			{
				case RankCalculateType.NONE:
					returnValue = buffTableData.buffContinueImmediatelyValue;
					break;
				case RankCalculateType.Percentage:
					returnValue = buffTableData.buffContinueImmediatelyValue * 100;
					break;
			}
			return returnValue;
		}

		public static string GetBuffApplyInfoValueString(int buffTableNo)
		{
			TableBuffData tTable = TableBuff.GetData(buffTableNo);
			if (tTable == null)
			{
				Debug.LogErrorWithAdditionalData("[TableBuffWrap] GetBuffApplyInfoValueString, buffTableData is null. TableNo= ", buffTableNo);
				return string.Empty;
			}
			else
			{
				return GetBuffApplyInfoValueString(tTable);
			}
		}

		public static string GetBuffApplyInfoValueString(TableBuffData buffTableData)
		{
			if (buffTableData == null)
			{
				Debug.LogError("[TableBuffWrap] GetBuffApplyInfoValueString, buffTableData is null.");
				return string.Empty;
			}

			string returnValue = string.Empty;
			switch (buffTableData.calculateType)
			{
				case RankCalculateType.NONE:
					// Cast truncates toward zero before formatting, so 2.9 shows as 2.
					returnValue = Util.GetPriceStringFromValue((int)buffTableData.buffContinueImmediatelyValue);
					break;
				case RankCalculateType.Percentage:
					// Truncates after scaling, e.g. 0.155 becomes 15.5 and shows as "15%"; float
					// error can also drop a point, as 0.29 * 100 may give 28.999 and "28%".
					returnValue = ((int)(buffTableData.buffContinueImmediatelyValue * 100)) + "%";
					break;
			}
			return returnValue;
		}
	}
}

using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Table 811 has no localized strings; the localize value is never assigned here and stays at
    /// the enum default.
    /// </summary>
    internal class TableBuffPercentage : TableSingleton<TableBuffPercentage>
	{
		//--------------------------------------------------------------------------------		

		private Dictionary<int, TableBuffPercentageData> _sheet;
		private LocalizingNations _localize;
		public LocalizingNations localize { get { return _localize; } }
		//--------------------------------------------------------------------------------

		/// <summary>
		/// 생성자
		/// </summary>
		public TableBuffPercentage()
		{
			_sheet = new Dictionary<int, TableBuffPercentageData>();

            // Same file layout as the buff table: header row skipped, each row split on tab after
            // the first carriage return is cut off.
            string tableRoute = "tabledata/811_BuffPercentage";
			UnityEngine.TextAsset ta = ResourceLoader.LoadResource<UnityEngine.TextAsset>(tableRoute, true);
			string[] rows = ta.text.Split('\n');
			for (int i = 1; i < rows.Length; i++)
			{
				string[] data = rows[i].Split('\r');
				string[] splitData = data[0].Split('\t');
				// Blank lines split into one field and are skipped; a line with fewer than 13
				// columns throws in the row constructor.
				if (splitData.Length <= 1)
					continue;
				TableBuffPercentageData tableData = new TableBuffPercentageData(splitData);
				// A duplicated row number throws and stops the load.
				_sheet.Add(tableData.no, tableData);
			}
		}

		//--------------------------------------------------------------------------------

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
		public static TableBuffPercentageData GetData(int tableNo)
		{
			// Returns null for an unknown number, while the accessors below log and then throw.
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
		public static Dictionary<int, TableBuffPercentageData> GetSheet()
		{
			// The live dictionary is returned; changes through it affect all callers.
			return instance._sheet;
		}

		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static int GetNo(int tableNo)
		{
			// Logging does not stop the indexer below from throwing KeyNotFoundException for an
			// unknown number.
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
		public static ShopBuffType GetBuffPercentageType(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffPercentageType;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static CardRarity GetCardIncludeRarity(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].cardIncludeRarity;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static List<CardRarity> GetCardRarityList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].cardRarityList;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static CardRarity GetCardRarityByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// order indexes the compacted rarity list, so after a skipped "-1" cell the positions
			// no longer match the column pairs.
			return instance._sheet[tableNo].cardRarityList[order];
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static List<float> GetBuffPercentageList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].buffPercentageList;
		}
		/// <summary>
		/// Table Number(key 값) 에 해당하는 value를 반환. 유효하지 않은 Table Number 를 인자값으로 받았다면 Exception
		/// </summary>
		/// <param name="tableNo">indexing 할 key값</param>
		/// <returns>Table Number(key의 값)에 해당하던 value를 반환한다.</returns>
		public static float GetBuffPercentageByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Percentage and rarity lists are filled separately, so the same order can point to
			// values from different column pairs.
			return instance._sheet[tableNo].buffPercentageList[order];
		}
	}
}

/*
 * Loads a tab-separated table asset into a dictionary keyed by each row's number and serves it
 * through static lookups on the shared singleton instance. The constructor builds one
 * TableKingdomMatchingData per row from its cells, and the getters then read single columns by row
 * number. GetData answers null for an unknown number, while the column getters log an error and
 * still index the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
	/// <summary>
	/// 파일명 - 514_KingdomMatching.xls
	/// 오픈날짜 - 2018-03-13
	/// 최종수정날짜 - 2018-03-14
	/// </summary>
	/// <summary>
	/// 클래스명 : TableKingdomMatching.cs
	/// 왕국 매칭 승패에 따른 포인트 테이블
	/// </summary>
	internal class TableKingdomMatching : TableSingleton<TableKingdomMatching>
	{		
		/// <summary>
		/// Always NONE here, since nothing in this class assigns it.
		/// </summary>
		private LocalizingNations _localize = LocalizingNations.NONE;
		
		/// <summary>
		/// Keyed by each row's no value and filled only in the constructor.
		/// </summary>
		private Dictionary<int, TableKingdomMatchingData> _sheet = new Dictionary<int, TableKingdomMatchingData>();
		
		public TableKingdomMatching()
		{
			// binding sheet
			var tablePath = "tabledata/514_KingdomMatching";
			
			// from ResourceLoader
			TextAsset text = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			string[] lines = text.text.Split('\n');
			
			// Starts at 1 to skip the header row. Each line is split on '\r' and only the first
			// piece is kept, which drops the carriage return left by CRLF line endings.
			for (int i = 1; i < lines.Length; i++)
			{
				string[] line = lines[i].Split('\r');				
				string[] splits = line[0].Split('\t');
				
				// Skips blank lines, such as the empty piece after a final newline, which splits
				// to a single empty cell.
				if (splits.Length <= 1)
					continue;
				
				TableKingdomMatchingData data = new TableKingdomMatchingData(splits);
				
				// Add throws on a repeated row number, so a duplicate key stops the load.
				_sheet.Add(data.no, data);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableKingdomMatchingData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				return null;
			}
			
			return instance._sheet[tableNo];
		}
		
		public static Dictionary<int, TableKingdomMatchingData> GetSheet()
		{
			return instance._sheet;
		}
		

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// Logging does not return early: a missing key still reaches the indexer below,
				// which throws KeyNotFoundException.
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].no;
		}
		
		public static int GetMatchingPointGap(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].matchingPointGap;
		}
		
		public static int GetWinKingdomRankigPoint(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].winKingdomRankigPoint;
		}
		
		public static int GetLoseKingdomRankigPoint(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].loseKingdomRankigPoint;
		}
		
		public static int GetDrawKingdomRankigPoint(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].drawKingdomRankigPoint;
		}
	}
}

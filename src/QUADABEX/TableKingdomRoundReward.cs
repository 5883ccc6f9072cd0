/*
 * Parses the kingdom round reward table into one record per row and exposes each column through
 * static getters on the shared singleton instance. A row carries a rank calculation type, a float
 * rank range, and kingdom EXP and point amounts. It also holds two groups of paired list columns:
 * round reward links with counts, and belong reward links with values. The constructor reads the
 * text asset, splits each line into tab cells and keys each record by its row number. The list
 * getters return the stored list, and the ByOrder getters index into it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
	public class TableKingdomRoundRewardData
	{
		protected int _no; 
		protected RankCalculateType _rankCalculateType; 
		protected float _roundRankMin; 
		protected float _roundRankMax; 
		protected int _kingdomEXPReward; 
		protected int _kingdomPointReward; 
		/// <summary>
		/// Filled from cells 6, 8 and 10; the matching counts come from cells 7, 9 and 11. Only
		/// "-1" cells are skipped, so each list holds zero to three entries.
		/// </summary>
		protected List<int> _roundRewardLinkList = new List<int>(); 
		protected List<int> _roundRewardCountList = new List<int>(); 
		/// <summary>
		/// Filled from cells 12, 14 and 16, with values from cells 13, 15 and 17, under the same
		/// "-1" rule.
		/// </summary>
		protected List<int> _kingdomRoundBelongRewardLinkList = new List<int>(); 
		protected List<int> _kingdomRoundBelongRewardValueList = new List<int>(); 
		
		public TableKingdomRoundRewardData(string[] splitData)
		{
			// Needs at least 18 cells; a shorter row throws IndexOutOfRangeException.
			_no = System.Convert.ToInt32(splitData[0]);
			// Cast from the raw integer with no range check, so a number outside
			// RankCalculateType's named values still becomes a value of that type.
			_rankCalculateType = (RankCalculateType)System.Convert.ToInt32(splitData[1]);
			// Convert.ToSingle uses the invariant culture here, so "0.5" reads the same in every
			// locale.
			_roundRankMin = System.Convert.ToSingle(splitData[2], System.Globalization.CultureInfo.InvariantCulture);
			_roundRankMax = System.Convert.ToSingle(splitData[3], System.Globalization.CultureInfo.InvariantCulture);
			_kingdomEXPReward = System.Convert.ToInt32(splitData[4]);
			_kingdomPointReward = System.Convert.ToInt32(splitData[5]);
			// Link and count cells are tested one by one, so the two lists line up by index only
			// while each pair is either both set or both "-1". Example: cells 6 to 11 holding 101,
			// 5, -1, -1, 203, 1 give links [101, 203] and counts [5, 1], and index 1 pairs 203
			// with 1.
			if (splitData[6] != "-1") _roundRewardLinkList.Add(System.Convert.ToInt32(splitData[6]));
			if (splitData[7] != "-1") _roundRewardCountList.Add(System.Convert.ToInt32(splitData[7]));
			if (splitData[8] != "-1") _roundRewardLinkList.Add(System.Convert.ToInt32(splitData[8]));
			if (splitData[9] != "-1") _roundRewardCountList.Add(System.Convert.ToInt32(splitData[9]));
			if (splitData[10] != "-1") _roundRewardLinkList.Add(System.Convert.ToInt32(splitData[10]));
			if (splitData[11] != "-1") _roundRewardCountList.Add(System.Convert.ToInt32(splitData[11]));
			if (splitData[12] != "-1") _kingdomRoundBelongRewardLinkList.Add(System.Convert.ToInt32(splitData[12]));
			if (splitData[13] != "-1") _kingdomRoundBelongRewardValueList.Add(System.Convert.ToInt32(splitData[13]));
			if (splitData[14] != "-1") _kingdomRoundBelongRewardLinkList.Add(System.Convert.ToInt32(splitData[14]));
			if (splitData[15] != "-1") _kingdomRoundBelongRewardValueList.Add(System.Convert.ToInt32(splitData[15]));
			if (splitData[16] != "-1") _kingdomRoundBelongRewardLinkList.Add(System.Convert.ToInt32(splitData[16]));
			if (splitData[17] != "-1") _kingdomRoundBelongRewardValueList.Add(System.Convert.ToInt32(splitData[17]));
		} 

		public int no { get { return _no; } } 
		public RankCalculateType rankCalculateType { get { return _rankCalculateType; } } 
		public float roundRankMin { get { return _roundRankMin; } } 
		public float roundRankMax { get { return _roundRankMax; } } 
		public int kingdomEXPReward { get { return _kingdomEXPReward; } } 
		public int kingdomPointReward { get { return _kingdomPointReward; } } 
		public List<int> roundRewardLinkList { get { return _roundRewardLinkList; } } 
		public List<int> roundRewardCountList { get { return _roundRewardCountList; } } 
		public List<int> kingdomRoundBelongRewardLinkList { get { return _kingdomRoundBelongRewardLinkList; } } 
		public List<int> kingdomRoundBelongRewardValueList { get { return _kingdomRoundBelongRewardValueList; } } 

	}

	/// <summary>
	/// 파일명 - 515_KingdomRoundReward.xls
	/// 오픈날짜 - 2018-03-14
	/// 최종수정날짜 - 2018-03-14
	/// </summary>
	/// <summary>
	/// 클래스명 : TableKingdomRoundReward.cs
	/// 왕국 라운드 보상 테이블
	/// </summary>
	internal class TableKingdomRoundReward : TableSingleton<TableKingdomRoundReward>
	{		
		/// <summary>
		/// Always NONE here, since nothing in this class assigns it.
		/// </summary>
		private LocalizingNations _localize = LocalizingNations.NONE;
		
		private Dictionary<int, TableKingdomRoundRewardData> _sheet = new Dictionary<int, TableKingdomRoundRewardData>();
		
		public TableKingdomRoundReward()
		{
			// binding sheet
			var tablePath = "tabledata/515_KingdomRoundReward";
			
			// from ResourceLoader
			TextAsset text = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			string[] lines = text.text.Split('\n');
			
			// Row 0 is the header. Taking the part before '\r' drops a CRLF carriage return, so
			// the last cell parses as a number.
			for (int i = 1; i < lines.Length; i++)
			{
				string[] line = lines[i].Split('\r');				
				string[] splits = line[0].Split('\t');
				
				// Skips lines that split into one cell, such as the empty line after a final
				// newline.
				if (splits.Length <= 1)
					continue;
				
				TableKingdomRoundRewardData data = new TableKingdomRoundRewardData(splits);
				
				// A repeated row number makes Add throw, which ends the load.
				_sheet.Add(data.no, data);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		/// <summary>
		/// The one lookup that returns null instead of throwing when tableNo is absent.
		/// </summary>
		public static TableKingdomRoundRewardData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				return null;
			}
			
			return instance._sheet[tableNo];
		}
		
		/// <summary>
		/// Returns the live dictionary, not a copy, so edits by callers show up in every getter.
		/// </summary>
		public static Dictionary<int, TableKingdomRoundRewardData> GetSheet()
		{
			return instance._sheet;
		}
		

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// Logging does not stop the method; the indexer still throws KeyNotFoundException
				// for an unknown key.
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].no;
		}
		
		public static RankCalculateType GetRankCalculateType(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].rankCalculateType;
		}
		
		/// <summary>
		/// Min and max are returned as parsed; nothing here compares them or applies the rank
		/// calculation type.
		/// </summary>
		public static float GetRoundRankMin(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].roundRankMin;
		}
		
		public static float GetRoundRankMax(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].roundRankMax;
		}
		
		public static int GetKingdomEXPReward(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomEXPReward;
		}
		
		public static int GetKingdomPointReward(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomPointReward;
		}
		
		public static List<int> GetRoundRewardLinkList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].roundRewardLinkList;
		}
		/// <summary>
		/// order counts only the links that were set. In the example above, order 1 is 203, even
		/// though it came from cell 10.
		/// </summary>
		public static int GetRoundRewardLinkByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].roundRewardLinkList[order];
		}
		
		public static List<int> GetRoundRewardCountList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].roundRewardCountList;
		}
		/// <summary>
		/// Read with the same order as the link getter to pair a link with its count. An order past
		/// the list's end throws ArgumentOutOfRangeException.
		/// </summary>
		public static int GetRoundRewardCountByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].roundRewardCountList[order];
		}
		
		public static List<int> GetKingdomRoundBelongRewardLinkList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomRoundBelongRewardLinkList;
		}
		/// <summary>
		/// Uses the same compacted indexing as the round reward lists, over cells 12, 14 and 16.
		/// </summary>
		public static int GetKingdomRoundBelongRewardLinkByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomRoundBelongRewardLinkList[order];
		}
		
		public static List<int> GetKingdomRoundBelongRewardValueList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomRoundBelongRewardValueList;
		}
		/// <summary>
		/// Pair with GetKingdomRoundBelongRewardLinkByOrder at the same order. An empty list makes
		/// any order throw ArgumentOutOfRangeException.
		/// </summary>
		public static int GetKingdomRoundBelongRewardValueByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomRoundBelongRewardValueList[order];
		}
	}
}

/*
 * Parses the kingdom season reward table into records keyed by row number and serves them through
 * static getters on the shared singleton instance. Each record holds a rank calculation type, a
 * float season rank range, and kingdom EXP and point amounts. It also holds season reward links
 * with counts, and belong reward links with values. The constructor fills the dictionary once from
 * the text asset, and every later call reads from it. GetData returns null for an unknown number,
 * while the other getters log and then index, which throws.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
	public class TableKingdomSeasonRewardData
	{
		protected int _no; 
		protected RankCalculateType _rankCalculateType; 
		protected float _seasonRankMin; 
		protected float _seasonRankMax; 
		protected int _kingdomEXPReward; 
		protected int _kingdomPointReward; 
		/// <summary>
		/// Links come from cells 6, 8 and 10 and counts from 7, 9 and 11, each kept only when it is
		/// not "-1".
		/// </summary>
		protected List<int> _seasonRewardLinkList = new List<int>(); 
		protected List<int> _seasonRewardCountList = new List<int>(); 
		/// <summary>
		/// Links come from cells 12, 14 and 16 and values from 13, 15 and 17; either list may end
		/// up empty.
		/// </summary>
		protected List<int> _kingdomSeasonBelongRewardLinkList = new List<int>(); 
		protected List<int> _kingdomSeasonBelongRewardValueList = new List<int>(); 
		
		/// <summary>
		/// Expects at least 18 tab-separated cells. The rank bounds in cells 2-3 parse as float
		/// through the invariant culture.
		/// </summary>
		public TableKingdomSeasonRewardData(string[] splitData)
		{
			// Convert.ToInt32 on a non-numeric cell throws FormatException, and nothing here
			// catches it, so one bad cell stops the whole table load.
			_no = System.Convert.ToInt32(splitData[0]);
			// The enum cast keeps any integer, named or not.
			_rankCalculateType = (RankCalculateType)System.Convert.ToInt32(splitData[1]);
			_seasonRankMin = System.Convert.ToSingle(splitData[2], System.Globalization.CultureInfo.InvariantCulture);
			_seasonRankMax = System.Convert.ToSingle(splitData[3], System.Globalization.CultureInfo.InvariantCulture);
			_kingdomEXPReward = System.Convert.ToInt32(splitData[4]);
			_kingdomPointReward = System.Convert.ToInt32(splitData[5]);
			// Each cell is filtered on its own, so a pair with only one side "-1" shifts later
			// entries and breaks index alignment between links and counts. Example: cells 6 to 11
			// holding 301, -1, 302, 4, -1, -1 give links [301, 302] and counts [4], which pairs
			// 301 with 4.
			if (splitData[6] != "-1") _seasonRewardLinkList.Add(System.Convert.ToInt32(splitData[6]));
			if (splitData[7] != "-1") _seasonRewardCountList.Add(System.Convert.ToInt32(splitData[7]));
			if (splitData[8] != "-1") _seasonRewardLinkList.Add(System.Convert.ToInt32(splitData[8]));
			if (splitData[9] != "-1") _seasonRewardCountList.Add(System.Convert.ToInt32(splitData[9]));
			if (splitData[10] != "-1") _seasonRewardLinkList.Add(System.Convert.ToInt32(splitData[10]));
			if (splitData[11] != "-1") _seasonRewardCountList.Add(System.Convert.ToInt32(splitData[11]));
			// The belong reward pairs follow the same per-cell rule.
			if (splitData[12] != "-1") _kingdomSeasonBelongRewardLinkList.Add(System.Convert.ToInt32(splitData[12]));
			if (splitData[13] != "-1") _kingdomSeasonBelongRewardValueList.Add(System.Convert.ToInt32(splitData[13]));
			if (splitData[14] != "-1") _kingdomSeasonBelongRewardLinkList.Add(System.Convert.ToInt32(splitData[14]));
			if (splitData[15] != "-1") _kingdomSeasonBelongRewardValueList.Add(System.Convert.ToInt32(splitData[15]));
			if (splitData[16] != "-1") _kingdomSeasonBelongRewardLinkList.Add(System.Convert.ToInt32(splitData[16]));
			if (splitData[17] != "-1") _kingdomSeasonBelongRewardValueList.Add(System.Convert.ToInt32(splitData[17]));
		} 

		public int no { get { return _no; } } 
		public RankCalculateType rankCalculateType { get { return _rankCalculateType; } } 
		public float seasonRankMin { get { return _seasonRankMin; } } 
		public float seasonRankMax { get { return _seasonRankMax; } } 
		public int kingdomEXPReward { get { return _kingdomEXPReward; } } 
		public int kingdomPointReward { get { return _kingdomPointReward; } } 
		public List<int> seasonRewardLinkList { get { return _seasonRewardLinkList; } } 
		public List<int> seasonRewardCountList { get { return _seasonRewardCountList; } } 
		public List<int> kingdomSeasonBelongRewardLinkList { get { return _kingdomSeasonBelongRewardLinkList; } } 
		public List<int> kingdomSeasonBelongRewardValueList { get { return _kingdomSeasonBelongRewardValueList; } } 

	}

	/// <summary>
	/// 파일명 - 516_KingdomSeasonReward.xls
	/// 오픈날짜 - 2018-03-14
	/// 최종수정날짜 - 2018-03-14
	/// </summary>
	/// <summary>
	/// 클래스명 : TableKingdomSeasonReward.cs
	/// 왕국 시즌 보상 테이블
	/// </summary>
	internal class TableKingdomSeasonReward : TableSingleton<TableKingdomSeasonReward>
	{		
		/// <summary>
		/// Always NONE here, since nothing in this class assigns it.
		/// </summary>
		private LocalizingNations _localize = LocalizingNations.NONE;
		
		private Dictionary<int, TableKingdomSeasonRewardData> _sheet = new Dictionary<int, TableKingdomSeasonRewardData>();
		
		public TableKingdomSeasonReward()
		{
			// binding sheet
			var tablePath = "tabledata/516_KingdomSeasonReward";
			
			// from ResourceLoader
			TextAsset text = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			string[] lines = text.text.Split('\n');
			
			// Starts after the header row. The '\r' split keeps the text before any carriage
			// return, so CRLF files parse like LF files.
			for (int i = 1; i < lines.Length; i++)
			{
				string[] line = lines[i].Split('\r');				
				string[] splits = line[0].Split('\t');
				
				// A line with no tab, including a trailing empty one, is skipped rather than
				// parsed.
				if (splits.Length <= 1)
					continue;
				
				TableKingdomSeasonRewardData data = new TableKingdomSeasonRewardData(splits);
				
				// Add rejects a second row with the same number by throwing ArgumentException.
				_sheet.Add(data.no, data);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableKingdomSeasonRewardData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				return null;
			}
			
			return instance._sheet[tableNo];
		}
		
		/// <summary>
		/// Hands out the dictionary itself, so callers share the loaded data and can change it.
		/// </summary>
		public static Dictionary<int, TableKingdomSeasonRewardData> GetSheet()
		{
			return instance._sheet;
		}
		

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// The log does not return early, so an absent key still throws
				// KeyNotFoundException on the next line.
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
		/// The bound comes back exactly as parsed, with no check against seasonRankMax.
		/// </summary>
		public static float GetSeasonRankMin(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].seasonRankMin;
		}
		
		public static float GetSeasonRankMax(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].seasonRankMax;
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
		
		public static List<int> GetSeasonRewardLinkList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].seasonRewardLinkList;
		}
		/// <summary>
		/// order is an index into the compacted link list, so the first set link is order 0,
		/// whatever cell it came from.
		/// </summary>
		public static int GetSeasonRewardLinkByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].seasonRewardLinkList[order];
		}
		
		public static List<int> GetSeasonRewardCountList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].seasonRewardCountList;
		}
		/// <summary>
		/// Use the same order as GetSeasonRewardLinkByOrder to get the matching count. An order not
		/// below the list's count throws ArgumentOutOfRangeException.
		/// </summary>
		public static int GetSeasonRewardCountByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].seasonRewardCountList[order];
		}
		
		public static List<int> GetKingdomSeasonBelongRewardLinkList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomSeasonBelongRewardLinkList;
		}
		/// <summary>
		/// Indexes the belong link list built from cells 12, 14 and 16 after the "-1" cells were
		/// dropped.
		/// </summary>
		public static int GetKingdomSeasonBelongRewardLinkByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomSeasonBelongRewardLinkList[order];
		}
		
		public static List<int> GetKingdomSeasonBelongRewardValueList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomSeasonBelongRewardValueList;
		}
		/// <summary>
		/// Read at the same order as the belong link. If there are fewer values than links, the
		/// higher orders throw.
		/// </summary>
		public static int GetKingdomSeasonBelongRewardValueByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomSeasonBelongRewardValueList[order];
		}
	}
}

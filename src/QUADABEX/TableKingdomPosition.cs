/*
 * Parses the kingdom position table into one record per row and exposes the rows through static
 * getters on the shared singleton instance. Each record holds a member type and a list of
 * authority types. The constructor reads the text asset line by line and splits each line into tab
 * cells. It hands the cells to TableKingdomPositionData, which keeps only the authority cells not
 * equal to "-1". Lookups go through a dictionary keyed by row number.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
	public class TableKingdomPositionData
	{
		protected int _no; 
		protected KingdomMemberType _kingdomPosition; 
		/// <summary>
		/// Holds up to eleven authorities in column order. Cells holding "-1" are left out, so list
		/// indices do not match column positions.
		/// </summary>
		protected List<KingdomAuthorityType> _kingdomAuthorityList = new List<KingdomAuthorityType>(); 
		
		public TableKingdomPositionData(string[] splitData)
		{
			// Needs at least 13 cells, since cells 2 to 12 are all read; a shorter row throws
			// IndexOutOfRangeException.
			_no = System.Convert.ToInt32(splitData[0]);
			_kingdomPosition = (KingdomMemberType)System.Convert.ToInt32(splitData[1]);
			// The test compares text, so only the exact string "-1" counts as empty. Example:
			// cells 2 to 4 holding "7", "-1", "9" give the list [7, 9].
			if (splitData[2] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[2]));
			if (splitData[3] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[3]));
			if (splitData[4] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[4]));
			if (splitData[5] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[5]));
			if (splitData[6] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[6]));
			if (splitData[7] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[7]));
			if (splitData[8] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[8]));
			if (splitData[9] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[9]));
			if (splitData[10] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[10]));
			if (splitData[11] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[11]));
			if (splitData[12] != "-1") _kingdomAuthorityList.Add((KingdomAuthorityType)System.Convert.ToInt32(splitData[12]));
		} 

		public int no { get { return _no; } } 
		public KingdomMemberType kingdomPosition { get { return _kingdomPosition; } } 
		public List<KingdomAuthorityType> kingdomAuthorityList { get { return _kingdomAuthorityList; } } 

	}

	/// <summary>
	/// 파일명 - 523_KingdomPosition.xls
	/// 오픈날짜 - 2018-03-12
	/// 최종수정날짜 - 2018-03-12
	/// </summary>
	/// <summary>
	/// 클래스명 : TableKingdomPosition.cs
	/// 왕국 직위 테이블
	/// </summary>
	internal class TableKingdomPosition : TableSingleton<TableKingdomPosition>
	{		
		/// <summary>
		/// Always NONE here, since nothing in this class assigns it.
		/// </summary>
		private LocalizingNations _localize = LocalizingNations.NONE;
		
		private Dictionary<int, TableKingdomPositionData> _sheet = new Dictionary<int, TableKingdomPositionData>();
		
		public TableKingdomPosition()
		{
			// binding sheet
			var tablePath = "tabledata/523_KingdomPosition";
			
			// from ResourceLoader
			TextAsset text = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			string[] lines = text.text.Split('\n');
			
			// Row 0 is the header and is skipped. The '\r' split strips Windows line endings
			// before the tab split.
			for (int i = 1; i < lines.Length; i++)
			{
				string[] line = lines[i].Split('\r');				
				string[] splits = line[0].Split('\t');
				
				// A line without any tab, including the empty one after a trailing newline, is not
				// treated as a data row.
				if (splits.Length <= 1)
					continue;
				
				TableKingdomPositionData data = new TableKingdomPositionData(splits);
				
				_sheet.Add(data.no, data);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableKingdomPositionData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				return null;
			}
			
			return instance._sheet[tableNo];
		}
		
		/// <summary>
		/// Returns the dictionary itself, so a caller that changes it changes what every getter
		/// sees.
		/// </summary>
		public static Dictionary<int, TableKingdomPositionData> GetSheet()
		{
			return instance._sheet;
		}
		

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// Only logs: the indexer below still throws KeyNotFoundException for a missing
				// key, unlike GetData, which returns null.
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].no;
		}
		
		public static KingdomMemberType GetKingdomPosition(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomPosition;
		}
		
		public static List<KingdomAuthorityType> GetKingdomAuthorityList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomAuthorityList;
		}
		/// <summary>
		/// order indexes the compacted list from the constructor, so order 1 is the second
		/// authority that was set, not necessarily cell 3. An order at or past the list's count
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public static KingdomAuthorityType GetKingdomAuthorityByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].kingdomAuthorityList[order];
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
	/// <summary>
	/// TableRewardCycleDataDL 클래스.
	/// 
	/// 각 필드에 대한 정보는 403_RewardCycle.TXT 파일 참조
	/// </summary>
	public class TableRewardCycleData
	{
		protected int _no;
		protected List<int> _rewardCycleNoList = new List<int>();

		/// <summary>
		/// TableRewardCycleDataDLData 클래스 생성자. 테이블 파일을 읽을 때 초기화 용
		/// </summary>
		/// <param name="splitData">StringTable 파일로부터 해당 Row를 스플릿한 String Array</param>
		public TableRewardCycleData(string[] splitData)
		{
			// Every row needs at least 11 fields (indexes 0 to 10); a shorter row throws
			// IndexOutOfRangeException.
			_no = System.Convert.ToInt32(splitData[0]);
			// Up to ten cycle numbers are read in column order, and "-1" is skipped. For example,
			// "5 7 -1 9 -1 ..." gives [5, 7, 9], so list positions do not match column positions.
			if (splitData[1] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[1]));
			if (splitData[2] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[2]));
			if (splitData[3] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[3]));
			if (splitData[4] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[4]));
			if (splitData[5] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[5]));
			if (splitData[6] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[6]));
			if (splitData[7] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[7]));
			if (splitData[8] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[8]));
			if (splitData[9] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[9]));
			if (splitData[10] != "-1") _rewardCycleNoList.Add(System.Convert.ToInt32(splitData[10]));
		}

		/// <summary>
		/// 테이블 번호
		/// </summary>
		public int no
		{
			get { return _no; }
		}

		/// <summary>
		/// 순환 보상 번호리스트
		/// </summary>
		public List<int> rewardCycleNoList
		{
			get { return _rewardCycleNoList; }
		}
	}

	/// <summary>
	/// TableRewardCycleDataDL 클래스.
	/// 
	/// 각 필드에 대한 정보는 403_RewardCycle.TXT 파일 참조
	/// </summary>
	internal class TableRewardCycle : TableSingleton<TableRewardCycle>
	{
		private LocalizingNations _localize;
		private Dictionary<int, TableRewardCycleData> _sheet = new Dictionary<int, TableRewardCycleData>();

		/// <summary>
		/// TableRewardCycleDataDL 클래스 생성자
		/// </summary>
		public TableRewardCycle()
		{
			//Default 언어는 KR로 세팅 한다
			string resourcePath = "tabledata/403_RewardCycle";
			TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] tableLines = tableData.text.Split('\n');

			// The header line is skipped, and lines with one field or fewer are ignored.
			for (int i = 1; i < tableLines.Length; i++ )
			{
				string[] tableString = tableLines[i].Split('\r');
				string[] splitString = tableString[0].Split('\t');

				if (splitString.Length <= 1)
					continue;

				TableRewardCycleData newData = new TableRewardCycleData(splitString);
				// A repeated no throws and stops the table load.
				_sheet.Add(newData.no, newData);
			}
		}

		/// <summary>
		/// _sheet의 크기를 반환
		/// </summary>
		/// <returns></returns>
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public LocalizingNations localize
		{
			get
			{
				return _localize;
			}
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아내 TableRewardCycleDataDLData 클래스를 반환한다. 데이터가 없을 경우에는 null을 반환
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 TableRewardCycleDataDLData</returns>
		public static TableRewardCycleData GetData(int tableNo)
		{
			// An unknown number returns null here; the getters below throw KeyNotFoundException
			// after logging.
			if (!instance._sheet.ContainsKey(tableNo))
				return null;

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// 테이플 전체를 반환한다.
		/// </summary>
		/// <returns>테이블 전체를 Dictionary</returns>
		public static Dictionary<int, TableRewardCycleData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 no를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 no</returns>
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].no;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 rewardCycleNoList를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 rewardCycleNoList</returns>
		public static List<int> GetRewardCycleNoList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].rewardCycleNoList;
		}

		public static int GetRewardCycleNoByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			// order counts only the kept entries, so it must be less than the list's Count. Going
			// past it throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].rewardCycleNoList[order];
		}
	}
}

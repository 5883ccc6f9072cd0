using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
	/// <summary>
	/// TableSettingLocalizingDataDL 클래스.
	/// 
	/// 각 필드에 대한 정보는 903_SettingLocalizing.TXT 파일 참조
	/// </summary>
	public class TableSettingLocalizingData
	{
		protected int _no;
		protected LocalizingNations _localizingNations;

		/// <summary>
		/// TableSettingLocalizingDataDLData 클래스 생성자. 테이블 파일을 읽을 때 초기화 용
		/// </summary>
		/// <param name="splitData">StringTable 파일로부터 해당 Row를 스플릿한 String Array</param>
		public TableSettingLocalizingData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			// The integer is cast straight to LocalizingNations, so the column must hold the
			// enum's numeric values. C# accepts an undefined number here without error.
			_localizingNations = (LocalizingNations)System.Convert.ToInt32(splitData[1]);
		}

		/// <summary>
		/// 테이블 번호
		/// </summary>
		public int no
		{
			get { return _no; }
		}

		/// <summary>
		/// 언어 설정 타입
		/// </summary>
		public LocalizingNations localizingNations
		{
			get { return _localizingNations; }
		}
	}

	/// <summary>
	/// TableSettingLocalizingDataDL 클래스.
	/// 
	/// 각 필드에 대한 정보는 903_SettingLocalizing.TXT 파일 참조
	/// </summary>
	internal class TableSettingLocalizing : TableSingleton<TableSettingLocalizing>
	{
		private LocalizingNations _localize;
		private Dictionary<int, TableSettingLocalizingData> _sheet = new Dictionary<int, TableSettingLocalizingData>();

		/// <summary>
		/// TableSettingLocalizingDataDL 클래스 생성자
		/// </summary>
		public TableSettingLocalizing()
		{
			//Default 언어는 KR로 세팅 한다
			string resourcePath = "tabledata/903_SettingLocalizing";
			TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] tableLines = tableData.text.Split('\n');

			// The first line is the header, and lines with one field or fewer are skipped.
			for (int i = 1; i < tableLines.Length; i++ )
			{
				string[] tableString = tableLines[i].Split('\r');
				string[] splitString = tableString[0].Split('\t');

				if (splitString.Length <= 1)
					continue;

				TableSettingLocalizingData newData = new TableSettingLocalizingData(splitString);
				// Two rows with the same no throw and stop the table load.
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
		/// 테이블 번호(no)로 데이터를 찾아내 TableSettingLocalizingDataDLData 클래스를 반환한다. 데이터가 없을 경우에는 null을 반환
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 TableSettingLocalizingDataDLData</returns>
		public static TableSettingLocalizingData GetData(int tableNo)
		{
			// An unknown number returns null here; the other getters log and then throw.
			if (!instance._sheet.ContainsKey(tableNo))
				return null;

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// 테이플 전체를 반환한다.
		/// </summary>
		/// <returns>테이블 전체를 Dictionary</returns>
		public static Dictionary<int, TableSettingLocalizingData> GetSheet()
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
		/// 테이블 번호(no)로 데이터를 찾아 localizingNations를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 localizingNations</returns>
		public static LocalizingNations GetLocalizingNations(int tableNo)
		{
			// The log only reports an unknown key; the indexer below still throws
			// KeyNotFoundException.
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].localizingNations;
		}
	}
}

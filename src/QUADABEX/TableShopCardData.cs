using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
	/// <summary>
	/// TableShopCardDataDataDL 클래스.
	/// 
	/// 각 필드에 대한 정보는 804_ShopCardData.TXT 파일 참조
	/// </summary>
	public class TableShopCardDataData
	{
		protected int _no;
		protected CardRarity _shopCardRarityData;
		protected int _advertisementRarityLimitLink;

		/// <summary>
		/// TableShopCardDataDataDLData 클래스 생성자. 테이블 파일을 읽을 때 초기화 용
		/// </summary>
		/// <param name="splitData">StringTable 파일로부터 해당 Row를 스플릿한 String Array</param>
		public TableShopCardDataData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			// The rarity column is cast straight to CardRarity, so an undefined number is stored
			// as it is without any error.
			_shopCardRarityData = (CardRarity)System.Convert.ToInt32(splitData[1]);
			// The link is kept as a raw int; this table does not look it up or check it.
			_advertisementRarityLimitLink = System.Convert.ToInt32(splitData[2]);
		}

		/// <summary>
		/// 테이블 번호
		/// </summary>
		public int no
		{
			get { return _no; }
		}

		/// <summary>
		/// 카드 레어도
		/// </summary>
		public CardRarity shopCardRarityData
		{
			get { return _shopCardRarityData; }
		}

		/// <summary>
		/// 광고 등급 제한 링크
		/// </summary>
		public int advertisementRarityLimitLink
		{
			get { return _advertisementRarityLimitLink; }
		}
	}

	/// <summary>
	/// TableShopCardDataDataDL 클래스.
	/// 
	/// 각 필드에 대한 정보는 804_ShopCardData.TXT 파일 참조
	/// </summary>
	internal class TableShopCardData : TableSingleton<TableShopCardData>
	{
		private LocalizingNations _localize;
		private Dictionary<int, TableShopCardDataData> _sheet = new Dictionary<int, TableShopCardDataData>();

		/// <summary>
		/// TableShopCardDataDataDL 클래스 생성자
		/// </summary>
		public TableShopCardData()
		{
			//Default 언어는 KR로 세팅 한다
			string resourcePath = "tabledata/804_ShopCardData";
			TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] tableLines = tableData.text.Split('\n');

			// The header line is skipped, and lines with one field or fewer are ignored.
			for (int i = 1; i < tableLines.Length; i++ )
			{
				string[] tableString = tableLines[i].Split('\r');
				string[] splitString = tableString[0].Split('\t');

				if (splitString.Length <= 1)
					continue;

				TableShopCardDataData newData = new TableShopCardDataData(splitString);
				// A repeated no throws and stops the shop table load.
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
		/// 테이블 번호(no)로 데이터를 찾아내 TableShopCardDataDataDLData 클래스를 반환한다. 데이터가 없을 경우에는 null을 반환
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 TableShopCardDataDataDLData</returns>
		public static TableShopCardDataData GetData(int tableNo)
		{
			// An unknown number returns null here; the getters below throw after logging.
			if (!instance._sheet.ContainsKey(tableNo))
				return null;

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// 테이플 전체를 반환한다.
		/// </summary>
		/// <returns>테이블 전체를 Dictionary</returns>
		public static Dictionary<int, TableShopCardDataData> GetSheet()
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
		/// 테이블 번호(no)로 데이터를 찾아 shopCardRarityData를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 shopCardRarityData</returns>
		public static CardRarity GetShopCardRarityData(int tableNo)
		{
			// The error log does not stop the lookup, so an unknown key still throws
			// KeyNotFoundException.
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].shopCardRarityData;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 advertisementRarityLimitLink를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 advertisementRarityLimitLink</returns>
		public static int GetAdvertisementRarityLimitLink(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].advertisementRarityLimitLink;
		}
	}
}

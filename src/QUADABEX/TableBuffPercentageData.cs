/*
 * Turns one tab-split row of the buff percentage table into a read-only record. Columns 0 to 2
 * give the number, buff type and included rarity, and columns 3 to 12 are read as five
 * rarity/percentage pairs whose "-1" cells are skipped; TableBuffPercentage keys each record by
 * no.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QUADABEX
{
    //811 버프 퍼센테이지 테이블에 대한 내용을 담고있는 Data Structure
    public class TableBuffPercentageData
	{
		protected int _no;
		protected ShopBuffType _buffPercentageType;
		protected CardRarity _cardIncludeRarity;
		protected List<CardRarity> _cardRarityList;
		protected List<float> _buffPercentageList;
	
		/// <summary>
		/// splitData needs at least 13 cells or indexing throws. The two lists fill independently,
		/// so column 3 = "2", 4 = "0.3", 5 = "-1", 6 = "0.5" gives cardRarityList [(CardRarity)2]
		/// and buffPercentageList [0.3, 0.5], and their positions need not line up.
		/// </summary>
		public TableBuffPercentageData(string[] splitData)
		{
			_cardRarityList = new List<CardRarity>();
			_buffPercentageList = new List<float>();

			_no = Convert.ToInt32(splitData[0]);
			_buffPercentageType = (ShopBuffType)Convert.ToInt32(splitData[1]);
			_cardIncludeRarity = (CardRarity)Convert.ToInt32(splitData[2]);
			if (splitData[3] != "-1")
				_cardRarityList.Add((CardRarity)Convert.ToInt32(splitData[3]));
			if (splitData[4] != "-1")
				_buffPercentageList.Add(Convert.ToSingle(splitData[4], CultureInfo.InvariantCulture));
			if (splitData[5] != "-1")
				_cardRarityList.Add((CardRarity)Convert.ToInt32(splitData[5]));
			if (splitData[6] != "-1")
				_buffPercentageList.Add(Convert.ToSingle(splitData[6], CultureInfo.InvariantCulture));
			if (splitData[7] != "-1")
				_cardRarityList.Add((CardRarity)Convert.ToInt32(splitData[7]));
			if (splitData[8] != "-1")
				_buffPercentageList.Add(Convert.ToSingle(splitData[8], CultureInfo.InvariantCulture));
			if (splitData[9] != "-1")
				_cardRarityList.Add((CardRarity)Convert.ToInt32(splitData[9]));
			if (splitData[10] != "-1")
				_buffPercentageList.Add(Convert.ToSingle(splitData[10], CultureInfo.InvariantCulture));
			if (splitData[11] != "-1")
				_cardRarityList.Add((CardRarity)Convert.ToInt32(splitData[11]));
			if (splitData[12] != "-1")
				_buffPercentageList.Add(Convert.ToSingle(splitData[12], CultureInfo.InvariantCulture));
		}

		public int no { get { return _no; } }
		public ShopBuffType buffPercentageType { get { return _buffPercentageType; } }
		public CardRarity cardIncludeRarity { get { return _cardIncludeRarity; } }
		/// <summary>
		/// Returns the stored list itself, so a caller that edits it changes what
		/// TableBuffPercentage's order accessors see.
		/// </summary>
		public List<CardRarity> cardRarityList { get { return _cardRarityList; } }
		public List<float> buffPercentageList { get { return _buffPercentageList; } }
	}
}

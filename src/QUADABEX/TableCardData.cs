/*
 * Holds one card row of a tab-separated table, parsed by position from a string array. Cells 0 to
 * 12 are scalar card settings, cells 13 to 48 are twelve repeating groups of unit link, return
 * mana and unit link stat, and cells 49 to 67 are frame, resource, text and sound settings. Every
 * value is fixed after construction except the five text fields that ChangeLocalizeData overwrites
 * with a localized set. Properties expose the fields directly, and the three lists are handed out
 * by reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QUADABEX
{
    public class TableCardData
	{
		#region 기획서 필드
		protected int _no;
		protected string _name;
		protected UnitSummonType _unitSummonType;
		protected IPType _iPType;
		protected CardPublicType _cardPublicType;
		protected CardRarity _rarity;
		protected int _cardChangeTime;
		protected UnitLocationType _unitLocationType;
		protected float _summonCoolTime;
		protected int _summonCost;
		protected int _table115Link;
		protected SummonRangeActivateType _summonRangeActivateType;
		protected float _summonRangeValue;
		/// <summary>
		/// Built from the first cell of each group (cells 13, 16, …, 46); a "-1" cell adds nothing,
		/// so the list holds zero to twelve entries.
		/// </summary>
		protected List<int> _unitLinkList;
		/// <summary>
		/// Same grouping, from cells 14, 17, …, 47, read as invariant-culture floats.
		/// </summary>
		protected List<float> _returnManaList;
		/// <summary>
		/// Same grouping, from cells 15, 18, …, 48.
		/// </summary>
		protected List<int> _unitLinkStatList;

		protected CardFrameType _cardFrame;
		protected string _thumbnailResourceRoute;
		protected string _thumbnailResourceName;
		protected string _subThumbnailResourceName;
		protected int _unitInfo;
		protected string _simpleDescription;
		protected string _unitFeature;
		protected string _skillIconRoute;
		protected string _skillIconlResourceName;
		protected string _skillName;
		protected string _skillDescription;
		protected string _preStartUnitSound;
		protected float _preStartUnitDelayTime;
		protected string _startUnitSound;
		protected float _startUnitDelayTime;
		protected string _preStartEffectSound;
		protected float _preStartEffectDelayTime;
		protected string _startEffectSound;
		protected float _startEffectDelayTime;
		#endregion

		/// <summary>
		/// 생성자
		/// </summary>
		public TableCardData(string[] splitData)
		{
			// The lists are created before any parsing so that groups made only of "-1" cells
			// leave empty lists rather than null.
			_unitLinkList = new List<int>();
			_returnManaList = new List<float>();
			_unitLinkStatList = new List<int>();

			// splitData must have at least 68 cells: a shorter array throws
			// IndexOutOfRangeException, a non-numeric cell in a parsed column throws
			// FormatException, and nothing here catches either.
			_no = Convert.ToInt32(splitData[0]);
			// Stored as given; this and the other raw text cells keep any literal backslash-n
			// pair, since no escape replacement happens in this class.
			_name = splitData[1];
			// Enum casts do not check range, so a number with no matching member is stored as that
			// raw value.
			_unitSummonType = (UnitSummonType)Convert.ToInt32(splitData[2]);
			_iPType = (IPType) Convert.ToInt32(splitData[3]);
			_cardPublicType = (CardPublicType)Convert.ToInt32(splitData[4]);
			_rarity = (CardRarity)Convert.ToInt32(splitData[5]);
			_cardChangeTime = Convert.ToInt32(splitData[6]);
			_unitLocationType = (UnitLocationType)Convert.ToInt32(splitData[7]);
			_summonCoolTime = Convert.ToSingle(splitData[8], CultureInfo.InvariantCulture);
			_summonCost = Convert.ToInt32(splitData[9]);
			_table115Link = Convert.ToInt32(splitData[10]);
			_summonRangeActivateType = (SummonRangeActivateType)Convert.ToInt32(splitData[11]);
			_summonRangeValue = Convert.ToSingle(splitData[12], CultureInfo.InvariantCulture);
			// Each cell of each group is tested on its own, so the three lists can differ in
			// length and their indexes need not match. Cells 13 = "1001", 14 = "2.5", 15 = "-1"
			// with every other group "-1" give unitLinkList [1001], returnManaList [2.5] and an
			// empty unitLinkStatList. Only the exact text "-1" is skipped; " -1" or "-1.0" goes to
			// the converter.
			if (splitData[13] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[13]));
			if (splitData[14] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[14], CultureInfo.InvariantCulture));
			if (splitData[15] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[15]));
			if (splitData[16] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[16]));
			if (splitData[17] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[17], CultureInfo.InvariantCulture));
			if (splitData[18] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[18]));
			if (splitData[19] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[19]));
			if (splitData[20] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[20], CultureInfo.InvariantCulture));
			if (splitData[21] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[21]));
			if (splitData[22] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[22]));
			if (splitData[23] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[23], CultureInfo.InvariantCulture));
			if (splitData[24] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[24]));
			if (splitData[25] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[25]));
			if (splitData[26] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[26], CultureInfo.InvariantCulture));
			if (splitData[27] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[27]));
			if (splitData[28] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[28]));
			if (splitData[29] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[29], CultureInfo.InvariantCulture));
			if (splitData[30] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[30]));
			if (splitData[31] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[31]));
			if (splitData[32] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[32], CultureInfo.InvariantCulture));
			if (splitData[33] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[33]));
			if (splitData[34] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[34]));
			if (splitData[35] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[35], CultureInfo.InvariantCulture));
			if (splitData[36] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[36]));
			if (splitData[37] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[37]));
			if (splitData[38] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[38], CultureInfo.InvariantCulture));
			if (splitData[39] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[39]));
			if (splitData[40] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[40]));
			if (splitData[41] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[41], CultureInfo.InvariantCulture));
			if (splitData[42] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[42]));
			if (splitData[43] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[43]));
			if (splitData[44] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[44], CultureInfo.InvariantCulture));
			if (splitData[45] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[45]));
			if (splitData[46] != "-1")
				_unitLinkList.Add(Convert.ToInt32(splitData[46]));
			if (splitData[47] != "-1")
				_returnManaList.Add(Convert.ToSingle(splitData[47], CultureInfo.InvariantCulture));
			// Cell 48 closes the twelfth group; fixed positions resume at cell 49.
			if (splitData[48] != "-1")
				_unitLinkStatList.Add(Convert.ToInt32(splitData[48]));
			// Of the remaining cells, 53, 61, 63, 65 and 67 are parsed as numbers and the rest are
			// stored as raw text.
			_cardFrame = (CardFrameType)Convert.ToInt32(splitData[49]);
			_thumbnailResourceRoute = splitData[50];
			_thumbnailResourceName = splitData[51];
			_subThumbnailResourceName = splitData[52];
			_unitInfo = Convert.ToInt32(splitData[53]);
			_simpleDescription = splitData[54];
			_unitFeature = splitData[55];
			_skillIconRoute = splitData[56];
			_skillIconlResourceName = splitData[57];
			_skillName = splitData[58];
			_skillDescription = splitData[59];
			_preStartUnitSound = splitData[60];
			// Convert.ToSingle uses the invariant culture, so a decimal comma locale reads "0.5"
			// the same.
			_preStartUnitDelayTime = Convert.ToSingle(splitData[61], CultureInfo.InvariantCulture);
			_startUnitSound = splitData[62];
			_startUnitDelayTime = Convert.ToSingle(splitData[63], CultureInfo.InvariantCulture);
			_preStartEffectSound = splitData[64];
			_preStartEffectDelayTime = Convert.ToSingle(splitData[65], CultureInfo.InvariantCulture);
			_startEffectSound = splitData[66];
			_startEffectDelayTime = Convert.ToSingle(splitData[67], CultureInfo.InvariantCulture);
		}

		#region 기획서 프로퍼티
		public int no { get { return _no; } }
		public string name { get { return _name; } }
		public UnitSummonType unitSummonType { get { return _unitSummonType; } }
		public IPType iPType { get { return _iPType; } }
		public CardPublicType cardPublicType { get { return _cardPublicType; } }
		public CardRarity rarity { get { return _rarity; } }
		public int cardChangeTime { get { return _cardChangeTime; } }
		public UnitLocationType unitLocationType { get { return _unitLocationType; } }
		public float summonCoolTime { get { return _summonCoolTime; } }
		public int summonCost { get { return _summonCost; } }
		public int table115Link { get { return _table115Link; } }
		public SummonRangeActivateType summonRangeActivateType { get { return _summonRangeActivateType; } }
		public float summonRangeValue { get { return _summonRangeValue; } }
		/// <summary>
		/// This and the next two properties return the internal lists, so edits by a caller change
		/// the card data for every other reader.
		/// </summary>
		public List<int> unitLinkList { get { return _unitLinkList; } }
		public List<float> returnManaList { get { return _returnManaList; } }
		public List<int> unitLinkStatList { get { return _unitLinkStatList; } }
		public CardFrameType cardFrame { get { return _cardFrame; } }
		public string thumbnailResourceRoute { get { return _thumbnailResourceRoute; } }
		public string thumbnailResourceName { get { return _thumbnailResourceName; } }
		public string subThumbnailResourceName { get { return _subThumbnailResourceName; } }
		public int unitInfo { get { return _unitInfo; } }
		public string simpleDescription { get { return _simpleDescription; } }
		public string unitFeature { get { return _unitFeature; } }
		public string skillIconRoute { get { return _skillIconRoute; } }
		public string skillIconlResourceName { get { return _skillIconlResourceName; } }
		public string skillName { get { return _skillName; } }
		public string skillDescription { get { return _skillDescription; } }
		public string preStartUnitSound { get { return _preStartUnitSound; } }
		public float preStartUnitDelayTime { get { return _preStartUnitDelayTime; } }
		public string startUnitSound { get { return _startUnitSound; } }
		public float startUnitDelayTime { get { return _startUnitDelayTime; } }
		public string preStartEffectSound { get { return _preStartEffectSound; } }
		public float preStartEffectDelayTime { get { return _preStartEffectDelayTime; } }
		public string startEffectSound { get { return _startEffectSound; } }
		public float startEffectDelayTime { get { return _startEffectDelayTime; } }
		#endregion

		/// <summary>
		/// Overwrites name, simpleDescription, unitFeature, skillName and skillDescription from
		/// entries 0 to 4 in that order. With fewer than five entries it throws
		/// ArgumentOutOfRangeException partway, leaving the fields already assigned changed.
		/// Entries past index 4 are ignored, and no other field, including resource names and
		/// sounds, is touched.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_name = localizeString[0];
			_simpleDescription = localizeString[1];
			_unitFeature = localizeString[2];
			_skillName = localizeString[3];
			_skillDescription = localizeString[4];
		}
	}
}

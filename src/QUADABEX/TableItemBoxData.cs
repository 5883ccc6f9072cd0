/*
 * Parses one tab-separated row of an item-box sheet into typed fields and exposes them through
 * read-only properties. Columns 9 to 38 hold fifteen pairs of a reward link and a probability. The
 * constructor collects these pairs into two lists and drops each column whose text is exactly
 * "-1". After construction, ChangeLocalizeData is the only member that changes state: it replaces
 * the two text fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QUADABEX
{
	//Table ↓
	public class TableItemBoxData
	{
		/// <summary>
		/// The fields are protected, so a derived class can change parsed values. Other code reads
		/// them only through the getters.
		/// </summary>
		protected int _no;
		protected string _itemBoxString;
		protected string _itemBoxRoute;
		protected string _itemBoxImageName;
		protected string _itemBoxPackRoute;
		protected string _itemBoxPackImageName;
		protected string _itemBoxPackSoundName;
		protected ItemProvideType _itemProvideType;
		protected int _itemProvideTypeValue;
		/// <summary>
		/// Holds the set reward columns in column order, so index 0 is the first column among 11,
		/// 13 and so on to 37 whose text isn't "-1".
		/// </summary>
		protected List<int> _rewardLinkList = new List<int>();
		protected List<float> _itemProbabilityList = new List<float>();
		protected string _itemBoxDatailsString;

		public TableItemBoxData(string[] splitData)
		{
			// Fields are read by position, so a row needs at least 40 fields or indexing throws
			// IndexOutOfRangeException. Convert.ToInt32 throws FormatException on text that isn't
			// an integer.
			_no = Convert.ToInt32(splitData[0]);
			_itemBoxString = splitData[1];
			_itemBoxRoute = splitData[2];
			_itemBoxImageName = splitData[3];
			_itemBoxPackRoute = splitData[4];
			_itemBoxPackImageName = splitData[5];
			_itemBoxPackSoundName = splitData[6];
			// The integer is cast to the enum without a range check, so a number with no named
			// member is kept as it is.
			_itemProvideType = (ItemProvideType)Convert.ToInt32(splitData[7]);
			_itemProvideTypeValue = Convert.ToInt32(splitData[8]);

			// The two lists are filled independently, and "-1" is matched as exact text. For
			// example, columns 9 to 14 of 101, 0.5, -1, -1, 102, 0.3 give rewards [101, 102] and
			// probabilities [0.5, 0.3]. If only one column of a pair is "-1", the two lists stop
			// lining up by index.
			if (splitData[9] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[9]));
			}
			if (splitData[10] != "-1")
			{
				// Convert.ToSingle uses the invariant culture, so a decimal point is read
				// the same where the comma is the decimal separator.
				_itemProbabilityList.Add(Convert.ToSingle(splitData[10], CultureInfo.InvariantCulture));
			}
			if (splitData[11] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[11]));
			}
			if (splitData[12] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[12], CultureInfo.InvariantCulture));
			}
			if (splitData[13] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[13]));
			}
			if (splitData[14] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[14], CultureInfo.InvariantCulture));
			}
			if (splitData[15] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[15]));
			}
			if (splitData[16] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[16], CultureInfo.InvariantCulture));
			}
			if (splitData[17] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[17]));
			}
			if (splitData[18] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[18], CultureInfo.InvariantCulture));
			}
			if (splitData[19] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[19]));
			}
			if (splitData[20] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[20], CultureInfo.InvariantCulture));
			}
			if (splitData[21] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[21]));
			}
			if (splitData[22] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[22], CultureInfo.InvariantCulture));
			}
			if (splitData[23] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[23]));
			}
			if (splitData[24] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[24], CultureInfo.InvariantCulture));
			}
			if (splitData[25] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[25]));
			}
			if (splitData[26] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[26], CultureInfo.InvariantCulture));
			}
			if (splitData[27] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[27]));
			}
			if (splitData[28] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[28], CultureInfo.InvariantCulture));
			}
			if (splitData[29] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[29]));
			}
			if (splitData[30] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[30], CultureInfo.InvariantCulture));
			}
			if (splitData[31] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[31]));
			}
			if (splitData[32] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[32], CultureInfo.InvariantCulture));
			}
			if (splitData[33] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[33]));
			}
			if (splitData[34] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[34], CultureInfo.InvariantCulture));
			}
			if (splitData[35] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[35]));
			}
			if (splitData[36] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[36], CultureInfo.InvariantCulture));
			}
			if (splitData[37] != "-1")
			{
				_rewardLinkList.Add(Convert.ToInt32(splitData[37]));
			}
			if (splitData[38] != "-1")
			{
				_itemProbabilityList.Add(Convert.ToSingle(splitData[38], CultureInfo.InvariantCulture));
			}
			// Column 39 comes right after the last reward/probability pair, so it is the 40th
			// field read.
			_itemBoxDatailsString = splitData[39];
		}

		public int no
		{
			get { return _no; }
		}

		public string itemBoxString
		{
			get { return _itemBoxString; }
		}

		public string itemBoxRoute
		{
			get { return _itemBoxRoute; }
		}

		public string itemBoxImageName
		{
			get { return _itemBoxImageName; }
		}

		public string itemBoxPackRoute
		{
			get { return _itemBoxPackRoute; }
		}

		public string itemBoxPackImageName
		{
			get { return _itemBoxPackImageName; }
		}

		public string itemBoxPackSoundName
		{
			get { return _itemBoxPackSoundName; }
		}

		public ItemProvideType itemProvideType
		{
			get { return _itemProvideType; }
		}

		public int itemProvideTypeValue
		{
			get { return _itemProvideTypeValue; }
		}

		public List<int> rewardLinkList
		{
			get { return _rewardLinkList; }
		}

		public List<float> itemProbabilityList
		{
			get { return _itemProbabilityList; }
		}

		public string itemBoxDatailsString
		{
			get { return _itemBoxDatailsString; }
		}

		public void ChangeLocalizeData(List<string> localizeString)
		{
			// Index 0 replaces the item-box string and index 1 the details string. The list needs
			// at least two entries, and all other fields keep their parsed values.
			_itemBoxString = localizeString[0];
			_itemBoxDatailsString = localizeString[1];
		}
	}
	//Table ↑
}

using UnityEngine;
using System;
using System.Collections.Generic;

namespace QUADABEX
{
	//------------------------------------------------------------------------------------
	// class  : TableCardSpecialRenewal / extends TableSingleton<TableCardSpecialRenewal>
	//------------------------------------------------------------------------------------

	internal class TableCardSpecialRenewal : TableSingleton<TableCardSpecialRenewal>
	{
		//	member field

		private LocalizingNations _localize;
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		private Dictionary<int, TableCardSpecialRenewalData> _sheet = new Dictionary<int, TableCardSpecialRenewalData>();

		//	constructor

		public TableCardSpecialRenewal()
		{
		    string resourcePath = "tabledata/58_CardSpecialRenewal";

		    TextAsset tableText = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

            string[] lines = tableText.text.Split('\n');
		    // Starts at 1 because the first line is the header row.
		    for(int index = 1; index < lines.Length; index++)
		    {
                // Splitting on '\r' and taking the first piece strips the carriage return left by
                // CRLF line endings.
                string[] line = lines[index].Split('\r');
                string[] splitData = line[0].Split('\t');

                // Blank lines, including the empty piece after a trailing newline, yield a single
                // field and are skipped.
                if(splitData.Length <= 1)
                    continue;

                TableCardSpecialRenewalData data = new TableCardSpecialRenewalData(splitData);

                // A duplicate row number makes Add throw and aborts construction of the table.
                _sheet.Add(data.no, data);
            }

            // Text columns are filled from the per-language file after the base rows exist, since
            // ReloadStringSheet writes into existing rows.
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        //	public method

        public LocalizingNations localize
        {
            get { return _localize; }
        }

        //------------------------------------------------------------------------------------

        static public int GetTableCount()
        {
            return instance._sheet.Count;
        }

        /// <summary>
        /// Returns null for an unknown row instead of throwing; the per-field getters below do
        /// throw.
        /// </summary>
        static public TableCardSpecialRenewalData GetData(int tableNo)
        {
            if(!instance._sheet.ContainsKey(tableNo))
                return null;

            return instance._sheet[tableNo];
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers that modify it change the table for
        /// everyone.
        /// </summary>
        static public Dictionary<int, TableCardSpecialRenewalData> GetSheet()
        {
            return instance._sheet;
        }

        static public int GetNo(int tableNo)
        {
            // Only logs an unknown key; the indexer below still throws KeyNotFoundException, so
            // callers that can pass absent keys should use GetData, which returns null instead.
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].no;
        }

		static public int GetBaseCardIndex(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].baseCardIndex;
        }

		static public int GetSpecialDefaultValue(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].specialDefaultValue;
        }

		static public int GetSpecialSlotMaxValue(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].specialSlotMaxValue;
        }

		static public int GetPlayerAddSlotActivateValue(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].playerAddSlotActivateValue;
        }

		static public int GetKingdomAddSlotActivateValue(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].kingdomAddSlotActivateValue;
        }

		static public List<SpecialType> GetSpecialTypeList(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].specialTypeList;
        }

		/// <param name="order">0 ~ 4</param>
		static public SpecialType GetSpecialTypeByOrder(int tableNo, int order)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            // Order indexes the parsed list, which may be shorter than five when columns held -1,
            // so an order past its Count throws ArgumentOutOfRangeException.
            return instance._sheet[tableNo].specialTypeList[order];
        }

		static public List<string> GetSpecialSlotNameList(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            // Text is refreshed lazily here, so a language change takes effect on the next name
            // lookup rather than when the language is switched.
            if(instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);

            return instance._sheet[tableNo].specialSlotNameList;
        }

		/// <param name="order">0 ~ 4</param>
		static public string GetSpecialSlotNameByOrder(int tableNo, int order)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            if(instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);

            return instance._sheet[tableNo].specialSlotNameList[order];
        }

		static public List<int> GetSpecialSlotLinkList(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].specialSlotLinkList;
        }

		/// <param name="order">0 ~ 4</param>
		static public int GetSpecialSlotLinkByOrder(int tableNo, int order)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].specialSlotLinkList[order];
        }

		static public List<int> GetSpecialUnitLinkList(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].specialUnitLinkList;
        }

		/// <param name="order">0 ~ 4</param>
		static public int GetSpecialUnitLinkByOrder(int tableNo, int order)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            return instance._sheet[tableNo].specialUnitLinkList[order];
        }

        public void ReloadStringSheet(LocalizingNations nation)
        {
            // Early return keyed only on the language, so calling again with the current language
            // never reloads the file; the first call in the constructor always loads because
            // _localize starts at the enum's default value only if that differs from the chosen
            // language.
            if(_localize == nation)
                return;

            // The language is recorded before the file is read, so if loading or parsing throws
            // partway, later calls with the same language skip the reload and rows not yet
            // processed keep their previous text.
            _localize = nation;
            _stringSheet.Clear();

			string resourcePath = "tabledatalocalize/58_CardSpecialRenewal_" + nation.ToString();

            TextAsset tableText = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

            string[] lines = tableText.text.Split('\n');
		    for(int index = 1; index < lines.Length; index++)
		    {
                string[] line = lines[index].Split('\r');
                string[] splitData = line[0].Split('\t');

                if(splitData.Length <= 1)
                    continue;

                // A row whose number cannot be parsed is logged with its line index and skipped;
                // other rows still load.
                int no = 0;
                try
                {
                    no = Convert.ToInt32(splitData[0]);
                }
                catch (Exception e)
                {
                    Debug.LogError("[TableCardSpecialRenewalData] Exception, Message = " + e.Message + " Line = " + index);
                    continue;
                }

                List<string> stringList = new List<string>();

		        // Column 0 is the row number, so the string list starts at column 1; a literal
		        // backslash-n in the sheet becomes a real line break, e.g. "Slot\nOpen" shows on
		        // two lines.
		        for(int arrayIndex = 1; arrayIndex < splitData.Length; arrayIndex++)
                    stringList.Add(splitData[arrayIndex].Replace("\\n", "\n"));

                _stringSheet.Add(no, stringList);

                // Assumes every row number in the localized file also exists in the base table; a
                // row present only in the localized file makes this indexer throw, and a duplicate
                // number makes the Add above throw, leaving the language already switched.
                _sheet[no].ChangeLocalizeData(stringList);
            }
        }
    }

    //------------------------------------------------------------------------------------

	/////////////////////////////////////////////////////////////////////////////////////
	//
	//	TableCardUpgradeCost Table Underlying Data Using C#
	//
	//	Do not add, fix
	//
	/////////////////////////////////////////////////////////////////////////////////////

	public class TableCardUpgradeCostData
    {
		//	member field

		protected int	_no;
		protected CardRarity	_rarity;
		protected int	_maxLevel;
		protected int	_maxCardValue;
		protected int	_maxCardValueExcessReturnGold;
		protected List<int>	_nextUpgradeCostList = new List<int>();
		protected List<int>	_upgradeEXPList = new List<int>();

        //	constructor

	    public TableCardUpgradeCostData(string[] splitData)
        {
			_no	=	Convert.ToInt32(splitData[0]);
			// The integer is cast without range checking, so a value not defined in CardRarity is
			// kept as an unnamed enum value.
			_rarity	=	(CardRarity)Convert.ToInt32(splitData[1]);
			_maxLevel	=	Convert.ToInt32(splitData[2]);
			_maxCardValue	=	Convert.ToInt32(splitData[3]);
			_maxCardValueExcessReturnGold	=	Convert.ToInt32(splitData[4]);
			// Columns 5 to 19 hold up to fifteen upgrade costs; a "-1" cell is left out rather
			// than stored, so the list only holds the filled cells and later indexes shift if a -1
			// sits between values.
			if(splitData[5] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[5]) );
			if(splitData[6] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[6]) );
			if(splitData[7] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[7]) );
			if(splitData[8] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[8]) );
			if(splitData[9] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[9]) );
			if(splitData[10] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[10]) );
			if(splitData[11] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[11]) );
			if(splitData[12] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[12]) );
			if(splitData[13] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[13]) );
			if(splitData[14] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[14]) );
			if(splitData[15] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[15]) );
			if(splitData[16] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[16]) );
			if(splitData[17] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[17]) );
			if(splitData[18] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[18]) );
			if(splitData[19] != "-1")
				_nextUpgradeCostList.Add( Convert.ToInt32(splitData[19]) );
			// Columns 20 to 34 hold up to fifteen experience values, with the same "-1" skipping,
			// so a row needs at least 35 columns or this constructor throws
			// IndexOutOfRangeException.
			if(splitData[20] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[20]) );
			if(splitData[21] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[21]) );
			if(splitData[22] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[22]) );
			if(splitData[23] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[23]) );
			if(splitData[24] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[24]) );
			if(splitData[25] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[25]) );
			if(splitData[26] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[26]) );
			if(splitData[27] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[27]) );
			if(splitData[28] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[28]) );
			if(splitData[29] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[29]) );
			if(splitData[30] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[30]) );
			if(splitData[31] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[31]) );
			if(splitData[32] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[32]) );
			if(splitData[33] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[33]) );
			if(splitData[34] != "-1")
				_upgradeEXPList.Add( Convert.ToInt32(splitData[34]) );
        }

		//	public method

		public int no
		{
			get { return _no; }
		}
		public CardRarity rarity
		{
			get { return _rarity; }
		}
		public int maxLevel
		{
			get { return _maxLevel; }
		}
		public int maxCardValue
		{
			get { return _maxCardValue; }
		}
		public int maxCardValueExcessReturnGold
		{
			get { return _maxCardValueExcessReturnGold; }
		}
		public List<int> nextUpgradeCostList
		{
			get { return _nextUpgradeCostList; }
		}
		public List<int> upgradeEXPList
		{
			get { return _upgradeEXPList; }
		}
    }

    internal class TableCardUpgradeCost : TableSingleton<TableCardUpgradeCost>
	{
		//	member field
		private LocalizingNations _localize;
		private Dictionary<int, TableCardUpgradeCostData> _sheet = new Dictionary<int, TableCardUpgradeCostData>();

		//	constructor

		public TableCardUpgradeCost()
		{
			// This table has no localized text, so there is no string sheet and localize stays at
			// its default value.
			string resourcePath = "tabledata/53_CardUpgradeCost";
			TextAsset tableText = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);
			string[] lines = tableText.text.Split('\n');
			for(int index = 1; index < lines.Length; index++)
			{
				string[] line = lines[index].Split('\r');
				string[] splitData = line[0].Split('\t');
				if(splitData.Length <= 1)
					continue;
				TableCardUpgradeCostData data = new TableCardUpgradeCostData(splitData);
				_sheet.Add(data.no, data);
			}
		}

		//	public method

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		//------------------------------------------------------------------------------------

		static public int GetTableCount()
		{
			return instance._sheet.Count;
		}

		// You can get Table record data
		
		static public TableCardUpgradeCostData GetData(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
				return null;
			return instance._sheet[tableNo];
		}
		
		static public Dictionary<int, TableCardUpgradeCostData> GetSheet()
		{
			return instance._sheet;
		}

		static public int GetNo(int tableNo)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].no;
		}

		static public CardRarity GetRarity(int tableNo)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].rarity;
		}

		static public int GetMaxLevel(int tableNo)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].maxLevel;
		}

		static public int GetMaxCardValue(int tableNo)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].maxCardValue;
		}

		static public int GetMaxCardValueExcessReturnGold(int tableNo)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].maxCardValueExcessReturnGold;
		}

		static public List<int> GetNextUpgradeCostList(int tableNo)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].nextUpgradeCostList;
		}

        /// <param name="order">0 ~ 14</param>
		static public int GetNextUpgradeCostByOrder(int tableNo, int order)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			// The documented 0 to 14 range holds only when no cost cell was "-1"; the real bound
			// is the list's Count.
			return instance._sheet[tableNo].nextUpgradeCostList[order];
		}

		static public List<int> GetUpgradeEXPList(int tableNo)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].upgradeEXPList;
		}

        /// <param name="order">0 ~ 14</param>
		static public int GetUpgradeEXPByOrder(int tableNo, int order)
		{
			if(!(instance._sheet.ContainsKey(tableNo)))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].upgradeEXPList[order];
		}
	}

    //------------------------------------------------------------------------------------

	/////////////////////////////////////////////////////////////////////////////////////
	//
	//	TableContentsClientError Table Underlying Data Using C#
	//
	//	Do not add, fix
	//
	/////////////////////////////////////////////////////////////////////////////////////

	public class TableContentsClientErrorData
    {
		//	member field

		protected int	_no;
		protected ContentsClientError	_clientErrorCode;
		protected string	_message;

        //	constructor

	    public TableContentsClientErrorData(string[] splitData)
        {
			_no	=	Convert.ToInt32(splitData[0]);
			_clientErrorCode	=	(ContentsClientError)Convert.ToInt32(splitData[1]);
			_message	=	splitData[2];
        }

		//	public method

		public int no
		{
			get { return _no; }
		}
		public ContentsClientError clientErrorCode
		{
			get { return _clientErrorCode; }
		}
		public string message
		{
			get { return _message; }
		}

        public void ChangeLocalizeData(List<string> localizeString)
        {
			// Only the first localized column is used; an empty localized row would throw here.
			_message = localizeString[0];
        }
    }

    internal class TableContentsClientError : TableSingleton<TableContentsClientError>
	{
		//	member field

		private LocalizingNations _localize;
		private Dictionary<int, List<string> > _stringSheet = new Dictionary<int, List<string> >();
		private Dictionary<int, TableContentsClientErrorData> _sheet = new Dictionary<int, TableContentsClientErrorData>();

		//	constructor

		public TableContentsClientError()
		{
			string resourcePath = "tabledata/1004_ContentsClientError";

			TextAsset tableText = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] lines = tableText.text.Split('\n');
			for(int index = 1; index < lines.Length; index++)
			{
				string[] line = lines[index].Split('\r');
				string[] splitData = line[0].Split('\t');

				// Blank lines yield one field and are skipped; a row with two fields still throws
				// in the data constructor, which reads column 2.
				if(splitData.Length <= 1)
					continue;

				TableContentsClientErrorData data = new TableContentsClientErrorData(splitData);

				_sheet.Add(data.no, data);
			}

			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}

		//	public method

		public LocalizingNations localize
		{
			get { return _localize; }
		}

        //------------------------------------------------------------------------------------

        static public int GetTableCount()
        {
            return instance._sheet.Count;
        }

        // Table 레코드 데이터를 얻어올 수 있다.

        static public TableContentsClientErrorData GetData(int tableNo)
        {
            if(!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }

        static public Dictionary<int, TableContentsClientErrorData> GetSheet()
        {
            return instance._sheet;
        }

        static public int GetNo(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].no;
        }

        static public ContentsClientError GetClientErrorCode(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].clientErrorCode;
        }

        static public string GetMessage(int tableNo)
        {
            if(!(instance._sheet.ContainsKey(tableNo)))
                Debug.LogError("The key is not valid : " + tableNo);

            if(instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);

            return instance._sheet[tableNo].message;
        }

        public void ReloadStringSheet(LocalizingNations nation)
        {
            if(_localize == nation)
                return;
            _localize = nation;
            _stringSheet.Clear();

			string resourcePath = "tabledatalocalize/1004_ContentsClientError_" + nation.ToString();

			TextAsset tableText = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] lines = tableText.text.Split('\n');
			for(int index = 1; index < lines.Length; index++)
			{
				string[] line = lines[index].Split('\r');
				string[] splitData = line[0].Split('\t');

				if(splitData.Length <= 1)
					continue;

				int no = 0;
				try
				{
					no = Convert.ToInt32(splitData[0]);
				}
				catch (Exception e)
				{
					Debug.LogError("[TableContentsClientErrorData] Exception, Message = " + e.Message + " Line = " + index);
					continue;
				}

				List<string> stringList = new List<string>();
				for(int arrayIndex = 1; arrayIndex < splitData.Length; arrayIndex++)
					stringList.Add(splitData[arrayIndex].Replace("\\n", "\n"));

				_stringSheet.Add(no, stringList);
				// Assumes each localized row number exists in the base table; otherwise the
				// indexer throws.
				_sheet[no].ChangeLocalizeData(stringList);
			}
        }
	}
#if SECOND_COPY // TableContentsExplanationData is built from TableContentsExplanation.cs

    //------------------------------------------------------------------------------------

    /////////////////////////////////////////////////////////////////////////////////////
	//
	//	TableContentsExplanation Table Underlying Data Using C#
	//
	//	Do not add, fix
	//
	/////////////////////////////////////////////////////////////////////////////////////

	public class TableContentsExplanationData
    {
		//	member field

		protected int	_no;
		protected LadderTier	_speechBubbleTierLimit;
		protected SpeechBubbleImgConditionType	_speechBubbleImgCondition;
		protected SpeechBubbleImgOnType	_speechBubbleOnType;
		protected int	_speechBubbleImgFlow;
		protected List<SpeechBubbleImgType>	_speechBubbleImgTypeList = new List<SpeechBubbleImgType>();
		protected List<string>	_speechBubbleImgList = new List<string>();
		protected List<float>	_speechBubbleImgXLocationList = new List<float>();
		protected List<float>	_speechBubbleImgYLocationList = new List<float>();
		protected List<float>	_speechBubbleImgPlayTimeList = new List<float>();
		protected List<float>	_speechBubbleImgExposureList = new List<float>();
		protected List<string>	_speechBubbleImgStringList = new List<string>();

        //	constructor

	    public TableContentsExplanationData(string[] splitData)
        {
			_no	=	Convert.ToInt32(splitData[0]);
			_speechBubbleTierLimit	=	(LadderTier)Convert.ToInt32(splitData[1]);
			_speechBubbleImgCondition	=	(SpeechBubbleImgConditionType)Convert.ToInt32(splitData[2]);
			_speechBubbleOnType	=	(SpeechBubbleImgOnType)Convert.ToInt32(splitData[3]);
			_speechBubbleImgFlow	=	Convert.ToInt32(splitData[4]);
			// Columns 5 to 11 describe the first bubble image and columns 12 to 18 the second, one
			// value per list; each "-1" is dropped independently, so the lists can differ in
			// length and index i in one list need not match index i in another.
			if(splitData[5] != "-1")
				_speechBubbleImgTypeList.Add( (SpeechBubbleImgType)Convert.ToInt32(splitData[5]) );
			if(splitData[6] != "-1")
				_speechBubbleImgList.Add( splitData[6]);
			if(splitData[7] != "-1")
				_speechBubbleImgXLocationList.Add( Convert.ToSingle(splitData[7]) );
			if(splitData[8] != "-1")
				_speechBubbleImgYLocationList.Add( Convert.ToSingle(splitData[8]) );
			if(splitData[9] != "-1")
				_speechBubbleImgPlayTimeList.Add( Convert.ToSingle(splitData[9]) );
			if(splitData[10] != "-1")
				_speechBubbleImgExposureList.Add( Convert.ToSingle(splitData[10]) );
			if(splitData[11] != "-1")
				_speechBubbleImgStringList.Add( splitData[11]);
			if(splitData[12] != "-1")
				_speechBubbleImgTypeList.Add( (SpeechBubbleImgType)Convert.ToInt32(splitData[12]) );
			if(splitData[13] != "-1")
				_speechBubbleImgList.Add( splitData[13]);
			if(splitData[14] != "-1")
				_speechBubbleImgXLocationList.Add( Convert.ToSingle(splitData[14]) );
			if(splitData[15] != "-1")
				_speechBubbleImgYLocationList.Add( Convert.ToSingle(splitData[15]) );
			if(splitData[16] != "-1")
				_speechBubbleImgPlayTimeList.Add( Convert.ToSingle(splitData[16]) );
			if(splitData[17] != "-1")
				_speechBubbleImgExposureList.Add( Convert.ToSingle(splitData[17]) );
			if(splitData[18] != "-1")
				_speechBubbleImgStringList.Add( splitData[18]);
        }

		//	public method

		public int no
		{
			get { return _no; }
		}
		public LadderTier speechBubbleTierLimit
		{
			get { return _speechBubbleTierLimit; }
		}
		public SpeechBubbleImgConditionType speechBubbleImgCondition
		{
			get { return _speechBubbleImgCondition; }
		}
		public SpeechBubbleImgOnType speechBubbleOnType
		{
			get { return _speechBubbleOnType; }
		}
		public int speechBubbleImgFlow
		{
			get { return _speechBubbleImgFlow; }
		}
		public List<SpeechBubbleImgType> speechBubbleImgTypeList
		{
			get { return _speechBubbleImgTypeList; }
		}
		public List<string> speechBubbleImgList
		{
			get { return _speechBubbleImgList; }
		}
		public List<float> speechBubbleImgXLocationList
		{
			get { return _speechBubbleImgXLocationList; }
		}
		public List<float> speechBubbleImgYLocationList
		{
			get { return _speechBubbleImgYLocationList; }
		}
		public List<float> speechBubbleImgPlayTimeList
		{
			get { return _speechBubbleImgPlayTimeList; }
		}
		public List<float> speechBubbleImgExposureList
		{
			get { return _speechBubbleImgExposureList; }
		}
		public List<string> speechBubbleImgStringList
		{
			get { return _speechBubbleImgStringList; }
		}

        public void ChangeLocalizeData(List<string> localizeString)
        {
			// Only overwrites entries that the base row actually filled, so a localized string for
			// a missing bubble is ignored; if the base row has two strings, the localized row
			// needs at least two columns after the number.
			if(_speechBubbleImgStringList.Count > 0)
				_speechBubbleImgStringList[0] = localizeString[0];
			if(_speechBubbleImgStringList.Count > 1)
				_speechBubbleImgStringList[1] = localizeString[1];
        }
    }
#endif
}

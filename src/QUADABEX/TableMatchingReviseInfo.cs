/*
 * Loads a tab-separated text table of matching revise entries into a dictionary keyed by each
 * row's number, and serves it through static lookups. TableMatchingReviseInfoData turns one row's
 * fields, columns 0 to 3 in order, into typed values. TableMatchingReviseInfo reads the resource
 * in its constructor and adds one data object per usable line under its no. The static methods
 * reach the sheet through the singleton's instance. GetData answers null for an unknown number,
 * while the single-field getters log the missing key and then index the dictionary anyway.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SimpleJSON;

namespace QUADABEX
{
    public class TableMatchingReviseInfoData
    {
        protected int _no;
        protected MatchingConditionType _reviseConditionType;
        protected CardRarity _cardRarityType;
        protected float _reviseValue;

        /// <summary>
        /// Expects at least four fields, and fewer throws IndexOutOfRangeException; a non-numeric
        /// integer field throws FormatException. The enum casts accept any integer, whether or not
        /// the enum names it.
        /// </summary>
        public TableMatchingReviseInfoData (string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _reviseConditionType = (MatchingConditionType)Convert.ToInt32(splitData[1]);
            _cardRarityType = (CardRarity)Convert.ToInt32(splitData[2]);
            // Parsed with the invariant culture, so a decimal written as "0.5" parses the same
            // under a locale whose decimal separator is a comma.
            _reviseValue = Convert.ToSingle(splitData[3], CultureInfo.InvariantCulture);
        }
        
        public int no
		{
            get{ return _no; }
		}
        
        public MatchingConditionType reviseConditionType
		{
            get{ return _reviseConditionType; }
		}
        
        public CardRarity cardRarityType
		{
            get{ return _cardRarityType; }
		}
        
        public float reviseValue
		{
            get{ return _reviseValue; }
		}
    }

    class TableMatchingReviseInfo : TableSingleton<TableMatchingReviseInfo>
    {
        LocalizingNations                               _localize;
        Dictionary<int, TableMatchingReviseInfoData>    _sheet = new Dictionary<int, TableMatchingReviseInfoData>();
        
        public TableMatchingReviseInfo()
        {
            string inputPath = "tabledata/306_MatchingReviseInfo";

            TextAsset txt = ResourceLoader.LoadResource<TextAsset>(inputPath, true);
            string[] lines = txt.text.Split('\n');

            // 1행은 Comment
            for (int i=1; i<lines.Length; ++i)
            {
                // Splitting on '\r' and keeping the first piece drops the carriage return of a
                // Windows line ending, so "7\t1\t2\t0.5\r" yields the fields 7, 1, 2 and 0.5.
                string[] words = lines[i].Split('\r');

                string[] splitData = words[0].Split('\t');

                // An empty line, such as the one after a final newline, splits into a single empty
                // field and is skipped here.
                if (splitData.Length <= 1)
                    continue;

                TableMatchingReviseInfoData metaData = new TableMatchingReviseInfoData(splitData);

                // Dictionary.Add throws ArgumentException on a second row with the same no, so row
                // numbers must be unique in the file.
                _sheet.Add(metaData.no, metaData);
            }
        }

        public LocalizingNations localize
        {
            get { return _localize; }
        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TableMatchingReviseInfoData GetData (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo))
                return null;

            return instance._sheet[tableNo];
        }

        /// <summary>
        /// Returns the dictionary itself, not a copy, so a caller that changes it changes what
        /// every lookup here sees.
        /// </summary>
        public static Dictionary<int, TableMatchingReviseInfoData> GetSheet ()
        {
            return instance._sheet;
        }

        public static int GetNo (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                // Logging does not stop the method: the indexer below still throws
                // KeyNotFoundException for the same missing key.
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }

        public static MatchingConditionType GetReviseConditionType (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].reviseConditionType;
        }

        public static CardRarity GetCardRarityType (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].cardRarityType;
        }

        public static float GetReviseValue (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].reviseValue;
        }
    }
}

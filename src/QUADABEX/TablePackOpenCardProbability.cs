/*
 * Loads a table of pack-opening card probabilities keyed by row number, and serves it through
 * static getters on a singleton. Each row holds up to five tier-and-probability pairs in columns 1
 * to 10. The data class drops any column equal to "-1" and appends the rest to two separate lists:
 * tiers from the odd columns and probabilities from the even ones. The constructor reads the
 * resource once. GetData returns null for an unknown number, while the list and by-order getters
 * log a missing key and then index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SimpleJSON;

namespace QUADABEX
{
    public class TablePackOpenCardProbabilityData
    {
        protected int _no;
        /// <summary>
        /// The two lists are filled independently, so their lengths match only when each pair is
        /// either fully present or fully "-1".
        /// </summary>
        protected List<LadderTier> _rarityLimitTierList = new List<LadderTier>();
        protected List<float> _probabilityList = new List<float>();

        /// <summary>
        /// Needs at least eleven fields. Example: columns 1 to 4 of "3", "-1", "4", "0.5" yield
        /// tiers [3, 4] and probabilities [0.5], so index 0 pairs tier 3 with the 0.5 that came
        /// from the second pair's column.
        /// </summary>
        public TablePackOpenCardProbabilityData (string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            if (splitData[1] != "-1")
            {
                _rarityLimitTierList.Add((LadderTier)Convert.ToInt32(splitData[1]));
            }
            if (splitData[2] != "-1")
            {
                // The probability is parsed with the invariant culture, as with every
                // Convert.ToSingle in these tables.
                _probabilityList.Add(Convert.ToSingle(splitData[2], CultureInfo.InvariantCulture));
            }
            if (splitData[3] != "-1")
            {
                _rarityLimitTierList.Add((LadderTier)Convert.ToInt32(splitData[3]));
            }
            if (splitData[4] != "-1")
            {
                _probabilityList.Add(Convert.ToSingle(splitData[4], CultureInfo.InvariantCulture));
            }
            if (splitData[5] != "-1")
            {
                _rarityLimitTierList.Add((LadderTier)Convert.ToInt32(splitData[5]));
            }
            if (splitData[6] != "-1")
            {
                _probabilityList.Add(Convert.ToSingle(splitData[6], CultureInfo.InvariantCulture));
            }
            if (splitData[7] != "-1")
            {
                _rarityLimitTierList.Add((LadderTier)Convert.ToInt32(splitData[7]));
            }
            if (splitData[8] != "-1")
            {
                _probabilityList.Add(Convert.ToSingle(splitData[8], CultureInfo.InvariantCulture));
            }
            if (splitData[9] != "-1")
            {
                _rarityLimitTierList.Add((LadderTier)Convert.ToInt32(splitData[9]));
            }
            if (splitData[10] != "-1")
            {
                _probabilityList.Add(Convert.ToSingle(splitData[10], CultureInfo.InvariantCulture));
            }
        }
        
        public int no
		{
            get{ return _no; }
		}
        
        public List<LadderTier> rarityLimitTierList
		{
            get{ return _rarityLimitTierList; }
		}
        
        public List<float> probabilityList
		{
            get{ return _probabilityList; }
		}
    }

    class TablePackOpenCardProbability : TableSingleton<TablePackOpenCardProbability>
    {
        LocalizingNations                                   _localize;
        Dictionary<int, TablePackOpenCardProbabilityData>   _sheet = new Dictionary<int, TablePackOpenCardProbabilityData>();
        
        public TablePackOpenCardProbability()
        {
            string inputPath = "tabledata/406_PackOpenCardProbability";

            TextAsset txt = ResourceLoader.LoadResource<TextAsset>(inputPath, true);
            string[] lines = txt.text.Split('\n');

            // 1행은 Comment
            for (int i=1; i<lines.Length; ++i)
            {
                // The '\r' split strips a trailing carriage return, so the last numeric field
                // parses cleanly.
                string[] words = lines[i].Split('\r');

                string[] splitData = words[0].Split('\t');

                // Lines with no tab, including an empty last line, are skipped.
                if (splitData.Length <= 1)
                    continue;

                TablePackOpenCardProbabilityData metaData = new TablePackOpenCardProbabilityData(splitData);

                // Add throws ArgumentException if two rows share a number.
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

        public static TablePackOpenCardProbabilityData GetData (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo))
                return null;

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TablePackOpenCardProbabilityData> GetSheet ()
        {
            // Hands out the dictionary itself rather than a copy.
            return instance._sheet;
        }

        public static int GetNo (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                // The log is only a message; the indexer that follows throws KeyNotFoundException
                // for a missing key.
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }

        public static List<LadderTier> GetRarityLimitTierList (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].rarityLimitTierList;
        }

        public static LadderTier GetRarityLimitTierByOrder (int tableNo, int order)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // order indexes the compacted list, so it counts kept entries rather than column
            // pairs; an order at or beyond Count throws ArgumentOutOfRangeException.
            return instance._sheet[tableNo].rarityLimitTierList[order];
        }

        public static List<float> GetProbabilityList (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].probabilityList;
        }

        public static float GetProbabilityByOrder (int tableNo, int order)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // Probabilities are indexed separately from tiers, so the same order matches a tier
            // with its own probability only when no earlier column was skipped in just one of the
            // two lists.
            return instance._sheet[tableNo].probabilityList[order];
        }
    }
}

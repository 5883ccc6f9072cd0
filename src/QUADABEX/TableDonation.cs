/*
 * Loads a donation-rule table from a tab-separated resource into a dictionary keyed by row number;
 * it has no per-language strings. TableDonationData parses each row into six scalars and seven
 * lists, where the exact text -1 in a list column means no entry, so that column adds nothing to
 * its list. TableDonation reads the file once in its constructor and exposes each field through
 * static getters on its singleton instance, with ByOrder variants that index into the lists. Every
 * getter reads the values stored at construction.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One parsed row. Each list's length depends on how many of its columns are -1: the request
    /// lists hold up to three entries and the other five lists up to five.
    /// </summary>
    public class TableDonationData
    {
        protected int _no;
        protected DonationType _donationType;
        protected LadderTier _ladderTier;
        protected int _nextDonationTime;
        protected int _dailyDonationCardLimit;
        protected int _donationTicketAdd;
        protected List<CardRarity> _requestRarityList = new List<CardRarity>();
        protected List<int> _requestCountList = new List<int>();
        protected List<CardRarity> _donationRarityList = new List<CardRarity>();
        protected List<int> _donationMaxCountList = new List<int>();
        protected List<int> _kingdomExpList = new List<int>();
        protected List<int> _playerExpList = new List<int>();
        protected List<int> _rewardGoldList = new List<int>();

        /// <summary>
        /// Expects at least 37 fields, indices 0 to 36; fewer throw IndexOutOfRangeException.
        /// Indices 0 to 5 are parsed unconditionally, so -1 there is stored as the number -1.
        /// </summary>
        public TableDonationData(string[] splitData)
        {
            _no = System.Convert.ToInt32(splitData[0]);
            // Cast to DonationType with no range check.
            _donationType = (DonationType)System.Convert.ToInt32(splitData[1]);
            _ladderTier = (LadderTier)System.Convert.ToInt32(splitData[2]);
            _nextDonationTime = System.Convert.ToInt32(splitData[3]);
            _dailyDonationCardLimit = System.Convert.ToInt32(splitData[4]);
            _donationTicketAdd = System.Convert.ToInt32(splitData[5]);

            // Columns 6 to 11 are three request pairs (rarity, count). Each column is tested on
            // its own, so the i-th rarity and the i-th count come from the same pair only while -1
            // fills whole pairs. For example, with column 7 at -1 and column 9 at 4,
            // requestCountList[0] is 4 while requestRarityList[0] still comes from column 6.
            if (splitData[6] != "-1") { _requestRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[6])); }
            if (splitData[7] != "-1") { _requestCountList.Add(System.Convert.ToInt32(splitData[7])); }

            if (splitData[8] != "-1") { _requestRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[8])); }
            if (splitData[9] != "-1") { _requestCountList.Add(System.Convert.ToInt32(splitData[9])); }

            if (splitData[10] != "-1") { _requestRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[10])); }
            if (splitData[11] != "-1") { _requestCountList.Add(System.Convert.ToInt32(splitData[11])); }

            // Columns 12 to 36 are five donation groups of five fields: rarity, max count, kingdom
            // exp, player exp and reward gold. Because the -1 rule is per column, index i of these
            // five lists is guaranteed to describe the same group only when -1 fills whole groups.
            if (splitData[12] != "-1") { _donationRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[12])); }
            if (splitData[13] != "-1") { _donationMaxCountList.Add(System.Convert.ToInt32(splitData[13])); }

            // Experience and gold columns of the first donation group, 14 to 16.
            if (splitData[14] != "-1") { _kingdomExpList.Add(System.Convert.ToInt32(splitData[14])); }
            if (splitData[15] != "-1") { _playerExpList.Add(System.Convert.ToInt32(splitData[15])); }
            if (splitData[16] != "-1") { _rewardGoldList.Add(System.Convert.ToInt32(splitData[16])); }

            // Second donation group, columns 17 to 21.
            if (splitData[17] != "-1") { _donationRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[17])); }      
            if (splitData[18] != "-1") { _donationMaxCountList.Add(System.Convert.ToInt32(splitData[18])); }

            if (splitData[19] != "-1") { _kingdomExpList.Add(System.Convert.ToInt32(splitData[19])); }
            if (splitData[20] != "-1") { _playerExpList.Add(System.Convert.ToInt32(splitData[20])); }
            if (splitData[21] != "-1") { _rewardGoldList.Add(System.Convert.ToInt32(splitData[21])); }

            // Third donation group, columns 22 to 26.
            if (splitData[22] != "-1") { _donationRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[22])); }           
            if (splitData[23] != "-1") { _donationMaxCountList.Add(System.Convert.ToInt32(splitData[23])); }

            if (splitData[24] != "-1") { _kingdomExpList.Add(System.Convert.ToInt32(splitData[24])); }
            if (splitData[25] != "-1") { _playerExpList.Add(System.Convert.ToInt32(splitData[25])); }
            if (splitData[26] != "-1") { _rewardGoldList.Add(System.Convert.ToInt32(splitData[26])); }

            // Fourth donation group, columns 27 to 31.
            if (splitData[27] != "-1") { _donationRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[27])); }        
            if (splitData[28] != "-1") { _donationMaxCountList.Add(System.Convert.ToInt32(splitData[28])); }

            if (splitData[29] != "-1") { _kingdomExpList.Add(System.Convert.ToInt32(splitData[29])); }
            if (splitData[30] != "-1") { _playerExpList.Add(System.Convert.ToInt32(splitData[30])); }
            if (splitData[31] != "-1") { _rewardGoldList.Add(System.Convert.ToInt32(splitData[31])); }

            // Fifth donation group, columns 32 to 36.
            if (splitData[32] != "-1") { _donationRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[32])); }        
            if (splitData[33] != "-1") { _donationMaxCountList.Add(System.Convert.ToInt32(splitData[33])); }

            if (splitData[34] != "-1") { _kingdomExpList.Add(System.Convert.ToInt32(splitData[34])); }
            if (splitData[35] != "-1") { _playerExpList.Add(System.Convert.ToInt32(splitData[35])); }
            if (splitData[36] != "-1") { _rewardGoldList.Add(System.Convert.ToInt32(splitData[36])); }
        }

        public int no
        {
            get
            {
                return _no;
            }
        }

        public DonationType donationType
        {
            get
            {
                return _donationType;
            }
        }

        public LadderTier ladderTier
        {
            get
            {
                return _ladderTier;
            }
        }

        public int nextDonationTime
        {
            get
            {
                return _nextDonationTime;
            }
        }

        public int dailyDonationCardLimit
        {
            get
            {
                return _dailyDonationCardLimit;
            }
        }

        public int donationTicketAdd
        {
            get
            {
                return _donationTicketAdd;
            }
        }

        /// <summary>
        /// Returns the stored list, not a copy, like the other list getters, so a caller's changes
        /// reach the shared row.
        /// </summary>
        public List<CardRarity> requestRarityList
        {
            get
            {
                return _requestRarityList;
            }
        }

        public List<int> requestCountList
        {
            get
            {
                return _requestCountList;
            }
        }

        public List<CardRarity> donationRarityList
        {
            get
            {
                return _donationRarityList;
            }
        }

        public List<int> donationMaxCountList
        {
            get
            {
                return _donationMaxCountList;
            }
        }

        public List<int> kingdomExpList
        {
            get
            {
                return _kingdomExpList;
            }
        }

        public List<int> playerExpList
        {
            get
            {
                return _playerExpList;
            }
        }

        public List<int> rewardGoldList
        {
            get
            {
                return _rewardGoldList;
            }
        }
    }

    /// <summary>
    /// Singleton holding every donation row keyed by its number column. It has no reload step, so
    /// rows come only from the constructor.
    /// </summary>
    class TableDonation : TableSingleton<TableDonation>
    {
        private LocalizingNations _localize;
        private Dictionary<int, TableDonationData> _sheet = new Dictionary<int, TableDonationData>();

        public TableDonation()
        {
            string fileName = "tabledata/513_Donation";
            TextAsset text = ResourceLoader.LoadResource<TextAsset>(fileName, true);
            string[] lines = text.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] lineData = lines[i].Split('\r');
                string[] splitData = lineData[0].Split('\t');
                if (1 >= splitData.Length)
                {
                    continue;
                }

                TableDonationData instance = new TableDonationData(splitData);
                // A repeated row number throws ArgumentException from Dictionary.Add, which
                // escapes the constructor.
                _sheet.Add(instance.no, instance);
            }
        }

        public LocalizingNations localize
        {
            get
            {
                return _localize;
            }
        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        /// <summary>
        /// Returns null for an unknown number, whereas the field getters below log and then throw
        /// KeyNotFoundException from the indexer.
        /// </summary>
        public static TableDonationData GetData(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableDonationData> GetSheet()
        {
            return instance._sheet;
        }

        /// <summary>
        /// The log does not stop the lookup; an unknown number still reaches the indexer and throws
        /// KeyNotFoundException.
        /// </summary>
        public static int GetNo(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }

        public static DonationType GetDonationType(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].donationType;
        }

        public static LadderTier GetLadderTier(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].ladderTier;
        }

        public static int GetNextDonationTime(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].nextDonationTime;
        }

        public static int GetDailyDonationCardLimit(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].dailyDonationCardLimit;
        }

        public static int GetDonationTicketAdd(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].donationTicketAdd;
        }

        public static List<CardRarity> GetRequestRarityList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].requestRarityList;
        }

        /// <summary>
        /// order is an index into the compacted list, not a column pair. With column 6 at -1, order
        /// 0 returns the rarity from column 8, and an order past the end throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static CardRarity GetRequestRarityByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].requestRarityList[order];
        }

        public static List<int> GetRequestCountList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].requestCountList;
        }

        public static int GetRequestCountByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].requestCountList[order];
        }

        public static List<CardRarity> GetDonationRarityList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].donationRarityList;
        }

        /// <summary>
        /// order counts only the donation groups whose rarity column was not -1.
        /// </summary>
        public static CardRarity GetDonationRarityByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].donationRarityList[order];
        }

        public static List<int> GetDonationMaxCountList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].donationMaxCountList;
        }

        public static int GetDonationMaxCountByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].donationMaxCountList[order];
        }

        public static List<int> GetKingdomExpList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].kingdomExpList;
        }

        /// <summary>
        /// Index into kingdomExpList. It is guaranteed to match the same order in
        /// GetDonationRarityByOrder only when -1 fills whole groups.
        /// </summary>
        public static int GetKingdomExpByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].kingdomExpList[order];
        }

        public static List<int> GetPlayerExpList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].playerExpList;
        }

        public static int GetPlayerExpByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].playerExpList[order];
        }

        public static List<int> GetRewardGoldList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].rewardGoldList;
        }

        /// <summary>
        /// Same indexing rule as the other ByOrder getters; an order at or past the list's count
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetRewardGoldByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].rewardGoldList[order];
        }
    }
}

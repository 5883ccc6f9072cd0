using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
    //==============================================
    // TableKingdom.cs
    //
    // 테이블 데이터 
    //
    // v.1.0.0
    //==============================================
    
    internal class TableKingdom : TableSingleton<TableKingdom> {

        /// <summary>
        /// Never assigned in this class, so the localize property returns whatever default the
        /// field holds.
        /// </summary>
        private LocalizingNations _localize;
        /// <summary>
        /// Rows are keyed by their own "no" column, not by line position, so keys can be sparse or
        /// out of order.
        /// </summary>
        private Dictionary<int, TableKingdomData> _sheet = new Dictionary<int, TableKingdomData>();

        /// <summary>
        /// Reads the whole table once, when the singleton instance is built. Every row is parsed
        /// eagerly, so a bad cell anywhere stops construction.
        /// </summary>
        public TableKingdom() {

            string path = @"tabledata/510_Kingdom";

            // If the resource is missing, the returned asset is dereferenced on the next line with
            // no check.
            TextAsset tableAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
            // Splitting on '\n' alone handles both LF and CRLF files; the stray '\r' is removed
            // per line below.
            string[] l = tableAsset.text.Split('\n');
            int i;
            
            // Starts at 1 because line 0 is the column header row.
            for (i = 1; i < l.Length; i++) {
                // Keeps only the text before the first '\r'. For a CRLF line such as "3\t5\r",
                // this yields "3\t5".
                string[] t = l[i].Split('\r');
                string[] t2 = t[0].Split('\t');
                
                // Blank lines and the empty piece after a trailing newline split to a single
                // field, so they are skipped here instead of reaching the parser.
                if(t2.Length <= 1) {
                    continue;
                }
                                
                TableKingdomData data = new TableKingdomData(t2);
                // Dictionary.Add throws ArgumentException when two rows share the same no, so the
                // sheet must have unique keys.
                _sheet.Add(data.no, data);
            }
        }

        // outsize access property.
        public LocalizingNations localize { get { return _localize; } }

        // for outside
        /// <summary>
        /// <para>return the maximum size of the sheet</para>
        /// </summary>
        public static int GetTableCount() {
            // This is the number of parsed rows, not the largest key. With sparse keys, for
            // example 1, 2 and 5, it returns 3.
            return instance._sheet.Count;
        }
        /// <summary>
        /// <para>return the data structure corresponding to the value passed in parameter key if it exists, otherwise return null</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static TableKingdomData GetData(int tableNo) {
            // This is the only non-list lookup that tolerates a missing key; callers must handle
            // the null it returns.
            if (!instance._sheet.ContainsKey(tableNo)) {
                return null;
            }
            return instance._sheet[tableNo];
        }
        /// <summary>
        /// <para>return the entire sheet container</para>
        /// </summary>
        public static Dictionary<int, TableKingdomData> GetSheet() {
            // Returns the live dictionary, not a copy. Callers that add or remove entries change
            // what every other lookup sees.
            return instance._sheet;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return TableKingdomNo : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetNo(int tableNo) {
            // This check only logs. For a missing key, the indexer on the next line still throws
            // KeyNotFoundException. All single-field getters below follow the same pattern.
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Since rows are keyed by no, this returns tableNo itself whenever the key exists.
            return instance._sheet[tableNo].no;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomMapInfo : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomMapInfo(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomMapInfo;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomStartRankingPoint : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomStartRankingPoint(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomStartRankingPoint;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomNameLimitMin : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomNameLimitMin(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomNameLimitMin;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomNameLimitMax : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomNameLimitMax(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomNameLimitMax;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomExplanationLimitString : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomExplanationLimitString(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomExplanationLimitString;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return requiredLV : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetRequiredLV(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].requiredLV;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return requiredRank : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetRequiredRank(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].requiredRank;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return requiredGold : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetRequiredGold(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].requiredGold;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return maxMemberCount : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetMaxMemberCount(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].maxMemberCount;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomWaitngMemberCount : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomWaitngMemberCount(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomWaitngMemberCount;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomJoinMemberType : KingdomMemberType (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static KingdomMemberType GetKingdomJoinMemberType(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomJoinMemberType;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomMasterDelegateSthToSbTime : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomMasterDelegateSthToSbTime(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomMasterDelegateSthToSbTime;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return waitTimeForRejoin : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetWaitTimeForRejoin(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].waitTimeForRejoin;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return newMemberIndividualDonationLimitTime : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetNewMemberIndividualDonationLimitTime(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].newMemberIndividualDonationLimitTime;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return newMemberKingdomDonationLimitTime : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetNewMemberKingdomDonationLimitTime(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].newMemberKingdomDonationLimitTime;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return newMemberKingdomBattleLimitTime : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetNewMemberKingdomBattleLimitTime(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].newMemberKingdomBattleLimitTime;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomMaxLV : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomMaxLV(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomMaxLV;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomRankigScoreEXPRatio : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomRankigScoreEXPRatio(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomRankigScoreEXPRatio;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomRankigScorePointRatio : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomRankigScorePointRatio(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomRankigScorePointRatio;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomCastleLink : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomCastleLink(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomCastleLink;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomCampStartLV : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomCampStartLV(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomCampStartLV;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomGuardianLink : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomGuardianLink(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomGuardianLink;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomGuardianStartLV : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomGuardianStartLV(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomGuardianStartLV;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return dailyDonationResetTime : float (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static float GetDailyDonationResetTime(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // This is the only float field in this table.
            return instance._sheet[tableNo].dailyDonationResetTime;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomStartCardList : List&lt;int&gt; (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static List<int> GetKingdomStartCardList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Returns the row's own list instance, so changes made by the caller persist in the
            // loaded table.
            return instance._sheet[tableNo].kingdomStartCardList;
        }

        /// <summary>
        /// If the key passed to the parameter is valid, it returns the kingdomStartCardList element corresponding to the order.
        /// <para>param1 "tableNo" : key value = row</para>
        /// <para>param2 "order" : kingdomStartCardList elements order = column</para>
        /// <para>return int</para>
        /// </summary>
        public static int GetKingdomStartCardByOrder(int tableNo, int order) {
            // Two things can throw here: a missing key, through the indexer, and an order outside
            // 0..Count-1, which throws ArgumentOutOfRangeException.
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Order indexes the list as it was parsed. Any positions dropped during parsing shift
            // the later elements down.
            return instance._sheet[tableNo].kingdomStartCardList[order];
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return cardCountList : List&lt;int&gt; (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static List<int> GetCardCountList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].cardCountList;
        }

        /// <summary>
        /// If the key passed to the parameter is valid, it returns the cardCountList element corresponding to the order.
        /// <para>param1 "tableNo" : key value = row</para>
        /// <para>param2 "order" : cardCountList elements order = column</para>
        /// <para>return int</para>
        /// </summary>
        public static int GetCardCountByOrder(int tableNo, int order) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Order must be below the length of this particular list. It is not guaranteed to line
            // up with the other card lists of the same row.
            return instance._sheet[tableNo].cardCountList[order];
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return cardLVList : List&lt;int&gt; (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static List<int> GetCardLVList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].cardLVList;
        }

        /// <summary>
        /// If the key passed to the parameter is valid, it returns the cardLVList element corresponding to the order.
        /// <para>param1 "tableNo" : key value = row</para>
        /// <para>param2 "order" : cardLVList elements order = column</para>
        /// <para>return int</para>
        /// </summary>
        public static int GetCardLVByOrder(int tableNo, int order) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // As with the other ByOrder getters, order is only valid for 0..Count-1 of this list.
            return instance._sheet[tableNo].cardLVList[order];
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomDeckBaseCardList : List&lt;int&gt; (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static List<int> GetKingdomDeckBaseCardList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomDeckBaseCardList;
        }

        /// <summary>
        /// If the key passed to the parameter is valid, it returns the kingdomDeckBaseCardList element corresponding to the order.
        /// <para>param1 "tableNo" : key value = row</para>
        /// <para>param2 "order" : kingdomDeckBaseCardList elements order = column</para>
        /// <para>return int</para>
        /// </summary>
        public static int GetKingdomDeckBaseCardByOrder(int tableNo, int order) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Throws when order is past the end of the list, in the same way as the other ByOrder
            // lookups.
            return instance._sheet[tableNo].kingdomDeckBaseCardList[order];
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
    //==============================================
    // TableKingdomDailyReward.cs
    //
    // 테이블 데이터 
    //
    // v.1.0.0
    //==============================================

    public class TableKingdomDailyRewardData {
        /// <summary>
        /// Row key; it must be unique in the sheet.
        /// </summary>
        protected int _no;
        protected int _kingdomTicketUseCount;
        /// <summary>
        /// Filled from columns 2, 4 and 6, in that order, so it holds up to 3 entries.
        /// </summary>
        protected List<int> _kingdomPointRewardLinkList = new List<int>();
        /// <summary>
        /// Filled from columns 3, 5 and 7, giving up to 3 entries, in step with the link list.
        /// </summary>
        protected List<int> _pointRewardCountList = new List<int>();
        
        /// <summary>
        /// Needs at least 8 fields, or it throws IndexOutOfRangeException. The link and count cells
        /// alternate across columns 2 to 7.
        /// </summary>
        public TableKingdomDailyRewardData(string[] splitData) {
		    _no = System.Convert.ToInt32(splitData[0]);
            _kingdomTicketUseCount = System.Convert.ToInt32(splitData[1]);
            // A literal "-1" cell means the slot is empty and is not added. The test is on the
            // exact text, so " -1" or "-01" would be parsed as a number instead.
            if(splitData[2] != @"-1") {
                _kingdomPointRewardLinkList.Add(System.Convert.ToInt32(splitData[2]));
            }
            // Each list skips its own empty cells separately. If a row has a link but a -1 count,
            // the two lists end up with different lengths and the indexes no longer pair up.
            if(splitData[3] != @"-1") {
                _pointRewardCountList.Add(System.Convert.ToInt32(splitData[3]));
            }
            // Slots do not keep their positions. When the first link is -1, this second link
            // becomes index 0.
            if(splitData[4] != @"-1") {
                _kingdomPointRewardLinkList.Add(System.Convert.ToInt32(splitData[4]));
            }
            if(splitData[5] != @"-1") {
                _pointRewardCountList.Add(System.Convert.ToInt32(splitData[5]));
            }
            // This is the third and last reward slot, so the lists can never hold more than 3
            // entries.
            if(splitData[6] != @"-1") {
                _kingdomPointRewardLinkList.Add(System.Convert.ToInt32(splitData[6]));
            }
            if(splitData[7] != @"-1") {
                _pointRewardCountList.Add(System.Convert.ToInt32(splitData[7]));
            }
        }
        
        public int no { get { return _no; } }
        public int kingdomTicketUseCount { get { return _kingdomTicketUseCount; } }
        /// <summary>
        /// Returns the row's own list; changes made by callers persist.
        /// </summary>
        public List<int> kingdomPointRewardLinkList { get { return _kingdomPointRewardLinkList; } }
        public List<int> pointRewardCountList { get { return _pointRewardCountList; } }
    }
    
    internal class TableKingdomDailyReward : TableSingleton<TableKingdomDailyReward> {

        /// <summary>
        /// Never assigned in this class, so localize returns the field's default.
        /// </summary>
        private LocalizingNations _localize;
        private Dictionary<int, TableKingdomDailyRewardData> _sheet = new Dictionary<int, TableKingdomDailyRewardData>();

        /// <summary>
        /// Uses the same parse rules as the other tables: skip the header, strip '\r', skip lines
        /// with a single field, and require unique no values.
        /// </summary>
        public TableKingdomDailyReward() {

            string path = @"tabledata/517_KingdomDailyReward";

            TextAsset tableAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
            string[] l = tableAsset.text.Split('\n');
            int i;
            
            // Line 0 is the header.
            for (i = 1; i < l.Length; i++) {
                string[] t = l[i].Split('\r');
                string[] t2 = t[0].Split('\t');
                
                // Skips blank lines and the empty piece after a trailing newline.
                if(t2.Length <= 1) {
                    continue;
                }
                                
                TableKingdomDailyRewardData data = new TableKingdomDailyRewardData(t2);
                // Throws ArgumentException if two rows share the same no.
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
            return instance._sheet.Count;
        }
        /// <summary>
        /// <para>return the data structure corresponding to the value passed in parameter key if it exists, otherwise return null</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static TableKingdomDailyRewardData GetData(int tableNo) {
            // Returns null for an unknown key. The field getters below throw instead.
            if (!instance._sheet.ContainsKey(tableNo)) {
                return null;
            }
            return instance._sheet[tableNo];
        }
        /// <summary>
        /// <para>return the entire sheet container</para>
        /// </summary>
        public static Dictionary<int, TableKingdomDailyRewardData> GetSheet() {
            // Returns the live dictionary, not a copy.
            return instance._sheet;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return TableKingdomDailyRewardNo : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetNo(int tableNo) {
            // Only logs. The indexer below still throws KeyNotFoundException for a missing key.
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomTicketUseCount : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetKingdomTicketUseCount(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomTicketUseCount;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomPointRewardLinkList : List&lt;int&gt; (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static List<int> GetKingdomPointRewardLinkList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomPointRewardLinkList;
        }

        /// <summary>
        /// If the key passed to the parameter is valid, it returns the kingdomPointRewardLinkList element corresponding to the order.
        /// <para>param1 "tableNo" : key value = row</para>
        /// <para>param2 "order" : kingdomPointRewardLinkList elements order = column</para>
        /// <para>return int</para>
        /// </summary>
        public static int GetKingdomPointRewardLinkByOrder(int tableNo, int order) {
            // Order counts only the non-empty link cells. If the first link is -1, order 0 gives
            // the value from column 4.
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Throws ArgumentOutOfRangeException when order is at or past the list length, which
            // can be anything from 0 to 3.
            return instance._sheet[tableNo].kingdomPointRewardLinkList[order];
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return pointRewardCountList : List&lt;int&gt; (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static List<int> GetPointRewardCountList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].pointRewardCountList;
        }

        /// <summary>
        /// If the key passed to the parameter is valid, it returns the pointRewardCountList element corresponding to the order.
        /// <para>param1 "tableNo" : key value = row</para>
        /// <para>param2 "order" : pointRewardCountList elements order = column</para>
        /// <para>return int</para>
        /// </summary>
        public static int GetPointRewardCountByOrder(int tableNo, int order) {
            // A missing key throws at the indexer after logging. An order past the end throws
            // ArgumentOutOfRangeException.
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // The same order does not necessarily match the link at that order, because each list
            // skips -1 cells on its own.
            return instance._sheet[tableNo].pointRewardCountList[order];
        }
    }
}

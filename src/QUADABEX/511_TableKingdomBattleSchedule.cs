using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
    //==============================================
    // TableKingdomBattleSchedule.cs
    //
    // 테이블 데이터 
    //
    // v.1.0.0
    //==============================================

    public class TableKingdomBattleScheduleData {
        /// <summary>
        /// Row key. The loader uses it as the dictionary key, so it must be unique across the
        /// sheet.
        /// </summary>
        protected int _no;
        protected KingdomBattleScheduleType _kingdomBattleScheduleType;
        protected DayOfTheWeekType _startDayOfTheWeek;
        protected int _battleScheduleStartTime;
        protected int _scheduleMaintenanceTime;
        
        /// <summary>
        /// Expects at least 5 tab-separated fields. A shorter row throws IndexOutOfRangeException,
        /// and a non-numeric cell throws FormatException.
        /// </summary>
        public TableKingdomBattleScheduleData(string[] splitData) {
		    _no = System.Convert.ToInt32(splitData[0]);
            // The enum casts do not validate. A number with no matching member is stored as-is.
            _kingdomBattleScheduleType = (KingdomBattleScheduleType)System.Convert.ToInt32(splitData[1]);
            // Stored as the raw number from column 2. Its mapping to days depends on how
            // DayOfTheWeekType is numbered.
            _startDayOfTheWeek = (DayOfTheWeekType)System.Convert.ToInt32(splitData[2]);
            _battleScheduleStartTime = System.Convert.ToInt32(splitData[3]);
            _scheduleMaintenanceTime = System.Convert.ToInt32(splitData[4]);
        }
        
        public int no { get { return _no; } }
        public KingdomBattleScheduleType kingdomBattleScheduleType { get { return _kingdomBattleScheduleType; } }
        public DayOfTheWeekType startDayOfTheWeek { get { return _startDayOfTheWeek; } }
        public int battleScheduleStartTime { get { return _battleScheduleStartTime; } }
        public int scheduleMaintenanceTime { get { return _scheduleMaintenanceTime; } }
    }
    
    internal class TableKingdomBattleSchedule : TableSingleton<TableKingdomBattleSchedule> {

        /// <summary>
        /// Never assigned in this class, so localize returns the field's default.
        /// </summary>
        private LocalizingNations _localize;
        private Dictionary<int, TableKingdomBattleScheduleData> _sheet = new Dictionary<int, TableKingdomBattleScheduleData>();

        /// <summary>
        /// Uses the same load and parse rules as TableKingdom: skip the header, strip '\r', skip
        /// lines with a single field, and require unique no values.
        /// </summary>
        public TableKingdomBattleSchedule() {

            // The resource number in the path differs from the file number; this path is the one
            // actually loaded.
            string path = @"tabledata/521_KingdomBattleSchedule";

            TextAsset tableAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
            string[] l = tableAsset.text.Split('\n');
            int i;
            
            // Line 0 is the header.
            for (i = 1; i < l.Length; i++) {
                string[] t = l[i].Split('\r');
                string[] t2 = t[0].Split('\t');
                
                // Skips blank lines, including the empty piece after the final newline.
                if(t2.Length <= 1) {
                    continue;
                }
                                
                TableKingdomBattleScheduleData data = new TableKingdomBattleScheduleData(t2);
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
        public static TableKingdomBattleScheduleData GetData(int tableNo) {
            // Returns null for an unknown key. The field getters below throw instead.
            if (!instance._sheet.ContainsKey(tableNo)) {
                return null;
            }
            return instance._sheet[tableNo];
        }
        /// <summary>
        /// <para>return the entire sheet container</para>
        /// </summary>
        public static Dictionary<int, TableKingdomBattleScheduleData> GetSheet() {
            // Returns the live dictionary; changes by callers affect every later lookup.
            return instance._sheet;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return TableKingdomBattleScheduleNo : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetNo(int tableNo) {
            // Only logs. A missing key still throws KeyNotFoundException at the indexer below.
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return kingdomBattleScheduleType : KingdomBattleScheduleType (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static KingdomBattleScheduleType GetKingdomBattleScheduleType(int tableNo) {
            // The value comes from an unchecked cast during parsing, so it may not be a named enum
            // member.
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomBattleScheduleType;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return startDayOfTheWeek : DayOfTheWeekType (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static DayOfTheWeekType GetStartDayOfTheWeek(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].startDayOfTheWeek;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return battleScheduleStartTime : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetBattleScheduleStartTime(int tableNo) {
            // This is an int read straight from column 3. The code shown does not apply any unit
            // conversion.
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].battleScheduleStartTime;
        }
        /// <summary>
        /// Examine the validity of the key value
        /// <para>return scheduleMaintenanceTime : int (employment range, return by default)</para>
        /// </summary>
        /// <param name = "tableNo"><para>Dictionary structure key value = row</para></param>
        public static int GetScheduleMaintenanceTime(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].scheduleMaintenanceTime;
        }
    }
}

/*
 * Holds one row of a tab-separated kingdom filter table as typed fields: a row number, a
 * KingdomFilterType, a base value, and two lists filled from up to fifteen alternating value and
 * text columns. The constructor reads the cells in a fixed column order and drops any cell that is
 * exactly "-1", so both lists are compacted. ChangeLocalizeData can later overwrite the text list
 * in place. Because the properties hand out the stored lists themselves, callers that kept a list
 * see the replaced text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
    //==============================================
    // TableKingdomFilter.cs
    //
    // 테이블 데이터 
    //
    // v.1.0.0
    //==============================================

    public class TableKingdomFilterData {
        protected int _no;
        /// <summary>
        /// Cell 1 is cast straight to the enum, so a number with no matching member is kept without
        /// error.
        /// </summary>
        protected KingdomFilterType _kingdomFilterType;
        protected int _filterBaseValue;
        /// <summary>
        /// Filled from the odd cells 3 through 31, with at most fifteen entries. An index here
        /// counts the kept cells before it and is not a column number: if cell 5 is "-1" and cell 7
        /// is "30", entry 1 is 30.
        /// </summary>
        protected List<int> _filterValueList = new List<int>();
        /// <summary>
        /// Filled with the raw text of the even cells 4 through 32, at most fifteen entries, and
        /// compacted the same way as the value list. Entry i of one list therefore need not come
        /// from the same column pair as entry i of the other.
        /// </summary>
        protected List<string> _kingdomFilterStringList = new List<string>();
        
        /// <summary>
        /// Needs at least 33 cells, or indexing throws. A kept numeric cell that is not an integer
        /// makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        public TableKingdomFilterData(string[] splitData) {
		    _no = System.Convert.ToInt32(splitData[0]);
            _kingdomFilterType = (KingdomFilterType)System.Convert.ToInt32(splitData[1]);
            _filterBaseValue = System.Convert.ToInt32(splitData[2]);
            // Only the exact text "-1" marks an empty cell. The check runs before conversion, so a
            // cell reading "-1" is never stored as a value.
            if(splitData[3] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[3]));
            }
            if(splitData[4] != @"-1") {
                _kingdomFilterStringList.Add(splitData[4]);
            }
            if(splitData[5] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[5]));
            }
            if(splitData[6] != @"-1") {
                _kingdomFilterStringList.Add(splitData[6]);
            }
            if(splitData[7] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[7]));
            }
            if(splitData[8] != @"-1") {
                _kingdomFilterStringList.Add(splitData[8]);
            }
            if(splitData[9] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[9]));
            }
            if(splitData[10] != @"-1") {
                _kingdomFilterStringList.Add(splitData[10]);
            }
            if(splitData[11] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[11]));
            }
            if(splitData[12] != @"-1") {
                _kingdomFilterStringList.Add(splitData[12]);
            }
            if(splitData[13] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[13]));
            }
            if(splitData[14] != @"-1") {
                _kingdomFilterStringList.Add(splitData[14]);
            }
            if(splitData[15] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[15]));
            }
            if(splitData[16] != @"-1") {
                _kingdomFilterStringList.Add(splitData[16]);
            }
            if(splitData[17] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[17]));
            }
            if(splitData[18] != @"-1") {
                _kingdomFilterStringList.Add(splitData[18]);
            }
            if(splitData[19] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[19]));
            }
            if(splitData[20] != @"-1") {
                _kingdomFilterStringList.Add(splitData[20]);
            }
            if(splitData[21] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[21]));
            }
            if(splitData[22] != @"-1") {
                _kingdomFilterStringList.Add(splitData[22]);
            }
            if(splitData[23] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[23]));
            }
            if(splitData[24] != @"-1") {
                _kingdomFilterStringList.Add(splitData[24]);
            }
            if(splitData[25] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[25]));
            }
            if(splitData[26] != @"-1") {
                _kingdomFilterStringList.Add(splitData[26]);
            }
            if(splitData[27] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[27]));
            }
            if(splitData[28] != @"-1") {
                _kingdomFilterStringList.Add(splitData[28]);
            }
            if(splitData[29] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[29]));
            }
            if(splitData[30] != @"-1") {
                _kingdomFilterStringList.Add(splitData[30]);
            }
            if(splitData[31] != @"-1") {
                _filterValueList.Add(System.Convert.ToInt32(splitData[31]));
            }
            if(splitData[32] != @"-1") {
                _kingdomFilterStringList.Add(splitData[32]);
            }
        }
        
        public int no { get { return _no; } }
        public KingdomFilterType kingdomFilterType { get { return _kingdomFilterType; } }
        public int filterBaseValue { get { return _filterBaseValue; } }
        public List<int> filterValueList { get { return _filterValueList; } }
        public List<string> kingdomFilterStringList { get { return _kingdomFilterStringList; } }
        /// <summary>
        /// Overwrites each stored text with the entry at the same position in localizeString, for
        /// as many entries as the text list holds (up to fifteen). localizeString needs at least
        /// that many entries or indexing throws; its extra entries are ignored, and an empty text
        /// list leaves everything unchanged.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString) {
            if(_kingdomFilterStringList.Count > 0) {
                _kingdomFilterStringList[0] = localizeString[0];
            }
            if(_kingdomFilterStringList.Count > 1) {
                _kingdomFilterStringList[1] = localizeString[1];
            }
            if(_kingdomFilterStringList.Count > 2) {
                _kingdomFilterStringList[2] = localizeString[2];
            }
            if(_kingdomFilterStringList.Count > 3) {
                _kingdomFilterStringList[3] = localizeString[3];
            }
            if(_kingdomFilterStringList.Count > 4) {
                _kingdomFilterStringList[4] = localizeString[4];
            }
            if(_kingdomFilterStringList.Count > 5) {
                _kingdomFilterStringList[5] = localizeString[5];
            }
            if(_kingdomFilterStringList.Count > 6) {
                _kingdomFilterStringList[6] = localizeString[6];
            }
            if(_kingdomFilterStringList.Count > 7) {
                _kingdomFilterStringList[7] = localizeString[7];
            }
            if(_kingdomFilterStringList.Count > 8) {
                _kingdomFilterStringList[8] = localizeString[8];
            }
            if(_kingdomFilterStringList.Count > 9) {
                _kingdomFilterStringList[9] = localizeString[9];
            }
            if(_kingdomFilterStringList.Count > 10) {
                _kingdomFilterStringList[10] = localizeString[10];
            }
            if(_kingdomFilterStringList.Count > 11) {
                _kingdomFilterStringList[11] = localizeString[11];
            }
            if(_kingdomFilterStringList.Count > 12) {
                _kingdomFilterStringList[12] = localizeString[12];
            }
            if(_kingdomFilterStringList.Count > 13) {
                _kingdomFilterStringList[13] = localizeString[13];
            }
            // Index 14 is the last slot the constructor can fill, so every stored text has been
            // replaced by this point.
            if(_kingdomFilterStringList.Count > 14) {
                _kingdomFilterStringList[14] = localizeString[14];
            }
        }
    }
}

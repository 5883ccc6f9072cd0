/*
 * Holds one quest row parsed from tab-split fields, columns 0 to 6, with the integer columns
 * converted and cast to their enum types; ChangeLocalizeData later swaps in a translated title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

namespace QUADABEX
{
    public class TableQuestData
    {
        protected int _no;
        protected QuestType _questType;
        protected string _questTitle;
        protected int _beginDetailNo;
        protected QuestCountResetType _questCountReset;
        protected QuestTargetType _questTargetType;
        protected RepeatType _repeatType;

        /// <summary>
        /// Needs at least seven fields. The title in column 2 is kept as raw text, and every other
        /// column must parse as an integer or Convert throws FormatException.
        /// </summary>
        public TableQuestData (string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _questType = (QuestType)Convert.ToInt32(splitData[1]);
            _questTitle = splitData[2];
            _beginDetailNo = Convert.ToInt32(splitData[3]);
            _questCountReset = (QuestCountResetType)Convert.ToInt32(splitData[4]);
            _questTargetType = (QuestTargetType)Convert.ToInt32(splitData[5]);
            _repeatType = (RepeatType)Convert.ToInt32(splitData[6]);
        }

        public void ChangeLocalizeData(List<string> localizeString)
        {
            // Only the first entry is read, so further text columns for the row change no field.
            _questTitle = localizeString[0];
        }
        
        public int no
		{
            get{ return _no; }
		}
        
        public QuestType questType
		{
            get{ return _questType; }
		}
        
        public string questTitle
		{
            get{ return _questTitle; }
		}
        
        public int beginDetailNo
		{
            get{ return _beginDetailNo; }
		}
        
        public QuestCountResetType questCountReset
		{
            get{ return _questCountReset; }
		}
        
        public QuestTargetType questTargetType
		{
            get{ return _questTargetType; }
		}
        
        public RepeatType repeatType
		{
            get{ return _repeatType; }
		}
    }
}

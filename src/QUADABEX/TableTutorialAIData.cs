/*
 * Holds one parsed row of the tutorial AI table: nine single-value columns, followed by ten
 * repeating groups of three columns that fill three lists. The constructor converts the tab-split
 * fields by fixed position. ChangeLocalizeData later overwrites the name each time TableTutorialAI
 * applies a language. The other single-value fields are set only by the constructor, while the
 * three lists are handed out by reference through their properties.
 */
using UnityEngine;

namespace QUADABEX
{
    public class TableTutorialAIData
    {

        /// <summary>
        /// Row key, which TableTutorialAI also uses as its dictionary key.
        /// </summary>
        protected int _no;
        /// <summary>
        /// Set from column 1 by the constructor and replaced by localized text on each language
        /// load.
        /// </summary>
        protected string _aiName;
        protected int _tutorialBattleAICondition;
        protected int _aICastleRevise;
        protected int _aIGuardianRevise;
        protected int _winCondition;
        protected int _aIEmoticon;
        protected int _initMana;
        protected int _limitTime;
        /// <summary>
        /// Each of the three lists gets at most one entry per group, and only when that group's
        /// column is not "-1", so each list holds at most ten entries.
        /// </summary>
        protected System.Collections.Generic.List<LineType> _summonLineList = new System.Collections.Generic.List<LineType>();
        protected System.Collections.Generic.List<int> _summonTimeList = new System.Collections.Generic.List<int>();
        protected System.Collections.Generic.List<int> _unitNoLinkList = new System.Collections.Generic.List<int>();



        /// <summary>
        /// Expects at least 39 fields, numbered 0 through 38; fewer throws
        /// IndexOutOfRangeException. A numeric column that is empty or not a number throws
        /// FormatException from Convert.ToInt32.
        /// </summary>
        public TableTutorialAIData( string[] splitData )
        {

            _no = System.Convert.ToInt32(  splitData[0] );
            _aiName = splitData[1];
            _tutorialBattleAICondition = System.Convert.ToInt32(  splitData[2] );
            _aICastleRevise = System.Convert.ToInt32(  splitData[3] );
            _aIGuardianRevise = System.Convert.ToInt32(  splitData[4] );
            _winCondition = System.Convert.ToInt32(  splitData[5] );
            _aIEmoticon = System.Convert.ToInt32(  splitData[6] );
            _initMana = System.Convert.ToInt32(  splitData[7] );
            _limitTime = System.Convert.ToInt32(  splitData[8] );
            // Columns 9 to 38 form ten groups of line, time and unit number (9-11, 12-14, up to
            // 36-38). Only a column equal to exactly "-1" is left out. For example, columns 9-11
            // of "2", "15", "1004" with every later column "-1" give the lists [2], [15] and
            // [1004]. Because each column is checked on its own, the three lists share positions
            // only when each group is either all "-1" or all filled.
            if (splitData[9] != "-1")
            {
                // The integer is cast to LineType without any range check.
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[9]));
            }
            if (splitData[10] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[10]));
            }
            if (splitData[11] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[11]));
            }
            if (splitData[12] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[12]));
            }
            if (splitData[13] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[13]));
            }
            if (splitData[14] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[14]));
            }
            if (splitData[15] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[15]));
            }
            if (splitData[16] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[16]));
            }
            if (splitData[17] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[17]));
            }
            if (splitData[18] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[18]));
            }
            if (splitData[19] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[19]));
            }
            if (splitData[20] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[20]));
            }
            if (splitData[21] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[21]));
            }
            if (splitData[22] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[22]));
            }
            if (splitData[23] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[23]));
            }
            if (splitData[24] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[24]));
            }
            if (splitData[25] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[25]));
            }
            if (splitData[26] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[26]));
            }
            if (splitData[27] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[27]));
            }
            if (splitData[28] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[28]));
            }
            if (splitData[29] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[29]));
            }
            if (splitData[30] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[30]));
            }
            if (splitData[31] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[31]));
            }
            if (splitData[32] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[32]));
            }
            if (splitData[33] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[33]));
            }
            if (splitData[34] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[34]));
            }
            if (splitData[35] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[35]));
            }
            if (splitData[36] != "-1")
            {
                _summonLineList.Add((LineType)System.Convert.ToInt32(splitData[36]));
            }
            if (splitData[37] != "-1")
            {
                _summonTimeList.Add(System.Convert.ToInt32(splitData[37]));
            }
            if (splitData[38] != "-1")
            {
                _unitNoLinkList.Add(System.Convert.ToInt32(splitData[38]));
            }

        }

        public int no
        {
            get { return _no; }
        }


        public string aiName
        {
            get { return _aiName; }
        }


        public int tutorialBattleAICondition
        {
            get { return _tutorialBattleAICondition; }
        }


        public int aICastleRevise
        {
            get { return _aICastleRevise; }
        }


        public int aIGuardianRevise
        {
            get { return _aIGuardianRevise; }
        }


        public int winCondition
        {
            get { return _winCondition; }
        }


        public int aIEmoticon
        {
            get { return _aIEmoticon; }
        }


        public int initMana
        {
            get { return _initMana; }
        }


        public int limitTime
        {
            get { return _limitTime; }
        }

        /// <summary>
        /// Returns the list itself, so a caller that modifies it changes this row.
        /// </summary>
        public System.Collections.Generic.List<LineType> summonLineList
        {
            get { return _summonLineList; }
        }

        public System.Collections.Generic.List<int> summonTimeList
        {
            get { return _summonTimeList; }
        }

        public System.Collections.Generic.List<int> unitNoLinkList
        {
            get { return _unitNoLinkList; }
        }

        /// <summary>
        /// Reads only index 0, the first localized column after the key; an empty list would throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void ChangeLocalizeData ( System.Collections.Generic.List<string> localizeString ) {

                    _aiName = localizeString[0];}

    }
}

/*
 * Turns one tab-split table row into a ladder tier record. Scalar columns 0 to 17 become integers,
 * an enum and strings, and columns 18 to 87 are gathered into ten integer lists. In the list
 * columns the exact text "-1" marks an unused slot and is skipped, so each list holds only the
 * filled slots, in column order. Getters expose the parsed values. ChangeLocalizeData replaces the
 * two display strings with localized text, so those properties return raw cell text until it is
 * called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
        /// <summary>
        /// Needs a row of at least 88 fields, indices 0 to 87. A shorter row throws
        /// IndexOutOfRangeException, and no object is produced.
        /// </summary>
        public class TableLadderTierData
        {
            protected int _no;
            protected LadderTier _ladderTier;
            /// <summary>
            /// Holds the raw cell text until ChangeLocalizeData replaces it with the first
            /// localized string.
            /// </summary>
            protected string _tierNameString;
            protected int _needLadderPoint;
            protected int _demotionLadderPoint;
            protected string _lobbyGuideCharacter;
            protected string _guideCharacterSound;
            protected string _scenarioPrefab;
            protected string _lobbyResourcePrefab;
            /// <summary>
            /// Holds the raw cell text until ChangeLocalizeData replaces it with the second
            /// localized string.
            /// </summary>
            protected string _lobbyResourceName;
            protected string _lobbyResourceIPIcon;
            protected string _dioramaMapResourceRoute;
            protected string _dioramaMapResourceName;
            protected int _rewardShopItemNo;
            protected int _needTilePointForReward;
            protected int _winnerTileBonusRate;
            protected int _castleUnitNo;
            protected int _guardianUnitNo;
            /// <summary>
            /// Each list starts empty here and is only appended to in the constructor. Maximum
            /// sizes follow from the column ranges: cards 4, boosters 4, increases 4, candy 4, gold
            /// 4, buffs 4, appearing units 20, diorama cards 15, training links 10 and sound links
            /// 1. Together these are the 70 columns from 18 to 87.
            /// </summary>
            protected List<int> _shopCardFixedDataList = new List<int>();
            protected List<int> _shopBoosterFixedDataList = new List<int>();
            protected List<int> _fixedDataIncreaseList = new List<int>();
            protected List<int> _shopCandyFixedDataList = new List<int>();
            protected List<int> _shopGoldFixedDataList = new List<int>();
            protected List<int> _shopBuffFixedDataList = new List<int>();
            protected List<int> _appearUnitList = new List<int>();
            protected List<int> _dioramaCardListList = new List<int>();
            protected List<int> _trainingAILinkList = new List<int>();
            protected List<int> _soundTableLinkList = new List<int>();
                   
                
            /// <summary>
            /// Strings are stored exactly as split, with no trimming. Numeric cells go through
            /// Convert.ToInt32, which throws FormatException for empty or non-numeric text, so a
            /// blank cell in any integer column fails the whole row.
            /// </summary>
            public TableLadderTierData(string[] splitData)
            {
                _no = Convert.ToInt32(splitData[0]);
                // The cast accepts any integer, including one that matches no named LadderTier
                // value, so later code sees whatever number the table holds.
                _ladderTier = (LadderTier)Convert.ToInt32(splitData[1]);
                _tierNameString = splitData[2];
                _needLadderPoint = Convert.ToInt32(splitData[3]);
                _demotionLadderPoint = Convert.ToInt32(splitData[4]);
                // Columns 5 to 12 are kept as text. An empty cell is stored as an empty string,
                // not null, because Split never yields null entries.
                _lobbyGuideCharacter = splitData[5];
                _guideCharacterSound = splitData[6];
                _scenarioPrefab = splitData[7];
                _lobbyResourcePrefab = splitData[8];
                _lobbyResourceName = splitData[9];
                _lobbyResourceIPIcon = splitData[10];
                _dioramaMapResourceRoute = splitData[11];
                _dioramaMapResourceName = splitData[12];
                // Columns 13 to 17 are plain integers with no "-1" filtering, so a -1 in these
                // cells is stored as -1.
                _rewardShopItemNo = Convert.ToInt32(splitData[13]);
                _needTilePointForReward = Convert.ToInt32(splitData[14]);
                _winnerTileBonusRate = Convert.ToInt32(splitData[15]);
                _castleUnitNo = Convert.ToInt32(splitData[16]);
                _guardianUnitNo = Convert.ToInt32(splitData[17]);
                // Only the exact string "-1" counts as empty. For example, cells "12", "-1", "7",
                // "-1" in columns 18 to 21 give a card list of [12, 7]. Later values shift left,
                // so a list index does not say which column a value came from. A cell such as "
                // -1" fails this test and is parsed by Convert.ToInt32, which allows surrounding
                // whitespace, so -1 is added to the list.
                if (splitData[18] != "-1")
                {
                    _shopCardFixedDataList.Add(Convert.ToInt32(splitData[18]));
                }
                if (splitData[19] != "-1")
                {
                    _shopCardFixedDataList.Add(Convert.ToInt32(splitData[19]));
                }
                if (splitData[20] != "-1")
                {
                    _shopCardFixedDataList.Add(Convert.ToInt32(splitData[20]));
                }
                if (splitData[21] != "-1")
                {
                    _shopCardFixedDataList.Add(Convert.ToInt32(splitData[21]));
                }
                // Columns 22 to 29 alternate: even columns feed the booster list and odd columns
                // the increase list. Booster[k] and increase[k] come from the same column pair
                // only while each pair is filled or empty together. With column 22 set to "-1" and
                // column 23 set to "5", the increase list gains an entry that the booster list
                // lacks, and later pairs are offset by one.
                if (splitData[22] != "-1")
                {
                    _shopBoosterFixedDataList.Add(Convert.ToInt32(splitData[22]));
                }
                if (splitData[23] != "-1")
                {
                    _fixedDataIncreaseList.Add(Convert.ToInt32(splitData[23]));
                }
                if (splitData[24] != "-1")
                {
                    _shopBoosterFixedDataList.Add(Convert.ToInt32(splitData[24]));
                }
                if (splitData[25] != "-1")
                {
                    _fixedDataIncreaseList.Add(Convert.ToInt32(splitData[25]));
                }
                if (splitData[26] != "-1")
                {
                    _shopBoosterFixedDataList.Add(Convert.ToInt32(splitData[26]));
                }
                if (splitData[27] != "-1")
                {
                    _fixedDataIncreaseList.Add(Convert.ToInt32(splitData[27]));
                }
                if (splitData[28] != "-1")
                {
                    _shopBoosterFixedDataList.Add(Convert.ToInt32(splitData[28]));
                }
                if (splitData[29] != "-1")
                {
                    _fixedDataIncreaseList.Add(Convert.ToInt32(splitData[29]));
                }
                // Columns 30 to 33 feed the candy list, 34 to 37 the gold list and 38 to 41 the
                // buff list, each holding up to four entries.
                if (splitData[30] != "-1")
                {
                    _shopCandyFixedDataList.Add(Convert.ToInt32(splitData[30]));
                }
                if (splitData[31] != "-1")
                {
                    _shopCandyFixedDataList.Add(Convert.ToInt32(splitData[31]));
                }
                if (splitData[32] != "-1")
                {
                    _shopCandyFixedDataList.Add(Convert.ToInt32(splitData[32]));
                }
                if (splitData[33] != "-1")
                {
                    _shopCandyFixedDataList.Add(Convert.ToInt32(splitData[33]));
                }
                if (splitData[34] != "-1")
                {
                    _shopGoldFixedDataList.Add(Convert.ToInt32(splitData[34]));
                }
                if (splitData[35] != "-1")
                {
                    _shopGoldFixedDataList.Add(Convert.ToInt32(splitData[35]));
                }
                if (splitData[36] != "-1")
                {
                    _shopGoldFixedDataList.Add(Convert.ToInt32(splitData[36]));
                }
                if (splitData[37] != "-1")
                {
                    _shopGoldFixedDataList.Add(Convert.ToInt32(splitData[37]));
                }
                if (splitData[38] != "-1")
                {
                    _shopBuffFixedDataList.Add(Convert.ToInt32(splitData[38]));
                }
                if (splitData[39] != "-1")
                {
                    _shopBuffFixedDataList.Add(Convert.ToInt32(splitData[39]));
                }
                if (splitData[40] != "-1")
                {
                    _shopBuffFixedDataList.Add(Convert.ToInt32(splitData[40]));
                }
                if (splitData[41] != "-1")
                {
                    _shopBuffFixedDataList.Add(Convert.ToInt32(splitData[41]));
                }
                // Columns 42 to 61, twenty slots, feed the appearing unit list.
                if (splitData[42] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[42]));
                }
                if (splitData[43] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[43]));
                }
                if (splitData[44] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[44]));
                }
                if (splitData[45] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[45]));
                }
                if (splitData[46] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[46]));
                }
                if (splitData[47] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[47]));
                }
                if (splitData[48] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[48]));
                }
                if (splitData[49] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[49]));
                }
                if (splitData[50] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[50]));
                }
                if (splitData[51] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[51]));
                }
                if (splitData[52] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[52]));
                }
                if (splitData[53] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[53]));
                }
                if (splitData[54] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[54]));
                }
                if (splitData[55] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[55]));
                }
                if (splitData[56] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[56]));
                }
                if (splitData[57] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[57]));
                }
                if (splitData[58] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[58]));
                }
                if (splitData[59] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[59]));
                }
                if (splitData[60] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[60]));
                }
                if (splitData[61] != "-1")
                {
                    _appearUnitList.Add(Convert.ToInt32(splitData[61]));
                }
                // Columns 62 to 76, fifteen slots, feed the diorama card list.
                if (splitData[62] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[62]));
                }
                if (splitData[63] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[63]));
                }
                if (splitData[64] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[64]));
                }
                if (splitData[65] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[65]));
                }
                if (splitData[66] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[66]));
                }
                if (splitData[67] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[67]));
                }
                if (splitData[68] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[68]));
                }
                if (splitData[69] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[69]));
                }
                if (splitData[70] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[70]));
                }
                if (splitData[71] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[71]));
                }
                if (splitData[72] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[72]));
                }
                if (splitData[73] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[73]));
                }
                if (splitData[74] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[74]));
                }
                if (splitData[75] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[75]));
                }
                if (splitData[76] != "-1")
                {
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[76]));
                }
                // Columns 77 to 86, ten slots, feed the training AI link list.
                if (splitData[77] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[77]));
                }
                if (splitData[78] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[78]));
                }
                if (splitData[79] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[79]));
                }
                if (splitData[80] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[80]));
                }
                if (splitData[81] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[81]));
                }
                if (splitData[82] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[82]));
                }
                if (splitData[83] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[83]));
                }
                if (splitData[84] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[84]));
                }
                if (splitData[85] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[85]));
                }
                if (splitData[86] != "-1")
                {
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[86]));
                }
                // Column 87 is the last field read, so the sound link list has zero or one entry,
                // and any further fields in the row are ignored.
                if (splitData[87] != "-1")
                {
                    _soundTableLinkList.Add(Convert.ToInt32(splitData[87]));
                }
            }
            
            /// <summary>
            /// Scalar getters have no setters. Apart from the two strings rewritten by
            /// ChangeLocalizeData, these values stay as the constructor parsed them.
            /// </summary>
            public int no
            {
                get { return _no; }
            }
            public LadderTier ladderTier
            {
                get { return _ladderTier; }
            }
            public string tierNameString
            {
                get { return _tierNameString; }
            }
            public int needLadderPoint
            {
                get { return _needLadderPoint; }
            }
            public int demotionLadderPoint
            {
                get { return _demotionLadderPoint; }
            }
            public string lobbyGuideCharacter
            {
                get { return _lobbyGuideCharacter; }
            }
            public string guideCharacterSound
            {
                get { return _guideCharacterSound; }
            }
            public string scenarioPrefab
            {
                get { return _scenarioPrefab; }
            }
            public string lobbyResourcePrefab
            {
                get { return _lobbyResourcePrefab; }
            }
            public string lobbyResourceName
            {
                get { return _lobbyResourceName; }
            }
            public string lobbyResourceIPIcon
            {
                get { return _lobbyResourceIPIcon; }
            }
            public string dioramaMapResourceRoute
            {
                get { return _dioramaMapResourceRoute; }
            }
            public string dioramaMapResourceName
            {
                get { return _dioramaMapResourceName; }
            }
            public int rewardShopItemNo
            {
                get { return _rewardShopItemNo; }
            }
            public int needTilePointForReward
            {
                get { return _needTilePointForReward; }
            }
            public int winnerTileBonusRate
            {
                get { return _winnerTileBonusRate; }
            }
            public int castleUnitNo
            {
                get { return _castleUnitNo; }
            }
            public int guardianUnitNo
            {
                get { return _guardianUnitNo; }
            }
            /// <summary>
            /// List getters return the stored list itself, not a copy, so a caller that adds or
            /// removes items changes this record for every later reader.
            /// </summary>
            public List<int> shopCardFixedDataList
            {
                get { return _shopCardFixedDataList; }
            }
            public List<int> shopBoosterFixedDataList
            {
                get { return _shopBoosterFixedDataList; }
            }
            public List<int> fixedDataIncreaseList
            {
                get { return _fixedDataIncreaseList; }
            }
            public List<int> shopCandyFixedDataList
            {
                get { return _shopCandyFixedDataList; }
            }
            public List<int> shopGoldFixedDataList
            {
                get { return _shopGoldFixedDataList; }
            }
            public List<int> shopBuffFixedDataList
            {
                get { return _shopBuffFixedDataList; }
            }
            public List<int> appearUnitList
            {
                get { return _appearUnitList; }
            }
            public List<int> dioramaCardListList
            {
                get { return _dioramaCardListList; }
            }
            public List<int> trainingAILinkList
            {
                get { return _trainingAILinkList; }
            }
            public List<int> soundTableLinkList
            {
                get { return _soundTableLinkList; }
            }
            
            /// <summary>
            /// Expects at least two strings: index 0 replaces the tier name and index 1 the lobby
            /// resource name. If the list holds exactly one string, the tier name is replaced
            /// before index 1 throws ArgumentOutOfRangeException. No other field is touched, and
            /// calling the method again overwrites the previous localized values.
            /// </summary>
            public void ChangeLocalizeData(List<string> localizeString)
            {
                _tierNameString = localizeString[0];
                _lobbyResourceName = localizeString[1];
            }
        }
}

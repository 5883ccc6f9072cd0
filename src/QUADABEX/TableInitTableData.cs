/*
 * Turns one row of a text table, already split into string columns, into a typed record of
 * game-wide starting and limit settings. The constructor reads columns 0 to 45 by fixed position
 * into scalar fields, converting most to int, a few to float with the invariant culture, two to
 * LadderTier, and keeping one as text. It then walks columns 46 to 90 in groups of three to fill
 * three lists of starting unit numbers, levels and quantities. Getter-only properties expose every
 * value; the list properties hand out the held List instances, so a caller's changes to them show
 * up in this object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QUADABEX
{
    /// <summary>
    /// Each instance covers exactly one row, and the column order in splitData is the contract:
    /// inserting or removing a column in the source shifts every later field, and a row shorter
    /// than 91 columns throws IndexOutOfRangeException in the unit loop.
    /// </summary>
    public class TableInitTableData
    {
        /// <summary>
        /// Fields are set only in the constructor shown here; the column each one comes from is the
        /// index used at its assignment.
        /// </summary>
        protected int _no;
        protected int _oneChannelLimitCount;
        protected int _channelAutoJoinLimitCount;
        protected int _channelMaxCount;
        protected int _chattingOverlapTimeLimit;
        protected int _chattingOverlapCount;
        protected int _chattingBlockTime;
        protected int _chattingStringLimitMin;
        protected int _chattingStringLimitMax;
        protected int _nickNameLimitMin;
        protected int _nickNameLimitMax;
        protected int _tutorialGiveItem;
        protected int _advertisementTutorialWinCount;
        protected int _initLadderPoint;
        protected int _initGold;
        protected int _initCandy;
        protected int _initWinCardTicket;
        protected int _plunderAddTicketLink;
        protected int _initKingdomBattleTicket;
        protected int _kingdomBattleAddTicket;
        protected int _initBmoGameCoin;
        protected int _bmoGameCoinAdd;
        protected int _snsConnectedAge;
        protected LadderTier _initTier;
        protected LadderTier _ladderTierLimit;
        protected int _maxLadderPoint;
        protected int _gameTipRotationTime;
        protected float _matchingResumeTime;
        protected int _userMaxLvLimit;
        protected int _nickNameChangeCandy;
        protected int _deckNameLimitMin;
        protected int _deckNameLimitMax;
        protected string _kingdomDeckName;
        protected int _deckCount;
        protected int _deckListCount;
        protected int _boosterPackSlotCount;
        protected int _advertisementLimitInfo;
        protected int _advertisementPackSlotCount;
        protected float _cardSummonReservationCost;
        protected int _heartBeatTime;
        protected float _boosterRightOffOpenTime;
        protected float _boosterRightOffOpenCandy;
        protected float _speechBubbleImgReExposure;
        protected float _plunderModeCardSelectTime;
        protected int _userStartEmoticon;
        protected int _inGameEmoticonLimitCount;

        /// <summary>
        /// Created at declaration so the lists are empty, not null, when every unit column in the
        /// row is "-1".
        /// </summary>
        protected List<int> _initUnitNoList = new List<int>();
        protected List<int> _initUnitLevelList = new List<int>();
        protected List<int> _initUnitQuantityList = new List<int>();

        public TableInitTableData(string[] splitData)
        {
            // Convert.ToInt32(string) throws FormatException for non-numeric text such as an empty
            // cell and OverflowException outside the int range, so one bad cell aborts the whole
            // row; a null element would convert to 0 instead.
            _no = Convert.ToInt32(splitData[0]);
            _oneChannelLimitCount = Convert.ToInt32(splitData[1]);
            _channelAutoJoinLimitCount = Convert.ToInt32(splitData[2]);
            _channelMaxCount = Convert.ToInt32(splitData[3]);
            _chattingOverlapTimeLimit = Convert.ToInt32(splitData[4]);
            _chattingOverlapCount = Convert.ToInt32(splitData[5]);
            _chattingBlockTime = Convert.ToInt32(splitData[6]);
            _chattingStringLimitMin = Convert.ToInt32(splitData[7]);
            _chattingStringLimitMax = Convert.ToInt32(splitData[8]);
            _nickNameLimitMin = Convert.ToInt32(splitData[9]);
            _nickNameLimitMax = Convert.ToInt32(splitData[10]);
            _tutorialGiveItem = Convert.ToInt32(splitData[11]);
            _advertisementTutorialWinCount = Convert.ToInt32(splitData[12]);
            _initLadderPoint = Convert.ToInt32(splitData[13]);
            _initGold = Convert.ToInt32(splitData[14]);
            _initCandy = Convert.ToInt32(splitData[15]);
            _initWinCardTicket = Convert.ToInt32(splitData[16]);
            _plunderAddTicketLink = Convert.ToInt32(splitData[17]);
            _initKingdomBattleTicket = Convert.ToInt32(splitData[18]);
            _kingdomBattleAddTicket = Convert.ToInt32(splitData[19]);
            _initBmoGameCoin = Convert.ToInt32(splitData[20]);
            _bmoGameCoinAdd = Convert.ToInt32(splitData[21]);
            _snsConnectedAge = Convert.ToInt32(splitData[22]);
            // The cast does no range check, so a number with no matching LadderTier member is kept
            // as an undefined enum value rather than rejected.
            _initTier = (LadderTier)Convert.ToInt32(splitData[23]);
            _ladderTierLimit = (LadderTier)Convert.ToInt32(splitData[24]);
            _maxLadderPoint = Convert.ToInt32(splitData[25]);
            _gameTipRotationTime = Convert.ToInt32(splitData[26]);
            // Convert.ToSingle parses with the invariant culture, so a value like "1.5" reads the
            // same whatever the device's decimal separator is.
            _matchingResumeTime = Convert.ToSingle(splitData[27], CultureInfo.InvariantCulture);
            _userMaxLvLimit = Convert.ToInt32(splitData[28]);
            _nickNameChangeCandy = Convert.ToInt32(splitData[29]);
            _deckNameLimitMin = Convert.ToInt32(splitData[30]);
            _deckNameLimitMax = Convert.ToInt32(splitData[31]);
            // The only column kept as raw text, stored exactly as split, with no trimming or
            // conversion.
            _kingdomDeckName = splitData[32];
            _deckCount = Convert.ToInt32(splitData[33]);
            _deckListCount = Convert.ToInt32(splitData[34]);
            _boosterPackSlotCount = Convert.ToInt32(splitData[35]);
            _advertisementLimitInfo = Convert.ToInt32(splitData[36]);
            _advertisementPackSlotCount = Convert.ToInt32(splitData[37]);
            // Same invariant-culture parsing as the column 27 value, applied to columns 38 and 40
            // to 43 as well.
            _cardSummonReservationCost = Convert.ToSingle(splitData[38], CultureInfo.InvariantCulture);
            _heartBeatTime = Convert.ToInt32(splitData[39]);
            _boosterRightOffOpenTime = Convert.ToSingle(splitData[40], CultureInfo.InvariantCulture);
            _boosterRightOffOpenCandy = Convert.ToSingle(splitData[41], CultureInfo.InvariantCulture);
            _speechBubbleImgReExposure = Convert.ToSingle(splitData[42], CultureInfo.InvariantCulture);
            _plunderModeCardSelectTime = Convert.ToSingle(splitData[43], CultureInfo.InvariantCulture);
            _userStartEmoticon = Convert.ToInt32(splitData[44]);
            _inGameEmoticonLimitCount = Convert.ToInt32(splitData[45]);

            // Fifteen starting unit entries follow, each as number, level and quantity; "-1" marks an unused field.
            for (int index = 46; index <= 88; index += 3)
            {
                // The sentinel test is an exact string match, so a cell like " -1" with
                // surrounding spaces is not skipped; Convert.ToInt32 accepts the whitespace and
                // adds -1 to the list. The three columns are filtered independently, so the lists
                // stay aligned by position only when each entry is either all "-1" or fully
                // filled. For example, if entry 2 has a number and quantity but level "-1", then
                // initUnitLevelList[1] holds entry 3's level while initUnitNoList[1] holds entry
                // 2's number.
                if (splitData[index] != "-1")
                {
                    _initUnitNoList.Add(Convert.ToInt32(splitData[index]));
                }
                // Column index + 1 of each group: for the first entry that is column 47, for the
                // last column 89.
                if (splitData[index + 1] != "-1")
                {
                    _initUnitLevelList.Add(Convert.ToInt32(splitData[index + 1]));
                }
                // Column index + 2; on the final pass index is 88, so this reads column 90, the
                // highest column the constructor touches.
                if (splitData[index + 2] != "-1")
                {
                    _initUnitQuantityList.Add(Convert.ToInt32(splitData[index + 2]));
                }
            }
        }

        public int no { get { return _no; } }

        public int oneChannelLimitCount { get { return _oneChannelLimitCount; } }

        public int channelAutoJoinLimitCount { get { return _channelAutoJoinLimitCount; } }

        public int channelMaxCount { get { return _channelMaxCount; } }

        public int chattingOverlapTimeLimit { get { return _chattingOverlapTimeLimit; } }

        public int chattingOverlapCount { get { return _chattingOverlapCount; } }

        public int chattingBlockTime { get { return _chattingBlockTime; } }

        public int chattingStringLimitMin { get { return _chattingStringLimitMin; } }

        public int chattingStringLimitMax { get { return _chattingStringLimitMax; } }

        public int nickNameLimitMin { get { return _nickNameLimitMin; } }

        public int nickNameLimitMax { get { return _nickNameLimitMax; } }

        public int tutorialGiveItem { get { return _tutorialGiveItem; } }

        public int advertisementTutorialWinCount { get { return _advertisementTutorialWinCount; } }

        public int initLadderPoint { get { return _initLadderPoint; } }

        public int initGold { get { return _initGold; } }

        public int initCandy { get { return _initCandy; } }

        public int initWinCardTicket { get { return _initWinCardTicket; } }

        public int plunderAddTicketLink { get { return _plunderAddTicketLink; } }

        public int initKingdomBattleTicket { get { return _initKingdomBattleTicket; } }

        public int kingdomBattleAddTicket { get { return _kingdomBattleAddTicket; } }

        public int initBmoGameCoin { get { return _initBmoGameCoin; } }

        public int bmoGameCoinAdd { get { return _bmoGameCoinAdd; } }

        public int snsConnectedAge { get { return _snsConnectedAge; } }

        /// <summary>
        /// Returns the converted enum from column 23 as cast, including any undefined value.
        /// </summary>
        public LadderTier initTier { get { return _initTier; } }

        public LadderTier ladderTierLimit { get { return _ladderTierLimit; } }

        public int maxLadderPoint { get { return _maxLadderPoint; } }

        public int gameTipRotationTime { get { return _gameTipRotationTime; } }

        public float matchingResumeTime { get { return _matchingResumeTime; } }

        public int userMaxLvLimit { get { return _userMaxLvLimit; } }

        public int nickNameChangeCandy { get { return _nickNameChangeCandy; } }

        public int deckNameLimitMin { get { return _deckNameLimitMin; } }

        public int deckNameLimitMax { get { return _deckNameLimitMax; } }

        /// <summary>
        /// May be an empty string if the cell was empty; no default is substituted.
        /// </summary>
        public string kingdomDeckName { get { return _kingdomDeckName; } }

        public int deckCount { get { return _deckCount; } }

        public int deckListCount { get { return _deckListCount; } }

        public int boosterPackSlotCount { get { return _boosterPackSlotCount; } }

        public int advertisementLimitInfo { get { return _advertisementLimitInfo; } }

        public int advertisementPackSlotCount { get { return _advertisementPackSlotCount; } }

        public float cardSummonReservationCost { get { return _cardSummonReservationCost; } }

        public int heartBeatTime { get { return _heartBeatTime; } }

        public float boosterRightOffOpenTime { get { return _boosterRightOffOpenTime; } }

        public float boosterRightOffOpenCandy { get { return _boosterRightOffOpenCandy; } }

        public float speechBubbleImgReExposure { get { return _speechBubbleImgReExposure; } }

        public float plunderModeCardSelectTime { get { return _plunderModeCardSelectTime; } }

        public int userStartEmoticon { get { return _userStartEmoticon; } }

        public int inGameEmoticonLimitCount { get { return _inGameEmoticonLimitCount; } }

        /// <summary>
        /// Returns the same list each call, not a copy; its count is between 0 and 15, one element
        /// per entry whose number column was not "-1".
        /// </summary>
        public List<int> initUnitNoList { get { return _initUnitNoList; } }

        /// <summary>
        /// Indexes line up with initUnitNoList only under the all-or-nothing "-1" rule described at
        /// the loop.
        /// </summary>
        public List<int> initUnitLevelList { get { return _initUnitLevelList; } }

        /// <summary>
        /// Same alignment rule as the level list; quantities are not checked for being positive, so
        /// 0 or negative values other than -1 pass through.
        /// </summary>
        public List<int> initUnitQuantityList { get { return _initUnitQuantityList; } }
    }
}

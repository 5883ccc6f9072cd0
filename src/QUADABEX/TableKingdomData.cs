/*
 * Holds one row of a kingdom settings table, converted from an array of text fields by position.
 * The constructor reads fields 0 to 24 as single values. It then reads 30 cells in ten groups of
 * three into three parallel lists, and eight more cells into a base deck list, skipping any cell
 * whose text is exactly "-1". Only the constructor assigns the fields. The read-only properties
 * return them, and the list properties hand out the lists themselves.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
    public class TableKingdomData
    {
        /// <summary>
        /// splitData must hold at least 63 entries (indexes 0 to 62). Every read is by fixed
        /// position, so a shorter row throws IndexOutOfRangeException and a moved column lands in
        /// the wrong field.
        /// </summary>
        public TableKingdomData(string[] splitData)
        {
            // Integer cells are parsed with Convert.ToInt32, which throws FormatException on
            // non-numeric text, so one bad cell stops the whole row.
            _no = System.Convert.ToInt32(splitData[0]);
            _kingdomMapInfo = System.Convert.ToInt32(splitData[1]);
            _kingdomStartRankingPoint = System.Convert.ToInt32(splitData[2]);
            _kingdomNameLimitMin = System.Convert.ToInt32(splitData[3]);
            _kingdomNameLimitMax = System.Convert.ToInt32(splitData[4]);
            _kingdomExplanationLimitString = System.Convert.ToInt32(splitData[5]);
            _requiredLV = System.Convert.ToInt32(splitData[6]);
            _requiredRank = System.Convert.ToInt32(splitData[7]);
            _requiredGold = System.Convert.ToInt32(splitData[8]);
            _maxMemberCount = System.Convert.ToInt32(splitData[9]);
            _kingdomWaitngMemberCount = System.Convert.ToInt32(splitData[10]);
            // The integer is cast to KingdomMemberType without a range check; a number with no
            // named member still yields a value of the enum type.
            _kingdomJoinMemberType = (KingdomMemberType)System.Convert.ToInt32(splitData[11]);
            _kingdomMasterDelegateSthToSbTime = System.Convert.ToInt32(splitData[12]);
            _waitTimeForRejoin = System.Convert.ToInt32(splitData[13]);
            _newMemberIndividualDonationLimitTime = System.Convert.ToInt32(splitData[14]);
            _newMemberKingdomDonationLimitTime = System.Convert.ToInt32(splitData[15]);
            _newMemberKingdomBattleLimitTime = System.Convert.ToInt32(splitData[16]);
            _kingdomMaxLV = System.Convert.ToInt32(splitData[17]);
            _kingdomRankigScoreEXPRatio = System.Convert.ToInt32(splitData[18]);
            _kingdomRankigScorePointRatio = System.Convert.ToInt32(splitData[19]);
            _kingdomCastleLink = System.Convert.ToInt32(splitData[20]);
            _kingdomCampStartLV = System.Convert.ToInt32(splitData[21]);
            _kingdomGuardianLink = System.Convert.ToInt32(splitData[22]);
            _kingdomGuardianStartLV = System.Convert.ToInt32(splitData[23]);
            // Parsed with InvariantCulture so "0.5" means one half whatever decimal separator the
            // device's locale uses.
            _dailyDonationResetTime = System.Convert.ToSingle(splitData[24], System.Globalization.CultureInfo.InvariantCulture);

            // Cells 25 to 54 come in ten groups of three: card, count, level. Each cell is
            // compared as exact text before conversion and tested on its own. The three lists
            // therefore stay index-aligned only when a group is fully set or fully "-1". For
            // example, "101", "3", "-1" adds 101 and 3 but no level, and every later level shifts
            // one place toward the front.
            if (splitData[25] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[25]));
            if (splitData[26] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[26]));
            if (splitData[27] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[27]));
            if (splitData[28] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[28]));
            if (splitData[29] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[29]));
            if (splitData[30] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[30]));
            if (splitData[31] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[31]));
            if (splitData[32] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[32]));
            if (splitData[33] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[33]));
            if (splitData[34] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[34]));
            if (splitData[35] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[35]));
            if (splitData[36] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[36]));
            if (splitData[37] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[37]));
            if (splitData[38] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[38]));
            if (splitData[39] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[39]));
            if (splitData[40] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[40]));
            if (splitData[41] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[41]));
            if (splitData[42] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[42]));
            if (splitData[43] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[43]));
            if (splitData[44] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[44]));
            if (splitData[45] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[45]));
            if (splitData[46] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[46]));
            if (splitData[47] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[47]));
            if (splitData[48] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[48]));
            if (splitData[49] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[49]));
            if (splitData[50] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[50]));
            if (splitData[51] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[51]));
            if (splitData[52] != "-1") _kingdomStartCardList.Add(System.Convert.ToInt32(splitData[52]));
            if (splitData[53] != "-1") _cardCountList.Add(System.Convert.ToInt32(splitData[53]));
            if (splitData[54] != "-1") _cardLVList.Add(System.Convert.ToInt32(splitData[54]));

            // Cells 55 to 62 give up to eight base deck cards; "-1" cells are left out, so the
            // list holds between 0 and 8 entries in column order.
            if (splitData[55] != "-1") _kingdomDeckBaseCardList.Add(System.Convert.ToInt32(splitData[55]));
            if (splitData[56] != "-1") _kingdomDeckBaseCardList.Add(System.Convert.ToInt32(splitData[56]));
            if (splitData[57] != "-1") _kingdomDeckBaseCardList.Add(System.Convert.ToInt32(splitData[57]));
            if (splitData[58] != "-1") _kingdomDeckBaseCardList.Add(System.Convert.ToInt32(splitData[58]));
            if (splitData[59] != "-1") _kingdomDeckBaseCardList.Add(System.Convert.ToInt32(splitData[59]));
            if (splitData[60] != "-1") _kingdomDeckBaseCardList.Add(System.Convert.ToInt32(splitData[60]));
            if (splitData[61] != "-1") _kingdomDeckBaseCardList.Add(System.Convert.ToInt32(splitData[61]));
            if (splitData[62] != "-1") _kingdomDeckBaseCardList.Add(System.Convert.ToInt32(splitData[62]));
        }

        /// <summary>
        /// Backing fields are protected; outside the class hierarchy they are reachable only
        /// through the getters below.
        /// </summary>
        protected int _no;
        protected int _kingdomMapInfo;
        protected int _kingdomStartRankingPoint;
        protected int _kingdomNameLimitMin;
        protected int _kingdomNameLimitMax;
        protected int _kingdomExplanationLimitString;
        protected int _requiredLV;
        protected int _requiredRank;
        protected int _requiredGold;
        protected int _maxMemberCount;
        protected int _kingdomWaitngMemberCount;
        protected KingdomMemberType _kingdomJoinMemberType;
        protected int _kingdomMasterDelegateSthToSbTime;
        protected int _waitTimeForRejoin;
        protected int _newMemberIndividualDonationLimitTime;
        protected int _newMemberKingdomDonationLimitTime;
        protected int _newMemberKingdomBattleLimitTime;
        protected int _kingdomMaxLV;
        protected int _kingdomRankigScoreEXPRatio;
        protected int _kingdomRankigScorePointRatio;
        protected int _kingdomCastleLink;
        protected int _kingdomCampStartLV;
        protected int _kingdomGuardianLink;
        protected int _kingdomGuardianStartLV;
        protected float _dailyDonationResetTime;
        /// <summary>
        /// The lists start empty and grow only through the constructor's "-1" checks, so a block of
        /// all "-1" cells leaves an empty list rather than null.
        /// </summary>
        protected List<int> _kingdomStartCardList = new List<int>();
        protected List<int> _cardCountList = new List<int>();
        protected List<int> _cardLVList = new List<int>();
        protected List<int> _kingdomDeckBaseCardList = new List<int>();

        public int no
        {
            get { return _no; }
        }
        public int kingdomMapInfo
        {
            get { return _kingdomMapInfo; }
        }
        public int kingdomStartRankingPoint
        {
            get { return _kingdomStartRankingPoint; }
        }
        public int kingdomNameLimitMin
        {
            get { return _kingdomNameLimitMin; }
        }
        public int kingdomNameLimitMax
        {
            get { return _kingdomNameLimitMax; }
        }
        public int kingdomExplanationLimitString
        {
            get { return _kingdomExplanationLimitString; }
        }
        public int requiredLV
        {
            get { return _requiredLV; }
        }
        public int requiredRank
        {
            get { return _requiredRank; }
        }
        public int requiredGold
        {
            get { return _requiredGold; }
        }
        public int maxMemberCount
        {
            get { return _maxMemberCount; }
        }
        public int kingdomWaitngMemberCount
        {
            get { return _kingdomWaitngMemberCount; }
        }
        /// <summary>
        /// Returns the value cast in the constructor, which may lie outside the named members.
        /// </summary>
        public KingdomMemberType kingdomJoinMemberType
        {
            get { return _kingdomJoinMemberType; }
        }
        public int kingdomMasterDelegateSthToSbTime
        {
            get { return _kingdomMasterDelegateSthToSbTime; }
        }
        public int waitTimeForRejoin
        {
            get { return _waitTimeForRejoin; }
        }
        public int newMemberIndividualDonationLimitTime
        {
            get { return _newMemberIndividualDonationLimitTime; }
        }
        public int newMemberKingdomDonationLimitTime
        {
            get { return _newMemberKingdomDonationLimitTime; }
        }
        public int newMemberKingdomBattleLimitTime
        {
            get { return _newMemberKingdomBattleLimitTime; }
        }
        public int kingdomMaxLV
        {
            get { return _kingdomMaxLV; }
        }
        public int kingdomRankigScoreEXPRatio
        {
            get { return _kingdomRankigScoreEXPRatio; }
        }
        public int kingdomRankigScorePointRatio
        {
            get { return _kingdomRankigScorePointRatio; }
        }
        public int kingdomCastleLink
        {
            get { return _kingdomCastleLink; }
        }
        public int kingdomCampStartLV
        {
            get { return _kingdomCampStartLV; }
        }
        public int kingdomGuardianLink
        {
            get { return _kingdomGuardianLink; }
        }
        public int kingdomGuardianStartLV
        {
            get { return _kingdomGuardianStartLV; }
        }
        /// <summary>
        /// The only non-integer setting, parsed with invariant culture.
        /// </summary>
        public float dailyDonationResetTime
        {
            get { return _dailyDonationResetTime; }
        }
        /// <summary>
        /// Returns the live list; adding or removing through it changes this row for every other
        /// holder.
        /// </summary>
        public List<int> kingdomStartCardList
        {
            get { return _kingdomStartCardList; }
        }
        /// <summary>
        /// Indexes here pair with kingdomStartCardList only when the data row fills each group
        /// consistently.
        /// </summary>
        public List<int> cardCountList
        {
            get { return _cardCountList; }
        }
        /// <summary>
        /// Same alignment rule as cardCountList, matched by position against kingdomStartCardList.
        /// </summary>
        public List<int> cardLVList
        {
            get { return _cardLVList; }
        }
        /// <summary>
        /// Holds up to eight card values in column order with "-1" cells dropped, so a position
        /// here does not map back to a fixed column.
        /// </summary>
        public List<int> kingdomDeckBaseCardList
        {
            get { return _kingdomDeckBaseCardList; }
        }
    }
}

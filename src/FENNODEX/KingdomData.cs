/*
 * Holds one kingdom's state on the client and fills it from server responses. The static
 * ConvertToData decodes the header fields first. It then hands each non-empty array section
 * (marks, members, cards, decks, specials, non-unit cards and skins, wealth, waiting users) to a
 * Set method that merges it into the existing collections instead of replacing them. Member rows
 * are merged into the shared UserDataPoolManager pool; this object keeps only their user numbers,
 * re-sorted by battle score, with a 1-based rank written back to each member. ConvertToData
 * decodes marks before members and cards before specials, because member and special handling read
 * those collections; a deadline two minutes after each decode tells callers when the data is
 * stale.
 */
using QUADABEX;
using System;
using System.Collections.Generic;

namespace FENNODEX
{
    public class KingdomData : DataPoolingClassBase
    {
        // 킹덤 데이터 유지 시간
        private const int DATA_AVAILABLE_MILLIESECOND = 120000;

        /// <summary>
        /// Deadline checked by IsDataAvailable; it holds default(DateTime) until
        /// SetDataAvailableTime or SetDataAvailableTimeToNow first writes it.
        /// </summary>
        private DateTime _dataAvailableTime;
        private ulong _kingdomNo;
        /// <summary>
        /// String fields start as string.Empty, so an instance built with the parameterless
        /// constructor has no null strings before SetKingdomBaseData runs.
        /// </summary>
        private string _kingdomId = string.Empty;
        private string _kingdomCreatedTime = string.Empty;
        private string _kingdomName = string.Empty;
        private string _kingdomDescription = string.Empty;
        private int _kingdomLevel;
        private int _kingdomExp;
        private int _kingdomMemberCount;
        /// <summary>
        /// Each ...Index field is the raw position sent by the server; the matching field without
        /// the suffix, here _kingdomMaxMemberCount, is the value SetKingdomOption reads from the
        /// filter table at that position.
        /// </summary>
        private int _kingdomMaxMemberCountIndex;
        private int _kingdomMaxMemberCount;
        private int _kingdomRoundScore;
        private int _kingdomSeasonScore;
        private int _kingdomMaxRoundScore;
        private int _kingdomMaxSeasonScore;
        private int _kingdomJoinTypeIndex;
        private KingdomJoinType _kingdomJoinType;
        private int _kingdomJoinConditionLvIndex;
        private int _kingdomJoinConditionLv;
        private int _kingdomJoinConditionTierIndex;
        private LadderTier _kingdomJoinConditionTier;
        /// <summary>
        /// Only the index comes from the server; _kingdomLocation is the display string that
        /// SetKingdomLocation derives from it.
        /// </summary>
        private int _kingdomLocationIndex;
        private string _kingdomLocation = string.Empty;
        /// <summary>
        /// Refresh times are kept as the server's strings and are not parsed anywhere in this
        /// class.
        /// </summary>
        private string _kingdomNextDonationRefreshTime = string.Empty;
        private string _kingdomNextDailyBattleCountRefreshTime = string.Empty;
        private string _kingdomNextWeeklyBattleCountRefreshTime = string.Empty;
        /// <summary>
        /// User numbers of the current members in rank order, so index 0 holds rank 1. The UserData
        /// objects live in UserDataPoolManager and are looked up by these numbers whenever they are
        /// needed.
        /// </summary>
        private List<ulong> _kingdomMembersUserNoList = new List<ulong>();
        /// <summary>
        /// Keyed by card table number. The values are the instances passed to AddKingdomCardData,
        /// and later rows update them in place.
        /// </summary>
        private Dictionary<ulong, KingdomCardData> _kingdomCardDataDictionary = new Dictionary<ulong, KingdomCardData>();
        private Dictionary<int, KingdomDeckData> _kingdomDeckDataDictionary = new Dictionary<int, KingdomDeckData>();
        /// <summary>
        /// Keyed by the origin card table number that the special-card table maps each special to,
        /// so all specials of one base card share a list.
        /// </summary>
        private Dictionary<ulong, List<KingdomSpecialData>> _kingdomSpecialDataListDictionary = new Dictionary<ulong, List<KingdomSpecialData>>();
        /// <summary>
        /// Keyed by the UnitSummonType value widened to ulong; GetKingdomNonUnitCardData casts the
        /// enum the same way for its lookups.
        /// </summary>
        private Dictionary<ulong, KingdomNonUnitCardData> _kingdomNonUnitCardDataDictionary = new Dictionary<ulong, KingdomNonUnitCardData>();
        /// <summary>
        /// Keyed by KingdomSkinType widened to ulong; inside each list, entries are unique by table
        /// number.
        /// </summary>
        private Dictionary<ulong, List<KingdomNonUnitCostumeData>> _kingdomNonUnitCostumeDataListDictionary = new Dictionary<ulong, List<KingdomNonUnitCostumeData>>();
        /// <summary>
        /// One list per logo type, unique by tableNo inside the list; entries whose used flag is
        /// set are what GetKingdomCurrentMarkTableNoDictionary reports as the current mark.
        /// </summary>
        private Dictionary<LogoType, List<KingdomMarkData>> _kingdomMarkDataListDictionary = new Dictionary<LogoType, List<KingdomMarkData>>();
        /// <summary>
        /// Quantity per wealth type; a type not present reads as 0 through
        /// GetKingdomWealthQuantity.
        /// </summary>
        private Dictionary<WealthType, ulong> _kingdomWealthDictionary = new Dictionary<WealthType, ulong>();
        /// <summary>
        /// Users waiting for approval, keyed by userNo. Nothing in this class removes entries, so
        /// removal has to go through the exposed dictionary.
        /// </summary>
        private Dictionary<ulong, UserData> _kingdomWaitApproveUserDictionary = new Dictionary<ulong, UserData>();

        /// <summary>
        /// Used by ConvertToData; every field stays at its initializer value until
        /// SetKingdomBaseData is called.
        /// </summary>
        public KingdomData() { }
        public KingdomData(
            ulong kingdomNo_,
            string kingdomId_, string kingdomCreatedTime_, string kingdomName_, string kingdomDescription_,
            int kingdomLevel_, int kingdomExp_, int kingdomMemberCount_,
            int kingdomMaxMemberCount_, int kingdomRoundScore_, int kingdomSeasonScore_, int kingdomMaxRoundScore_, int kingdomMaxSeasonScore_,
            int kingdomJoinType_, int kingdomJoinConditionLv_, int kingdomJoinConditionTier_,
            int kingdomLocationIndex_,
            string kingdomNextDonationRefreshTime_, string kingdomNextDailyBattleCountRefreshTime_, string kingdomNextWeeklyBattleCountRefreshTime_)
        {
            // Delegates to SetKingdomBaseData, so option and location values are resolved through
            // the tables the same way as on a refresh.
            SetKingdomBaseData(kingdomNo_, kingdomId_, kingdomCreatedTime_, kingdomName_, kingdomDescription_, kingdomLevel_, kingdomExp_, kingdomMemberCount_,
                kingdomMaxMemberCount_, kingdomRoundScore_, kingdomSeasonScore_, kingdomMaxRoundScore_, kingdomMaxSeasonScore_,
                kingdomJoinType_, kingdomJoinConditionLv_, kingdomJoinConditionTier_, kingdomLocationIndex_,
                kingdomNextDonationRefreshTime_, kingdomNextDailyBattleCountRefreshTime_, kingdomNextWeeklyBattleCountRefreshTime_);
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public string kingdomId { get { return _kingdomId; } }
        public string kingdomCreatedTime { get { return _kingdomCreatedTime; } }
        public string kingdomName { get { return _kingdomName; } }
        public string kingdomDescription { get { return _kingdomDescription; } }
        public int kingdomLevel { get { return _kingdomLevel; } }
        public int kingdomExp { get { return _kingdomExp; } }
        public int kingdomMemberCount { get { return _kingdomMemberCount; } }
        public int kingdomMaxMemberCountIndex { get { return _kingdomMaxMemberCountIndex; } }
        public int kingdomMaxMemberCount { get { return _kingdomMaxMemberCount; } }
        public int kingdomRoundScore { get { return _kingdomRoundScore; } }
        public int kingdomSeasonScore { get { return _kingdomSeasonScore; } }
        public int kingdomMaxRoundScore { get { return _kingdomMaxRoundScore; } }
        public int kingdomMaxSeasonScore { get { return _kingdomMaxSeasonScore; } }
        public int kingdomJoinTypeIndex { get { return _kingdomJoinTypeIndex; } }
        public KingdomJoinType kingdomJoinType { get { return _kingdomJoinType; } }
        public int kingdomJoinConditionLvIndex { get { return _kingdomJoinConditionLvIndex; } }
        public int kingdomJoinConditionLv { get { return _kingdomJoinConditionLv; } }
        public int kingdomJoinConditionTierIndex { get { return _kingdomJoinConditionTierIndex; } }
        public LadderTier kingdomJoinConditionTier { get { return _kingdomJoinConditionTier; } }
        public int kingdomLocationIndex { get { return _kingdomLocationIndex; } }
        public string kingdomLocation { get { return _kingdomLocation; } }
        public string kingdomNextDonationRefreshTime { get { return _kingdomNextDonationRefreshTime; } }
        public string kingdomNextDailyBattleCountRefreshTime { get { return _kingdomNextDailyBattleCountRefreshTime; } }
        public string kingdomNextDailyWeeklyBattleCountRefreshTime { get { return _kingdomNextWeeklyBattleCountRefreshTime; } }
        /// <summary>
        /// Returns the stored list itself, not a copy; editing it changes the order that ranks and
        /// GetKingdomUserData depend on.
        /// </summary>
        public List<ulong> kingdomMembersUserNoList { get { return _kingdomMembersUserNoList; } }

        /// <summary>
        /// Like the other collection getters here, this returns the stored dictionary, so a
        /// caller's changes are seen by every method of this object.
        /// </summary>
        public Dictionary<ulong, KingdomCardData> kingdomCardDataDictionary { get { return _kingdomCardDataDictionary; } }
        public Dictionary<int, KingdomDeckData> kingdomDeckDataDictionary { get { return _kingdomDeckDataDictionary; } }
        public Dictionary<ulong, List<KingdomSpecialData>> kingdomSpecialDataDictionary { get { return _kingdomSpecialDataListDictionary; } }
        public Dictionary<ulong, KingdomNonUnitCardData> kingdomNonUnitCardDataDicationary { get { return _kingdomNonUnitCardDataDictionary; } }
        public Dictionary<ulong, List<KingdomNonUnitCostumeData>> kingdomNonUnitCostumeDataList { get { return _kingdomNonUnitCostumeDataListDictionary; } }
        public Dictionary<LogoType, List<KingdomMarkData>> kingdomMarkDataListDictionary { get { return _kingdomMarkDataListDictionary; } }
        public Dictionary<ulong, UserData> kingdomWaitApproveUserDictionary { get { return _kingdomWaitApproveUserDictionary; } }
        /// <summary>
        /// Overwrites every header field. The four option indexes and the location index are not
        /// assigned here; they go through SetKingdomOption and SetKingdomLocation, which also
        /// resolve them through TableKingdomFilter and TableCounntyCodeString, so those tables must
        /// be ready before any decode.
        /// </summary>
        public void SetKingdomBaseData(
            ulong kingdomNo_,
            string kingdomId_, string kingdomCreatedTime_, string kingdomName_, string kingdomDescription_,
            int kingdomLevel_, int kingdomExp_, int kingdomMemberCount_,
            int kingdomMaxMemberCountIndex_, int kingdomRoundScore_, int kingdomSeasonScore_, int kingdomMaxRoundScore_, int kingdomMaxSeasonScore_,
            int kingdomJoinTypeIndex_, int kingdomJoinConditionLvIndex_, int kingdomJoinConditionTierIndex_,
            int kingdomLocationIndex_,
            string kingdomNextDonationRefreshTime_, string kingdomNextDailyBattleCountRefreshTime_, string kingdomNextWeeklyBattleCountRefreshTime_)
        {
            _kingdomNo = kingdomNo_;
            _kingdomId = kingdomId_;
            _kingdomCreatedTime = kingdomCreatedTime_;
            _kingdomName = kingdomName_;
            _kingdomDescription = kingdomDescription_;
            _kingdomLevel = kingdomLevel_;
            _kingdomExp = kingdomExp_;
            _kingdomMemberCount = kingdomMemberCount_;
            _kingdomRoundScore = kingdomRoundScore_;
            _kingdomSeasonScore = kingdomSeasonScore_;
            _kingdomMaxRoundScore = kingdomMaxRoundScore_;
            _kingdomMaxSeasonScore = kingdomMaxSeasonScore_;
            _kingdomNextDonationRefreshTime = kingdomNextDonationRefreshTime_;
            _kingdomNextDailyBattleCountRefreshTime = kingdomNextDailyBattleCountRefreshTime_;
            _kingdomNextWeeklyBattleCountRefreshTime = kingdomNextWeeklyBattleCountRefreshTime_;

            SetKingdomOption(kingdomJoinTypeIndex_, kingdomJoinConditionLvIndex_, kingdomJoinConditionTierIndex_, kingdomMaxMemberCountIndex_);
            SetKingdomLocation(kingdomLocationIndex_);
        }
        /// <summary>
        /// Replaces only the level, read from the key kingdomLevel of a separate response; a null
        /// response leaves the stored value.
        /// </summary>
        public void SetKingdomLevel(HTTPResponse res)
        {
            if(res == null)
                return;

            _kingdomLevel = res.DecodeInt("kingdomLevel");
        }

        /// <summary>
        /// Same pattern as SetKingdomLevel for the key kingdomExp; a null response keeps the old
        /// experience.
        /// </summary>
        public void SetKingdomExp(HTTPResponse res)
        {
            if (res == null)
                return;

            _kingdomExp = res.DecodeInt("kingdomExp");
        }
        /// <summary>
        /// Stores the four indexes first, then turns each into a value by indexing the
        /// filterValueList of one TableKingdomFilter row: SettingType gives the join type,
        /// SettingLV the level condition, SettingShow the ladder tier condition and SettingMembers
        /// the member cap. For example, joinTypeIndex 1 yields element 1 of the SettingType row,
        /// cast to KingdomJoinType. An index past the end of a list throws, and the indexes and any
        /// values resolved before it stay updated.
        /// </summary>
        public void SetKingdomOption(
            int joinTypeIndex_, int joinCoditionLvIndex_, int joinConditionTierIndex_, int maxMemberCountIndex_)
        {
            _kingdomJoinTypeIndex = joinTypeIndex_;
            _kingdomJoinConditionLvIndex = joinCoditionLvIndex_;
            _kingdomJoinConditionTierIndex = joinConditionTierIndex_;
            _kingdomMaxMemberCountIndex = maxMemberCountIndex_;

            TableKingdomFilterData data = null;

            data = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.SettingType);
            // The table stores plain numbers, so the enum-typed fields are produced by casting the
            // looked-up value.
            _kingdomJoinType = (KingdomJoinType)data.filterValueList[_kingdomJoinTypeIndex];

            data = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.SettingLV);
            _kingdomJoinConditionLv = data.filterValueList[_kingdomJoinConditionLvIndex];

            data = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.SettingShow);
            _kingdomJoinConditionTier = (LadderTier)data.filterValueList[_kingdomJoinConditionTierIndex];

            data = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.SettingMembers);
            _kingdomMaxMemberCount = data.filterValueList[_kingdomMaxMemberCountIndex];
        }

        public void SetKingdomLocation(int locationIndex_)
        {
            _kingdomLocationIndex = locationIndex_;
            // The index is kept as sent, and the string is whatever GetLocationString returns for
            // it.
            _kingdomLocation = TableCounntyCodeString.GetLocationString(_kingdomLocationIndex);
        }

        public void SetKingdomDescription(string description_)
        {
            _kingdomDescription = description_;
        }

        /// <summary>
        /// Turns each member row into a pooled UserData. A user already in UserDataPoolManager is
        /// updated in place and that pooled object is used; otherwise the decoded object is added
        /// to the pool. The returned list therefore holds the pool's instances, one per row, in
        /// response order. Returns null only for a null array; an empty array gives an empty list.
        /// </summary>
        private List<UserData> MakeUserDataFromKingdomMemberPacket(HTTPResponse[] responseArray)
        {
            if (responseArray == null)
                return null;

            HTTPResponse res = null;
            List<UserData> tempUserDataList = new List<UserData>();

            for (int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];

                UserData tempUserData = UserData.ConvertToData(res);

                // if this userData not found, add new userData to UserDataPool.
                UserData userData = UserDataPoolManager.instance.GetUserData(tempUserData.userNo);
                // First time this user is seen: the decoded object itself becomes the pooled
                // instance.
                if (userData == null)
                {
                    UserDataPoolManager.instance.AddUserData(tempUserData);
                    userData = tempUserData;
                }
                else
                {
                    // Updating the pooled object instead of replacing it lets the Contains check
                    // in SetKingdomMembersDataList match it against the member entries it reads
                    // from the pool.
                    userData.UpdateData(tempUserData);
                }

                KingdomUserData tempKingdomUserData = KingdomUserData.ConvertToData(res);
                // Every member, the local user included, gets the kingdom-specific row data linked
                // after the pool merge, so the link lands on the instance the pool holds.
                userData.SetKingdomUserDataLink(ref tempKingdomUserData);

                // userNo is me?
                if (userData.userNo == GSingleton<StorageUser>.instance.userNo)
                {
                    // Only for the local user. The link carries this kingdom's number, name and
                    // current mark table numbers; when any of the five required logo types lacks a
                    // used mark, the mark dictionary passed here is null.
                    KingdomBaseData tempKingdomBaseData = new KingdomBaseData(
                        _kingdomNo, _kingdomName, GetKingdomCurrentMarkTableNoDictionary());
                    userData.SetKingdomBaseDataLink(ref tempKingdomBaseData);

                    // Private data such as likes left, donation request time, last daily reward
                    // and withdraw time comes from the same row. It is linked only for the local
                    // user, and the withdraw time is also copied onto the user's privateUserData.
                    KingdomPrivateUserData tempKingdomPrivateUserData = KingdomPrivateUserData.ConvertToData(res);
                    userData.SetKingdomPrivateUserDataLink(ref tempKingdomPrivateUserData);
                    userData.privateUserData.SetKingdomWithdrawTime(tempKingdomPrivateUserData.kingdomWithdrawTime);

                    // Runs for each row that matches the local user number.
                    GSingleton<StorageUser>.instance.JoinKingdomChannel();

                }

                tempUserDataList.Add(userData);
            }

            return tempUserDataList;
        }

        /// <summary>
        /// Adds waiting users from a member-style array. A user already waiting keeps the existing
        /// dictionary entry, but the row still passes through the pool update in
        /// MakeUserDataFromKingdomMemberPacket.
        /// </summary>
        public void SetApproveWatingUserDataList(HTTPResponse[] responseArray)
        {
            List<UserData> tempUserDataList = MakeUserDataFromKingdomMemberPacket(responseArray);

            for(int i = 0; i < tempUserDataList.Count; i++)
            {
                if (_kingdomWaitApproveUserDictionary.ContainsKey(tempUserDataList[i].userNo))
                {
                    continue;
                }

                _kingdomWaitApproveUserDictionary.Add(tempUserDataList[i].userNo, tempUserDataList[i]);
            }
        }

        /// <summary>
        /// Without isUpdate, membership becomes exactly the users in the response. With isUpdate,
        /// previous members still found in the pool are kept and new users are appended, so a
        /// partial response adds or refreshes members without dropping the others. Both paths end
        /// in SetKingdomMembersDataListWithRank, which re-sorts by score, so the order built here
        /// does not decide the final ranks.
        /// </summary>
        public void SetKingdomMembersDataList(HTTPResponse[] responseArray, bool isUpdate = false)
        {
            List<UserData> userDataList = MakeUserDataFromKingdomMemberPacket(responseArray);

            // A null array leaves the current member list and ranks untouched.
            if (userDataList == null)
                return;

            List<UserData> sortingTargetUserDataList = null;

            if (isUpdate)
            {
                // A new list is built so the previous members and the response users can be
                // combined without duplicates.
                sortingTargetUserDataList = new List<UserData>();

                UserData userData = null;

                // First, sort with previous user list.
                for (int i = 0; i < _kingdomMembersUserNoList.Count; i++)
                {
                    // Previous members are looked up in the pool again. Users removed from the
                    // pool come back as null here and are skipped.
                    userData = UserDataPoolManager.instance.GetUserData(_kingdomMembersUserNoList[i]);
                    if (userData == null)
                        continue;
                    sortingTargetUserDataList.Add(userData);

                    // If previous userList contains new userList then remove.
                    // (for replace to new data)
                    if (userDataList.Contains(userData))
                    {
                        userDataList.Remove(userData);
                    }
                }

                // Second, sort with new user list.
                if (userDataList.Count > 0)
                {
                    sortingTargetUserDataList.AddRange(userDataList);
                }
            }
            else
            {
                // The response alone defines membership: previous members missing from it lose
                // their place in _kingdomMembersUserNoList, while their pool entries are left
                // alone.
                sortingTargetUserDataList = userDataList;
            }

            SetKingdomMembersDataListWithRank(sortingTargetUserDataList);
        }

        /// <summary>
        /// Re-ranks the current members, reading each one from the pool. A member missing from the
        /// pool is logged and left out, and because the overload below rebuilds the list from what
        /// it is given, that member also leaves _kingdomMembersUserNoList.
        /// </summary>
        public void SetKingdomMembersDataListWithRank()
        {
            List<UserData> targetSortUserDataList = new List<UserData>();

            ulong userNo = 0;
            UserData userData = null;

            for (int i = 0; i < _kingdomMembersUserNoList.Count; i++)
            {
                userNo = _kingdomMembersUserNoList[i];
                userData = UserDataPoolManager.instance.GetUserData(userNo);

                if (userData == null)
                {
                    Debug.LogError("[KingdomDataClass] SetKingdomMembersDataListWithRank, UserData is null.");
                    continue;
                }

                targetSortUserDataList.Add(userData);
            }

            SetKingdomMembersDataListWithRank(targetSortUserDataList);
        }

        /// <summary>
        /// Sorts the given list in place, so the caller's list changes order too. It then rebuilds
        /// _kingdomMembersUserNoList in that order and writes rank i+1 into each member. For
        /// example, scores 900, 700 and 700 with member types 2 and 1 on the two 700s give rank 1
        /// to 900, rank 2 to the 700 with type 2 and rank 3 to the 700 with type 1. Every member
        /// needs a linked kingdomUserData, which MakeUserDataFromKingdomMemberPacket provides.
        /// </summary>
        public void SetKingdomMembersDataListWithRank(List<UserData> userDataList)
        {
            // Sort to kingdom score.
            userDataList.Sort(SortByKingdomBattleTotalScore);

            // 기존 MemberUserNo리스트를 초기화
            _kingdomMembersUserNoList.Clear();

            // get UserData And SetScore 
            UserData userData = null;
            for (int i = 0; i < userDataList.Count; i++)
            {
                userData = userDataList[i];
                // Ranks are 1-based: the first sorted user gets 1.
                userData.kingdomUserData.SetKingdomMemberKingdomScoreRank(i + 1);
                _kingdomMembersUserNoList.Add(userData.userNo);
            }
        }

        /// <summary>
        /// Order used for ranking: higher kingdomBattleTotalScore first, then higher memberType
        /// value, then lower userNo. Two users compare equal only when they share a userNo, so the
        /// ranks do not depend on how List.Sort treats equal elements.
        /// </summary>
        private int SortByKingdomBattleTotalScore(UserData kingdomUserX, UserData kingdomUserY)
        {
            int sortResult = 0;

            KingdomUserData x = kingdomUserX.kingdomUserData;
            KingdomUserData y = kingdomUserY.kingdomUserData;

            sortResult = Sort((ulong)x.kingdomBattleTotalScore, (ulong)y.kingdomBattleTotalScore);
            if (sortResult == 0)
                sortResult = Sort((ulong)x.memberType, (ulong)y.memberType);
            if (sortResult == 0)
                sortResult = Sort(kingdomUserX.userNo, kingdomUserY.userNo, false);

            return sortResult;
        }

        /// <summary>
        /// Descending by default. With isOrderBy true, a smaller x returns 1 and sorts after y:
        /// Sort(300, 500) is 1, so 500 comes first. Passing false flips the result to ascending, as
        /// the userNo tie-break does.
        /// </summary>
        int Sort(ulong x, ulong y, bool isOrderBy = true)
        {
            if (x <y)
                return isOrderBy ? 1 : -1;
            else if (x>y)
                return isOrderBy ? -1 : 1;

            return 0;
        }

        /// <summary>
        /// Merges each card row through AddKingdomCardData, which updates a card already held under
        /// the same table number. When a gain dictionary is given, it receives the decoded instance
        /// for each table number it does not hold yet, so the caller can collect what a response
        /// delivered.
        /// </summary>
        public void SetKingdomCardDataDictionary(HTTPResponse[] responseArray, Dictionary<ulong, KingdomCardData> gainKingdomCardDataDictionary = null)
        {
            if (responseArray == null)
                return;

            HTTPResponse res = null;
            KingdomCardData unitData = null;
            ulong tableNo = 0;

            for (int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];
                unitData = KingdomCardData.ConvertToData(res);
                tableNo = (ulong)unitData.tableNo;

                AddKingdomCardData(unitData);

                // The gain dictionary only ever grows here; a table number already in it keeps its
                // first entry.
                if (gainKingdomCardDataDictionary != null && !gainKingdomCardDataDictionary.ContainsKey(tableNo))
                {
                    gainKingdomCardDataDictionary.Add(tableNo, unitData);
                }
            }
        }
        /// <summary>
        /// Replaces the whole dictionary with the caller's instance. Later merges write into that
        /// same object, and any null check in this class is against it.
        /// </summary>
        public void SetKingdomCardDataDictionary(Dictionary<ulong, KingdomCardData> kingdomCardDataDictionary_)
        {
            _kingdomCardDataDictionary = kingdomCardDataDictionary_;
        }
        /// <summary>
        /// Each row is one card slot: deckIdx picks the deck, cardIdx the position and cardTableNo
        /// the unit. Rows are grouped per deck and then ordered by cardIdx. A deck already held
        /// gets only the slots present in the response overwritten; an unknown deck is created from
        /// the ordered units, so the new list has one element per row received.
        /// </summary>
        public void SetKingdomDeckDataDictionary(HTTPResponse[] responseArray)
        {
            if (responseArray == null)
                return;

            HTTPResponse res = null;

            Dictionary<int, Dictionary<int, ulong>> decks = new Dictionary<int, Dictionary<int, ulong>>();
            int deckNo = 0;
            int cardIndex = 0;
            ulong unitNo = 0;
            for(int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];
                deckNo = res.DecodeInt("deckIdx");
                cardIndex = res.DecodeInt("cardIdx");
                unitNo = res.DecodeUInt64("cardTableNo");

                if (!decks.ContainsKey(deckNo))
                {
                    decks.Add(deckNo, new Dictionary<int, ulong>());
                }
                // Dictionary.Add throws if the same deckIdx and cardIdx pair appears twice in one
                // response.
                decks[deckNo].Add(cardIndex, unitNo);
            }

            // The generic dictionary is walked through the non-generic IDictionaryEnumerator, so
            // Key and Value come back as object and have to be cast.
            System.Collections.IDictionaryEnumerator enumerator = decks.GetEnumerator();
            SortedDictionary<int, ulong> sortedCardIndex;

            while (enumerator.MoveNext())
            {
                deckNo = (int)enumerator.Key;
                // SortedDictionary orders the slots by cardIdx for both branches: rows with
                // cardIdx 3, 1 and 2 carrying units C, A and B come out as A, B, C.
                sortedCardIndex = new SortedDictionary<int, ulong>(enumerator.Value as Dictionary<int,ulong>);
                KingdomDeckData kingdomDeckData = null;
                if (_kingdomDeckDataDictionary.ContainsKey(deckNo))
                {
                    // 이미 덱으로 가지고있으면 업데이트
                    kingdomDeckData = _kingdomDeckDataDictionary[deckNo];
                    System.Collections.IDictionaryEnumerator enumerator2 = sortedCardIndex.GetEnumerator();
                    while (enumerator2.MoveNext())
                    {
                        // cardIdx is 1-based in the response and 0-based in the deck, so cardIdx 1
                        // writes slot 0 and cardIdx 3 writes slot 2.
                        cardIndex = (int)enumerator2.Key - 1;
                        unitNo = (ulong)enumerator2.Value;

                        kingdomDeckData.SetCardUnitNoInDeck(cardIndex, unitNo);
                    }
                }
                else
                {
                    // 새 덱 만들기
                    kingdomDeckData = new KingdomDeckData(deckNo, new List<ulong>(sortedCardIndex.Values));
                    _kingdomDeckDataDictionary.Add(deckNo, kingdomDeckData);
                }
            }
        }
        public void SetKingdomDeckDataDictionary(Dictionary<int, KingdomDeckData> kingdomDeckDataDictionary_)
        {
            _kingdomDeckDataDictionary = kingdomDeckDataDictionary_;
        }

        /// <summary>
        /// Each row is one special card. AddSpecialData files it under its origin card and returns
        /// that origin table number; the gain dictionary, when given, records the first special
        /// card table number seen for each origin. A row with a positive slot index is also
        /// equipped on the origin card, but only if that card is already in
        /// _kingdomCardDataDictionary; otherwise it is stored without being equipped.
        /// </summary>
        public void SetKingdomSpecialDataListDictionaryWithCardData(HTTPResponse[] responseArray, Dictionary<ulong, int> gainKingdomSpecialTableNoDictionary = null)
        {
            if (responseArray == null)
                return;

            HTTPResponse res = null;
            KingdomSpecialData specialData = null;

            int specialCardTableNo = 0;
            ulong originTableNo = 0;
            for (int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];
                specialData = KingdomSpecialData.ConvertToData(res);
                specialCardTableNo = specialData.cardTableNo;
                originTableNo = AddSpecialData(specialData);

                if (gainKingdomSpecialTableNoDictionary != null && !gainKingdomSpecialTableNoDictionary.ContainsKey(originTableNo))
                {
                    gainKingdomSpecialTableNoDictionary.Add(originTableNo, specialCardTableNo);
                }

                // set equipment to card.
                if (specialData.slotIndex > 0)
                {
                    KingdomCardData cardData = GetKingdomCardData(originTableNo);
                    if (cardData != null)
                    {
                        cardData.SetSpecialData(specialCardTableNo, specialData.slotIndex );
                    }
                }
            }
        }
        public void SetKingdomSpecialDataListDictionary(Dictionary<ulong, List<KingdomSpecialData>> kingdomSpecialDataListDictionary_)
        {
            _kingdomSpecialDataListDictionary = kingdomSpecialDataListDictionary_;
        }
        /// <summary>
        /// Rows are merged by summon type: a type already held has its level updated through
        /// UpdateData, and a new type is stored as decoded.
        /// </summary>
        public void SetKingdomNonUnitCardDataDictionary(HTTPResponse[] responseArray)
        {
            if (responseArray == null)
                return;

            HTTPResponse res = null;
            KingdomNonUnitCardData tempData = null;
            ulong unitSummonType = 0;
            for (int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];
                tempData = KingdomNonUnitCardData.ConvertToData(res);
                unitSummonType = (ulong)tempData.unitSummonType;

                if (_kingdomNonUnitCardDataDictionary.ContainsKey(unitSummonType))
                {
                    _kingdomNonUnitCardDataDictionary[unitSummonType].UpdateData(tempData);
                }
                else
                {
                    _kingdomNonUnitCardDataDictionary.Add(unitSummonType, tempData);
                }
            }
        }
        public void SetKingdomNonUnitCardDataDictionary(Dictionary<ulong, KingdomNonUnitCardData> kingdomNonUnitCardDataDicationary_)
        {
            _kingdomNonUnitCardDataDictionary = kingdomNonUnitCardDataDicationary_;
        }

        /// <summary>
        /// Rows are grouped by skin type and matched inside the group by table number. A match only
        /// gets its used flag refreshed, and anything else is appended; entries absent from the
        /// response are kept as they were.
        /// </summary>
        public void SetKingdomNonUnitCostumeDataListDictionary(HTTPResponse[] responseArray)
        {
            if (responseArray == null)
                return;

            HTTPResponse res = null;
            KingdomNonUnitCostumeData tempData = null;
            ulong unitSummonType = 0;
            for (int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];
                tempData = KingdomNonUnitCostumeData.ConvertToData(res);
                unitSummonType = (ulong)tempData.kingdomSkinType;

                if (!_kingdomNonUnitCostumeDataListDictionary.ContainsKey(unitSummonType))
                {
                    _kingdomNonUnitCostumeDataListDictionary.Add(unitSummonType, new List<KingdomNonUnitCostumeData>());
                }

                bool isContain = false;
                // Linear search; the lists are per skin type, so the first match by type and table
                // number is the only one.
                for (int j = 0; j < _kingdomNonUnitCostumeDataListDictionary[unitSummonType].Count; j++)
                {
                    if (_kingdomNonUnitCostumeDataListDictionary[unitSummonType][j].kingdomSkinType == tempData.kingdomSkinType &&
                        _kingdomNonUnitCostumeDataListDictionary[unitSummonType][j].tableNo == tempData.tableNo)
                    {
                        _kingdomNonUnitCostumeDataListDictionary[unitSummonType][j].UpdateData(tempData);
                        isContain = true;
                        break;
                    }
                }

                if (!isContain)
                {
                    _kingdomNonUnitCostumeDataListDictionary[unitSummonType].Add(tempData);
                }
            }
        }

        public void SetKingdomNonUnitCostumeDataListDictionary(Dictionary<ulong, List<KingdomNonUnitCostumeData>> kingdomNonUnitCostumeDataListDictionary_)
        {
            _kingdomNonUnitCostumeDataListDictionary = kingdomNonUnitCostumeDataListDictionary_;
        }

        /// <summary>
        /// Same merge as the skins, grouped by logo type and matched by tableNo. Entries missing
        /// from the response keep their previous used flag, and
        /// GetKingdomCurrentMarkTableNoDictionary keeps only the first used mark per type that it
        /// finds.
        /// </summary>
        public void SetKingdomMarkDataList(HTTPResponse[] responseArray)
        {
            if (responseArray == null)
                return;

            HTTPResponse res = null;
            KingdomMarkData tempData = null;
            LogoType logoType = LogoType.NONE;

            for(int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];
                tempData = KingdomMarkData.ConvertToData(res);

                logoType = tempData.logoType;

                if (!_kingdomMarkDataListDictionary.ContainsKey(logoType))
                {
                    _kingdomMarkDataListDictionary.Add(logoType, new List<KingdomMarkData>());
                }

                bool isContain = false;
                for (int j = 0; j < _kingdomMarkDataListDictionary[logoType].Count; j++)
                {
                    if (_kingdomMarkDataListDictionary[logoType][j].tableNo == tempData.tableNo)
                    {
                        _kingdomMarkDataListDictionary[logoType][j].UpdateData(tempData);
                        isContain = true;
                        break;
                    }
                }

                if (!isContain)
                {
                    _kingdomMarkDataListDictionary[logoType].Add(tempData);
                }
            }
        }

        public void SetKingdomMarkDataList(Dictionary<LogoType, List<KingdomMarkData>> kingdomMarkDataListDictionary_)
        {
            _kingdomMarkDataListDictionary = kingdomMarkDataListDictionary_;
        }

        /// <summary>
        /// Sets each listed wealth type to the absolute quantity from the response, replacing the
        /// old value instead of adding to it; types not listed keep their old quantity.
        /// </summary>
        public void SetKingdomWealthDictionary(HTTPResponse[] responseArray)
        {
            if (responseArray == null)
                return;

            HTTPResponse res = null;
            KingdomWealthData tempData = null;
            WealthType wealthType = WealthType.NONE;

            for(int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];
                tempData = KingdomWealthData.ConvertToData(res);

                wealthType = tempData.wealthType;

                if (_kingdomWealthDictionary.ContainsKey(wealthType))
                {
                    _kingdomWealthDictionary[wealthType] = tempData.quantity;
                }
                else
                {
                    _kingdomWealthDictionary.Add(wealthType, tempData.quantity);
                }
            }
        }

        public void SetKingdomWealthDictionary(Dictionary<WealthType,ulong> kingdomWealthDictionary_)
        {
            _kingdomWealthDictionary = kingdomWealthDictionary_;
        }

        public void SetKingdomWaitMembersDictionary(HTTPResponse[] responseArray)
        {
            if (responseArray == null)
                return;

            HTTPResponse res = null;
            KingdomUserData tempData = null;

            for (int i = 0; i < responseArray.Length; i++)
            {
                res = responseArray[i];
                tempData = KingdomUserData.ConvertToData(responseArray[i]);
            }
        }
        /// <summary>
        /// Zeroes the like count of every held card through ResetCardLikeCount; the cards
        /// themselves stay in the dictionary.
        /// </summary>
        public void SetKingdomAllCardLikeCountToZero()
        {
            if (_kingdomCardDataDictionary == null)
                return;

            System.Collections.IDictionaryEnumerator iter = _kingdomCardDataDictionary.GetEnumerator();

            KingdomCardData tempKingdomCard = null;

            while (iter.MoveNext())
            {
                // The non-generic enumerator returns object, so each value is cast back to
                // KingdomCardData.
                tempKingdomCard = iter.Value as KingdomCardData;
                tempKingdomCard.ResetCardLikeCount();
            }
        }

        /// <summary>
        /// Drops a matching userNo from the member list, removes that user from
        /// UserDataPoolManager, then re-ranks the remaining members from the pool.
        /// </summary>
        public void RemoveKingdomMember(ulong userNo)
        {
            ulong tempUserNo = 0;
            for (int i = 0; i < _kingdomMembersUserNoList.Count; i++)
            {
                tempUserNo = _kingdomMembersUserNoList[i];

                if (tempUserNo == userNo)
                {
                    _kingdomMembersUserNoList.RemoveAt(i);
                    UserDataPoolManager.instance.RemoveUserData(tempUserNo);
                }
            }
            SetKingdomMembersDataListWithRank();
        }

        #region Kingdom Unit
        /// <summary>
        /// Takes a CardData but stores only KingdomCardData; any other type is logged and ignored.
        /// The key is the card's table number. A card already held is updated in place through
        /// UpdateData, which keeps the stored instance and refuses a different originTableNo; a new
        /// card is stored as the passed instance.
        /// </summary>
        private void AddKingdomCardData(CardData cardData)
        {
            ulong key = (ulong)cardData.tableNo;

            KingdomCardData tempKingdomCardData = cardData as KingdomCardData;

            if (tempKingdomCardData == null )
            {
                Debug.LogError("[KingdomData] AddKingdomCardData, tempKingdomCardData is null.");
                return;
            }


            if (_kingdomCardDataDictionary.ContainsKey(key))
            {
                _kingdomCardDataDictionary[key].UpdateData(tempKingdomCardData);
                Debug.Log("[KingdomData] AddKingdomCardData, Already contain card. Update data.");
            }
            else
            {
                _kingdomCardDataDictionary.Add(key, tempKingdomCardData);
            }
        }

        /// <summary>
        /// Looks up the origin card table number of the special in the CardSpecialData custom table
        /// and files the special under it. Inside that list, a special with the same cardTableNo
        /// only has its slot index updated; otherwise the new object is appended. Returns the
        /// origin number so callers can reach the card the special belongs to.
        /// </summary>
        private ulong AddSpecialData(KingdomSpecialData data)
        {
            int specialCardTableNo = data.cardTableNo;
            ulong key = (ulong)TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData).GetOriginCardTableNoBySpecialCardTableNo(specialCardTableNo);

            if (!_kingdomSpecialDataListDictionary.ContainsKey(key))
            {
                _kingdomSpecialDataListDictionary.Add(key, new List<KingdomSpecialData>());
            }

            bool isContain = false;
            for (int i = 0; i < _kingdomSpecialDataListDictionary[key].Count; i++)
            {
                if (_kingdomSpecialDataListDictionary[key][i].cardTableNo == specialCardTableNo)
                {
                    _kingdomSpecialDataListDictionary[key][i].UpdateData(data);
                    isContain = true;
                    break;
                }
            }

            if (!isContain)
            {
                _kingdomSpecialDataListDictionary[key].Add(data);
            }

            return key;
        }
        #endregion

        /// <summary>
        /// Overwrites or adds a quantity; SetProductDataList calls it after computing the new
        /// total.
        /// </summary>
        private void SetKingdomWealth(WealthType wealthType, ulong quantity)
        {
            if (_kingdomWealthDictionary.ContainsKey(wealthType))
            {
                _kingdomWealthDictionary[wealthType] = quantity;
            }
            else
            {
                _kingdomWealthDictionary.Add(wealthType, quantity);
            }
        }

        /// <summary>
        /// Products are applied in list order. An unsupported wealth type is logged and skipped, so
        /// the products after it are still applied.
        /// </summary>
        public void SetProductDataList(List<ProductData> products)
        {
            ProductData tempProductData = null;
            WealthType wealthType = WealthType.NONE;
            int deltaQuantity = 0;

            for (int i = 0; i < products.Count; i++)
            {
                tempProductData = products[i];
                wealthType = tempProductData.wealthType;
                deltaQuantity = tempProductData.deltaQuantity;

                switch (wealthType)
                {
                    // KingdomPoint adds the delta to the stored total, starting from 0 for a type
                    // not held yet: 100 held plus a delta of 30 stores 130.
                    case WealthType.KingdomPoint:
                        ulong quantity = GetKingdomWealthQuantity(wealthType);
                        quantity = quantity + (ulong)deltaQuantity;
                        SetKingdomWealth(wealthType, quantity);
                        break;
                    case WealthType.KingdomCard:

                        // For KingdomCard, subValue is the card table number, used as the
                        // dictionary key.
                        ulong skinTableNo = tempProductData.subValue;

                        KingdomCardData kingdomCard = GetKingdomCardData(skinTableNo);
                        if (kingdomCard == null)
                        {
                            // A card not held yet is created at level 1, with quantity equal to
                            // the delta and no likes. Its slot count is 1 only when
                            // GetOriginCardTableNoBySpecialCardTableNo returns the same number as
                            // the card's own table number, and 0 otherwise.
                            int unitTableNo = (int)tempProductData.subValue;
                            int originCardTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData).GetOriginCardTableNoBySpecialCardTableNo(unitTableNo);

                            kingdomCard = new KingdomCardData(unitTableNo,1, deltaQuantity, 0, unitTableNo == originCardTableNo ? 1 : 0 );
                            AddKingdomCardData(kingdomCard);
                        }
                        else
                        {
                            // An owned card has its quantity changed by the delta through
                            // UpdateDeltaQtyCardData.
                            kingdomCard.UpdateDeltaQtyCardData(deltaQuantity);
                        }
                        break;
                    case WealthType.KingdomSpecial:
                        // A special from a product is created with slot index 1 and merged through
                        // AddSpecialData. Unlike the response path, it is not equipped on its card
                        // here.
                        KingdomSpecialData specialData = new KingdomSpecialData((int)tempProductData.subValue,1);
                        AddSpecialData(specialData);
                        break;
                    default:
                        Debug.LogErrorWithAdditionalData("[KingdomData] SetProductDataList, No process. Type= ", wealthType);
                        break;
                }
            }
        }
        #region Get Method
        /// <summary>
        /// Returns the pooled UserData only for users in the member list; non-members, and members
        /// missing from the pool, give null.
        /// </summary>
        public UserData GetKingdomUserData(ulong userNo)
        {
            for(int i = 0; i < _kingdomMembersUserNoList.Count; i++)
            {
                if(_kingdomMembersUserNoList[i] == userNo)
                {
                    return UserDataPoolManager.instance.GetUserData(userNo);
                }
            }
            return null;
        }
        /// <summary>
        /// A type never received reads as 0, which SetProductDataList relies on for a first delta.
        /// </summary>
        public ulong GetKingdomWealthQuantity(WealthType wealthType)
        {
            if (!_kingdomWealthDictionary.ContainsKey(wealthType))
                return 0;

            return _kingdomWealthDictionary[wealthType];
        }

        /// <summary>
        /// Maps each logo type to the table number of its mark in use, taking the first used mark
        /// per type and logging any further used one. Returns null unless all five required types
        /// (Pattern, PatternColor, Symbol, SymbolColor and Border) have a used mark, so a partial
        /// or empty mark set yields null rather than a partial dictionary.
        /// </summary>
        public Dictionary<LogoType, int> GetKingdomCurrentMarkTableNoDictionary()
        {
            if (_kingdomMarkDataListDictionary == null)
                return null;

            Dictionary<LogoType, int> kingdomMarkIndexDictionary = new Dictionary<LogoType, int>();

            KingdomMarkData kingdomMarkData = null;
            LogoType logoType = LogoType.NONE;
            int tableNo = 0;

            System.Collections.IDictionaryEnumerator kingdomMarkDictionaryEnumerator =
                _kingdomMarkDataListDictionary.GetEnumerator();

            while(kingdomMarkDictionaryEnumerator.MoveNext())
            {
                logoType = (LogoType)kingdomMarkDictionaryEnumerator.Key;

                for(int i = 0; i < _kingdomMarkDataListDictionary[logoType].Count; i++)
                {
                    kingdomMarkData = _kingdomMarkDataListDictionary[logoType][i];

                    if(kingdomMarkData.used)
                    {
                        // The key is re-read from the mark itself. SetKingdomMarkDataList groups
                        // by that same logoType, so it matches the list being walked.
                        logoType = kingdomMarkData.logoType;
                        tableNo = kingdomMarkData.tableNo;

                        if (kingdomMarkIndexDictionary.ContainsKey(logoType))
                        {
                            Debug.LogErrorWithAdditionalData(
                                "[KingdomData] GetKingdomCurrentMarkIndexDictionary, kingdomMarkIndexDictionary already contain logoType. logoType= " + logoType + " tableNo= ",
                                tableNo.ToString());
                        }
                        else
                        {
                            kingdomMarkIndexDictionary.Add(logoType, tableNo);
                        }
                    }
                }
            }

            if (!kingdomMarkIndexDictionary.ContainsKey(LogoType.Pattern) ||
               !kingdomMarkIndexDictionary.ContainsKey(LogoType.PatternColor) ||
               !kingdomMarkIndexDictionary.ContainsKey(LogoType.Symbol) ||
               !kingdomMarkIndexDictionary.ContainsKey(LogoType.SymbolColor) ||
               !kingdomMarkIndexDictionary.ContainsKey(LogoType.Border))
            {
                Debug.LogError("[KingdomData] GetKingdomCurrentMarkIndexDictionary, kingdomMarkIndexDictionary not contain all logoType data.");
                return null;
            }

            return kingdomMarkIndexDictionary;
        }

        /// <summary>
        /// Checks ownership only: a mark counts whether or not it is in use.
        /// </summary>
        public bool HasMark(LogoType logoType, int tableNo)
        {
            if (!_kingdomMarkDataListDictionary.ContainsKey(logoType))
                return false;

            KingdomMarkData kingdomMarkData = null;

            for (int i = 0; i < _kingdomMarkDataListDictionary[logoType].Count; i++)
            {
                kingdomMarkData = _kingdomMarkDataListDictionary[logoType][i];

                if (kingdomMarkData.tableNo == tableNo)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Key is the card table number; an absent key gives null instead of throwing.
        /// </summary>
        public KingdomCardData GetKingdomCardData(ulong key)
        {
            if (!_kingdomCardDataDictionary.ContainsKey(key))
            {
                return null;
            }

            return _kingdomCardDataDictionary[key];
        }

        /// <summary>
        /// Casts the enum to ulong to match the keys written by
        /// SetKingdomNonUnitCardDataDictionary.
        /// </summary>
        public KingdomNonUnitCardData GetKingdomNonUnitCardData(UnitSummonType unitSummonType)
        {
            ulong tableNo = (ulong)unitSummonType;

            if (!_kingdomNonUnitCardDataDictionary.ContainsKey(tableNo))
            {
                return null;
            }

            return _kingdomNonUnitCardDataDictionary[tableNo];
        }

        /// <summary>
        /// Key is the origin card table number returned by AddSpecialData; the list returned is the
        /// stored one.
        /// </summary>
        public List<KingdomSpecialData> GetSpecialDataList(ulong key)
        {
            if (!_kingdomSpecialDataListDictionary.ContainsKey(key))
            {
                return null;
            }

            return _kingdomSpecialDataListDictionary[key];
        }
        /// <summary>
        /// Finds the special whose own cardTableNo equals unitTableNo inside the origin card's
        /// list; null if either lookup fails.
        /// </summary>
        public KingdomSpecialData GetSpecialData(ulong key, int unitTableNo)
        {
            List<KingdomSpecialData> specialDataList = GetSpecialDataList(key);
            if (specialDataList == null)
            {
                return null;
            }

            KingdomSpecialData tempSpecialData = null;
            for (int i = 0; i < specialDataList.Count; i++)
            {
                tempSpecialData = specialDataList[i];

                if (tempSpecialData.cardTableNo == unitTableNo)
                {
                    return tempSpecialData;
                }
            }

            return null;
        }

        public bool IsDataAvailable()
        {
            // The answer depends only on the deadline, which ConvertToData renews on every decode.
            return !Util.IsTimeOver(_dataAvailableTime);
        }

        public void SetDataAvailableTime()
        {
            // The deadline is now plus 120000 ms, which is two minutes; using UtcNow keeps it
            // independent of the device's time zone.
            _dataAvailableTime = DateTime.UtcNow.AddMilliseconds(DATA_AVAILABLE_MILLIESECOND);
        }

        // To force update, set data's DataAvailableTime to Zero.
        public void SetDataAvailableTimeToNow()
        {
            _dataAvailableTime = DateTime.UtcNow;
        }
        #endregion
        /// <summary>
        /// Reuses kingdomData only when its kingdomNo equals the decoded one; otherwise, or when it
        /// is null, a fresh instance is built, so another kingdom's object is never mixed in. On a
        /// reused instance, the header is overwritten and the deadline renewed, but array sections
        /// merge into the existing collections, and a section IsEmpty reports as empty leaves the
        /// old data in place. Returns null only for a null response.
        /// </summary>
        public static KingdomData ConvertToData(HTTPResponse res, KingdomData kingdomData = null)
        {
            if (res == null)
                return null;

            ulong kingdomNo = res.DecodeUInt64("kingdomNo");
            string kingdomId = res.DecodeStr("id");
            string kingdomCreatedTime = res.DecodeStr("createdTime");
            string kingdomName = res.DecodeStr("name");
            string kingdomDescription = res.DecodeStr("description");
            int kingdomLevel = res.DecodeInt("level");
            int kingdomExp = res.DecodeInt("exp");
            int kingdomMemberCount = res.DecodeInt("memberCount");
            int kingdomMaxMemberCount = res.DecodeInt("maxMemberCount");
            int kingdomRoundScore = res.DecodeInt("roundScore");
            int kingdomSeasonScore = res.DecodeInt("seasonScore");
            int kingdomMaxRoundScore = res.DecodeInt("maxRoundScore");
            int kingdomMaxSeasonScore = res.DecodeInt("maxSeasonScore");
            int kingdomJoinType = res.DecodeInt("joinType");
            int kingdomJoinConditionLV = res.DecodeInt("joinConditionLV");
            int kingdomJoinConditionTier = res.DecodeInt("joinConditionTier");
            int kingdomLocation = res.DecodeInt("location");
            string kingdomNextDonationRefreshTime = res.DecodeStr("nextDonationRefreshTime");
            string kingdomNextDailyBattleCountRefreshTime = res.DecodeStr("nextDailyBattleCountRefreshTime");
            string kingdomNextWeeklyBattleCountRefreshTime = res.DecodeStr("nextWeeklyBattleCountRefreshTime");

            KingdomData tempKingdomData = null;

            // A mismatched kingdomNo is not an error: the passed object is simply ignored and left
            // unchanged.
            if (kingdomData != null && kingdomData.kingdomNo == kingdomNo)
            {
                tempKingdomData = kingdomData;
            }

            // 존재하지않으면 새로 만든다
            if (tempKingdomData == null)
                tempKingdomData = new KingdomData();

            tempKingdomData.SetKingdomBaseData(kingdomNo, kingdomId, kingdomCreatedTime,
                kingdomName, kingdomDescription, kingdomLevel, kingdomExp, kingdomMemberCount,
                kingdomMaxMemberCount, kingdomRoundScore, kingdomSeasonScore, kingdomMaxRoundScore, kingdomMaxSeasonScore,
                kingdomJoinType, kingdomJoinConditionLV, kingdomJoinConditionTier, kingdomLocation,
                kingdomNextDonationRefreshTime, kingdomNextDailyBattleCountRefreshTime, kingdomNextWeeklyBattleCountRefreshTime);

            // Set available time for data
            tempKingdomData.SetDataAvailableTime();

            HTTPResponse[] resArray = null;

            if (!res.IsEmpty("marks"))
            {
                resArray = res.DecodeArr("marks");
                tempKingdomData.SetKingdomMarkDataList(resArray);
            }

            if (!res.IsEmpty("members"))
            {
                resArray = res.DecodeArr("members");
                // Called without isUpdate, so the members in this response replace the stored
                // member list.
                tempKingdomData.SetKingdomMembersDataList(resArray);
            }

            if (!res.IsEmpty("cards"))
            {
                resArray = res.DecodeArr("cards");
                // Passing null means this decode does not collect newly gained cards; the same
                // holds for specials below.
                tempKingdomData.SetKingdomCardDataDictionary(resArray, null);
            }

            if (!res.IsEmpty("decks"))
            {
                resArray = res.DecodeArr("decks");
                tempKingdomData.SetKingdomDeckDataDictionary(resArray);
            }

            if (!res.IsEmpty("costumes"))
            {
                resArray = res.DecodeArr("costumes");
                tempKingdomData.SetKingdomSpecialDataListDictionaryWithCardData(resArray, null);
            }

            if (!res.IsEmpty("nonUnits"))
            {
                resArray = res.DecodeArr("nonUnits");
                tempKingdomData.SetKingdomNonUnitCardDataDictionary(resArray);
            }

            if (!res.IsEmpty("nonUnitCostume"))
            {
                resArray = res.DecodeArr("nonUnitCostume");
                tempKingdomData.SetKingdomNonUnitCostumeDataListDictionary(resArray);
            }

            if(!res.IsEmpty("wealth"))
            {
                resArray = res.DecodeArr("wealth");
                tempKingdomData.SetKingdomWealthDictionary(resArray);
            }
            
            if (!res.IsEmpty("waitMembers"))
            {
                resArray = res.DecodeArr("waitMembers");
                tempKingdomData.SetApproveWatingUserDataList(resArray);
            }
            

            // Either the reused instance or the new one; callers holding the old reference see the
            // changes when it was reused.
            return tempKingdomData;
        }
    }
}

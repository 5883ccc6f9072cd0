/*
 * Holds battle records and replays as serializable data objects. A ReplayData pairs a RecordData
 * summary with an optional ReplayBattleData. The summary holds the mode, owner, result, points,
 * camp and tile scores, players, time and battle data file name. The battle data keeps the
 * starting mana, seed, tier, line data, and per-key lists of camp, unit-spawn and emoticon events.
 * Spawn and emoticon records copy their values in their constructors and expose only getters,
 * while the container classes are filled through Set methods that store the passed references.
 * ReplayUserInfo, ReplayUnit and ReplayScore are plain, non-serializable view objects built from
 * stored replay data.
 */
using System;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// Snapshot of one unit spawn, copied field by field from a UnitSpawnData. With private fields
    /// and only getters it cannot change after construction, and as a [Serializable] class its
    /// private fields are what gets serialized.
    /// </summary>
    [Serializable]
    public class ReplayUnitSpawnData
    {
        private long _spawnTimeTicks;
        private QUADABEX.LineType _lineType;
        private byte _tileNo;
        private int _cardTableNo;

        public ReplayUnitSpawnData(UnitSpawnData data)
        {
            _spawnTimeTicks = data.spawnTimeTicks;
            _lineType = data.lineType;
            // The tile number is narrowed to a byte, so it must lie within 0 to 255 to be stored
            // unchanged.
            _tileNo = (byte)data.tileNo;
            _cardTableNo = data.cardTableNo;
        }

        public long spawnTimeTicks { get { return _spawnTimeTicks; } }
        public QUADABEX.LineType lineType { get { return _lineType; } }
        public byte tileNo { get { return _tileNo; } }
        public int cardTableNo { get { return _cardTableNo; } }
    }

    /// <summary>
    /// One emoticon use in a replay: when it happened in ticks, plus two byte-sized values passed
    /// straight through from the caller.
    /// </summary>
    [Serializable]
    public class ReplayEmoticonData
    {
        private long _useTimeTicks;
        private byte _index;
        private byte _no;

        public ReplayEmoticonData(long useTimeTicks_, byte index_, byte no_)
        {
            _useTimeTicks = useTimeTicks_;
            _index = index_;
            _no = no_;
        }

        public long useTimeTicks { get { return _useTimeTicks; } }
        public byte index { get { return _index; } }
        public byte no { get { return _no; } }
    }

    /// <summary>
    /// Event data of a recorded battle. The three dictionaries map an int key to that key's event
    /// list; they start empty, so their getters return non-null until a Set method is given null.
    /// </summary>
    [Serializable]
    public class ReplayBattleData
    {
        private float _mana;
        private ulong _seedID;
        private QUADABEX.LadderTier _roomStageTier;
        private ReplayLineData _lineData;
        private Dictionary<int, List<ReplayCampData>> _campDataList;
        private Dictionary<int, List<ReplayUnitSpawnData>> _unitSpawnDataList;
        private Dictionary<int, List<ReplayEmoticonData>> _emoticonDataList;

        /// <summary>
        /// _roomStageTier is not set here and keeps the enum's default value until SetRoomStageTier
        /// is called.
        /// </summary>
        public ReplayBattleData()
        {
            _mana = 0;
            _seedID = 0;
            _lineData = null;

            _campDataList = new Dictionary<int, List<ReplayCampData>>();
            _unitSpawnDataList = new Dictionary<int, List<ReplayUnitSpawnData>>();
            _emoticonDataList = new Dictionary<int, List<ReplayEmoticonData>>();
        }

        public float mana { get { return _mana; } }
        public ulong seedID { get { return _seedID; } }
        public QUADABEX.LadderTier roomStageTier { get { return _roomStageTier; } }
        public ReplayLineData lineData { get { return _lineData; } }
        public Dictionary<int, List<ReplayCampData>> campDataList { get { return _campDataList; } }
        public Dictionary<int, List<ReplayUnitSpawnData>> unitSpawnDataList { get { return _unitSpawnDataList; } }
        public Dictionary<int, List<ReplayEmoticonData>> emoticonDataList { get { return _emoticonDataList; } }

        public void SetMana(float mana_) { _mana = mana_; }
        public void SetSeedID(ulong seedID_) { _seedID = seedID_; }
        public void SetRoomStageTier(QUADABEX.LadderTier roomStageTier_) { _roomStageTier = roomStageTier_; }
        public void SetLineData(ReplayLineData lineData_) { _lineData = lineData_; }
        /// <summary>
        /// Builds a new ReplayLineData from the allied and enemy score and fixed line lists,
        /// replacing any line data set before.
        /// </summary>
        public void SetLineData(
            List<Protocol.Line> alliesScoreLine_,
            List<Protocol.Line> alliesFixedLine_,
            List<Protocol.Line> enemiesScoreLine_,
            List<Protocol.Line> enemiesFixedLine_)
        { _lineData = new ReplayLineData(alliesScoreLine_, alliesFixedLine_, enemiesScoreLine_, enemiesFixedLine_); }

        /// <summary>
        /// These setters store the passed dictionary itself, not a copy, so later changes the
        /// caller makes to it show through the getters.
        /// </summary>
        public void SetCampData(Dictionary<int, List<ReplayCampData>> campDataList_) { _campDataList = campDataList_; }
        public void SetUnitSpawnDataList(Dictionary<int, List<ReplayUnitSpawnData>> unitSpawnDataList_) { _unitSpawnDataList = unitSpawnDataList_; }
        public void SetEmoticonDataList(Dictionary<int, List<ReplayEmoticonData>> emoticonDataList_) { _emoticonDataList = emoticonDataList_; }
    }

    /// <summary>
    /// Summary of one finished battle: mode, owner, result and score counts, the players keyed by
    /// int, the record time string and the name of the file holding its battle data.
    /// </summary>
    [Serializable]
    public class RecordData
    {
        private string _recordTime = string.Empty;
        private QUADABEX.BattleModeType _battleMode;
        private ulong _owner;
        private QUADABEX.GameResult _result;
        private int _acquiredTrophy;
        private byte _alliesCampDestroyCount;
        private byte _enemiesCampDestroyCount;
        private byte _alliesTileScore;
        private byte _enemiesTileScore;

        private Dictionary<int, ReplayUserData> _userList;

        private string _dataFileName = string.Empty;
        
        public RecordData()
        {
            _battleMode = QUADABEX.BattleModeType.NONE;
            _owner = 0;
            _result = QUADABEX.GameResult.NONE;
            _acquiredTrophy = 0;
            _alliesCampDestroyCount = 0;
            _enemiesCampDestroyCount = 0;
            _alliesTileScore = 0;
            _enemiesTileScore = 0;

            _userList = new Dictionary<int, ReplayUserData>();
            _recordTime = string.Empty;
            _dataFileName = string.Empty;
        }

        public QUADABEX.BattleModeType battleMode { get { return _battleMode; } }
        public ulong owner { get { return _owner; } }
        public QUADABEX.GameResult result { get { return _result; } }
        /// <summary>
        /// acquiredPoint reads the same field that SetAcquiredPoint writes; both are backed by
        /// _acquiredTrophy.
        /// </summary>
        public int acquiredPoint { get { return _acquiredTrophy; } }
        public byte alliesCampDestroyCount { get { return _alliesCampDestroyCount; } }
        public byte enemiesCampDestroyCount { get { return _enemiesCampDestroyCount; } }
        public byte alliesTileScore { get { return _alliesTileScore; } }
        public byte enemiesTileScore { get { return _enemiesTileScore; } }

        public Dictionary<int, ReplayUserData> userList { get { return _userList; } }

        public string recordTime { get { return _recordTime; } }
        public string dataFileName { get { return _dataFileName; } }

        public void SetBattleMode(QUADABEX.BattleModeType battleMode_) { _battleMode = battleMode_; }
        public void SetOwner(ulong owner_) { _owner = owner_; }
        public void SetBattleResult(QUADABEX.GameResult result_) { _result = result_; }
        public void SetAcquiredPoint(int acquiredTrophy_) { _acquiredTrophy = acquiredTrophy_; }
        /// <summary>
        /// Camp destroy counts and tile scores are stored as bytes, each set as an allied and enemy
        /// pair in one call.
        /// </summary>
        public void SetCampDestroyCount(byte alliesCount, byte enemiesCount)
        {
            _alliesCampDestroyCount = alliesCount;
            _enemiesCampDestroyCount = enemiesCount;
        }
        public void SetTileScore(byte alliesScore, byte enemiesScore)
        {
            _alliesTileScore = alliesScore;
            _enemiesTileScore = enemiesScore;
        }
        public void SetUserList(Dictionary<int, ReplayUserData> userList_) { _userList = userList_; }
        public void SetRecordTime(string recordTime_) { _recordTime = recordTime_; }
        public void SetBattleDataFileName(string fileName) { _dataFileName = fileName; }
    }

    /// <summary>
    /// Wraps a record with its optional battle data; hasBattleData tells whether battleData is
    /// meant to be present.
    /// </summary>
    [Serializable]
    public class ReplayData
    {
        private RecordData _recordData;
        private ReplayBattleData _battleData;
        private bool _hasBattleData = true;

        /// <summary>
        /// The constructor runs after the field initializer and sets the flag back to false, so a
        /// new ReplayData reports hasBattleData as false.
        /// </summary>
        public ReplayData()
        {
            _recordData = null;
            _battleData = null;
            _hasBattleData = false;
        }

        public RecordData recordData { get { return _recordData; } }
        public ReplayBattleData battleData { get { return _battleData; } }
        public bool hasBattleData { get { return _hasBattleData; } }

        public void SetRecordData(RecordData recordData_) { _recordData = recordData_; }
        /// <summary>
        /// The flag follows whether the passed data is null. A later SetHasBattleData call
        /// overrides it, so depending on call order the flag and battleData can disagree.
        /// </summary>
        public void SetBattleData(ReplayBattleData battleData_) { _hasBattleData = (battleData_ != null); _battleData = battleData_; }
        public void SetHasBattleData(bool hasBattleData_) { _hasBattleData = hasBattleData_; }
    }
    
    /// <summary>
    /// Display view of one player, copied from a ReplayUserData; kingdomLv becomes kingdomLevel and
    /// team becomes teamColor.
    /// </summary>
    public class ReplayUserInfo
    {
        public ReplayUserInfo(ReplayUserData userData)
        {
            userNo = userData.userNo;
            nick = userData.nick;
            point = userData.point;
            level = userData.level;
            tier = userData.tier;
            kingdomNo = userData.kingdomNo;
            kingdomName = userData.kingdomName;
            kingdomLevel = userData.kingdomLv;
            kingdomMarkPattern = userData.kingdomMarkPattern;
            kingdomMarkPatternColor = userData.kingdomMarkPatternColor;
            kingdomMarkSymbol = userData.kingdomMarkSymbol;
            kingdomMarkSymbolColor = userData.kingdomMarkSymbolColor;
            kingdomMarkBorder = userData.kingdomMarkBorder;
            teamColor = userData.team;
            
            units = new List<ReplayUnit>();
            
            // Builds one ReplayUnit per card entry in the same order; an empty cardData gives an
            // empty units list.
            ReplayUnit unit = null;
            for (int i = 0; i < userData.cardData.Count; i++) {
                unit = new ReplayUnit(userData.cardData[i]);
                units.Add(unit);
            }
        }

        public ulong userNo { set; get; }
        public string nick { set; get; }
        public int point { set; get; }
        public int level { set; get; }
        public int tier { set; get; }
        public ulong kingdomNo { set; get; }
        public string kingdomName { set; get; }
        public int kingdomLevel { set; get; }
        public int kingdomMarkPattern { set; get; }
        public int kingdomMarkPatternColor { set; get; }
        public int kingdomMarkSymbol { set; get; }
        public int kingdomMarkSymbolColor { set; get; }
        public int kingdomMarkBorder { set; get; }
        public int teamColor { set; get; }
        
        public List<ReplayUnit> units { set; get; }
    }
    
    /// <summary>
    /// Card number, table number and level of one card, with cardNo exposed as unitNo.
    /// </summary>
    public class ReplayUnit
    {
        public ReplayUnit(ReplayCardData unit)
        {
            unitNo = unit.cardNo;
            tableNo = unit.tableNo;
            level = unit.level;
        }

        public ulong unitNo { set; get; }
        public int tableNo { set; get; }
        public int level { set; get; }
    }
    
    /// <summary>
    /// Pairs a team color value with that team's score.
    /// </summary>
    public class ReplayScore
    {
        public ReplayScore(int team_, int score_)
        {
            teamColor = team_;
            score = score_;
        }

        public int teamColor { set; get; }
        public int score { set; get; }
    }
}

/*
 * Converts protocol battle records into serializable replay snapshots. ReplayLineData turns four
 * lists of Line entries into dictionaries keyed by line index. ReplayCampData stores plain camp
 * values passed in. ReplayUserData copies a player's identity, score, cards and kingdom mark, and
 * builds one ReplayCardData per card. Each class takes all its values in its constructor and
 * exposes them through getter-only properties with no setters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FENNODEX;
using Protocol;

namespace FENNODEX
{
    [Serializable]
    public class ReplayLineData
    {
        private Dictionary<int, List<int>> _alliesScoreLine;	// 0:1, 1:2, 2:3
        private Dictionary<int, List<int>> _alliesFixedLine;
        private Dictionary<int, List<int>> _enemiesScoreLine;
        private Dictionary<int, List<int>> _enemiesFixedLine;

        /// <summary>
        /// All four arguments must be non-null, since MakeLineData reads Count on each one; an
        /// empty list yields an empty dictionary.
        /// </summary>
        public ReplayLineData(
            List<Line> alliesScoreLine_, List<Line> alliesFixedLine_,
            List<Line> enemiesScoreLine_, List<Line> enemiesFixedLine_)
        {
            _alliesScoreLine = MakeLineData(alliesScoreLine_);
            _alliesFixedLine = MakeLineData(alliesFixedLine_);
            _enemiesScoreLine = MakeLineData(enemiesScoreLine_);
            _enemiesFixedLine = MakeLineData(enemiesFixedLine_);
        }

        public Dictionary<int, List<int>> alliesScoreLine { get { return _alliesScoreLine; } }
        public Dictionary<int, List<int>> alliesFixedLine { get { return _alliesFixedLine; } }
        public Dictionary<int, List<int>> enemiesScoreLine { get { return _enemiesScoreLine; } }
        public Dictionary<int, List<int>> enemiesFixedLine { get { return _enemiesFixedLine; } }

        /// <summary>
        /// Builds the table by adding each entry's LineIdx as the key and its TileIdxs as the
        /// value, in list order. Dictionary.Add throws ArgumentException if two entries share a
        /// LineIdx, so the input needs unique line indexes.
        /// </summary>
        private Dictionary<int, List<int>> MakeLineData(List<Line> lineList)
        {
            var lineData = new Dictionary<int, List<int>>();

            for (int i = 0; i < lineList.Count; ++i)
            {
                lineData.Add(lineList[i].LineIdx, lineList[i].TileIdxs);
            }

            return lineData;
        }
    }

    [Serializable]
    public class ReplayCampData
    {
        private QUADABEX.LineType _line;
        private int _tableNo;
        private int _level;
        private int _unitStatLinkNo;
        private int _summonType;

        public ReplayCampData(QUADABEX.LineType line_, int tableNo_, int level_, int unitStatLinkNo_, int summonType_)
        {
            _line = line_;
            _tableNo = tableNo_;
            _level = level_;
            _unitStatLinkNo = unitStatLinkNo_;
            _summonType = summonType_;
        }

        public QUADABEX.LineType line { get { return _line; } }
        public int tableNo { get { return _tableNo; } }
        public int level { get { return _level; } }
        public int unitStatLinkNo { get { return _unitStatLinkNo; } }
        public int summonType { get { return _summonType; } }
    }

    [Serializable]
    public class ReplayCardData
    {
        private UInt64 _cardNo;
        private int _tableNo;
        private int _level;
        private int _baseTableNo;

        public ReplayCardData(Protocol.Card cardData)
        {
            _cardNo = cardData.CardNo;
            _tableNo = cardData.TableNo;
            _level = cardData.Level;
            _baseTableNo = cardData.BaseTableNo;
        }

        public UInt64 cardNo { get { return _cardNo; } }
        public int tableNo { get { return _tableNo; } }
        public int level { get { return _level; } }
        public int baseTableNo { get { return _baseTableNo; } }
    }

    [Serializable]
    public class ReplayUserData
    {
        private UInt64 _userNo;
        private string _nick = string.Empty;
        private int _level;
        private int _tier;
        private int _point;
        private List<ReplayCardData> _cardData;
        private int _team;

        private UInt64 _kingdomNo;
        private string _kingdomName = string.Empty;
        private int _kingdomMarkPattern;
        private int _kingdomMarkPatternColor;
        private int _kingdomMarkSymbol;
        private int _kingdomMarkSymbolColor;
        private int _kingdomMarkBorder;
        private int _kingdomLv;

        /// <summary>
        /// userData and its Cards list must be non-null, since MakeCardData walks the card list.
        /// </summary>
        public ReplayUserData(User userData, Kingdom kingdomData, QUADABEX.BattleModeType battleMode)
        {
            _userNo = userData.UserNo;
            _nick = userData.Nick;
            _level = userData.Level;
            _tier = userData.Tier;
            _cardData = MakeCardData(userData.Cards);
            _team = (int)userData.Team;

            _kingdomNo = userData.KingdomNo;

            // Both kingdom battle modes take the score from the kingdom's RoundScore, and every
            // other mode uses the player's LadderPoint. For example, a KingdomBattle record stores
            // the round score rather than the ladder points.
            switch (battleMode)
            {
            case QUADABEX.BattleModeType.KingdomTeamBattle:
            case QUADABEX.BattleModeType.KingdomBattle:
                _point = kingdomData.RoundScore;
                break;

            default:
                _point = userData.LadderPoint;
                break;
            }

            // Without a kingdom, the display fields are set to an empty name and to zero mark,
            // border and level values; kingdomNo still comes from the user record above.
            if (kingdomData != null)
            {
                _kingdomName = kingdomData.KingdomName;
                _kingdomMarkPattern = kingdomData.KingdomMarkPattern;
                _kingdomMarkPatternColor = kingdomData.KingdomMarkPatternColor;
                _kingdomMarkSymbol = kingdomData.KingdomMarkSymbol;
                _kingdomMarkSymbolColor = kingdomData.KingdomMarkSymbolColor;
                _kingdomMarkBorder = kingdomData.KingdomMarkBorder;
                _kingdomLv = kingdomData.KingdomLevel;
            }
            else
            {
                _kingdomName = string.Empty;
                _kingdomMarkPattern = 0;
                _kingdomMarkPatternColor = 0;
                _kingdomMarkSymbol = 0;
                _kingdomMarkSymbolColor = 0;
                _kingdomMarkBorder = 0;
                _kingdomLv = 0;
            }
        }

        public UInt64 userNo { get { return _userNo; } }
        public string nick { get { return _nick; } }
        public int level { get { return _level; } }
        public int tier { get { return _tier; } }
        public int point { get { return _point; } }
        public List<ReplayCardData> cardData { get { return _cardData; } }
        public int team { get { return _team; } }
        public UInt64 kingdomNo { get { return _kingdomNo; } }
        public string kingdomName { get { return _kingdomName; } }
        public int kingdomMarkPattern { get { return _kingdomMarkPattern; } }
        public int kingdomMarkPatternColor { get { return _kingdomMarkPatternColor; } }
        public int kingdomMarkSymbol { get { return _kingdomMarkSymbol; } }
        public int kingdomMarkSymbolColor { get { return _kingdomMarkSymbolColor; } }
        public int kingdomMarkBorder { get { return _kingdomMarkBorder; } }
        public int kingdomLv { get { return _kingdomLv; } }

        /// <summary>
        /// Builds a new list holding one ReplayCardData per protocol card, in the same order; an
        /// empty card list yields an empty list.
        /// </summary>
        private List<ReplayCardData> MakeCardData(List<Protocol.Card> cardData)
        {
            var cardDataList = new List<ReplayCardData>();
            ReplayCardData replayCardData = null;

            for (int i = 0; i < cardData.Count; ++i)
            {
                replayCardData = new ReplayCardData(cardData[i]);
                cardDataList.Add(replayCardData);
            }

            return cardDataList;
        }
    }
}

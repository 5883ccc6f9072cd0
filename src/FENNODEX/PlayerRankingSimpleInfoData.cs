/*
 * Flattens one PlayerRankingData into read-only properties for a player ranking entry. Values are
 * taken in the constructor. The mark dictionary is the exception: it refers to the same dictionary
 * object that the source's property returned.
 */
namespace FENNODEX
{
    using System.Collections.Generic;
    using UnityEngine;
    using QUADABEX;
    
    public class PlayerRankingSimpleInfoData: DataStructBase
    {
        public ulong userNo { get; private set; }
        public int rank { get; private set; }
        public int score { get; private set; }
        public string nickName { get; private set; }
        public int level { get; private set; }
        public ulong kingdomNo { get; private set; }
        public string kingdomName { get; private set; }
        public Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary { get; private set; }

        public PlayerRankingSimpleInfoData(PlayerRankingData userRankingData)
        {
            userNo = userRankingData.userNo;
            rank = userRankingData.rank;
            score = userRankingData.score;
            nickName = userRankingData.nickName;
            level = userRankingData.level;
            kingdomNo = userRankingData.kingdomNo;
            kingdomName = userRankingData.kingdomName;
            kingdomMarkTableNoDictionary = userRankingData.kingdomMarkTableNoDictionary;
        }
    }
}

/*
 * Shows a kingdom summary entry. KingdomSimpleInfoData copies the needed fields out of a
 * KingdomData when it is built. KingdomSimpleInfo writes them into the mark, level-and-name,
 * member-count and score parts, and shows a free-join sprite only for open kingdoms. kingdomNo
 * reads from the stored data, so OnSetSimpleInfo must run before it is used.
 */
namespace FENNODEX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using QUADABEX;

    /// <summary>
    /// Holds a snapshot taken at construction, so its scalar fields do not follow later changes to
    /// the source KingdomData.
    /// </summary>
    public class KingdomSimpleInfoData : DataStructBase
    {
        public ulong kingdomNo;
        public string kingdomName;
        public int kingdomLv;
        public int kingdomMemberCount;
        public int kingdomMaxMemberCount;
        public int kingdomScore;
        public KingdomJoinType joinType;
        public Dictionary<QUADABEX.LogoType, int> kingdomMarkDataDictionary;

        public KingdomSimpleInfoData(KingdomData kingdomData)
        {
            kingdomNo = kingdomData.kingdomNo;
            kingdomName = kingdomData.kingdomName;
            kingdomLv = kingdomData.kingdomLevel;
            kingdomMemberCount = kingdomData.kingdomMemberCount;
            kingdomMaxMemberCount = kingdomData.kingdomMaxMemberCount;
            kingdomScore = kingdomData.kingdomSeasonScore;
            joinType = kingdomData.kingdomJoinType;
            // The marks come from the kingdom's current mark table numbers, keyed by logo type.
            kingdomMarkDataDictionary = kingdomData.GetKingdomCurrentMarkTableNoDictionary();
        }
    }

    public class KingdomSimpleInfo : QUADABEX.SimpleInfoBase
    {
        private enum Parts
        {
            kMark = 1,
            kLevelAndName,
            kMemberCount,
            kScore,
            kFree,
        }
        
        private KingdomMarkItem _kingdomMark = null;
        private UILabel _kingdomLevelAndNameLabel = null;
        private UILabel _kingdomMemberCountLabel = null;
        private UILabel _kingdomScoreLabel = null;
        private UISprite _freeImage = null;

        private KingdomSimpleInfoData _kingdomSimpleData = null;
        public ulong kingdomNo { get { return _kingdomSimpleData.kingdomNo; } }

        public static KingdomSimpleInfo current { get { return _current as KingdomSimpleInfo; } }
        
        protected override void OnInitialize()
        {
            // Found as a child component of the mark part, not as the part itself.
            _kingdomMark = composition[(int)Parts.kMark].GetComponentInChildren<KingdomMarkItem>();
            _kingdomLevelAndNameLabel = GetPart<UILabel>((System.Enum)Parts.kLevelAndName);
            _kingdomMemberCountLabel = GetPart<UILabel>((System.Enum)Parts.kMemberCount);
            _kingdomScoreLabel = GetPart<UILabel>((System.Enum)Parts.kScore);
            _freeImage = GetPart<UISprite>((System.Enum)Parts.kFree);
        }

        protected override void OnSetSimpleInfo(QUADABEX.DataStructBase data)
        {
            // Data of any other type becomes null here, and the lines below then throw.
            _kingdomSimpleData = data as KingdomSimpleInfoData;
            
            _kingdomMark.SetData(_kingdomSimpleData.kingdomMarkDataDictionary);
            
            _kingdomLevelAndNameLabel.text = Util.StringFormat("Lv.",_kingdomSimpleData.kingdomLv.ToString()," ",_kingdomSimpleData.kingdomName);

            // For example, 8 members out of 20 shows 8/20.
            _kingdomMemberCountLabel.text =
                string.Format("{0}/{1}", _kingdomSimpleData.kingdomMemberCount, _kingdomSimpleData.kingdomMaxMemberCount);
            
            _kingdomScoreLabel.text = _kingdomSimpleData.kingdomScore.ToString();
            
            // Only the Open join type shows the free sprite; every other join type hides it.
            _freeImage.gameObject.SetActive(_kingdomSimpleData.joinType == QUADABEX.KingdomJoinType.Open ? true : false);
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}

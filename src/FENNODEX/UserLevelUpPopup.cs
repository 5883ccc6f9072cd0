/*
 * Level-up popup that shows the new user level and how the castle and guardian unit stats change
 * from the previous level to the current one. Both units are picked from the ladder tier passed to
 * SetData. OpenPopup saves the playing background music and plays a level-up track, and ClosePopup
 * plays the saved music again. SetData stores the levels and tier and then builds every stat row.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 사용자 레벨 업 Popup
    /// </summary>
    public class UserLevelUpPopup : PopupBase
    {
        enum Parts
        {
            UserLevel              = 1,
            CastleStatInfo         = 2,
            GuardianStatInfo       = 3,
        }

        /// <summary>
        /// Part keys within a single stat item.
        /// </summary>
        enum StatInfoDetailParts
        {
            CurrentStat            = 1,
            PlusStat               = 2
        }

        UILabel _userLevel;
        /// <summary>
        /// Stat rows keyed 0 to Count-1, because SetUI indexes them by loop counter.
        /// </summary>
        Dictionary<int, CardInfoSingleStatItem> _castleStatInfoDic;
        Dictionary<int, CardInfoSingleStatItem> _guardianStatInfoDic;

        private int _prevLevel;
        private int _currLevel;
        private LadderTier _userTier;
        
        /// <summary>
        /// Track played while the popup is open.
        /// </summary>
        readonly string _soundName = "up_bgm";
        /// <summary>
        /// Filled in OpenPopup so that ClosePopup can restore it.
        /// </summary>
        string _previousBGMName = string.Empty;

        public UserLevelUpPopup()
        {
        }

        protected override void OnInitialize()
        {
            _userLevel = GetPart<UILabel>(Parts.UserLevel);
            _castleStatInfoDic = this.parts[(int)Parts.CastleStatInfo].GetChildList<CardInfoSingleStatItem>();
            _guardianStatInfoDic = this.parts[(int)Parts.GuardianStatInfo].GetChildList<CardInfoSingleStatItem>();
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            //현재 Playing중인 음악 복구용
            _previousBGMName = MonoSingleton<BGMController>.instance.currentPlayingBGM;
            MonoSingleton<BGMController>.instance.SetBGM(_soundName, false, 1f);
        }

        public override void ClosePopup()
        {
            base.ClosePopup();

            // Plays the track saved in OpenPopup again.
            MonoSingleton<BGMController>.instance.SetBGM(_previousBGMName, true, 1f);
        }

        /// <summary>
        /// Must be called after OpenPopup. Both levels are 1-based.
        /// </summary>
        public void SetData(int prevLevel, int currLevel, LadderTier tier)
        {
            this._prevLevel = prevLevel;
            this._currLevel = currLevel;
            this._userTier = tier;

            SetUI();
        }

        void SetUI()
        {
            _userLevel.text = this._currLevel.ToString();

            //기준한 던전의 성 유닛 값 알기
            TableCardData castleCardTable = TableCard.GetData(TableLadderTier.GetCastleUnitNo((int)_userTier));
            TableCardInfoControlData castleCardInfoControl = TableCardInfoControl.GetData(castleCardTable.unitInfo);
            TableUnitData castleTable = TableUnit.GetData(castleCardInfoControl.baseDataUnit);
            TableUnitStatControlData castleUnitStatControl = TableUnitStatControl.GetData(castleCardInfoControl.baseStat);
            // Levels are 1-based, so prev 3 and curr 4 read stat links at indices 2 and 3. Each
            // level must be at least 1 and within the list.
            TableUnitStatData castleUnitStatPrev = TableUnitStat.GetData(castleUnitStatControl.statTableLinkList[_prevLevel - 1]);
            TableUnitStatData castleUnitStatCurr = TableUnitStat.GetData(castleUnitStatControl.statTableLinkList[_currLevel - 1]);

            // For each non-NONE upgrade type, this records the position of its first match in
            // unitInfoList. For example, upgrade types A, NONE, B with unitInfoList B, A give [1,
            // 0]. A type with no match adds nothing.
            List<int> castleIndex = new List<int>();
            for (int i = 0; i < castleCardInfoControl.cardUpgradeUseList.Count; ++i)
            {
                UnitInfoControlType unitInfoType = castleCardInfoControl.cardUpgradeUseList[i];
                if (unitInfoType == UnitInfoControlType.NONE)
                {
                    continue;
                }

                for (int j = 0; j < castleCardInfoControl.unitInfoList.Count; ++j)
                {
                    if (unitInfoType != castleCardInfoControl.unitInfoList[j])
                    {
                        continue;
                    }

                    castleIndex.Add(j);
                    break;
                }
            }

            for (int i = 0; i < _castleStatInfoDic.Count; i++)
            {
                // Row i shows the i-th matched stat position. The level passed in is the 0-based
                // previous level.
                _castleStatInfoDic[i].SetData(_prevLevel - 1, castleCardTable, castleTable, castleUnitStatPrev, castleUnitStatCurr, castleCardInfoControl, castleIndex[i], false);
            }

            //기준한 던전의 수호석 유닛 값 알기
            TableCardData guardianCardTable = TableCard.GetData(TableLadderTier.GetGuardianUnitNo((int)_userTier));
            TableCardInfoControlData guardianCardInfoControl = TableCardInfoControl.GetData(guardianCardTable.unitInfo);
            TableUnitData guardianTable = TableUnit.GetData(guardianCardInfoControl.baseDataUnit);
            TableUnitStatControlData guardianUnitStatControl = TableUnitStatControl.GetData(guardianCardInfoControl.baseStat);
            TableUnitStatData guardianUnitStatPrev = TableUnitStat.GetData(guardianUnitStatControl.statTableLinkList[_prevLevel - 1]);
            TableUnitStatData guardianUnitStatCurr = TableUnitStat.GetData(guardianUnitStatControl.statTableLinkList[_currLevel - 1]);

            // The castle index list is cleared and reused for the guardian's matched positions.
            castleIndex.Clear();

            for (int i = 0; i < guardianCardInfoControl.cardUpgradeUseList.Count; ++i)
            {
                UnitInfoControlType unitInfoType = guardianCardInfoControl.cardUpgradeUseList[i];
                if (unitInfoType == UnitInfoControlType.NONE)
                {
                    continue;
                }

                for (int j = 0; j < guardianCardInfoControl.unitInfoList.Count; ++j)
                {
                    if (unitInfoType != guardianCardInfoControl.unitInfoList[j])
                    {
                        continue;
                    }

                    castleIndex.Add(j);
                    break;
                }
            }

            for (int i = 0; i < _guardianStatInfoDic.Count; i++)
            {
                // Guardian rows use the same pairing as the castle rows: row i shows the i-th
                // matched position.
                _guardianStatInfoDic[i].SetData(_prevLevel - 1, guardianCardTable, guardianTable, guardianUnitStatPrev, guardianUnitStatCurr, guardianCardInfoControl, castleIndex[i], false);
            }
        }
    }
}

/*
 * Runs a computer opponent in a single-player battle: each call to UpdateAIData rebuilds per-team
 * snapshots of the field, sends emoticons on timers and battle events, and returns at most one
 * UnitSpawnData for the next card to summon. InGameBattleInfoData objects for the AI team and the
 * user team hold per-line unit lists, tile counts, placement-destroyed flags and loss counters,
 * and the position finders read these. Summons follow the order and timetable in the AI table row.
 * Unit, building and spell cards each pick a line and tile by their own weighted-random or scoring
 * rules. SetInGameBattleInfoData must run before UpdateAIData does anything, and DestroyUnit feeds
 * deaths back into the loss counters and the spawn timer.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Protocol;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Holds all opponent state for one battle. Timing values are in ticks, with 10,000,000 ticks
    /// to one second as the constant comments state, and every schedule is compared with the
    /// playTimeTicks passed to UpdateAIData.
    /// </summary>
    public class BattleAIProcess
    {

        #region Inner DataStruct

        /// <summary>
        /// Per-team view of the field that the owner refreshes on each update. Units are grouped by
        /// curLine, and each line also tracks the team's tile count, its Camp or Guardian, whether
        /// that placement counts as destroyed, and two loss counters used by the 30% drop check.
        /// The constructor fills every per-line dictionary except the placement one for each line,
        /// so the ContainsKey guards only matter for lines outside Top..Count.
        /// </summary>
        private class InGameBattleInfoData
        {
            /// <summary>
            /// Result of scoring one tile as a spell aim point: the line and tile, plus the units
            /// the spell is expected to kill there. Instances live in a reusable pool and are
            /// refilled on each scan, so isUsableData tells whether this entry was written by the
            /// latest scan.
            /// </summary>
            public class SpellTargetData
            {
                private bool                _isUsableData;
                private QUADABEX.LineType         _lineType;
                private int                 _tileNo;
                /// <summary>
                /// Units expected to die if the spell lands on this tile. GetSpellTargetData clears
                /// and refills it on each scan.
                /// </summary>
                private LinkedList<InGameObjDataBase> _inGameObjDataBaseList = new LinkedList<InGameObjDataBase>();

                public SpellTargetData()
                {
                }

                public bool isUsableData
                {
                    set { _isUsableData = value; }
                    get { return _isUsableData; }
                }
                public QUADABEX.LineType lineType
                {
                    get { return _lineType; }
                }
                public int tileNo
                {
                    get { return _tileNo; }
                }
                public LinkedList<InGameObjDataBase> inGameObjDataBaseList
                {
                    get { return _inGameObjDataBaseList; }
                }
                /// <summary>
                /// Number of expected kills, which the five-unit fallback rule in
                /// GetSpellSummonPosition reads.
                /// </summary>
                public int unitCount
                {
                    get { return _inGameObjDataBaseList.Count; }
                }

                /// <summary>
                /// Only GetSpellTargetData calls this, after it has refilled the unit list.
                /// </summary>
                public void SetLineTile(QUADABEX.LineType lineType_, int tileNo_)
                {
                    _lineType = lineType_;
                    _tileNo = tileNo_;
                }
                //소환된 유닛들이 광역마법을 맞아서 죽을 때 얻는 마나의 총 합
                public float GetTargetUnitTotalMana()
                {
                    // Sums returnMana over the expected kills and doubles it. With two kills worth
                    // 1.5 and 2, the result is (1.5 + 2) * 2 = 7. An empty list gives 0, which
                    // stays below any positive summon cost.
                    float totalMana = 0;
                    LinkedListNode<InGameObjDataBase> curNode = _inGameObjDataBaseList.First;
                    InGameObjDataBase inGameObjData = null;
                    while (curNode != null)
                    {
                        inGameObjData = curNode.Value;
                        totalMana += inGameObjData.returnMana;

                        curNode = curNode.Next;
                    }
                    return totalMana * 2;
                }
            }
            /// <summary>
            /// Decides which field objects SetPlacementInGameObjData keeps and which side's tile
            /// count UpdateTileCount reads.
            /// </summary>
            private Protocol.TeamDirection teamDirection;
            /// <summary>
            /// Tiles this team owns on each line. It stays 0 until the first UpdateTileCount, which
            /// runs only when a summon is due.
            /// </summary>
            private Dictionary<QUADABEX.LineType, int> _currentTileCount = new Dictionary<QUADABEX.LineType, int>();
            /// <summary>
            /// Not prefilled. SetPlacementInGameObjData adds one entry per line that has a Camp or
            /// Guardian of this team. Nothing here replaces or removes an entry, so reads return
            /// the object captured at setup.
            /// </summary>
            private Dictionary<QUADABEX.LineType, InGameObjDataBase> _placementInGameObjDataDictionary = new Dictionary<QUADABEX.LineType, InGameObjDataBase>();
            /// <summary>
            /// Holds the battle manager's IsConsumePossible result for this team's line.
            /// UpdateAIData writes it on every call.
            /// </summary>
            private Dictionary<QUADABEX.LineType, bool> _placementDestroyFlagDictionary = new Dictionary<QUADABEX.LineType, bool>();
            /// <summary>
            /// Current objects of this team per line. UpdateAIData clears and refills it from the
            /// battle manager's field list on every call, so it reflects the field as of that call.
            /// </summary>
            private Dictionary<QUADABEX.LineType, LinkedList<InGameObjDataBase>> _unitDataListDictionary = new Dictionary<QUADABEX.LineType, LinkedList<InGameObjDataBase>>();
            /// <summary>
            /// Unit count per line at the last one-second snapshot taken by SetPreviousUnitCount.
            /// </summary>
            private Dictionary<QUADABEX.LineType, int> _previousUnitCountDictionary = new Dictionary<QUADABEX.LineType, int>();
            /// <summary>
            /// Units of this team whose death returned mana since the last snapshot, counted
            /// through DestroyUnit and reset together with the snapshot.
            /// </summary>
            private Dictionary<QUADABEX.LineType, int> _consumeUnitCountDictionary = new Dictionary<QUADABEX.LineType, int>();
            /// <summary>
            /// Reusable pool of tile results. It grows to the largest number of tiles scanned, and
            /// GetSpellTargetDataList returns this same list object on every call.
            /// </summary>
            private List<SpellTargetData> _spellTargetUnitDataList = new List<SpellTargetData>();

            /// <summary>
            /// Loops from Top up to but not including Count. Every line in that range gets a zero
            /// tile count, a false destroyed flag, an empty unit list and zero counters.
            /// </summary>
            public InGameBattleInfoData(Protocol.TeamDirection teamDirection_)
            {
                for (QUADABEX.LineType lineType = LineType.Top; lineType < LineType.Count; ++lineType)
                {
                    _currentTileCount.Add(lineType, 0);
                    _placementDestroyFlagDictionary.Add(lineType, false);
                    _unitDataListDictionary.Add(lineType, new LinkedList<InGameObjDataBase>());
                    _previousUnitCountDictionary.Add(lineType, 0);
                    _consumeUnitCountDictionary.Add(lineType, 0);
                }
                teamDirection = teamDirection_;
            }

            /// <summary>
            /// Copies the battle manager's tile count for this team into every prefilled line.
            /// Between summons GetTileCount returns the value from the last refresh.
            /// </summary>
            public void UpdateTileCount()
            {
                if (_currentTileCount == null)
                    return;

                for (QUADABEX.LineType lineType = LineType.Top; lineType < LineType.Count; ++lineType)
                {
                    if (_currentTileCount.ContainsKey(lineType) == false)
                        continue;
                    _currentTileCount[lineType] = MonoSingleton<BattleController>.instance.battleManager.GetTileCount(teamDirection, lineType);
                }
            }
            public int GetTileCount(QUADABEX.LineType lineType)
            {
                if (_currentTileCount == null)
                    return 0;
                if (_currentTileCount.ContainsKey(lineType) == false)
                    return 0;
                return _currentTileCount[lineType];
            }
            /// <summary>
            /// Scans all field objects and keeps, for each line, the first Camp or Guardian of this
            /// team that the enumeration yields. Later ones on the same line are ignored because
            /// the existing key wins. Values that are not InGameObjDataBase become null through the
            /// as-cast and are skipped.
            /// </summary>
            public void SetPlacementInGameObjData()
            {
                IDictionaryEnumerator enumerator;
                enumerator = (System.Collections.IDictionaryEnumerator)MonoSingleton<BattleController>.instance.battleManager.fieldUnitList.GetEnumerator();
                InGameObjDataBase inGameObjData = null;
                while (enumerator.MoveNext())
                {
                    inGameObjData = enumerator.Value as InGameObjDataBase;
                    if (inGameObjData == null)
                        continue;
                    if (inGameObjData.teamDirection != teamDirection)
                        continue;
                    if (inGameObjData.summonType != UnitSummonType.Camp && inGameObjData.summonType != UnitSummonType.Guardian)
                        continue;
                    if (_placementInGameObjDataDictionary.ContainsKey(inGameObjData.curLine) == false)
                        _placementInGameObjDataDictionary.Add(inGameObjData.curLine, inGameObjData);
                }
            }
            /// <summary>
            /// The indexer assignment adds the key when it is missing, unlike the getters, which
            /// return defaults for unknown lines.
            /// </summary>
            public void SetPlacementDestroyed(QUADABEX.LineType lineType, bool isDestroyed)
            {
                if (_placementDestroyFlagDictionary == null)
                    return;
                _placementDestroyFlagDictionary[lineType] = isDestroyed;
            }
            public bool IsPlacementDestoryed(QUADABEX.LineType lineType)
            {
                if (_placementDestroyFlagDictionary == null)
                    return false;
                if (_placementDestroyFlagDictionary.ContainsKey(lineType) == false)
                    return false;
                return _placementDestroyFlagDictionary[lineType];
            }
            /// <summary>
            /// Returns null when this team had no Camp or Guardian on the line at setup;
            /// GetInputUnitCanNotTargetUnit then returns 0 for that line.
            /// </summary>
            public InGameObjDataBase GetPlacementInGameObjDataBase(QUADABEX.LineType lineType)
            {
                if (_placementInGameObjDataDictionary == null)
                    return null;
                if (_placementInGameObjDataDictionary.ContainsKey(lineType) == false)
                    return null;
                return _placementInGameObjDataDictionary[lineType];
            }
            /// <summary>
            /// Clears the lists in place rather than replacing them, so the dictionary entries stay
            /// non-null for AddUnitData.
            /// </summary>
            public void ClearUnitList()
            {
                if (_unitDataListDictionary == null)
                    return;

                for (QUADABEX.LineType lineType = LineType.Top; lineType < LineType.Count; ++lineType)
                {
                    if (_unitDataListDictionary.ContainsKey(lineType) == false)
                        continue;
                    _unitDataListDictionary[lineType].Clear();
                }
            }
            /// <summary>
            /// Files the object under its current line. Objects whose curLine is not one of the
            /// prefilled lines are dropped, and so are null objects.
            /// </summary>
            public void AddUnitData(InGameObjDataBase inGameObjDataBase)
            {
                if (_unitDataListDictionary == null)
                    return;
                if (inGameObjDataBase == null)
                    return;
                QUADABEX.LineType lineType = inGameObjDataBase.curLine;
                if (_unitDataListDictionary.ContainsKey(lineType) == false)
                    return;
                if (_unitDataListDictionary[lineType] == null)
                    return;
                _unitDataListDictionary[lineType].AddLast(inGameObjDataBase);
            }
            public int GetUnitCount(QUADABEX.LineType lineType)
            {
                if (_unitDataListDictionary == null)
                    return 0;
                if (_unitDataListDictionary.ContainsKey(lineType) == false)
                    return 0;
                if (_unitDataListDictionary[lineType] == null)
                    return 0;
                return _unitDataListDictionary[lineType].Count;
            }
            //소환된 유닛들이 받은 공격에 의해 죽었을 때 얻는 마나의 총 합
            public float GetLineUnitTotalMana(QUADABEX.LineType lineType)
            {
                if (_unitDataListDictionary == null)
                    return 0;
                if (_unitDataListDictionary.ContainsKey(lineType) == false)
                    return 0;
                if (_unitDataListDictionary[lineType] == null)
                    return 0;

                float totalMana = 0f;
                var curNode = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjData = null;
                while (curNode != null)
                {
                    inGameObjData = curNode.Value;
                    totalMana += inGameObjData.returnMana;
                    curNode = curNode.Next;
                }

                return totalMana * 2; //연결된 개체가 2개이므로 2배가 되어야 한다
            }

            /// <summary>
            /// Snapshot taken once per second by UpdateAIData, right after the drop check, so the
            /// next check compares against these counts.
            /// </summary>
            public void SetPreviousUnitCount()
            {
                if (_previousUnitCountDictionary == null)
                    return;

                for (QUADABEX.LineType lineType = LineType.Top; lineType < LineType.Count; ++lineType)
                {
                    if (_previousUnitCountDictionary.ContainsKey(lineType) == false)
                        continue;
                    _previousUnitCountDictionary[lineType] = GetUnitCount(lineType);
                }
            }
            public int GetPreviousUnitCount(QUADABEX.LineType lineType)
            {
                if (_previousUnitCountDictionary == null)
                    return 0;
                if (_previousUnitCountDictionary.ContainsKey(lineType) == false)
                    return 0;
                return _previousUnitCountDictionary[lineType];
            }

            /// <summary>
            /// Uses the indexer without guards and relies on the constructor having added every
            /// line.
            /// </summary>
            public void ClearConsumeUnitCount()
            {
                for (QUADABEX.LineType lineType = LineType.Top; lineType < LineType.Count; ++lineType)
                {
                    _consumeUnitCountDictionary[lineType] = 0;
                }
            }
            public void AddConsumedUnitCount(QUADABEX.LineType lineType)
            {
                if (_consumeUnitCountDictionary == null)
                    return;
                if (_consumeUnitCountDictionary.ContainsKey(lineType) == false)
                    return;
                _consumeUnitCountDictionary[lineType]++;
            }
            public int GetConsumeUnitCount(QUADABEX.LineType lineType)
            {
                if (_consumeUnitCountDictionary == null)
                    return 0;
                if (_consumeUnitCountDictionary.ContainsKey(lineType) == false)
                    return 0;
                return _consumeUnitCountDictionary[lineType];
            }
            //percent이상 유닛이 감소했는지 체크
            public bool IsReduceUnitPercentOver(QUADABEX.LineType lineType, float percent)
            {
                // Units consumed since the snapshot are added back to the current count, so only
                // other losses count as a drop. Example with previous 10 and percent 0.3:
                // CeilToInt(3) = 3 and 10 - 3 = 7. Current 4 plus consumed 2 = 6 reports a drop,
                // while current 5 plus consumed 2 = 7 does not. A previous count of 0 never
                // reports one.
                int currentUnitCount = GetUnitCount(lineType);
                int previousUnitCount = GetPreviousUnitCount(lineType);
                int consumeUnitCount = GetConsumeUnitCount(lineType);

                // previousUnitCount - (previousUnitCount * percent) > CurrentUnitCount
                return previousUnitCount - Mathf.CeilToInt(previousUnitCount * percent) > currentUnitCount + consumeUnitCount;
            }
            //unit의 cardTableData와 unitTableData를 넘겨받으면 해당 line이 sender(unit)의 공격에 유효타겟이 몇이나 되는지를 서치한다
            public bool HasTargetableUnitOverPercent(QUADABEX.LineType lineType, QUADABEX.TableCardData cardTableData, QUADABEX.TableUnitData unitTableData, float percent)
            {
                // Counts units on the line that the attacker's table data lets it hit. The flying
                // type must match unless attackPossibleFlyingType is NONE. The unit's summon type
                // must appear in attackPossibleSummonTypeList, or the list must contain All; NONE
                // entries are skipped. The threshold is truncated: 5 units at 0.4 need 2
                // targetable, and an empty line passes because 0 >= 0.
                if (_unitDataListDictionary == null)
                    return false;
                if (_unitDataListDictionary.ContainsKey(lineType) == false)
                    return false;
                if (_unitDataListDictionary[lineType] == null)
                    return false;

                int targetableUnitCount = 0;
                var curNode = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjData = null;
                while (curNode != null)
                {
                    inGameObjData = curNode.Value;
                    // Advancing to the next node before the filters lets each continue move on
                    // without extra steps.
                    curNode = curNode.Next;

                    if (unitTableData.attackPossibleFlyingType != QUADABEX.FlyingType.NONE
                        && unitTableData.attackPossibleFlyingType != inGameObjData.tableUnitData.flyingType)
                        continue; //sender가 공격할 수 있는 대상

                    bool isFind = false; //Checks valid target
                    // The loop keeps scanning after a match; isFind only records whether any entry
                    // matched.
                    for (int typeIndex = 0; typeIndex < unitTableData.attackPossibleSummonTypeList.Count; ++typeIndex)
                    {
                        if (unitTableData.attackPossibleSummonTypeList[typeIndex] == UnitSummonType.NONE)
                            continue;
                        if (unitTableData.attackPossibleSummonTypeList[typeIndex] == UnitSummonType.All ||
                            unitTableData.attackPossibleSummonTypeList[typeIndex] == inGameObjData.summonType)
                            isFind = true; //공격할 수 있는 unit
                    }
                    if (isFind == false)
                        continue;
                    targetableUnitCount++; //유효타겟이 되는 unit
                }

                return targetableUnitCount >= (int)(GetUnitCount(lineType) * percent);
            }
            //inputUnit보다 사거리가 길어서 inputUnit이 공격하지 못하는 위치에 있는 line의 유닛 수
            public int GetInputUnitCanNotTargetUnit(QUADABEX.LineType lineType, InGameObjDataBase inputUnit)
            {
                // Counts units on this line whose attackReach is greater than inputUnit's and
                // whose curPositionX is smaller than inputUnit's by at least inputUnit's reach in
                // world units. Example: reach 2 and convertTileSize 100 give a 200-unit gap, so a
                // unit with reach 3 at x = 300 counts against inputUnit at x = 500. A null
                // inputUnit, such as a missing AI placement, gives 0.
                if (_unitDataListDictionary == null)
                    return 0;
                if (_unitDataListDictionary.ContainsKey(lineType) == false)
                    return 0;
                if (_unitDataListDictionary[lineType] == null)
                    return 0;
                if (inputUnit == null)
                    return 0;

                int exceptAttackUnitCount = 0;

                float inputUnitAttackLength = inputUnit.tableUnitData.attackReach;
                var curNode = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjData = null;
                while (curNode != null)
                {
                    inGameObjData = curNode.Value;
                    if (inGameObjData.tableUnitData.attackReach > inputUnitAttackLength //공격 사거리가 큰 유닛이고
                        && inputUnit.curPositionX - inGameObjData.curPositionX >= inputUnitAttackLength * GSingleton<StageManager>.instance.convertTileSize) //inputUnit의 사거리 밖에 있다
                    {
                        ++exceptAttackUnitCount;
                    }

                    curNode = curNode.Next; //다음 반복문
                }

                return exceptAttackUnitCount;
            }

            /// <summary>
            /// Works in two passes. First, every live unit of this team gets a predicted x for the
            /// moment the spell lands. Then GetSpellTargetData scores every tile of every line
            /// against a window around the tile's position. Results are filled in line order, then
            /// tile order, one pooled entry per tile. The method returns null when either table row
            /// is missing.
            /// </summary>
            public List<SpellTargetData> GetSpellTargetDataList(QUADABEX.TableUnitData spellUnitTableData, QUADABEX.TableUnitStatData unitStatTableData)
            {
                if (spellUnitTableData == null || unitStatTableData == null)
                    return null;

                // Clearing the flags first leaves any pooled entries beyond this scan's tile total
                // marked as unused.
                for (int resetListIndex = 0; resetListIndex < _spellTargetUnitDataList.Count; ++resetListIndex)
                {
                    _spellTargetUnitDataList[resetListIndex].isUsableData = false;
                }

                // Half-width of the window checked around each tile. strikeRange 2 with
                // convertTileSize 100 gives (int)(3 * 0.45 * 100) = 135, so units from 135 before
                // to 135 after the tile position are tested.
                int spellCheckLength = (int)((spellUnitTableData.strikeRange + 1) * 0.45f * GSingleton<StageManager>.instance.convertTileSize);
                int spellUnitPosition = 0;
                int spellStartPos = 0;
                int spellEndPos = 0;
                //해당 광역마법이 적용되기 전에 타일을 지나가는 유닛이 죽었을 수도 있으므로 spell이 시전될 시간에 예상 위치를 추출한다.
                float spellApplyTime = 0;
                // Without a controller row the delay stays 0, and the current positions are used
                // as the predictions.
                SpellControllerData spellControlTableData = GSingleton<StorageUnit>.instance.GetSpellControllerData(spellUnitTableData.no);
                if (spellControlTableData != null)
                {
                    spellApplyTime = spellControlTableData.attackTriggerTime;
                }
                //Get Estimate Position List
                Dictionary<ulong, int> estimatePositionDictionary = new Dictionary<ulong, int>();
                LinkedListNode<InGameObjDataBase> curNode = null;
                InGameObjDataBase inGameObjData = null;
                InGameObjDataBase targetInGameObjData = null;
                int estimatePosition = 0;
                // Keys are objSeqNo, and Dictionary.Add throws on a repeated key, so sequence
                // numbers must be unique across all lines. Units whose afterHP is already 0 or
                // less get no entry, and GetSpellTargetData skips any unit without one.
                for (LineType lineType = LineType.Top; lineType < LineType.Count; ++lineType)
                {
                    curNode = _unitDataListDictionary[lineType].First;
                    while (curNode != null)
                    {
                        inGameObjData = curNode.Value;
                        if (inGameObjData.afterHP <= 0) //이미 HP가 소진된 예상 유닛
                        {
                            curNode = curNode.Next;
                            continue;
                        }
                        targetInGameObjData = inGameObjData.attackFirstTargetUnit;
                        if (targetInGameObjData == null)
                        {
                            // A unit with no first target walks for the whole delay. Speed 2 and
                            // delay 1.5 move it 3 along x, truncated to int.
                            estimatePosition = inGameObjData.curPositionX + (int)(inGameObjData.speed * spellApplyTime);
                        }
                        else
                        {
                            // A unit with a target stands and attacks until its target is expected
                            // dead, then walks for the rest of the delay. Example: delay 1.5 and
                            // attackSpeed 0.5 allow 3 attacks. With target afterHP 100 and attack
                            // 60, loopIndex 0 leaves 100 and 1 leaves 40, then 2 gives -20 and
                            // breaks, so the unit walks for 1.5 - 2 * 0.5 = 0.5. If the target
                            // outlasts every attack, only the leftover part of an attack interval
                            // is walked.
                            int estimateAttackCount = (int)(spellApplyTime / inGameObjData.tableUnitData.attackSpeed);
                            int loopIndex = 0;
                            for (loopIndex = 0; loopIndex < estimateAttackCount; ++loopIndex)
                            {
                                if (targetInGameObjData.afterHP - (loopIndex * inGameObjData.tableUnitStatData.attack) <= 0)
                                {
                                    break;
                                }
                            }

                            float remainSpellSummonTime = spellApplyTime - ((float)loopIndex * inGameObjData.tableUnitData.attackSpeed);
                            estimatePosition = inGameObjData.curPositionX + (int)(inGameObjData.speed * remainSpellSummonTime);
                        }
                        estimatePositionDictionary.Add(inGameObjData.objSeqNo, estimatePosition);
                        curNode = curNode.Next;
                    }
                }

                int currentListIndex = 0;
                SpellTargetData spellTargetData = null;
                for (LineType lineType = LineType.Top; lineType < LineType.Count; ++lineType)
                {
                    // Pool entries are reused by running index across all lines, and a new entry
                    // is appended only when the pool is shorter than the tiles scanned so far.
                    for (int tileIndex = 0; tileIndex < GSingleton<StageManager>.instance.GetTileCount(lineType); ++tileIndex)
                    {
                        if (currentListIndex >= _spellTargetUnitDataList.Count)
                        {
                            spellTargetData = new SpellTargetData();
                            _spellTargetUnitDataList.Add(spellTargetData);
                        }
                        else
                        {
                            spellTargetData = _spellTargetUnitDataList[currentListIndex];
                        }

                        // The window is centred on the tile's unit position as converted by the
                        // stage manager, and it spans spellCheckLength on each side.
                        spellUnitPosition = GSingleton<StageManager>.instance.ConvertUnitPositionFromTileNo(false, lineType, tileIndex, 0);
                        spellStartPos = spellUnitPosition - spellCheckLength;
                        spellEndPos = spellUnitPosition + spellCheckLength;
                        // Both arguments go by ref but neither is reassigned inside, so the pooled
                        // entry is filled in place.
                        GetSpellTargetData(lineType, tileIndex, spellStartPos, spellEndPos, unitStatTableData.attack, unitStatTableData.buildingAttack, ref estimatePositionDictionary, ref spellTargetData);
                        ++currentListIndex;
                    }
                }
                return _spellTargetUnitDataList;
            }
            /// <summary>
            /// Refills one pooled entry with the units on this line that are predicted to be inside
            /// the window, before the line's limit position, and low enough in afterHP that one hit
            /// kills them. Camp, Guardian and Building use the spell's buildingAttack; every other
            /// summon type uses attack. Example: a unit with afterHP 80 dies to attack 80, since 80
            /// - 80 &lt;= 0, but not to attack 79.
            /// </summary>
            private void GetSpellTargetData(QUADABEX.LineType lineType, int tileNo, int spellStartPosition, int spellEndPosition, float spellAttackDamage, float spellBuildingDamage, ref Dictionary<ulong, int> unitPositionDictionary, ref SpellTargetData spellTargetData)
            {
                // An unknown line returns before the clear below, leaving this entry's earlier
                // units in place and its flag false from the reset.
                if (_unitDataListDictionary.ContainsKey(lineType) == false)
                    return;

                // Clearing first keeps kills from the previous scan from carrying over into this
                // tile's result.
                spellTargetData.inGameObjDataBaseList.Clear();
                // Units predicted at or beyond this limit are left out even when they fall inside
                // the window.
                int limitLinePosition = GSingleton<StageManager>.instance.GetLineLimitPosition(lineType, true);
                var curNode = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjData = null;
                int estimatePosition = 0;
                while (curNode != null)
                {
                    inGameObjData = curNode.Value;
                    if (unitPositionDictionary.ContainsKey(inGameObjData.objSeqNo) == false)
                    {
                        curNode = curNode.Next;
                        continue;
                    }
                    estimatePosition = unitPositionDictionary[inGameObjData.objSeqNo];
                    if (estimatePosition < limitLinePosition //라인 한계 위치 이전이고
                        && spellStartPosition <= estimatePosition
                        && estimatePosition <= spellEndPosition) //spell에 의한 대미지를 입히는 지점이고
                    {
                        bool isEstimateUnitDead = false;
                        switch (inGameObjData.summonType)
                        {
                            case UnitSummonType.Camp:
                            case UnitSummonType.Guardian:
                            case UnitSummonType.Building:
                                isEstimateUnitDead = inGameObjData.afterHP - spellBuildingDamage <= 0;
                                break;
                            default:
                                isEstimateUnitDead = inGameObjData.afterHP - spellAttackDamage <= 0;
                                break;
                        }

                        if (isEstimateUnitDead)
                        {
                            spellTargetData.inGameObjDataBaseList.AddLast(inGameObjData);
                        }
                    }

                    curNode = curNode.Next;
                }

                // Line, tile and the usable flag are set even when no unit qualifies, so an entry
                // with zero kills is a valid result worth zero mana.
                spellTargetData.SetLineTile(lineType, tileNo);
                spellTargetData.isUsableData = true;
            }

            /// <summary>
            /// Builds a fresh map from each line to the first Camp or Guardian in the current unit
            /// list, whereas _placementInGameObjDataDictionary is captured once at setup. Lines
            /// without one are absent. The loop runs through Count inclusive, and the ContainsKey
            /// check skips any value that has no list.
            /// </summary>
            public Dictionary<QUADABEX.LineType, InGameObjDataBase> GetPlacementDataDictionary()
            {
                Dictionary<QUADABEX.LineType, InGameObjDataBase> retDict = new Dictionary<QUADABEX.LineType, InGameObjDataBase>();

                for (QUADABEX.LineType lineType = QUADABEX.LineType.Top; lineType <= QUADABEX.LineType.Count; ++lineType)
                {
                    if (_unitDataListDictionary.ContainsKey(lineType) == false)
                        continue;

                    var curNode = _unitDataListDictionary[lineType].First;
                    InGameObjDataBase inGameObjDataBase = null;
                    while (curNode != null)
                    {
                        inGameObjDataBase = curNode.Value;
                        if (inGameObjDataBase.summonType == UnitSummonType.Camp ||
                            inGameObjDataBase.summonType == UnitSummonType.Guardian)
                        {
                            retDict.Add(lineType, inGameObjDataBase);
                            break;
                        }

                        curNode = curNode.Next;
                    }
                }

                return retDict;
            }
        }
        
        /// <summary>
        /// Each value is passed as an int to SendEmoticon, which forwards it with the AI's emoticon
        /// set to the battle manager.
        /// </summary>
        private enum EmoticonType : int
        {
            kCompliment = 0,
            kSneer = 1,
            kHi = 2,
            kBye = 3,
            kAnger = 4,
            kProvocation = 5,
            kSad = 6,
            kBoring = 7,
            kCount = 8
        }

        #endregion Inner DataStruct

        #region Constant Value

        /// <summary>
        /// Every constant is in ticks, with 10,000,000 ticks per second. UNIT_COUNT_UPDATE_GAP also
        /// serves as the factor that turns table times in seconds into ticks.
        /// </summary>
        private const long KEEPING_SPELL_CHECK_TIME = 20000000; //2sec
        /// <summary>
        /// Added to the spawn time of every UnitSpawnData made by CreateUnitSpawnData.
        /// </summary>
        private long BASE_SUMMON_DELAY = 1000000; //0.1sec
        private const long UNIT_COUNT_UPDATE_GAP = 10000000; //1sec
        /// <summary>
        /// Every sent emoticon pushes the random one back by this gap, so a random emoticon goes
        /// out only after 25 s with no emoticon at all.
        /// </summary>
        private const long RANDOM_EMOTICON_SEND_GAP = 250000000; //25sec

        #endregion Constant Value

        #region Data Field

        //AI 데이터
        private QUADABEX.TableTutorialAIData _aiData;
        /// <summary>
        /// Integer ratio of boosted to normal mana gain, used to divide spawn gaps during boosted
        /// time. For example, 2 / 1 gives 2 and halves the gaps, while 1.5 / 1 truncates to 1 and
        /// leaves them unchanged.
        /// </summary>
        private int _increaseManaPercent = 1;
        private QUADABEX.TableStageData _currentStageTableData;
        /// <summary>
        /// Absolute play time in ticks at which the next scheduled summon becomes due. Table gaps
        /// move it later, and mana-returning AI deaths in DestroyUnit move it earlier.
        /// </summary>
        private long _nextSpawnTimeTicks;
        /// <summary>
        /// Number of schedule slots used so far. It is taken modulo the table length, so the order
        /// repeats.
        /// </summary>
        private int _spawnOrder;
        /// <summary>
        /// Holds one entry per team direction from TEAM_LEFT to TEAM_RIGHT, created in the
        /// constructor.
        /// </summary>
        private Dictionary<Protocol.TeamDirection, InGameBattleInfoData> _inGameBattleInfoDataDictionary = new Dictionary<Protocol.TeamDirection, InGameBattleInfoData>();

        //상대 AI 데이터
        private ulong _aiUserNo;
        private InGameDeckData _aiDeck;
        /// <summary>
        /// For each line, the owner of each tile by tile index. The dictionary object is shared
        /// with the caller, so the caller's updates show up here.
        /// </summary>
        private Dictionary<QUADABEX.LineType, List<Protocol.TeamDirection>> _tileListReference;
        /// <summary>
        /// Cards whose scheduled summon found no position, mapped to the tick gap to add when they
        /// are finally cast. The retry in UpdateAIData only acts on Spell cards.
        /// </summary>
        private Dictionary<CardData, long> _spellKeepingDictionary = new Dictionary<CardData, long>();
        /// <summary>
        /// Set by SetInGameBattleInfoData and null before that; the user-side field below works the
        /// same way.
        /// </summary>
        private InGameBattleInfoData _aiInGameBattleInfoData;
        private InGameBattleInfoData _userInGameBattleInfoData;
        private Protocol.TeamDirection _aiTeamDirection;
        private Protocol.TeamDirection _userTeamDirection;
        private long _nextSpellCheckTime;
        private long _nextUnitCountUpdateTime;
        private long _randomEmoticonSendTime;
        /// <summary>
        /// One-shot emoticons keyed by play time in ticks; each is removed when it fires.
        /// </summary>
        private List<KeyValuePair<long, EmoticonType>> _emoticonReservationList = new List<KeyValuePair<long, EmoticonType>>();
        private List<EmoticonType> _randomEmoticonTypeList = new List<EmoticonType>();
        /// <summary>
        /// Local sequence numbers for summoned units. They start at 10000 and rise by one for each
        /// linked unit in CreateUnitSpawnData.
        /// </summary>
        private ulong _localUnitSeqOnlySingle = 10000;
        /// <summary>
        /// Line of the last successful scheduled summon, reused when the table's line for a slot is
        /// Count.
        /// </summary>
        private LineType _previousSummonLine;
        /// <summary>
        /// UpdateAIData returns null until SetInGameBattleInfoData sets this.
        /// </summary>
        private bool _isAISetting = false;

        #endregion Data Field

        public QUADABEX.TableTutorialAIData aiData { get { return _aiData; } }

        public bool isAISetting { get { return _isAISetting; } }

        /// <summary>
        /// Loads the AI table row. When it is missing, the constructor logs and returns at once, so
        /// the team entries, timers and emoticon lists are never set up.
        /// </summary>
        public BattleAIProcess(ulong aiUserNo, int enemyAITableNo, InGameDeckData aiDeck, ref Dictionary<QUADABEX.LineType, List<Protocol.TeamDirection>> tileListReference)
        {
            _aiUserNo = aiUserNo;

            _aiData = QUADABEX.TableTutorialAI.GetData(enemyAITableNo);
            if (_aiData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[BattleAIProcess] BattleAIProcess, _aiData is null.", enemyAITableNo);
                return;
            }
            _currentStageTableData = GSingleton<StageManager>.instance.curStageData;
            _increaseManaPercent = (int)(_currentStageTableData.burningIncreaseMana / _currentStageTableData.increaseMana);
            // The first summon becomes due after the first table time in seconds, converted with
            // the one-second factor, plus 3 ticks. A first time of 4 s gives 40,000,003.
            _nextSpawnTimeTicks += _aiData.summonTimeList[0] * UNIT_COUNT_UPDATE_GAP + 3; //배치 시간이 0초로 갱신되기 필요한 약간의 시간 추가
            _aiDeck = aiDeck;
            _tileListReference = tileListReference;

            InGameBattleInfoData unitData = null;
            // Relies on TEAM_LEFT through TEAM_RIGHT being consecutive enum values, one
            // InGameBattleInfoData per value.
            for (Protocol.TeamDirection teamDir = TeamDirection.TEAM_LEFT; teamDir <= TeamDirection.TEAM_RIGHT; ++teamDir)
            {
                unitData = new InGameBattleInfoData(teamDir);
                _inGameBattleInfoDataDictionary.Add(teamDir, unitData);
            }
            // A greeting is fixed at 5 s and a farewell at limitTime - 5 s. limitTime 180 gives
            // 175 s, or 1,750,000,000 ticks.
            _emoticonReservationList.Add(new KeyValuePair<long, EmoticonType>(50000000, EmoticonType.kHi)); //5sec
            _emoticonReservationList.Add(new KeyValuePair<long, EmoticonType>((_aiData.limitTime - 5) * UNIT_COUNT_UPDATE_GAP, EmoticonType.kBye)); //limitTime-5sec
            _randomEmoticonTypeList.Add(EmoticonType.kCompliment);
            _randomEmoticonTypeList.Add(EmoticonType.kHi);
            _randomEmoticonTypeList.Add(EmoticonType.kProvocation);
            _randomEmoticonTypeList.Add(EmoticonType.kBoring);
            // The first random emoticon becomes due 25 s into play.
            UpdateRandomEmoticonSendTime(0);
        }

        #region AIProcess Methods

        /// <summary>
        /// Logs and returns null for a direction with no entry.
        /// </summary>
        private InGameBattleInfoData GetInGameBattleInfoData(Protocol.TeamDirection teamDirection)
        {
            if (_inGameBattleInfoDataDictionary.ContainsKey(teamDirection) == false)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[BattleAIProcess] GetInGameBattleInfoData, _inGameBattleInfoDataDictionary not contain key. key= ", teamDirection);
                return null;
            }
            return _inGameBattleInfoDataDictionary[teamDirection];
        }
        /// <summary>
        /// Resolves each side once. A direction is read from StorageBattle only while it is still
        /// NONE_TD, and the info object and its placement capture happen only while the field is
        /// null, so repeated calls do not capture placements again. Setting _isAISetting unlocks
        /// UpdateAIData.
        /// </summary>
        public void SetInGameBattleInfoData()
        {
            if (_aiTeamDirection == TeamDirection.NONE_TD)
			{
				_aiTeamDirection = GSingleton<StorageBattle>.instance.enemiesTeamDirection;
			}
            if (_aiInGameBattleInfoData == null)
            {
            	_aiInGameBattleInfoData = GetInGameBattleInfoData(_aiTeamDirection);
            	_aiInGameBattleInfoData.SetPlacementInGameObjData();
			}

            if (_userTeamDirection == TeamDirection.NONE_TD)
            {
            	_userTeamDirection = GSingleton<StorageBattle>.instance.alliesTeamDirection;
			}
            if (_userInGameBattleInfoData == null)
            {
                _userInGameBattleInfoData = GetInGameBattleInfoData(_userTeamDirection);
                _userInGameBattleInfoData.SetPlacementInGameObjData();
            }

            _isAISetting = true;
        }
        /// <summary>
        /// Returns null for a NONE line, a negative tile or a null card. The tile is mapped with
        /// ReverseTileNo before it goes into the spawn data. One SummonUnit is built per linked
        /// unit with that unit's return mana and stat rows, and the spawn time is playTimeTicks
        /// plus BASE_SUMMON_DELAY.
        /// </summary>
        private UnitSpawnData CreateUnitSpawnData(LineType summonLine, int summonTileNo, CardData cardData, long playTimeTicks)
        {
            if (summonLine == LineType.NONE || summonTileNo < 0)
            {
                return null;
            }
            if (cardData == null)
            {
                return null;
            }

            var cardTableData = cardData.cardTableData;
            int tileIndex = GSingleton<StageManager>.instance.ReverseTileNo(summonLine, summonTileNo);
			List<SummonUnit> unitList = new List<SummonUnit>();
		    for (int unitLinkIndex = 0; unitLinkIndex < cardTableData.unitLinkList.Count; ++unitLinkIndex)
		    {
		        // Each linked unit takes the next local number, so a card with three linked units
		        // uses three numbers.
		        unitList.Add(new SummonUnit(_localUnitSeqOnlySingle, cardTableData.unitLinkList[unitLinkIndex], cardData.level, cardTableData.unitSummonType, cardTableData.summonCoolTime, cardTableData.returnManaList[unitLinkIndex], cardTableData.unitLinkStatList[unitLinkIndex]));
		        _localUnitSeqOnlySingle++;
		    }

			string soundFile = string.Empty;
			float delayTime = 0.0f;

			// Spells take the start-effect sound and delay; every other summon type takes the unit
			// sound and delay.
			switch(cardTableData.unitSummonType)
			{
				case UnitSummonType.Spell:
					soundFile = cardTableData.startEffectSound;
					delayTime = cardTableData.startEffectDelayTime;
					break;
				default:
					soundFile = cardTableData.startUnitSound;
					delayTime = cardTableData.startUnitDelayTime;
					break;
			}

            UnitSpawnData ret = new UnitSpawnData(_aiUserNo, cardData.cardNo, cardData.tableNo, unitList, playTimeTicks + BASE_SUMMON_DELAY, cardData.level, summonLine, 0, soundFile, delayTime, tileIndex, UnitSpawnType.None, 0);
            return ret;
        }

        /// <summary>
        /// Steps run in this order on each call: placement flags and their emoticons, rebuild of
        /// both unit lists, reserved emoticons, the one-second loss check, the random emoticon, the
        /// kept-spell retry, then the scheduled summon. The unit lists must be rebuilt before any
        /// position finder runs, because all of them read those lists. A kept spell that fires
        /// returns before the scheduled summon is considered in that call.
        /// </summary>
        public UnitSpawnData UpdateAIData(long playTimeTicks, bool isIncreaseManaTime)
        {
            if (_isAISetting == false)
                return null;

            //불리언 변수를 하나 만들면서 AI_Tile파괴여부체크와 시스템 메시지 전송을 모두 해결한다
            bool isConsumePossible = false;

            //AI SystemMessage / placement destroy
            for (LineType lineType = LineType.Top; lineType < LineType.Count; ++lineType)
            {
                // IsConsumePossible is stored as the destroyed flag. The emoticon fires only when
                // the flag changes to true, so a line that stays consumable triggers it once. The
                // AI's own line sends kSad and the user's line sends kSneer.
                isConsumePossible = MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(_aiTeamDirection, lineType);
                if (_aiInGameBattleInfoData.IsPlacementDestoryed(lineType) != isConsumePossible && isConsumePossible == true)
                {
                    //지정된 placement가 destroy 된 상태가 됨
                    SendEmoticon((int)EmoticonType.kSad, playTimeTicks);
                }
                _aiInGameBattleInfoData.SetPlacementDestroyed(lineType, isConsumePossible);

                //파괴할 수 있는 상태에 해당하는 타일인가 검사
                isConsumePossible = MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(_userTeamDirection, lineType);
                if (_userInGameBattleInfoData.IsPlacementDestoryed(lineType) != isConsumePossible && isConsumePossible == true)
                {
                    //유저의 지정된 placement가 destroy 된 상태가 됨
                    SendEmoticon((int)EmoticonType.kSneer, playTimeTicks);
                }
                _userInGameBattleInfoData.SetPlacementDestroyed(lineType, isConsumePossible);
            }

            //Update placement data
            _aiInGameBattleInfoData.ClearUnitList();
            _userInGameBattleInfoData.ClearUnitList();
            // Each field object goes to the AI list when it is on the AI team and to the user list
            // otherwise.
            IDictionaryEnumerator enumerator = (System.Collections.IDictionaryEnumerator)MonoSingleton<BattleController>.instance.battleManager.fieldUnitList.GetEnumerator();
            InGameObjDataBase inGameObjData = null;
            while (enumerator.MoveNext())
            {
                inGameObjData = enumerator.Value as InGameObjDataBase;
                if (inGameObjData == null)
                    continue;
                if (inGameObjData.teamDirection == _aiTeamDirection)
                {
                    _aiInGameBattleInfoData.AddUnitData(inGameObjData);
                }
                else
                {
                    _userInGameBattleInfoData.AddUnitData(inGameObjData);
                }
            }

            //Check Reservation Emoticon
            for(int searchIndex = 0; searchIndex < _emoticonReservationList.Count; ++searchIndex)
            {
                KeyValuePair<long, EmoticonType> emoticonData = _emoticonReservationList[searchIndex];
                // The strict less-than means a reservation fires on the first call after its time.
                // Stepping the index back after RemoveAt keeps the following entry from being
                // skipped.
                if (emoticonData.Key < playTimeTicks)
                {
                    SendEmoticon((int)emoticonData.Value, playTimeTicks);
                    _emoticonReservationList.RemoveAt(searchIndex);
                    --searchIndex;
                }
            }

            //유닛이 대폭 사망했을 경우 이모티콘 전송
            if (_nextUnitCountUpdateTime < playTimeTicks)
            {
                // Runs at most once per second of play time; on the first call the counts are all
                // 0, so no drop is reported. Each line is checked for the AI side first, and
                // isSendEmoticon limits the whole pass to one emoticon. Afterwards both sides
                // reset their consumed counts and take a new snapshot, so each check compares
                // against counts from about one second earlier.
                _nextUnitCountUpdateTime = playTimeTicks + UNIT_COUNT_UPDATE_GAP;
                bool isSendEmoticon = false;
                for (LineType line = LineType.Top; line < LineType.Count; ++line)
                {
                    if(isSendEmoticon == false && _aiInGameBattleInfoData.IsReduceUnitPercentOver(line, 0.3f) == true) //30% 감소
                    {
                        SendEmoticon((int)EmoticonType.kAnger, playTimeTicks);
                        QUADABEX.Debug.Log("[BattleAIProcess] UpdateAIData, _aiUnit reduce 30% :(");
                        isSendEmoticon = true;
                    }
                    if (isSendEmoticon == false && _userInGameBattleInfoData.IsReduceUnitPercentOver(line, 0.3f) == true) //30% 감소
                    {
                        SendEmoticon((int)EmoticonType.kSneer, playTimeTicks);
                        QUADABEX.Debug.Log("[BattleAIProcess] UpdateAIData, _userUnit reduce 30% :)");
                        isSendEmoticon = true;
                    }
                }
                _aiInGameBattleInfoData.ClearConsumeUnitCount();
                _aiInGameBattleInfoData.SetPreviousUnitCount();
                _userInGameBattleInfoData.ClearConsumeUnitCount();
                _userInGameBattleInfoData.SetPreviousUnitCount();
            }
            
            //랜덤 이모티콘 전송
            if (_randomEmoticonSendTime < playTimeTicks)
            {
                // With int bounds Random.Range excludes the upper bound, so any of the four listed
                // types can be drawn. SendEmoticon then sets the next random send 25 s later.
                int randIndex = UnityEngine.Random.Range(0, _randomEmoticonTypeList.Count);
                EmoticonType randEmoticonType = _randomEmoticonTypeList[randIndex];
                SendEmoticon((int)randEmoticonType, playTimeTicks);
                QUADABEX.Debug.Log("[BattleAIProcess] UpdateAIData, Send random emoticon. Type= " + randEmoticonType);
            }

            //Spell항목체크
            if (_spellKeepingDictionary.Count > 0 && _nextSpellCheckTime < playTimeTicks)
            {
                // Kept spells are retried at most every 2 s, and only while any are kept. Each
                // retry searches every line for a worthwhile tile.
                _nextSpellCheckTime = playTimeTicks + KEEPING_SPELL_CHECK_TIME;
                enumerator = (System.Collections.IDictionaryEnumerator)_spellKeepingDictionary.GetEnumerator();
                CardData card = null;
                long rateTicks = 0;
                while (enumerator.MoveNext())
                {
                    card = (CardData)enumerator.Key;
                    rateTicks = (long)enumerator.Value;
                    var cardTableData = card.cardTableData;
                    if (cardTableData.unitSummonType != UnitSummonType.Spell)
                        continue;
                    LineType searchLine = LineType.NONE;
                    int searchTileNo = 0;
                    GetSpellSummonPosition(card, LineType.NONE, isIncreaseManaTime, out searchLine, out searchTileNo); //보유한 스펠 모두를 소환해보는 시도를 해본다
                    if (searchLine == LineType.NONE && searchTileNo == 0)
                        continue; //보유한 마법 중에서 조건을 충족한 마법은 없음
                    //보유한 마법 중에서 적용할 가치가 있는 장소가 발견됨 = 즉시 소환
                    UnitSpawnData summonData = CreateUnitSpawnData(searchLine, searchTileNo, card, playTimeTicks);
                    // The card is removed and the method returns at once, so the enumerator is not
                    // advanced after the dictionary changes. The stored gap is added to the spawn
                    // timer and divided in boosted time; a 4 s gap with ratio 2 delays the next
                    // scheduled summon by 2 s.
                    _spellKeepingDictionary.Remove(card);
                    //2배 충전 시간이면 다음 소환 시간에 영향을 미치는 rateTicks은 2배 짧게
                    if (isIncreaseManaTime)
                        rateTicks /= _increaseManaPercent;
                    _nextSpawnTimeTicks += (long)rateTicks;
                    return summonData;
                }
            }

            //소환 실행
            if (_nextSpawnTimeTicks < playTimeTicks)
            {
                // Tile counts are refreshed only here, just before the position finders read them.
                _aiInGameBattleInfoData.UpdateTileCount();
                _userInGameBattleInfoData.UpdateTileCount();
                //Get Summon Position
                int orderIndex = _spawnOrder % _aiData.unitNoLinkList.Count;
                int cardTableNo = _aiData.unitNoLinkList[orderIndex];
                // Find returns the first card in the deck whose table number matches the slot.
                CardData cardData = _aiDeck.cardListInDeck.Find((card => (card.tableNo == cardTableNo)));
                LineType aiDataSummonLine = _aiData.summonLineList[orderIndex];
                var cardTableData = cardData.cardTableData;
                LineType summonLine = LineType.NONE;
                int summonTileNo = 0;
                switch (cardTableData.unitSummonType)
                {
                    case UnitSummonType.Unit:
                        GetUnitSummonPosition(cardData, aiDataSummonLine, isIncreaseManaTime, out summonLine, out summonTileNo);
                        break;
                    case UnitSummonType.Building:
                        GetBuildingSummonPosition(cardData, aiDataSummonLine, isIncreaseManaTime, out summonLine, out summonTileNo);
                        break;
                    case UnitSummonType.Spell:
                        GetSpellSummonPosition(cardData, aiDataSummonLine, isIncreaseManaTime, out summonLine, out summonTileNo);
                        break;
                }

                // The finders report no position by leaving the line at NONE and the tile at 0.
                if (summonLine == LineType.NONE && summonTileNo == 0)
                {
                    //소환을 못하는 상황
                    //  ai table data에 오타가 있거나
                    //  해당 유닛의 소환 형태에 맞는 위치를 지정 루틴에서 찾지 못했다
                    long prevTimeTicks = 0;
                    // Table times are cumulative seconds, so a slot's gap is its time minus the
                    // previous slot's time, and slot 0's gap is its own time. For example, times
                    // [3, 5, 9] give gaps of 3, 2 and 4 seconds for slots 0, 1 and 2.
                    if (orderIndex > 0)
                    {
                        prevTimeTicks = (_aiData.summonTimeList[orderIndex] - _aiData.summonTimeList[orderIndex - 1]) * UNIT_COUNT_UPDATE_GAP;
                    }
                    else
                    {
                        prevTimeTicks = _aiData.summonTimeList[orderIndex] * UNIT_COUNT_UPDATE_GAP;
                    }


                    ++_spawnOrder;
                    orderIndex = _spawnOrder % _aiData.unitNoLinkList.Count;
                    long nextTimeTicks = 0;
                    if (orderIndex > 0)
                    {
                        nextTimeTicks = (_aiData.summonTimeList[orderIndex] - _aiData.summonTimeList[orderIndex - 1]) * UNIT_COUNT_UPDATE_GAP;
                    }
                    else
                    {
                        nextTimeTicks = _aiData.summonTimeList[orderIndex] * UNIT_COUNT_UPDATE_GAP;
                    }
                    // Skipping a slot shifts the timer by the difference of the two gaps. With the
                    // times above, failing slot 1 moves the next summon 4 - 2 = 2 s later, and a
                    // negative difference moves it earlier.
                    long rateTicks = nextTimeTicks - prevTimeTicks;
                    //2배 충전 시간이면 다음 소환 시간에 영향을 미치는 rateTicks은 2배 짧게
                    if (isIncreaseManaTime)
                        rateTicks /= _increaseManaPercent;

                    _nextSpawnTimeTicks += (long)rateTicks;
                    QUADABEX.Debug.Log("[BattleAIProcess] UpdateAIData, Can't find summon able place. Reduce next summon time tick. deltaTime(Sec)= " + (rateTicks / UNIT_COUNT_UPDATE_GAP));
                    //예약해놨다가 나중에라도 소환한다(Spell만 소환됨)
                    if (_spellKeepingDictionary.ContainsKey(cardData) == false)
                    {
                        // The card is kept with the failed slot's gap, and a card already kept has
                        // its gap overwritten.
                        _spellKeepingDictionary.Add(cardData, prevTimeTicks);
                    }
                    else
                    {
                        _spellKeepingDictionary[cardData] = prevTimeTicks;
                    }
                    return null; //AI가 소환시간이 되었으나, 장소를 특정하지 못하였음, null을 뱉어서 소환 상황을 만들지 못함을 알림
                }

                UnitSpawnData summonData = CreateUnitSpawnData(summonLine, summonTileNo, cardData, playTimeTicks);
                // Remembered for later slots whose table line is Count.
                _previousSummonLine = summonLine;

                ++_spawnOrder;
                orderIndex = _spawnOrder % _aiData.unitNoLinkList.Count;
                long nextTimeTicks2 = 0;
                if (orderIndex > 0)
                {
                    nextTimeTicks2 = (_aiData.summonTimeList[orderIndex] - _aiData.summonTimeList[orderIndex - 1]) * UNIT_COUNT_UPDATE_GAP;
                }
                else
                {
                    nextTimeTicks2 = _aiData.summonTimeList[orderIndex] * UNIT_COUNT_UPDATE_GAP;
                }
                //2배 충전 시간이면 다음 소환 시간에 영향을 미치는 rateTicks은 2배 짧게
                if (isIncreaseManaTime)
                    nextTimeTicks2 /= _increaseManaPercent;
                
                _nextSpawnTimeTicks += (long)nextTimeTicks2;
                
                return summonData;
            }
            
            return null;//No summon order, 대상이 없음, null을 뱉어서 소환 상황을 만들지 못함을 알림
        }

        /// <summary>
        /// Chooses a line in up to three stages, each running only while no line has been chosen
        /// yet: a Middle-line response when the user's Middle is crowded, then the table's line,
        /// then a weighted random draw. A tile is then drawn from the usable interior tiles of that
        /// line. Range and targeting come only from the first linked unit's table data.
        /// </summary>
        private void GetUnitSummonPosition(CardData cardData, LineType summonLineType, bool isIncreaseManaTime, out LineType outLine, out int outTileNo)
        {
            outLine = LineType.NONE;
            outTileNo = 0;
            QUADABEX.TableCardData cardTableData = cardData.cardTableData;
            QUADABEX.TableUnitData unitTableData = QUADABEX.TableUnit.GetData(cardTableData.unitLinkList[0]);
            
            //Find line
            //유저쪽 중앙 유닛이 4기 이상이거나, 중앙 유닛들의 마나 합이 8 이상이면 중앙 라인을 지원한다
            LineType searchLine = LineType.NONE;
            if (_userInGameBattleInfoData.GetUnitCount(LineType.Middle) >= 4 ||
                _userInGameBattleInfoData.GetLineUnitTotalMana(LineType.Middle) >= 8)
            {
                // When any AI placement is already destroyed, Middle is taken outright. While all
                // of them stand, Middle is taken only if this unit can hit at least 40% of the
                // user's Middle units.
                bool isNeedGoSecureStrategy = true;
                for (LineType line = LineType.Top; line < LineType.Count; ++line)
                {
                    if (_aiInGameBattleInfoData.IsPlacementDestoryed(line) == true)
                    {
                        isNeedGoSecureStrategy = false;
                        break;
                    }
                }
                if (isNeedGoSecureStrategy)
                {
                    //소환할 유닛이 중앙 라인 유저 유닛의 40% 이상을 공격할 수 있으면 중앙 라인 방어
                    if (_userInGameBattleInfoData.HasTargetableUnitOverPercent(LineType.Middle, cardTableData, unitTableData, 0.4f) == true)
                    {
                        QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, Summon unit can target. Go to middle.");
                        searchLine = LineType.Middle;
                    }
                } else
                {
                    QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, Placement destroyed, User unit coming. Go to middle.");
                    searchLine = LineType.Middle;
                }
            }

            if (searchLine == LineType.NONE)
            {
                //summonLineType의 초기값이 RANDOMFROMCOMBINE이면 강제로 PreviousSummonLine의 값으로 할당
                if (summonLineType == LineType.Count)
                {
                    summonLineType = _previousSummonLine;
                    QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, summonLineType set to previous line");
                }
                // A table line whose user placement is already destroyed is not used here, which
                // leaves the choice to the weighted draw.
                if (_userInGameBattleInfoData.IsPlacementDestoryed(summonLineType) == false)
                {
                    //소환하려는 라인의 유저 캠프가 파괴되지 않았다면 지정된 라인에 소환
                    searchLine = summonLineType;
                }
            }

            if (searchLine == LineType.NONE)
            {
                // Each line scores the user's unit count there plus 5 for each user unit that
                // outranges the AI placement on that line and sits out of its reach. For example,
                // scores 2, 6 and 2 give 20, 60 and 20 percent, favouring Middle three to one. For
                // UnitLocationType.All the shares become 80, 40 and 80, which favours the quieter
                // lines.
                int targetedPlacementPoint = _userInGameBattleInfoData.GetUnitCount(LineType.Top);
                targetedPlacementPoint += _userInGameBattleInfoData.GetInputUnitCanNotTargetUnit(LineType.Top, _aiInGameBattleInfoData.GetPlacementInGameObjDataBase(LineType.Top)) * 5; //가중치5
                int middlePlacementPoint = _userInGameBattleInfoData.GetUnitCount(LineType.Middle);
                middlePlacementPoint += _userInGameBattleInfoData.GetInputUnitCanNotTargetUnit(LineType.Middle, _aiInGameBattleInfoData.GetPlacementInGameObjDataBase(LineType.Middle)) * 5;
                int untargetedPlacementPoint = _userInGameBattleInfoData.GetUnitCount(LineType.Bottom);
                untargetedPlacementPoint += _userInGameBattleInfoData.GetInputUnitCanNotTargetUnit(LineType.Bottom, _aiInGameBattleInfoData.GetPlacementInGameObjDataBase(LineType.Bottom)) * 5;

                int pointSum = targetedPlacementPoint + middlePlacementPoint + untargetedPlacementPoint;
                int checkTopFront = (int)((float)targetedPlacementPoint / (float)pointSum * 100f);
                int checkMiddleFront = (int)((float)middlePlacementPoint / (float)pointSum * 100f);
                int checkBottomFront = (int)((float)untargetedPlacementPoint / (float)pointSum * 100f);

                switch (cardTableData.unitLocationType)
                {
                    case QUADABEX.UnitLocationType.All:
                        //Reverse
                        checkTopFront = 100 - checkTopFront;
                        checkMiddleFront = 100 - checkMiddleFront;
                        checkBottomFront = 100 - checkBottomFront;
                        break;
                }

                // The list holds one entry per percentage point of each line's share, so a uniform
                // pick from it follows the weights. Truncation can leave the list a few entries
                // short of 100.
                var additionalWeightingLineList = new List<LineType>();
                for (int topIndex = 0; topIndex < checkTopFront; ++topIndex)
                    additionalWeightingLineList.Add(LineType.Top);
                for (int middleIndex = 0; middleIndex < checkMiddleFront; ++middleIndex)
                    additionalWeightingLineList.Add(LineType.Middle);
                for (int bottomIndex = 0; bottomIndex < checkBottomFront; ++bottomIndex)
                    additionalWeightingLineList.Add(LineType.Bottom);

                //가중치가 적용된 라인 중에서 소환할 라인을 찾을 때까지 루프
                bool isFinding = false;
                int randomIndex = 0;
                // This loop only ends once it finds a line whose user camp or guardian still
                // stands, or through the boosted-time branch. If the user placement on every line
                // it can draw is gone, it ends with the destroyed line that was drawn.
                while (isFinding == false)
                {
                    if (additionalWeightingLineList.Count > 0)
                    {
                        randomIndex = UnityEngine.Random.Range(0, additionalWeightingLineList.Count);
                        searchLine = additionalWeightingLineList[randomIndex];
                    }
                    else
                    {
                        // When the list is empty, a line is drawn uniformly from Top up to but not
                        // including Count.
                        searchLine = (LineType)UnityEngine.Random.Range((int)LineType.Top, (int)LineType.Count);
                        QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, additionalWeightingLineList.Count is zero");
                    }

                    if (_userInGameBattleInfoData.IsPlacementDestoryed(searchLine) == true)
                    {
                        // In boosted mana time with fewer than 5 AI tiles on the drawn line, the
                        // loop ends on that destroyed line in both outcomes; the 75% branch only
                        // changes the log and isFinding.
                        if (isIncreaseManaTime && _aiInGameBattleInfoData.GetTileCount(searchLine) < 5)
                        {
                            if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.25f)
                            {
                                QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, [Destoryed guardian but tile count is low] line= " + searchLine);
                                isFinding = true;
                            }
                            break;
                        }

                        QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, [Avoid destory guardian line] line= " + searchLine);
                        // Otherwise the draw is retried unless no drawable line still has a
                        // standing user placement. With an empty list every line counts as
                        // drawable.
                        bool isAllUserPlacementDestroyed = true;
                        for (LineType line = LineType.Top; line < LineType.Count; ++line)
                        {
                            if ((additionalWeightingLineList.Count <= 0 || additionalWeightingLineList.Contains(line)) && _userInGameBattleInfoData.IsPlacementDestoryed(line) == false)
                            {
                                isAllUserPlacementDestroyed = false;
                                break;
                            }
                        }
                        if (isAllUserPlacementDestroyed)
                            break;
                        continue;
                    }

                    // Stays true only when none of the AI's own placements is destroyed, which
                    // enables the 50% Middle avoidance below.
                    bool isNotExistsDestructible = true;
                    for (LineType line = LineType.Top; line < LineType.Count; ++line)
                    {
                        if (_aiInGameBattleInfoData.IsPlacementDestoryed(line) == true)
                        {
                            isNotExistsDestructible = false;
                            break;
                        }
                    }

                    //AI 캠프가 모두 남아있으면 중앙 라인은 50% 확률로 피한다
                    if (isNotExistsDestructible && searchLine == LineType.Middle && UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
                    {
                        QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, [Avoid castle line by RAND] line= " + searchLine);
                        continue;
                    }

                    isFinding = true;
                }
            }

            //This line is Decided Tile Line for summon.
            outLine = searchLine;

            // Tile ownership for the chosen line. Indices 0 and count - 1 are left out of the
            // candidate scan.
            var tileDirections = _tileListReference[outLine];
            var summonAbleTileList = new List<int>();
            int attackReachInt = (int)unitTableData.attackReach;
            // Counts interior tiles on this line owned by a team other than the AI. It is compared
            // with the AI's tile count below and is incremented before the candidate filters.
            int whatTheFuckingNumberIS = 0;
            // 첫번째(인덱스 0)와 마지막(tileCount-1) 타일은 지형 타일이므로 생산 대상 라인이 아님
            for (int tileNoToAllyFindIndex = 1; tileNoToAllyFindIndex < tileDirections.Count - 1; ++tileNoToAllyFindIndex)
            {
                if (tileDirections[tileNoToAllyFindIndex] != TeamDirection.NONE_TD && tileDirections[tileNoToAllyFindIndex] != _aiTeamDirection)
                    ++whatTheFuckingNumberIS;
                // Cards whose unitLocationType is NONE may only go on AI-owned tiles, while other
                // location types accept any interior tile. Tiles with an index below the truncated
                // attackReach are skipped, so a reach of 3 leaves out tiles 1 and 2.
                if (cardTableData.unitLocationType == QUADABEX.UnitLocationType.NONE && tileDirections[tileNoToAllyFindIndex] != _aiTeamDirection)
                    continue;
                if (tileNoToAllyFindIndex < attackReachInt)
                    continue;
                summonAbleTileList.Add(tileNoToAllyFindIndex);

                QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, Line=" + outLine + "\tsummonAbleTileNo= " + tileNoToAllyFindIndex);
            }

            // The AI's tile count on this line from the last refresh before this summon.
            int currentTileCount = _aiInGameBattleInfoData.GetTileCount(outLine);
            // When the user holds more tiles, the tile is drawn from the upper half of the
            // candidates. Otherwise a uniform index is averaged with the mean of three draws from
            // the lower half, which pulls it toward the start. An empty candidate list means no
            // summon position.
            if (summonAbleTileList.Count <= 0)
            {
                outLine = LineType.NONE;
                return;
            }
            // Example with 8 candidates: half is 4. When the user holds more tiles, an index from
            // 4 to 7 is drawn. Otherwise a uniform index u from 0 to 7 is averaged with the mean r
            // of three draws from 0 to 3, and the truncated result stays between 0 and 5; u = 7
            // and r = 2 give index 4. With a single candidate, both branches pick index 0.
            int halfSummonAbleTileCount = (int)(summonAbleTileList.Count * 0.5f);
            bool hasUserMoreTile = (whatTheFuckingNumberIS > currentTileCount);
            if (hasUserMoreTile)
            {
                int searchTileIndex = UnityEngine.Random.Range(halfSummonAbleTileCount, summonAbleTileList.Count);
                outTileNo = summonAbleTileList[searchTileIndex];
            }
            else
            {
                int searchTileIndex = UnityEngine.Random.Range(0, summonAbleTileList.Count);
                int randomValue = 0;
                int randomcount = 3;
                for (int randIndex = 0; randIndex < randomcount; ++randIndex)
                {
                    randomValue += UnityEngine.Random.Range(0, halfSummonAbleTileCount);
                }
                randomValue /= randomcount;
                searchTileIndex = (int)((searchTileIndex + randomValue) * 0.5f);
                outTileNo = summonAbleTileList[searchTileIndex];
            }
            
            QUADABEX.Debug.Log("[BattleAIProcess] GetUnitSummonPosition, Final summon position: hasUserMoreTile=" + hasUserMoreTile + "\tline =" + outLine + "\tsummonAbleTileNo= " + outTileNo);
        }

        /// <summary>
        /// A building needs the AI to own tiles tileNo and tileNo + 1 on both its line and the next
        /// line, so only Top through Middle are scanned as the upper line. A summonLineType other
        /// than NONE limits the scan to that line. After valid tiles are gathered per line, one
        /// line is picked and a tile is drawn from the front or back half of its candidates.
        /// </summary>
        private void GetBuildingSummonPosition(CardData cardData, LineType summonLineType, bool isIncreaseManaTime, out LineType outLine, out int outTileNo)
        {
            outLine = LineType.NONE;
            outTileNo = 0;
            QUADABEX.TableCardData cardTableData = cardData.cardTableData;
            QUADABEX.TableUnitData unitTableData = QUADABEX.TableUnit.GetData(cardTableData.unitLinkList[0]);
            //Find Summon Able Tiles
            Dictionary<LineType, List<int>> summonAbleTileDictionary = new Dictionary<LineType, List<int>>();
            // Candidate tiles run from 1 to count - 2, which keeps tileNo + 1 inside the list in
            // CheckBuildingSummonUnable.
            for (LineType line = LineType.Top; line <= LineType.Middle; ++line)
            {
                if (summonLineType != LineType.NONE && summonLineType != line)
                    continue;
                List<TeamDirection> tileDirections = _tileListReference[line];
                int attackReachInt = (int)unitTableData.attackReach;
                for (int tileNoToAllyFindIndex = 1; tileNoToAllyFindIndex < tileDirections.Count - 1; ++tileNoToAllyFindIndex)
                {
                    if (CheckBuildingSummonUnable(line, tileNoToAllyFindIndex))
                        continue;
                    if (tileNoToAllyFindIndex < attackReachInt)
                        continue;
                    if (summonAbleTileDictionary.ContainsKey(line) == false)
                    {
                        summonAbleTileDictionary.Add(line, new List<int>());
                    }
                    summonAbleTileDictionary[line].Add(tileNoToAllyFindIndex);
                    QUADABEX.Debug.Log("[BattleAIProcess] GetBuildingSummonPosition, summonAbleLine=" + line + "\tsummonAbleTileNo= " + tileNoToAllyFindIndex);
                }
            }

            if (summonAbleTileDictionary.Count <= 0)
            {
                QUADABEX.Debug.Log("[BattleAIProcess] GetBuildingSummonPosition, Can't find summonAblePosition");
                return;
            }

            // Buildings with an attackReach of at least 1 prefer the lower half of the candidate
            // indices, and others the upper half. For example, 6 candidates give half 3, so front
            // draws take indices 0 to 2 and back draws take 3 to 5. A single candidate is drawn at
            // index 0.
            bool isPreferFrontSummon = (int)unitTableData.attackReach > 0;
            IDictionaryEnumerator enumerator;
            enumerator = (System.Collections.IDictionaryEnumerator)summonAbleTileDictionary.GetEnumerator();
            List<int> summonAbleTileList = null;
            int randomIndex = 0;
            int tileFirstIndex = 0;
            int tileLastIndex = 0;
            if (summonAbleTileDictionary.Count == 1)
            {
                enumerator.MoveNext();
                outLine = (LineType)enumerator.Key;
                summonAbleTileList = enumerator.Value as List<int>;
                tileFirstIndex = 0;
                tileLastIndex = summonAbleTileList.Count;
                if (summonAbleTileList.Count > 1)
                {
                    int half = (int)(summonAbleTileList.Count * 0.5f);
                    tileFirstIndex = (isPreferFrontSummon == true) ? 0 : half;
                    tileLastIndex = (isPreferFrontSummon == true) ? half : summonAbleTileList.Count;
                }
                randomIndex = UnityEngine.Random.Range(tileFirstIndex, tileLastIndex);
                outTileNo = summonAbleTileList[randomIndex];
            }
            else
            {
                // When both lines have candidates, the choice is weighted by the AI's tile counts:
                // Top+Middle against Bottom+Middle. For example, 10 and 6 give a range of 16, and
                // Top is chosen when the mean of three draws from 0 to 15 is below 10. When both
                // sums are 0, every draw is 0 and Middle is chosen.
                int topMiddlePoint = _aiInGameBattleInfoData.GetTileCount(LineType.Top) + _aiInGameBattleInfoData.GetTileCount(LineType.Middle);
                int middleBottomPoint = _aiInGameBattleInfoData.GetTileCount(LineType.Bottom) + _aiInGameBattleInfoData.GetTileCount(LineType.Middle);

                int randomValue = 0;
                int maxValue = (topMiddlePoint + middleBottomPoint);
                int randomcount = 3;
                for (int randIndex = 0; randIndex < randomcount; ++randIndex)
                {
                    randomValue += UnityEngine.Random.Range(0, maxValue);
                }
                LineType minTileLine = ((randomValue / randomcount) < topMiddlePoint) ? LineType.Top : LineType.Middle;
                if (summonAbleTileDictionary.ContainsKey(minTileLine))
                {
                    outLine = minTileLine;
                    summonAbleTileList = summonAbleTileDictionary[minTileLine];
                    tileFirstIndex = 0;
                    tileLastIndex = summonAbleTileList.Count;
                    if (summonAbleTileList.Count > 1)
                    {
                        int half = (int)(summonAbleTileList.Count * 0.5f);
                        tileFirstIndex = (isPreferFrontSummon == true) ? 0 : half;
                        tileLastIndex = (isPreferFrontSummon == true) ? half : summonAbleTileList.Count;
                    }
                    randomIndex = UnityEngine.Random.Range(tileFirstIndex, tileLastIndex);
                    outTileNo = summonAbleTileList[randomIndex];
                }
                else
                {
                    // If the weighted line has no candidates, the first other line the enumerator
                    // yields is used. On this path the enumerator has not been advanced yet.
                    LineType curLine = LineType.NONE;
                    while (enumerator.MoveNext())
                    {
                        curLine = (LineType)enumerator.Key;
                        if (curLine == minTileLine)
                            continue;
                        outLine = curLine;
                        summonAbleTileList = enumerator.Value as List<int>;
                        tileFirstIndex = 0;
                        tileLastIndex = summonAbleTileList.Count;
                        if (summonAbleTileList.Count > 1)
                        {
                            int half = (int)(summonAbleTileList.Count * 0.5f);
                            tileFirstIndex = (isPreferFrontSummon == true) ? 0 : half;
                            tileLastIndex = (isPreferFrontSummon == true) ? half : summonAbleTileList.Count;
                        }
                        randomIndex = UnityEngine.Random.Range(tileFirstIndex, tileLastIndex);
                        outTileNo = summonAbleTileList[randomIndex];
                        break;
                    }
                }
            }

            QUADABEX.Debug.Log("[BattleAIProcess] GetBuildingSummonPosition, Final summon position: line=" + outLine + "\tsummonAbleTileNo= " + outTileNo);
        }
        /// <summary>
        /// Returns true when the block at tileNo is unusable. That happens when the tile is 0 or
        /// below, when any of the four tiles at tileNo and tileNo + 1 on this line and the next is
        /// not AI-owned, or when the block overlaps an existing building on this line. An AI
        /// building at tile t blocks t - 1 to t + 1, and any other team's building blocks t to t +
        /// 2.
        /// </summary>
        private bool CheckBuildingSummonUnable(LineType line, int tileNo)
        {
            if (tileNo <= 0)
                return true;
      
            List<TeamDirection> tileDirections = _tileListReference[line];            
            if (tileDirections[tileNo] != _aiTeamDirection ||
                _tileListReference[line + 1][tileNo] != _aiTeamDirection ||
                tileDirections[tileNo + 1] != _aiTeamDirection ||
                _tileListReference[line + 1][tileNo + 1] != _aiTeamDirection)
            {
                return true;
            }

            IDictionaryEnumerator enumerator;
            enumerator = (System.Collections.IDictionaryEnumerator)MonoSingleton<BattleController>.instance.battleManager.fieldUnitList.GetEnumerator();
            while (enumerator.MoveNext() == true)
            {
                InGameSummonDataBase unitData = (InGameSummonDataBase)enumerator.Value;
                if (unitData.summonType != UnitSummonType.Building)
                {
                    continue;
                }
                if (unitData.curLine != line)
                {
                    continue;
                }
                int buildingFirstTileNo = unitData.curTileNo;
                int buildingLastTileNo = unitData.curTileNo;
                if (unitData.teamDirection == _aiTeamDirection)
                {
                    --buildingFirstTileNo;
                    ++buildingLastTileNo;
                }
                else
                {
                    buildingLastTileNo += 2;
                }

                // A building whose blocked range starts below 0 and reaches at least the AI's tile
                // count on the line is ignored.
                if (buildingFirstTileNo < 0 && _aiInGameBattleInfoData.GetTileCount(line) <= buildingLastTileNo)
                {
                    continue;
                }
                if (buildingFirstTileNo <= tileNo && tileNo <= buildingLastTileNo)
                {
                    //Filter Summon Unable Tile
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the spell's stats for the card level through the control tables, then picks a
        /// tile from a scan of the user's units. In boosted mana time it first aims at a user
        /// placement that the spell's buildingAttack can finish. That aim is kept only when the
        /// scan finds no qualifying tile, because a scan result overwrites both outputs.
        /// </summary>
        private void GetSpellSummonPosition(CardData cardData, LineType summonLineType, bool isIncreaseManaTime, out LineType outLine, out int outTileNo)
        {
            outLine = LineType.NONE;
            outTileNo = 0;
            QUADABEX.TableCardData cardTableData = cardData.cardTableData;
            QUADABEX.TableUnitData unitTableData = QUADABEX.TableUnit.GetData(cardTableData.unitLinkList[0]);
            QUADABEX.TableCardInfoControlData cardControlTableData = QUADABEX.TableCardInfoControl.GetData(cardTableData.unitInfo);
            QUADABEX.TableUnitData unitDataTableData = QUADABEX.TableUnit.GetData(cardControlTableData.baseDataUnit);
            QUADABEX.TableUnitStatControlData unitStatControlTableData = QUADABEX.TableUnitStatControl.GetData(cardControlTableData.baseStat);
            // Card level 1 maps to index 0 of statTableLinkList.
            QUADABEX.TableUnitStatData unitStatTableData = QUADABEX.TableUnitStat.GetData(unitStatControlTableData.statTableLinkList[cardData.level - 1]);

            //Rule1 : isIncreaseManaTime && Can kill user guardian in one hit then use immediatelly
            if (isIncreaseManaTime)
            {
                InGameObjDataBase userInGameObjData = null;
                var userPlacementDataDict = _userInGameBattleInfoData.GetPlacementDataDictionary();
                IDictionaryEnumerator enumerator = (System.Collections.IDictionaryEnumerator)userPlacementDataDict.GetEnumerator();
                InGameObjDataBase placementInGameObjData = null;
                // A qualifying Guardian is replaced by any later qualifying placement, and the
                // first qualifying Camp ends the search.
                while (enumerator.MoveNext())
                {
                    placementInGameObjData = enumerator.Value as InGameObjDataBase;
                    if (placementInGameObjData == null)
                        continue;
                    if (placementInGameObjData.afterHP <= 0) //이미 죽은 유닛을 제거
                        continue;
                    if (placementInGameObjData.afterHP > unitStatTableData.buildingAttack) //상대 캠프를 한 번에 죽일 수 없다면 계속 체크
                        continue;
                    userInGameObjData = placementInGameObjData;
                    if (placementInGameObjData.summonType == UnitSummonType.Camp) //캠프라면 즉시 탈출
                        break;
                }
                if (userInGameObjData != null)
                {
                    outLine = userInGameObjData.curLine;
                    outTileNo = userInGameObjData.curTileNo;
                    QUADABEX.Debug.Log("[BattleAIProcess] GetSpellSummonPosition, Spell can destroy User placement!!!!! Let's GO!!!!! :)");
                }
            }

            //Master : Most high target unit mana point info
            float spellSumonAbleMaxMana = 0f;
            BattleAIProcess.InGameBattleInfoData.SpellTargetData spellSummonAblemDataInfo = null;
            //Slave : Most target unit count info
            int spellSummonAbleMaxUnitCount = 0;
            BattleAIProcess.InGameBattleInfoData.SpellTargetData spellSummonAbleMinDataInfo = null;

            // Scores every tile against the user's units, using the spell's unit row for its
            // strike range and the stat row for its damage.
            var retList = _userInGameBattleInfoData.GetSpellTargetDataList(unitTableData, unitStatTableData);
            BattleAIProcess.InGameBattleInfoData.SpellTargetData curSpellTargetData = null;

            int retLength = retList.Count;
            for (int retIndex = 0; retIndex < retLength; ++retIndex)
            {
                curSpellTargetData = retList[retIndex];

                // Tiles on lines where the AI placement is destroyed and the AI has no units left
                // are passed over.
                if (_aiInGameBattleInfoData.IsPlacementDestoryed(curSpellTargetData.lineType) == true && _aiInGameBattleInfoData.GetUnitCount(curSpellTargetData.lineType) <= 0)
                {
                    QUADABEX.Debug.Log("[BattleAIProcess] GetSpellSummonPosition, _aiInGameBattleInfoData placement already destroyed and AI unit count is zero. Pass! :(");
                    continue;//파괴됨 and 유닛이 없으면 pass
                }

                //-Master
                float curMana = curSpellTargetData.GetTargetUnitTotalMana();
                // The primary choice is the tile whose expected kills are worth the most mana,
                // counted only when that value reaches summonCost; on a tie the earlier tile is
                // kept. For example, with cost 4, kills worth 1 and 1 give (1 + 1) * 2 = 4 and
                // qualify.
                if (curMana >= cardTableData.summonCost)
                {
                    bool isOverThanBefore = curMana > spellSumonAbleMaxMana;
                    if (isOverThanBefore)
                    {
                        spellSummonAblemDataInfo = curSpellTargetData;
                        spellSumonAbleMaxMana = curMana;
                    }
                }
                else
                {
                    QUADABEX.Debug.Log("[BattleAIProcess] GetSpellSummonPosition, cardTableData.summonCost > totalMana. Skip!");
                    //-Slave
                    if (curSpellTargetData.unitCount >= 5) //유닛이 5개 이상이면 마법시전의 가치를 가짐
                    {
                        // The fallback, among tiles below cost, is the one with the most expected
                        // kills, with at least 5 needed; on a tie the earlier tile is kept.
                        bool isOverThanBefore = curSpellTargetData.unitCount > spellSummonAbleMaxUnitCount;
                        if (isOverThanBefore)
                        {
                            spellSummonAbleMinDataInfo = curSpellTargetData;
                            spellSummonAbleMaxUnitCount = curSpellTargetData.unitCount;
                        }
                    }
                }
            }
            BattleAIProcess.InGameBattleInfoData.SpellTargetData spellTargetData = null;
            // The primary choice wins over the fallback. When neither exists, the outputs keep
            // what was set above, either the boosted-time placement aim or NONE and 0.
            spellTargetData = spellSummonAblemDataInfo;
            if (spellTargetData == null)
            {
                spellTargetData = spellSummonAbleMinDataInfo;
            }
            if (spellTargetData == null)
            {
                return;
            }
            outLine = spellTargetData.lineType;
            outTileNo = spellTargetData.tileNo;
            QUADABEX.Debug.Log("[BattleAIProcess] GetSpellSummonPosition, Final summon position: line=" + outLine + "\tsummonAbleTileNo= " + outTileNo);
            return;
        }

        /// <summary>
        /// Only a SingleBattleManager receives the emoticon. With any other manager nothing is sent
        /// and the random timer is not reset.
        /// </summary>
        private void SendEmoticon(int emoticonIndex, long playTimeTicks)
        {
            SingleBattleManager battleManager = MonoSingleton<BattleController>.instance.battleManager as SingleBattleManager;
            if (battleManager == null)
                return;
            battleManager.ReceiveEmoticon(_aiUserNo, _aiData.aIEmoticon, emoticonIndex);
            UpdateRandomEmoticonSendTime(playTimeTicks);
        }
        private void UpdateRandomEmoticonSendTime(long time)
        {
            _randomEmoticonSendTime = time + RANDOM_EMOTICON_SEND_GAP;
        }
        #endregion AIProcess Methods
        /// <summary>
        /// Only deaths with mana return change state. For an AI unit, the consumed counter on its
        /// line goes up, and the next scheduled summon moves earlier by returnMana divided by the
        /// current mana rate, converted at 10,000,000 ticks per unit. For example, returnMana 2
        /// with rate 0.5 moves it 40,000,000 ticks earlier, and with a boosted rate of 1 it moves
        /// 20,000,000. A user unit only raises the user's consumed counter.
        /// </summary>
        public void DestroyUnit(InGameObjDataBase objData, bool isManaReturn,bool isIncreaseManaTime)
        {
            LineType line = objData.curLine;
            if (isManaReturn)
            {
                if (objData.teamDirection == _aiTeamDirection)
                {
                    if (_aiInGameBattleInfoData != null)
                    {
                        _aiInGameBattleInfoData.AddConsumedUnitCount(line);
                        
                    }
                    //유닛이 죽을 때 흘러나오는 마나원석만큼 next spawn시간을 짧아지게 하여 AI가 유닛 및 스펠 시전을 더 적극적으로 하도록 한다
                    _nextSpawnTimeTicks -= (long)(((float)objData.returnMana / ((float)(isIncreaseManaTime ? _currentStageTableData.burningIncreaseMana : _currentStageTableData.increaseMana))) * 10000000.0f);
                }
                else
                {
                    if (_userInGameBattleInfoData != null)
                    {
                        _userInGameBattleInfoData.AddConsumedUnitCount(line);
                    }
                }
            }
        }
    }
}

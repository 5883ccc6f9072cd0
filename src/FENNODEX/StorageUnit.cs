/*
 * Caches per-prefab animation timing and bullet movement data read from GameObject components, so
 * later lookups by key avoid touching the prefab again. StorageUnit.AddUnitControllerData chooses
 * by summon type: unit, camp, guardian and building prefabs yield a UnitControllerData, camps also
 * get a CampControllerData, and spell prefabs yield a SpellControllerData. The two dictionaries
 * share one key space. The Get methods return the cached record or log an error and return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Per-prefab timing record filled from a FennodexObjControllerBase; its fields are fixed after
    /// construction except the optional camp data.
    /// </summary>
    public class UnitControllerData
    {
        /// <summary>
        /// attackAnimationTime and specialAnimationTime hold the components' animationStartTime
        /// values, and the two damage trigger times hold damageTriggerTime.
        /// </summary>
        float _attackAnimationTime;
        float _attackDamageTriggerTime;
        float _specialAnimationTime;
        float _specialDamageTriggerTime;

        List<float> _attackMultiTriggerTimeList = null;
        List<float> _specialMultiTriggerTimeList = null;

        /// <summary>
        /// Holds one BulletMoveType per bullet origin object, in the same order as the component's
        /// bulletOriginObjectList.
        /// </summary>
        List<BulletMoveType> _attackBulletMoveTypeList = null;
        List<BulletMoveType> _specialBulletMoveTypeList = null;

        /// <summary>
        /// Stays null for every summon type except Camp.
        /// </summary>
        CampControllerData _addCampData = null;

        public UnitControllerData(float attAniTime_, float attDmgTriggerTime_, float specialAniTime_, float specialDmgTriggerTime_,
            List<float> attMultiTriggerTimeList_, List<float> specialMultiTriggerTimeList_, List<BulletMoveType> attBulletMoveTypeList_, List<BulletMoveType> specialBulletMoveTypeList_)
        {
            _attackAnimationTime = attAniTime_;
            _attackDamageTriggerTime = attDmgTriggerTime_;
            _specialAnimationTime = specialAniTime_;
            _specialDamageTriggerTime = specialDmgTriggerTime_;

            _attackMultiTriggerTimeList = attMultiTriggerTimeList_;
            _specialMultiTriggerTimeList = specialMultiTriggerTimeList_;

            _attackBulletMoveTypeList = attBulletMoveTypeList_;
            _specialBulletMoveTypeList = specialBulletMoveTypeList_;
        }

        public float attackAnimationTime { get { return _attackAnimationTime; } }
        public float attackDamageTriggerTime { get { return _attackDamageTriggerTime; } }
        public float specialAnimationTime { get { return _specialAnimationTime; } }
        /// <summary>
        /// Returns the special damage trigger time despite the shorter name.
        /// </summary>
        public float specialTriggerTime { get { return _specialDamageTriggerTime; } }

        public List<float> attackMultiTriggerTimeList { get { return _attackMultiTriggerTimeList; } }
        public List<float> specialMultiTriggerTimeList { get { return _specialMultiTriggerTimeList; } }

        public List<BulletMoveType> attackBulletMoveTypeList { get { return _attackBulletMoveTypeList; } }
        public List<BulletMoveType> specialBulletMoveTypeList { get { return _specialBulletMoveTypeList; } }

        public CampControllerData addCampData { get { return _addCampData; } }

        public void SetAddCampData(CampControllerData campData) { _addCampData = campData; }
    }

    //캠프 강화에 사용하는 캠프 데이터
    public class CampControllerData
    {
        float _awakePlayTime;

        public CampControllerData(float awakePlayTime_) { _awakePlayTime = awakePlayTime_; }
        public float awakePlayTime { get { return _awakePlayTime; } }
    }

    public class SpellControllerData
    {
        float _attackTriggerTime;
        List<float> _attackMultiTriggerTimeList = null;

        /// <summary>
        /// The trigger time arrives as a double and is narrowed to float, so very precise values
        /// lose digits.
        /// </summary>
        public SpellControllerData(double attackTriggerTime_, List<float> attMultTriggerTimeList_)
        {
            _attackTriggerTime = (float)attackTriggerTime_;
            _attackMultiTriggerTimeList = attMultTriggerTimeList_;
        }

        public float attackTriggerTime { get { return _attackTriggerTime; } }
        public List<float> attackMultiTriggerTimeList { get { return _attackMultiTriggerTimeList; } }
    }
    public class StorageUnit : GSingleton<StorageUnit>
    {
        //초기 로딩에 세팅하여 이후 빠른 접근에 도움이 되는 데이터
        Dictionary<int, UnitControllerData> _unitControllerDataList = new Dictionary<int, UnitControllerData>();
        /// <summary>
        /// Units and spells are kept apart but share one key space, because AddUnitControllerData
        /// refuses a key present in either dictionary.
        /// </summary>
        Dictionary<int, SpellControllerData> _spellControllerDataList = new Dictionary<int, SpellControllerData>();

        public void AddUnitControllerData(QUADABEX.UnitSummonType summonType, int key, GameObject obj)
        {
            // An existing key in either dictionary leaves the first cached record in place, so
            // repeated loads of the same key do nothing.
            if (_unitControllerDataList.ContainsKey(key) == true || _spellControllerDataList.ContainsKey(key) == true)
            {
                return;
            }

            // Summon types without a case here store nothing.
            switch (summonType)
            {
                case QUADABEX.UnitSummonType.Unit:
                case QUADABEX.UnitSummonType.Camp:
                case QUADABEX.UnitSummonType.Guardian:
                case QUADABEX.UnitSummonType.Building:
                    // The prefab must carry a FennodexObjControllerBase with attack and special
                    // animation data for the reads below.
                    FennodexObjControllerBase comp = obj.GetComponent<FennodexObjControllerBase>();

                    List<BulletMoveType> bulletMoveList_A = new List<BulletMoveType>();
                    // Only the move type of each bullet origin is copied, into new lists held by
                    // the cached record.
                    for (int i = 0; i < comp.attackAnimationData.bulletOriginObjectList.Count; i++)
                    {
                        bulletMoveList_A.Add(comp.attackAnimationData.bulletOriginObjectList[i].bulletMoveType);
                    }

                    List<BulletMoveType> bulletMoveList_S = new List<BulletMoveType>();
                    for (int i = 0; i < comp.specialAnimationData.bulletOriginObjectList.Count; i++)
                    {
                        bulletMoveList_S.Add(comp.specialAnimationData.bulletOriginObjectList[i].bulletMoveType);
                    }

                    UnitControllerData unitData = new UnitControllerData(comp.attackAnimationData.animationStartTime, comp.attackAnimationData.damageTriggerTime, comp.specialAnimationData.animationStartTime, comp.specialAnimationData.damageTriggerTime,
                        comp.attackAnimationData.multiAttackTriggerTimeList, comp.specialAnimationData.multiAttackTriggerTimeList, bulletMoveList_A, bulletMoveList_S);
                    
                    // Only Camp units get the awake play time. The component must be an
                    // FennodexCampController for this cast to give a value.
                    if (summonType == QUADABEX.UnitSummonType.Camp)
                    {
                        FennodexCampController campComp = comp as FennodexCampController;

                        var campData = new CampControllerData(campComp.awakePlayTime);
                        unitData.SetAddCampData(campData);
                    }

                    // The record is added after the camp data is attached, so a lookup never sees
                    // a camp record without it.
                    _unitControllerDataList.Add(key, unitData);
                    break;
                case QUADABEX.UnitSummonType.Spell:

                    // Spells read a FennodexRangeSpellController instead and keep only its trigger
                    // times.
                    FennodexRangeSpellController spellComp = obj.GetComponent<FennodexRangeSpellController>();
                    SpellControllerData spellData = new SpellControllerData(spellComp.attackTriggerTime, spellComp.attackMultiTriggerTimeList);
                    _spellControllerDataList.Add(key, spellData);
                    break;
            }
        }

        public UnitControllerData GetUnitControllerData(int key)
        {
            if (_unitControllerDataList.ContainsKey(key) == false)
            {
                // A missing key is logged together with the key and yields null, so callers must
                // handle null when the prefab was never registered.
                QUADABEX.Debug.LogErrorWithAdditionalData("[StorageUnit] GetUnitContollerData, _unitControllerDataList not conatin key. key= ", key);
                return null;
            }

            return _unitControllerDataList[key];
        }

        public SpellControllerData GetSpellControllerData(int key)
        {
            if (_spellControllerDataList.ContainsKey(key) == false)
            {
                // Follows the same null-on-miss rule as GetUnitControllerData.
                QUADABEX.Debug.LogErrorWithAdditionalData("[StorageUnit] GetSpellControllerData, _spellControllerDataList not contain key. key= ", key);
                return null;
            }

            return _spellControllerDataList[key];
        }
    }
}

/*
 * Presents one summoned field unit on screen. Init stores this view's On* handlers as delegates on
 * the unit's InGameObjDataBase, and those handlers play animator clips, switch pooled effect
 * objects, play sounds and tint the sprite through the directing controller. Init must run first:
 * it resolves the FX anchors, wires those delegates, builds the per-state effect pool in
 * _effectList and ends in the pre-summoning presentation. Attacks look up the first target's
 * controller by sequence number and spawn bullets from the attack or special AnimationPack, timed
 * by the data's tick-based damage trigger times, with finish effects delayed to match. Each frame,
 * Update pushes the data's direction and health into the view until the unit dies, and OnRemove
 * fades the unit out and destroys it.
 */
namespace FENNODEX {
    
    using UnityEngine;
    using System.Collections.Generic;
    using System;
    using QUADABEX;

    /// <summary>
    /// 오브젝트 감독 컨트롤러가 따로 존재할 때 상속받아서 목적에 맞게 개조한다
    /// </summary>
    [RequireComponent(typeof(DirectingController))]
    public abstract class FennodexObjControllerBase : FennodexSummonControllerBase{

        /// <summary>
        /// Timing and bullet setup for one kind of attack; attackAnimationData drives ordinary
        /// attacks and specialAnimationData drives special attacks.
        /// </summary>
        [System.Serializable]
        public class AnimationPack {
            public float animationStartTime;
            /// <summary>
            /// Delay in seconds before bullets spawn, counted down at the unit's attack speed rate;
            /// zero or less fires at once.
            /// </summary>
            public float bulletFireTime;
            /// <summary>
            /// Read only by special bullets, where bulletAnimationTime divided by this value gives
            /// the base speed of the bullet's animator.
            /// </summary>
            public float damageTriggerTime;
            /// <summary>
            /// Length of the bullet's own animation; dividing it by the flight time makes the clip
            /// end as the bullet arrives, e.g. 2.5 / 0.5 s gives animator speed 5.
            /// </summary>
            public float bulletAnimationTime = 2.5f;
            public List<float> multiAttackTriggerTimeList;
            /// <summary>
            /// Each entry spawns at most one bullet per attack; an empty list means the attack
            /// fires no bullets at all.
            /// </summary>
            public List<BulletPack> bulletOriginObjectList;
        }

        [System.Serializable]
        public class BulletPack {
            /// <summary>
            /// Spawn point; when empty, the unit's own transform is written in here at fire time,
            /// so the fallback stays on the shared serialized pack for later attacks.
            /// </summary>
            public Transform parent;
            public UnityEngine.Object resource;
            /// <summary>
            /// Spawned at the target's hit anchor once the flight time has passed, whether or not a
            /// bullet was actually created.
            /// </summary>
            public UnityEngine.Object finishEffectResource;
            /// <summary>
            /// Selects which FX anchor on the target the bullet aims at and where the finish effect
            /// appears.
            /// </summary>
            public FxParentType hitPositionType;
            /// <summary>
            /// Lifetime in seconds for Point and Laser bullets; Forward bullets are removed by the
            /// tween's completion callback instead.
            /// </summary>
            public float destroyTime;
            /// <summary>
            /// For Forward bullets, a target at this distance or closer gets no bullet, only the
            /// finish effect.
            /// </summary>
            public float notCreatedInterval;
            public BulletMoveType bulletMoveType = BulletMoveType.Forward;

        }

        /// <summary>
        /// One effect prefab and its attach point; a missing parent falls back to the unit's
        /// transform when the pool is built.
        /// </summary>
        [System.Serializable]
        public class EffectPack {
            public Transform parent;
            public UnityEngine.Object resource;
        }

        /// <summary>
        /// Child names searched under the unit or its animator object; renaming them in a prefab
        /// makes the lookups fall back to the unit's transform or return null.
        /// </summary>
        private const string TRANSFORM_NAME             = "Transform_obj";
        private const string FX_ROOT_NAME               = "FX_Root";
        private const string ANIMATOR_NAME              = "Animator";

        /// <summary>
        /// FX anchor per FxParentType, rebuilt by SetFxParentTrans; only values from None up to,
        /// not including, Mark are present.
        /// </summary>
        protected Dictionary<FxParentType, Transform> _fxParentList = new Dictionary<FxParentType, Transform>();

        /// <summary>
        /// Per-state effect prefab lists set in the inspector; Init instantiates them once into
        /// _effectList.
        /// </summary>
        public List<EffectPack> _attackEffect;
        public List<EffectPack> _preSummoningEffect;
        public List<EffectPack> _summoningEffect;
        public List<EffectPack> _moveEffect;
        public List<EffectPack> _deadEffect;
        public List<EffectPack> _specialIdleEffect;
        public List<EffectPack> _specialEffect;
        public List<EffectPack> _specialMoveEffect;
        /// <summary>
        /// Raw prefabs that a damaged target spawns on itself when this unit is recorded as its
        /// last attacker.
        /// </summary>
        public List<UnityEngine.Object> _damageEffect = new List<UnityEngine.Object>();
        public AnimationPack attackAnimationData;
        public AnimationPack specialAnimationData;
        /// <summary>
        /// Pooled effect instances per state, kept inactive until PlayEffects turns them on; a
        /// value is null when that state's pack list was empty.
        /// </summary>
        public Dictionary<UnitState, List<GameObject>> _effectList = new Dictionary<UnitState, List<GameObject>>();
        protected InGameUIProgressBase _progressBar;
        protected Transform _childTransform;
        protected Animator _animator;
        private Transform _fxRoot;
        private Transform _anotherAnimatorTransform;
        private GameObject _attackPossibleMark;
        private Transform _attackPossibleMarkTrans;
        private Transform _hpProgressUiTrans;
        /// <summary>
        /// Live status-effect visuals keyed by type; entries are removed through
        /// EndStatusEffectDirection when their directing ends.
        /// </summary>
        protected Dictionary<UnitStatusEffectType, StatusEffectDirecting> _statusEffectDirectingList;
        protected Transform _uiRoot;


        /// <summary>
        /// True while this unit is inside a summon unit's attack range; decides whether tints reset
        /// to gray or to black.
        /// </summary>
        protected bool _isRangeIn;

        /// <summary>
        /// Animator state names per UnitState; every state passed to an On* handler must be present
        /// here or the lookup throws.
        /// </summary>
        protected Dictionary<UnitState, string> _aniList = new Dictionary<UnitState, string>() {
            {UnitState.PreIdle,     "preidle"},
            {UnitState.Idle,        "idle"},
            {UnitState.PreSummoning,      "presummoning"},
            {UnitState.Summoning,   "summoning"},
            {UnitState.Attack,      "attack"},
            {UnitState.SpecialIdle, "idleSp"},
            {UnitState.SpecialAttack, "attackSp"},
            {UnitState.SpecialMove, "moveSp"},
            {UnitState.Move,        "move" },
            {UnitState.Dead,        "die"   }
        };

        /// <summary>
        /// Random normalized offset into the move clip, picked in Init so units that start moving
        /// together do not walk in lockstep.
        /// </summary>
        [Range(0f, 1f)]
        private float _animationStartTime;


        /// <summary>
        /// Looping move sound, added to the animator object once and reused across Init calls.
        /// </summary>
        protected AudioSource _moveSoundSrc;
        protected bool _isMoveSoundOn;
        /// <summary>
        /// Animator's Y rotation as found on first lookup; SetDirection mirrors the model around
        /// this value.
        /// </summary>
        private float _animatorOriginRotationY;

        /// <summary>
        /// origin 좌표계에 의한, 각도
        /// </summary>
        protected Vector3 _originAngle = Vector3.zero;


        /// <summary>
        /// 사용한 Transform은 타입을 지정해 주어야 합니다.
        /// </summary>
        /// <param name="type">Type.</param>
        public Transform GetFxParentTrans(FxParentType type) {
            // The dictionary indexer throws KeyNotFoundException for unregistered types such as
            // Mark; GetFxParentTransPos is the lookup that tolerates absent types.
            return _fxParentList[type];
        }

        /// <summary>
        /// FX Parent Trans을 Object의 Trans로 리턴 받음.
        /// Trans가 없으면 (0, 0, 0)을 리턴 함.
        /// </summary>
        /// <returns>The fx parent trans pos.</returns>
        /// <param name="type">Type.</param>
        public Vector3 GetFxParentTransPos(FxParentType type)
        {
            if (_fxParentList.ContainsKey(type) == false)
            {
                return Vector3.zero;
            }

            return _fxParentList[type].position;
        }


        /// <summary>
        /// Gets the progress bar.
        /// </summary>
        /// <value>The progress bar.</value>
        public InGameUIProgressBase progressBar {
            get {
                return _progressBar;
            }
        }


        /// <summary>
        /// Gets the attack possible mark.
        /// </summary>
        /// <value>The attack possible mark.</value>
        public GameObject attackPossibleMark {
            get {
                return _attackPossibleMark;
            }
        }


        /// <summary>
        /// Explicit cast of the summon data: null stays null, and data of an unrelated type throws
        /// InvalidCastException.
        /// </summary>
        protected InGameObjDataBase _objData {
            get {
                return (InGameObjDataBase)_summonData;
            }
        }

        //외부에서 objData에 접근할 때 사용
        public InGameObjDataBase objData {
            get {
                return (InGameObjDataBase)_summonData;
            }
        }

        /// <summary>
        /// Gets the child transform.
        /// </summary>
        /// <value>The child transform.</value>
        public Transform childTransform
        {
            get
            {
                return _childTransform;
            }
        }

        /// <summary>
        /// Inits the controller.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void Init(InGameSummonDataBase data) {

            // Base initialization runs first; everything below reads _objData, which is derived
            // from the summon data.
            base.Init(data);

            // Anchors are resolved before anything that spawns effects or bullets reads them.
            SetFxParentTrans();

            if(_objData != null){
                _originDirection = data.originDirection;
                // Applied right away so the unit faces correctly before its first Update.
                SetDirection(_originDirection);

                // Stores this view's handlers on the data object, so state changes in the data
                // drive the On* methods below.
                _objData.idleDelegate = OnIdle;
                _objData.attackDelegate = OnAttack;
                _objData.preSummoningDelegate = OnPreSummoning;
                _objData.summoningDelegate = OnSummoning;
                _objData.deadDelegate = OnDead;
                _objData.moveDelegate = OnMove;
                _objData.removeDelegate = OnRemove;
                _objData.damageDelegate = OnDamage;

                _objData.specialIdleDelegate = OnSpecialIdle;
                _objData.specialAttackDelegate = OnSpecialAttack;
                _objData.specialMoveDelegate = OnSpecialMove;

                // X comes from the data's resource position; Y and Z keep their current values.
                transform.localPosition = new Vector3(_objData.curResourcePositionX, transform.localPosition.y, transform.localPosition.z);
                // Multiplies rather than assigns, so the table size factor is applied on top of
                // whatever scale the transform already has.
                transform.localScale *= _objData.tableUnitData.resourceSizeControl;

                // The AudioSource is created only once; a repeated Init keeps the same source and
                // clip.
                if(_moveSoundSrc == null) {
                    _moveSoundSrc = GetAnimator().gameObject.AddComponent<AudioSource>();
                    _moveSoundSrc.clip = ResourceLoader.LoadResource<AudioClip>("Sound/Move/" + objData.tableUnitData.moveSound);    
                }
                // Starts silent; PlayMoveSound enables the source when the unit starts moving.
                _isMoveSoundOn = false;
                _moveSoundSrc.enabled = _isMoveSoundOn;
            }

            // Captures the model child's starting rotation as the reference angle.
            _originAngle = GetChildTransform().localEulerAngles;

            _directingController.AdjustRenderSorting();

            // Each state's effects are instantiated only when the key is missing, so
            // re-initializing the unit reuses the existing instances.
            if(!_effectList.ContainsKey(UnitState.Attack)){
                _effectList.Add(UnitState.Attack, CreateEffect(UnitState.Attack, _attackEffect));    
            }
            if(!_effectList.ContainsKey(UnitState.SpecialIdle)){
                _effectList.Add(UnitState.SpecialIdle, CreateEffect(UnitState.SpecialIdle, _specialIdleEffect));    
            }
            if(!_effectList.ContainsKey(UnitState.SpecialAttack)){
                // Special attack effects are stored under the SpecialAttack key, which is the key
                // PlayEffects looks up for that state.
                _effectList.Add(UnitState.SpecialAttack, CreateEffect(UnitState.Attack, _specialEffect));
            }
            if(!_effectList.ContainsKey(UnitState.SpecialMove)){
                _effectList.Add(UnitState.SpecialMove, CreateEffect(UnitState.SpecialMove, _specialMoveEffect));
            }
            if(!_effectList.ContainsKey(UnitState.PreSummoning)){
                _effectList.Add(UnitState.PreSummoning, CreateEffect(UnitState.PreSummoning, _preSummoningEffect));
            }
            if(!_effectList.ContainsKey(UnitState.Summoning)){
                _effectList.Add(UnitState.Summoning, CreateEffect(UnitState.Summoning, _summoningEffect));
            }
            if(!_effectList.ContainsKey(UnitState.Move)){
                _effectList.Add(UnitState.Move, CreateEffect(UnitState.Move, _moveEffect));
            }
            if(!_effectList.ContainsKey(UnitState.Dead)){
                _effectList.Add(UnitState.Dead, CreateEffect(UnitState.Dead, _deadEffect));
            }


            //state Effect StatusEffect
            _statusEffectDirectingList = new Dictionary<UnitStatusEffectType, StatusEffectDirecting>();

            if(_progressBar != null)
            {
                _progressBar.ActiveHpProgress();
            }

            // A value in 0..1 that OnMove uses as the normalized start time.
            _animationStartTime = UnityEngine.Random.Range(0f, 1f);


            // Every unit begins in the pre-summoning presentation.
            OnPreSummoning();
        }

        private void SetFxParentTrans()
        {
            // Cleared first so that repeated Init calls do not hit duplicate-key errors from Add.
            _fxParentList.Clear();

            // Steps through every integer value from None up to, not including, Mark; each missing
            // FX_Root child falls back to the unit's own transform.
            for (FxParentType parentType = FxParentType.None; parentType < FxParentType.Mark; parentType++)
            {
                Transform child = GetAnimator().transform.Find(FX_ROOT_NAME + "/" + parentType.ToString());
                if(child == null)
                {
                    child = transform;
                }

                _fxParentList.Add(parentType, child);
            }
        }

        public Transform GetAttackPossibleMarkTrans()
        {
            // Looked up once and cached; without an AttackPossibleMarkTrans child, the unit's own
            // transform is used.
            if(_attackPossibleMarkTrans == null)
            {
                _attackPossibleMarkTrans = GetAnimator().transform.Find("AttackPossibleMarkTrans");

                if (_attackPossibleMarkTrans == null) {
                    _attackPossibleMarkTrans = transform;
                }
            }

            return _attackPossibleMarkTrans;
        }

        public Transform GetHpProgressUiTrans()
        {
            // Same lazy lookup and fallback as the attack mark anchor, for the HP bar anchor.
            if(_hpProgressUiTrans == null)
            {
                _hpProgressUiTrans = GetAnimator().transform.Find("HpProgressUiTrans");

                if(_hpProgressUiTrans == null)
                {
                    _hpProgressUiTrans = transform;
                }
            }

            return _hpProgressUiTrans;
        }

        /// <summary>
        /// Sets the active attack possible mark.
        /// </summary>
        /// <param name="isActive">If set to <c>true</c> is active.</param>
        public void SetActiveAttackPossibleMark(bool isActive)
        {
            // Does nothing until SetAttackPossibleMark has supplied an object.
            if(_attackPossibleMark != null)
            {
                _attackPossibleMark.SetActive(isActive);
            }
        }

        public void SetActiveSummonUnitAttackRangeIn(bool isRangeIn)
        {
            // Remembered so that ResetDamageDirecting restores this same tint after a damage
            // flash.
            _isRangeIn = isRangeIn;

            if (_isRangeIn)
            {
                _directingController.SetAddColor(Color.gray);
            }
            else {
                _directingController.SetAddColor(Color.black);
            }
        }



        /// <summary>
        /// Sets the UI root.
        /// </summary>
        /// <param name="root">Root.</param>
        public virtual void SetUIRoot(Transform root) {
            _uiRoot = root;
        }

        /// <summary>
        /// Sets the attack possible mark.
        /// </summary>
        /// <param name="obj">Object.</param>
        public void SetAttackPossibleMark(GameObject obj)
        {
            _attackPossibleMark = obj;
        }

        public virtual void SetProgressBar(InGameUIProgressBase progressBar)
        {
            _progressBar = progressBar;
        }

        public void SetAddColor(Color32 color)
        {
            _directingController.SetAddColor(color);
        }

        /// <summary>
        /// Sets the color blink.
        /// </summary>
        /// <param name="isOn">If set to <c>true</c> is on.</param>
        /// <param name="color">Color.</param>
        public void SetColorBlink(bool isOn, BlinkColorType color)
        {
            _directingController.SetColorBlink(isOn, color);
        }

        #region Attack Direction
        /// <summary>
        /// Creates the bullet.
        /// </summary>
        /// <returns>The bullet.</returns>
        /// <param name="pack">Pack.</param>
        private GameObject CreateBullet(BulletPack pack) {

            // Returns null for a missing pack or resource, so callers skip that bullet.
            if (pack == null) {
                return null;
            }

            if(pack.resource == null)
            {
                return null;
            }

            if (pack.parent == null) {
                pack.parent = transform;
            }

            // Spawned under this unit's parent at the spawn point's world position, so the bullet
            // does not move or flip with the unit afterwards.
            GameObject instantiateObj = ResourceLoader.CreatePrefab(pack.resource, transform.parent, pack.parent.position);

            return instantiateObj;
        }

        /// <summary>
        /// Plays the attack bullet object.
        /// </summary>
        /// <param name="targetController">Target controller.</param>
        private void PlayAttackBulletObj(FennodexObjControllerBase targetController) {

            // Skips when either side has no data, or when this unit's state is Dead or any enum
            // value after it.
            if (_objData == null) {
                return;
            }

            if (targetController == null) {
                return;
            }

            if (_objData.state >= UnitState.Dead) {
                return;
            }

            if(targetController.objData == null) {
                return;
            }
            
            for (int i = 0; i < attackAnimationData.bulletOriginObjectList.Count; i++) {
                BulletPack pack = attackAnimationData.bulletOriginObjectList[i];

                if(pack.parent == null) {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[FennodexObjControlllerBase] PlayAttackBulletObj, pack.parent is null. name= ", name);
                    pack.parent = transform;
                }

                // Distance is measured only along X between the two units' resource positions.
                float distance = Mathf.Abs(_objData.curResourcePositionX - targetController.objData.curResourcePositionX);
                // The damage trigger time in ticks, converted to seconds, serves as the bullet's
                // flight time; e.g. 5,000,000 ticks / 10,000,000 per second = 0.5 s.
                float length = _objData.attackDamageTriggerTimeTicks / (float)TimeSpan.TicksPerSecond;

                // Targets within notCreatedInterval get no projectile, only the finish effect,
                // timed as if a bullet had landed.
                if (pack.bulletMoveType == BulletMoveType.Forward && distance <= pack.notCreatedInterval) {

                    if (pack.finishEffectResource != null) {
                        StartCoroutine(CreateBulletFinishEffect(length, targetController.GetFxParentTrans(pack.hitPositionType), pack.finishEffectResource));
                    }

                    continue;
                }


                GameObject bullet = CreateBullet(pack);

                if(bullet == null) {
                    continue;
                }

                // Positive when the spawn point is to the right of the target's hit anchor, i.e.
                // the bullet travels left; the sign is used to mirror the sprite.
                float inverseTime = pack.parent.position.x - targetController.GetFxParentTransPos(pack.hitPositionType).x;

                switch(pack.bulletMoveType) {
                    case BulletMoveType.Forward:

                        float time = distance / StageManager.instance.GetBulletSpeedStandardDistance();

                        Animator ani = bullet.GetComponentInChildren<Animator>();
                        // Scales the bullet animation to the flight time: bulletAnimationTime 2.5
                        // and a 0.5 s flight give speed 5, so the clip ends on arrival.
                        float result = attackAnimationData.bulletAnimationTime / length;
                        ani.speed = result;

                        // Linear world-space tween to the target anchor's position at this moment,
                        // so later target movement is not followed; on completion, iTween calls
                        // DestroyObject on the bullet.
                        iTween.MoveTo(bullet, iTween.Hash("position", targetController.GetFxParentTransPos(pack.hitPositionType), "easeType", iTween.EaseType.linear, "time", length, "islocal", false, "oncomplete", "DestroyObject"));
                        
                        if (inverseTime > 0) {
                            bullet.transform.localScale = new Vector3(-1f, 1f, 1f);
                        }
                        break;
                    case BulletMoveType.Point:
                        // Point bullets appear directly on the target and live for destroyTime.
                        bullet.transform.position = targetController.GetFxParentTransPos(pack.hitPositionType);
                        Destroy(bullet, pack.destroyTime);
                        
                        if (inverseTime > 0) {
                            bullet.transform.localScale = new Vector3(-1f, 1f, 1f);
                        }
                        break;
                    case BulletMoveType.Laser:
                        // Laser bullets stay at the spawn point and only move their end target;
                        // the prefab must carry a BulletLaser component.
                        bullet.GetComponent<BulletLaser>().Target.position = targetController.GetFxParentTransPos(pack.hitPositionType);
                        Destroy(bullet, pack.destroyTime);
                        break;
                }

                // The finish effect is delayed by the same flight time, so it appears as the
                // bullet arrives.
                if (pack.finishEffectResource != null) {
                    StartCoroutine(CreateBulletFinishEffect(length, targetController.GetFxParentTrans(pack.hitPositionType), pack.finishEffectResource));
                }
            }
        }


        /// <summary>
        /// Special-attack counterpart of PlayAttackBulletObj, using specialAnimationData and the
        /// special damage trigger time.
        /// </summary>
        private void PlaySpecialBulletObj(FennodexObjControllerBase targetController) {

            if (_objData == null) {
                return;
            }

            if (targetController == null) {
                return;
            }

            if (_objData.state >= UnitState.Dead) {
                return;
            }


            if (targetController.objData == null) {
                return;
            }


            for (int i = 0; i < specialAnimationData.bulletOriginObjectList.Count; i++) {
                BulletPack pack = specialAnimationData.bulletOriginObjectList[i];

                if (pack.parent == null) {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[FennodexObjControlllerBase] PlaySpecialBulletObj, pack.parent is null. name= ", name);
                    pack.parent = transform;
                }

                // Unlike the attack version, this is the full 3D distance from the spawn point to
                // the target's hit anchor.
                float distance = Vector3.Distance(pack.parent.position, targetController.GetFxParentTransPos(pack.hitPositionType));
                float length = _objData.specialDamageTriggerTimeTicks / (float)TimeSpan.TicksPerSecond;

                if (pack.bulletMoveType == BulletMoveType.Forward && distance <= pack.notCreatedInterval) {

                    if (pack.finishEffectResource != null) {
                        StartCoroutine(CreateBulletFinishEffect(length, targetController.GetFxParentTrans(pack.hitPositionType), pack.finishEffectResource));
                    }

                    continue;
                }


                GameObject bullet = CreateBullet(pack);

                if (bullet == null) {
                    continue;
                }

                float inverseTime = pack.parent.position.x - targetController.GetFxParentTransPos(pack.hitPositionType).x;

                switch (pack.bulletMoveType) {
                    case BulletMoveType.Forward:

                        float time = distance / StageManager.instance.GetBulletSpeedStandardDistance();

                        Animator ani = bullet.GetComponentInChildren<Animator>();
                        // Speed is bulletAnimationTime / damageTriggerTime, then divided by the
                        // travel time: 2.5 / 0.5 = 5, and a distance of 4 with a standard distance
                        // of 8 gives time 0.5, so speed 10.
                        float speed = specialAnimationData.bulletAnimationTime / specialAnimationData.damageTriggerTime;
                        ani.speed = speed / time;

                        // Flight still lasts the special damage trigger time in seconds, not the
                        // distance-based time used for the animation speed.
                        iTween.MoveTo(bullet, iTween.Hash("position", targetController.GetFxParentTransPos(pack.hitPositionType), "easeType", iTween.EaseType.linear, "time", length, "islocal", false, "oncomplete", "DestroyObject"));

                        if (inverseTime > 0) {
                            bullet.transform.localScale = new Vector3(-1f, 1f, 1f);
                        }
                        break;
                    case BulletMoveType.Point:
                        bullet.transform.position = targetController.GetFxParentTransPos(pack.hitPositionType);
                        Destroy(bullet, pack.destroyTime);

                        if (inverseTime > 0) {
                            bullet.transform.localScale = new Vector3(-1f, 1f, 1f);
                        }
                        break;
                    case BulletMoveType.Laser:
                        bullet.GetComponent<BulletLaser>().Target.position = targetController.GetFxParentTransPos(pack.hitPositionType);
                        Destroy(bullet, pack.destroyTime);
                        break;
                }

                if (pack.finishEffectResource != null) {
                    StartCoroutine(CreateBulletFinishEffect(length, targetController.GetFxParentTrans(pack.hitPositionType), pack.finishEffectResource));
                }
            }
        }


        /// <summary>
        /// Creates the bullet finish effect.
        /// </summary>
        /// <returns>The bullet finish effect.</returns>
        /// <param name="createTime">Create time.</param>
        /// <param name="createTrans">Create trans.</param>
        /// <param name="resource">Resource.</param>
        private System.Collections.IEnumerator CreateBulletFinishEffect(float createTime, Transform createTrans, UnityEngine.Object resource) {

            // Waits in 0.1 s steps until the counter drops below zero, so the delay rounds up to
            // whole steps with at least one: 0.25 s waits three steps, 0.3 s in total.
            float tickTime = 0.1f;
            float runTime = createTime;

            while (runTime >= 0f) {
                runTime -= tickTime;
                yield return new WaitForSeconds(tickTime);
            }

            // Parented to the target's anchor so it follows the target; the 180° Y turn and
            // registration in _shouldBeGoneObjList match the hit effects in ProcessingHitEffect.
            GameObject effect = ResourceLoader.CreatePrefab(resource, createTrans);
            effect.transform.localEulerAngles = new Vector3(0f, 180f, 0f);

            _shouldBeGoneObjList.Add(effect);
        }

        #endregion 

        /// <summary>
        /// Creates the effect.
        /// </summary>
        /// <param name="state">State.</param>
        /// <param name="packs">Packs.</param>
        private List<GameObject> CreateEffect(UnitState state, List<EffectPack> packs) {

            // A state with no packs stores null instead of an empty list; PlayEffects and
            // ResetObjList both check for this.
            if(packs.Count <= 0) {
                return null;
            }

            List<GameObject> _effectList = new List<GameObject>();

            for(int i = 0; i < packs.Count; i++){

                Transform parent = packs[i].parent;
                if(parent == null)
                {
                    parent = transform;
                }

                // Each prefab is instantiated now and kept inactive, and must carry a
                // DirectingController because its sorting is adjusted immediately.
                GameObject obj = ResourceLoader.CreatePrefab(packs[i].resource, parent);

                obj.SetActive(false);

                obj.GetComponent<DirectingController>().AdjustRenderSorting();

                _effectList.Add(obj);
            }

            return _effectList;
        }

        /// <summary>
        /// Plaies the effects.
        /// </summary>
        /// <param name="state">State.</param>
        private void PlayEffects(UnitState state) {

            // The pool is empty only before Init has filled it.
            if(_effectList.Count <= 0) {
                return;
            }

            // Any state other than Attack shuts off running attack effects, and likewise for
            // special-move effects, so neither lingers into the next state; both lookups rely on
            // Init having added those keys.
            if(state != UnitState.Attack) {
                if(_effectList[UnitState.Attack] != null) {
                    for(int i = 0; i < _effectList[UnitState.Attack].Count; i++) {

                        _effectList[UnitState.Attack][i].SetActive(false);
                    }
                }
            }

            if (state != UnitState.SpecialMove) {
                if (_effectList[UnitState.SpecialMove] != null) {
                    for (int i = 0; i < _effectList[UnitState.SpecialMove].Count; i++) {

                        _effectList[UnitState.SpecialMove][i].SetActive(false);
                    }
                }
            }


            // null 인경우
            if(!_effectList.ContainsKey(state)) {
                return;
            }

            // A state whose packs were empty has a null entry and plays nothing.
            if(_effectList[state] == null) {
                return;
            }

            for(int i = 0; i < _effectList[state].Count; i++) {

                if (_effectList.ContainsKey(state) == false)
                {
                    QUADABEX.Debug.LogWarning("_effectList not contain " + state.ToString());
                }
                else {
                    // Effects that carry a FennodexUnitController are turned to face the unit's
                    // current direction.
                    FennodexUnitController summonController = _effectList[state][i].GetComponent<FennodexUnitController>();
                    if (summonController != null)
                    {
                        summonController.SetDirection(_curDirection);
                    }

                    //state가 다르면 effect를 초기화 해준다
                    if (state != UnitState.SpecialMove)
                    {
                        // Deactivating before activating restarts the effect from its beginning;
                        // SpecialMove skips this, so an effect that is already running keeps
                        // playing across repeated calls.
                        _effectList[state][i].SetActive(false);
                    }

                    _effectList[state][i].SetActive(true);

                    ParticleSystem[] particleSystems = _effectList[state][i].transform.GetComponentsInChildren<ParticleSystem>(true);
                    for (int j = 0; j < particleSystems.Length; j++)
                    {
                        ParticleSystem.MainModule mainModule = particleSystems[j].main;
                        // Particle playback follows the unit's speed rate, so effects speed up or
                        // slow down with the unit.
                        mainModule.simulationSpeed = objData.speedRate;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a state to its handler for the five states listed; any other state does nothing.
        /// </summary>
        public void OnAnimation(UnitState state) {

            switch(state) {
                case UnitState.PreIdle:
                    OnPreIdle();
                    break;
                case UnitState.Idle:
                    OnIdle();
                    break;
                case UnitState.Move:
                    OnMove();
                    break;
                case UnitState.Attack:
                    OnAttack();
                    break;
                case UnitState.Dead:
                    OnDead();
                    break;
            }
        }

        /// <summary>
        /// Invoked by name 0.15 s after OnDamage to undo the hit tint, restoring the
        /// range-dependent tint.
        /// </summary>
        private void ResetDamageDirecting()
        {
            if (_isRangeIn)
            {
                _directingController.SetAddColor(Color.gray);
            }
            else {
                _directingController.SetAddColor(Color.black);   
            }
        }

        protected virtual void OnPreIdle()
        {
            GetAnimator().Play(_aniList[UnitState.PreIdle]);
            StopMoveSound();
        }

        /// <summary>
        /// Raises the idle event.
        /// </summary>
        protected virtual void OnIdle()
        {
            GetAnimator().Play(_aniList[UnitState.Idle]);
            StopMoveSound();
        }

        protected virtual void OnPreSummoning() {
            // Stopped and started by method name, so entering pre-summoning again restarts the
            // presentation; a string StopCoroutine only affects coroutines started with a string.
            StopCoroutine("PreSummoningDirection");
            StartCoroutine("PreSummoningDirection");

            if (_summonData != null)
            {
                float soundDelay = _summonData.summonSoundDelayTime;
                if (!_summonData.isClone)
                {
                    // Non-clone summons delay the summon sound by an extra second.
                    soundDelay += 1f;
                }

                ResourceLoader.PlayEffectSound("Sound/Unit/", _summonData.summonSoundName, false, soundDelay, 1000, 1f);
            }


            PlayEffects(UnitState.PreSummoning);
            GetAnimator().Play(_aniList[UnitState.PreSummoning]);
            StopMoveSound();
        }

        /// <summary>
        /// Raises the idle event.
        /// </summary>
        protected virtual void OnSummoning()
        {
            PlayEffects(UnitState.Summoning);
            GetAnimator().Play(_aniList[UnitState.Summoning]);
            StopMoveSound();
        }

        /// <summary>
        /// Raises the move event.
        /// </summary>
        protected virtual void OnMove()
        {
            PlayEffects(UnitState.Move);
            // Layer 0 starts at the random normalized offset picked in Init.
            GetAnimator().Play(_aniList[UnitState.Move], 0, _animationStartTime);
            PlayMoveSound();
        }

        private void PlayMoveSound() {
            // The move sound stays off when there is no source, no clip, or the effect volume is
            // zero or below.
            if(_moveSoundSrc == null) {
                return;
            }

            if(_moveSoundSrc.clip == null) {
                return;
            }

            if(MonoSingleton<EffectAudioController>.instance.effectAudioVolume <= 0) {
                return;
            }

            // Stopping the running loop first keeps a single sound loop active after repeated
            // moves.
            StopCoroutine("MoveSoundPlayer");

            _isMoveSoundOn = true;
            _moveSoundSrc.volume = MonoSingleton<EffectAudioController>.instance.effectAudioVolume;
            _moveSoundSrc.enabled = _isMoveSoundOn;
            _moveSoundSrc.Stop();

            StartCoroutine("MoveSoundPlayer");
        }

        private System.Collections.IEnumerator MoveSoundPlayer() {

            // The first sound waits moveStartSoundDelayTime and later ones moveLoopDelayTime; the
            // countdown runs at the unit's speed rate, so a 0.5 s delay at speedRate 2 plays after
            // about 0.25 s.
            float playDelayTime = _objData.tableUnitData.moveStartSoundDelayTime;

            while(true) {

                // Yields before counting, so each frame's deltaTime is subtracted after that frame
                // has passed; the loop ends only when stopped by name.
                yield return null;

                playDelayTime -= Time.deltaTime * _objData.speedRate;

                if (playDelayTime <= 0) {
                    _moveSoundSrc.Play();
                    
                    playDelayTime = _objData.tableUnitData.moveLoopDelayTime;
                }
            }
        }


        /// <summary>
        /// 이동중 정지합니다.
        /// </summary>
        private void StopMoveSound() {
            // Stops the loop and disables the source, which also stops a clip that is currently
            // playing.
            StopCoroutine("MoveSoundPlayer");
            _isMoveSoundOn = false;

            if(_moveSoundSrc != null) {
                _moveSoundSrc.enabled = _isMoveSoundOn;
            }
        }


        private void ProcessingHitEffect() {

            // A sequence number of 0 means no attacker is recorded.
            if (_objData.lastAttackerSeq == 0) {
                return;
            }

            FennodexSummonControllerBase obj = FieldSummonObjManager.instance.GetSummonObj(_objData.lastAttackerSeq);

            if (obj == null) {
                return;
            }

            // Spells are skipped before the cast, because their controllers are not expected to be
            // FennodexObjControllerBase.
            if (obj.summonData.summonType == UnitSummonType.Spell)
            {
                return;
            }

            FennodexObjControllerBase lastAttackerController = (FennodexObjControllerBase)obj;
            if(lastAttackerController == null)
            {
                return;
            }

            if (lastAttackerController._damageEffect == null) {
                return;
            }

            for (var i = 0; i < lastAttackerController._damageEffect.Count; i++) {

                if(lastAttackerController._damageEffect[i] == null)
                {
                    continue;
                }

                // Spawned on this unit's hit anchor, turned 180° on Y, and registered in
                // _shouldBeGoneObjList with the other spawned objects.
                GameObject effect = ResourceLoader.CreatePrefab(lastAttackerController._damageEffect[i], _fxParentList[FxParentType.FX_Hit]);
                effect.transform.localEulerAngles = new Vector3(0f, 180f, 0f);

                _shouldBeGoneObjList.Add(effect);
            }

            // Clearing the attacker keeps the same hit effects from replaying on the next damage
            // event.
            _objData.ResetLastAttacker();
        }

        protected virtual void OnDamage()
        {
            ProcessingHitEffect();

            // Allies flash blue and enemies red; ResetDamageDirecting clears the flash 0.15 s
            // later.
            if (objData.isAlly)
            {
                _directingController.SetAddColor(Color.blue);
            }
            else
            {
                _directingController.SetAddColor(Color.red);
            }

            Invoke("ResetDamageDirecting", 0.15f);

            if(_summonData != null)
            {
                ResourceLoader.PlayEffectSound("Sound/Hit/", _summonData.tableUnitData.hitSound, false, _summonData.tableUnitData.hitSoundDelayTime);
            }

            // Each active status effect either refreshes the timer of its existing visual or gets
            // a new visual under the hit anchor, wired to remove itself through
            // EndStatusEffectDirection when it ends.
            foreach (KeyValuePair<UnitStatusEffectType, StatusEffect> effect in _objData.statusEffectList)
            {
                if (_statusEffectDirectingList.ContainsKey(effect.Key))
                {
                    _statusEffectDirectingList[effect.Key].ResetTimer(effect.Value.startTimeTicks);
                }
                else
                {
                    TableUnitStatusEffectData data = TableUnitStatusEffect.GetData(effect.Value.dataNo);
                    GameObject statusEffectObj = ResourceLoader.CreatePrefab(data.prefabName, _fxParentList[FxParentType.FX_Hit], false);
                    // A prefab that fails to load skips that effect for now; it is tried again on
                    // the next damage event.
                    if (statusEffectObj == null)
                    {
                        continue;
                    }

                    StatusEffectDirecting directing = statusEffectObj.GetComponent<StatusEffectDirecting>();

                    UnitStatusEffectType type = effect.Key;
                    StatusEffect statusEffect = effect.Value;

                    directing.Initialize(type, statusEffect.startTimeTicks, statusEffect.durationTicks, statusEffect.moveSpeedRate, GetAnimator(), _moveSoundSrc, EndStatusEffectDirection);

                    _statusEffectDirectingList.Add(type, directing);
                }
            }
        }

        protected virtual void OnSpecialIdle()
        {
            PlayEffects(UnitState.SpecialIdle);
            // Layer -1 with normalized time 0 restarts the clip from its beginning even when it is
            // already playing; OnAttack and OnSpecialAttack play the same way.
            GetAnimator().Play(_aniList[UnitState.SpecialIdle], -1, 0);
            StopMoveSound();


            if(_summonData != null)
            {
                ResourceLoader.PlayEffectSound("Sound/Skill/", _summonData.tableUnitData.idleSkillSound, false, _summonData.tableUnitData.idleSkillSoundDelayTime);
            }
        }

        protected virtual void OnSpecialAttack(bool isPlayAni)
        {
            // With isPlayAni false, only the move sound is stopped and the skill sound played: no
            // bullets, effects or animation.
            if (isPlayAni)
            {
                if(_objData == null)
                {
                    QUADABEX.Debug.LogWarning("Object Data is null");
                }
                else if (specialAnimationData.bulletOriginObjectList.Count > 0 && _objData.specialFirstTargetUnit != null) {

                    // The target is resolved by sequence number when the attack starts, and the
                    // cast expects that summon object to be a FennodexObjControllerBase.
                    FennodexObjControllerBase specialFirstTargetController = (FennodexObjControllerBase)FieldSummonObjManager.instance.GetSummonObj(_objData.specialFirstTargetUnit.objSeqNo);
                    // Always goes through the coroutine; when bulletFireTime is zero or below, it
                    // fires synchronously because the coroutine checks the time before its first
                    // yield.
                    StartCoroutine(PlaySpecialBulletCorotine(_objData.attackSpeedRate, specialFirstTargetController));
                }

                PlayEffects(UnitState.SpecialAttack);
                GetAnimator().Play(_aniList[UnitState.SpecialAttack], -1, 0);
            }

            StopMoveSound();

            if (_summonData != null)
            {
                ResourceLoader.PlayEffectSound("Sound/Skill/", _summonData.tableUnitData.attackSkillSound, false, _summonData.tableUnitData.attackSkillSoundDelayTime);
            }
        }

        protected virtual void OnSpecialMove()
        {
            PlayEffects(UnitState.SpecialMove);
            GetAnimator().Play(_aniList[UnitState.SpecialMove]);
            StopMoveSound();

            if(_summonData != null)
            {
                ResourceLoader.PlayEffectSound("Sound/Skill/", _summonData.tableUnitData.moveSkillSound, false, _summonData.tableUnitData.moveSkillSoundDelayTime);
            }
        }

        /// <summary>
        /// Passed to each StatusEffectDirecting as its end callback; once an entry is removed, the
        /// next OnDamage creates a fresh visual for that type.
        /// </summary>
        protected void EndStatusEffectDirection(UnitStatusEffectType key)
        {
            _statusEffectDirectingList.Remove(key);
        }

        /// <summary>
        /// Raises the attack event.
        /// </summary>
        protected virtual void OnAttack() {

            if (_objData == null)
            {
                QUADABEX.Debug.LogWarning("Object Data is null");
            }
            else if (attackAnimationData.bulletOriginObjectList.Count > 0 && _objData.attackFirstTargetUnit != null)
            {
                
                FennodexObjControllerBase attackFirstTargetController = (FennodexObjControllerBase)FieldSummonObjManager.instance.GetSummonObj(_objData.attackFirstTargetUnit.objSeqNo);

                // A fire time of zero or less spawns bullets right away; otherwise the delay is
                // counted down at the attack speed rate.
                if (attackAnimationData.bulletFireTime <= 0) {
                    PlayAttackBulletObj(attackFirstTargetController);
                }
                else {
                    StartCoroutine(PlayAttackBulletCoroutine(_objData.attackSpeedRate, attackFirstTargetController));
                }
                
            }

            if(_summonData != null)
            {
                ResourceLoader.PlayEffectSound("Sound/Unit/", _summonData.tableUnitData.attackUnitSound, false, _summonData.tableUnitData.attackUnitDelayTime);
            }

            PlayEffects(UnitState.Attack);
            GetAnimator().Play(_aniList[UnitState.Attack], -1, 0);
            StopMoveSound();
        }

        private System.Collections.IEnumerator PlayAttackBulletCoroutine(float addedRate, FennodexObjControllerBase targetController) {
            
            // E.g. bulletFireTime 0.6 at addedRate 1.5 fires after about 0.4 s of frames.
            float bulletFireTime = attackAnimationData.bulletFireTime;

            while(true) {

                if(bulletFireTime <= 0f) {
                    PlayAttackBulletObj(targetController);
                    break;
                }

                bulletFireTime -= (Time.deltaTime * addedRate);

                yield return null;
            }
        }

        private System.Collections.IEnumerator PlaySpecialBulletCorotine(float addedRate, FennodexObjControllerBase targetController) {

            float bulletFireTime = specialAnimationData.bulletFireTime;

            while (true) {

                if (bulletFireTime <= 0f) {
                    PlaySpecialBulletObj(targetController);
                    break;
                }

                bulletFireTime -= (Time.deltaTime * addedRate);

                yield return null;
            }
        }

        /// <summary>
        /// Raises the dead event.
        /// </summary>
        protected virtual void OnDead()
        {
            if(_summonData != null)
            {
                ResourceLoader.PlayEffectSound("Sound/Unit/", _summonData.tableUnitData.deadSound, false, _summonData.tableUnitData.deadSoundDelayTime);
            }

            PlayEffects(UnitState.Dead);
            GetAnimator().Play(_aniList[UnitState.Dead]);
            StopMoveSound();
        }

        /// <summary>
        /// Raises the remove event.
        /// </summary>
        protected virtual void OnRemove()
        {
            // Stops sound and blinking, hides the mark and HP bar and fades out over 1.5 s; the
            // object is destroyed by method name 3 s later, after the fade has finished.
            StopMoveSound();
            SetColorBlink(false, BlinkColorType.Red);

            if(_attackPossibleMark != null)
            {
                _attackPossibleMark.SetActive(false);
            }

            if(_directingController != null){
                _directingController.StartFadeOut(1.5f);
            }

            if(_progressBar != null)
            {
                _progressBar.DeactiveHpProgress();
            }

            Invoke("DestroyThisObject", 3f);
        }

        protected override void ResetObjList() {
            base.ResetObjList();

            // Pooled state effects stay alive but are all switched off.
            foreach (var effectList in _effectList) {

                if (effectList.Value != null) {
                    for (int i = 0; i < effectList.Value.Count; i++) {
                        effectList.Value[i].SetActive(false);
                    }
                }
            }
        }

        private void Update(){
            
            // Nothing updates without data, or once the state reaches Dead or any later enum
            // value.
            if (_objData == null) {
                return;
            }

            if (_objData.state >= UnitState.Dead){
                return;
            }

            UpdateController();
        }

        /// <summary>
        /// Gets the animator.
        /// </summary>
        /// <returns>The animator.</returns>
        public Animator GetAnimator() {

            if(_animator == null) {
                // Searched once as a direct child named Animator and then cached; the On* handlers
                // and SetDirection use the result directly, so that child must exist.
                Transform objectTransform = transform.Find(ANIMATOR_NAME);
                if (objectTransform != null) {
                    _animator = objectTransform.GetComponent<Animator>();
                }

                if(_animator == null) {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[FennodexObjControllerBase] GetAnimator, _animator is null. UnitTableNo= ", _objData.tableUnitData.no);
                    return null;
                }

                // Captured at first lookup; SetDirection calls GetAnimator() before reading this
                // field, so the origin is known before its first use.
                _animatorOriginRotationY = _animator.transform.localEulerAngles.y;
            }

            return _animator;
        }

        protected Transform GetFXRoot() {

            if (_fxRoot == null) {
                // Cached after the first successful lookup; without an FX_Root child this returns
                // null and searches again on the next call.
                _fxRoot = GetAnimator().transform.Find(FX_ROOT_NAME);
            }

            return _fxRoot;
        }

        public float GetCurrentAnimationPlayTime()
        {
            Animator anim = GetAnimator();

            // Returns the length of the state playing on layer 0, not how much of it has elapsed.
            return anim.GetCurrentAnimatorStateInfo(0).length;
        }

        protected Transform GetChildTransform() {
            // Looks up the Transform_obj child under the animator object once and caches it.
            if(_childTransform == null) {
                if (_animator == null) {
                    _childTransform = GetAnimator().transform.Find(TRANSFORM_NAME);
                }
                else {
                    _childTransform = _animator.transform.Find(TRANSFORM_NAME);
                }
            }

            return _childTransform;
        }

        /// <summary>
        /// 기본 딜레이 1f + InGameSummonDataBase.SUMMONING_ANI_TIME (2.0f)
        /// </summary>
        /// <returns></returns>
        protected System.Collections.IEnumerator PreSummoningDirection() {

            // Holds a half-transparent black add color while the data stays in PreSummoning,
            // checking once per frame.
            _directingController.SetAddColor(new Color(0f, 0f, 0f, 0.5f));

            while(true) {
                if (_objData.state != UnitState.PreSummoning) {
                    break;
                }

                yield return null;
            }

            // Once the state changes, the model child is shown and faded in.
            GetChildTransform().gameObject.SetActive(true);

            _directingController.StartFadeIn(0.3f, 0.4f, 1.0f);

        }

        public virtual void UpdateController()
        {

            if (_objData != null){
                // Runs every frame from Update; SetDirection returns early when the direction is
                // unchanged, so only real turns touch the transforms.
                SetDirection(_objData.curDirection);

                if(_progressBar != null)
                {
                    // The progress bar receives max shield, shield and HP every frame.
                    _progressBar.UpdateValue(_objData.curMaxShieldHP, _objData.curShieldHP, _objData.curHP, true);
                }
            }
        }

        /// <summary>
        /// 이 메서드는, 정방향 세팅 역방향 세팅에 쓰입니다
        /// </summary>
        /// <param name="direction">Direction.</param>
        public void SetDirection(UnitDirection direction)
        {
            // A call with the direction already in effect changes nothing.
            if(_curDirection == direction)
            {
                return;
            }

            _curDirection = direction;

            if(direction == UnitDirection.LEFT) {
                // LEFT restores the original Y; other directions use |origin − 180|, e.g. origin 0
                // gives 180 and origin 180 gives 0.
                GetAnimator().transform.localEulerAngles = Vector3.up * _animatorOriginRotationY;

                if(_anotherAnimatorTransform != null) {
                    _anotherAnimatorTransform.localEulerAngles = Vector3.up * _animatorOriginRotationY;
                }
            }
            else {
                GetAnimator().transform.localEulerAngles = Vector3.up * Mathf.Abs(_animatorOriginRotationY - 180f);

                if (_anotherAnimatorTransform != null) {
                    _anotherAnimatorTransform.localEulerAngles = Vector3.up * Mathf.Abs(_animatorOriginRotationY - 180f);
                }
            }
        }
    }
}

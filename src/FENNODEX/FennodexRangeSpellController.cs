/*
 * Drives the view of a summoned range-spell object. Init binds the object's data (cast to
 * InGameRangeSpellData) by storing callbacks on it, so the data side triggers the attack,
 * summoning, special-attack, death and removal visuals through the protected virtual handlers
 * below. Each handler plays a named state on a lazily found child Animator and, where data is
 * present, an effect sound. Update eases the local x toward the data's curResourcePositionX every
 * frame, and SetDirection mirrors the object by rotation or scale. Init must run before any
 * data-driven callback can fire, since Init is what registers them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    public class FennodexRangeSpellController : FennodexSummonControllerBase
    {
        /// <summary>
        /// When false, SetDirection returns at once, so the transform is never flipped and
        /// _curDirection keeps whatever value it already had; this holds for allies as well as
        /// enemies.
        /// </summary>
        public bool _isAbleFlipForEnemy = false;
        /// <summary>
        /// Seconds; Init converts this to ticks on the data at 10,000,000 ticks per second, so 0.5
        /// becomes 5,000,000.
        /// </summary>
        public double attackTriggerTime = 0;
        public List<float> attackMultiTriggerTimeList;
		/// <summary>
		/// Chooses how SetDirection mirrors the object: Rotate turns it 180 degrees about y, and
		/// Scale negates the local x scale.
		/// </summary>
		public FlipType flipType = FlipType.Rotate;

        /// <summary>
        /// Stays null until the first GetAnimator call fills it, so handlers go through GetAnimator
        /// rather than read the field.
        /// </summary>
        protected Animator _animator;
        private float _animatorOriginRotationY;

        /// <summary>
        /// Maps each state to the Animator state name the handlers play; looking up a state missing
        /// here throws KeyNotFoundException, so a new handler needs its entry added.
        /// </summary>
        protected  Dictionary<UnitState, string> _aniList = new Dictionary<UnitState, string>()
        {
            { UnitState.Idle, "idle" },
            { UnitState.PreSummoning, "presummoning" },
            { UnitState.Summoning, "summoning" },
            { UnitState.Attack, "attack" },
            { UnitState.SpecialAttack, "attackSp" },
            { UnitState.Move, "move" },
            { UnitState.Dead, "die" },
        };

        /// <summary>
        /// Both properties hard-cast the base class's data, so summon data of any other type throws
        /// InvalidCastException on access, while null comes back as null.
        /// </summary>
        protected InGameRangeSpellData _objData
        {
            get { return (InGameRangeSpellData)_summonData; }
        }

        public InGameRangeSpellData objData
        {
            get { return (InGameRangeSpellData)_summonData; }
        }

        public enum FlipType
        {
            Rotate,
            Scale,
        }

        /// <summary>
        /// base.Init runs first because it stores the data, places the object and fetches
        /// _directingController; the null check on _objData and the later check on
        /// _directingController both depend on it.
        /// </summary>
        public override void Init(InGameSummonDataBase data)
        {
            base.Init(data);
            if (_objData != null)
            {
                // Allies face right and enemies left; SetDirection applies this only if flipping
                // is enabled.
                _originDirection = data.isAlly ? UnitDirection.right : UnitDirection.left;
                SetDirection(_originDirection);

                _objData.attackTriggerTimeTicks = (long)(attackTriggerTime * System.TimeSpan.TicksPerSecond);

                // Plain assignment replaces any handlers the data held before, so the data drives
                // only the controller that initialized it last.
                _objData.attackDelegate = OnAttack;
                _objData.summoningDelegate = OnSummoning;
                _objData.deadDelegate = OnDead;
                _objData.removeDelegate = OnRemove;
                _objData.specialAttackDelegate = this.OnSpecialAttack;
                // Snaps straight to the data's position, so Update starts easing from an exact
                // match rather than gliding in from an old spot.
                transform.localPosition = new Vector3(_summonData.curResourcePositionX, transform.localPosition.y, transform.localPosition.z);
            }
						
			if(_directingController != null)
			{
                _directingController.AdjustRenderSorting();
			}

            // Runs even when data is null, so the pre-summoning clip plays after every Init.
            OnSummoningGhost();
        }

        /// <summary>
        /// Requires a child transform named Animator; if it is missing, Find returns null and the
        /// GetComponent call throws. The component and its original local y rotation are cached on
        /// the first call only.
        /// </summary>
        public Animator GetAnimator()
        {
            if (_animator == null)
            {
                _animator = this.transform.Find("Animator").GetComponent<Animator>();
                _animatorOriginRotationY = _animator.transform.localEulerAngles.y;
            }
            return _animator;
        }

        /// <summary>
        /// Only Idle, Attack and Dead are handled; any other state, such as Move or Summoning, does
        /// nothing here.
        /// </summary>
        public void OnAnimation(UnitState state)
        {
            switch (state)
            {
                case UnitState.Idle:
                    {
                        OnIdle();
                    }break;
                case UnitState.Attack:
                    {
                        OnAttack();
                    }
                    break;
                 case UnitState.Dead:
                    {
                        OnDead();
                    }
                    break;
            }
        }

        protected virtual void OnIdle()
        {
            GetAnimator().Play( _aniList[UnitState.Idle] );
        }

        protected virtual void OnSummoningGhost()
        {
            GetAnimator().Play( _aniList[UnitState.PreSummoning] );
        }

        protected virtual void OnSummoning()
        {
            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Effect/", _summonData.summonSoundName, false, _summonData.summonSoundDelayTime);
            }
        }

        /// <summary>
        /// isPlayAni controls only the animation; the skill sound still plays whenever data is
        /// present. Play with layer -1 lets the Animator find the state on any layer, and time 0
        /// restarts it even if it is already playing.
        /// </summary>
        protected virtual void OnSpecialAttack(bool isPlayAni)
        {
            if (isPlayAni)
            {
                if (_summonData == null)
                {
                    QUADABEX.Debug.LogWarning("Object Data is null");
                }
                GetAnimator().Play(_aniList[UnitState.SpecialAttack], -1, 0);
            }
            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Effect/", _summonData.tableUnitData.attackSkillSound, false, _summonData.tableUnitData.attackSkillSoundDelayTime, 0);
            }
        }
        
        /// <summary>
        /// A null data only skips the sound, and the attack clip still plays; because it restarts
        /// at time 0, back-to-back attacks each show from the first frame.
        /// </summary>
        protected virtual void OnAttack()
        {            
            if (_summonData == null)
            {
                QUADABEX.Debug.LogWarning("Object Data is null");
            }
            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Effect/", _summonData.tableUnitData.attackEffectSound, false, _summonData.tableUnitData.attackEffectDelayTime);
            }
			
			GetAnimator().Play(_aniList[UnitState.Attack], -1, 0);
		}

        protected virtual void OnDead()
        {
            if (_summonData == null)
            {
                QUADABEX.Debug.LogWarning("Object Data is null");
            }

            GetAnimator().Play(_aniList[UnitState.Dead]);
        }

        /// <summary>
        /// Invoke finds DestroyThisObject by its name 4.5 seconds later, so renaming that method
        /// breaks removal without a compile error.
        /// </summary>
        protected virtual void OnRemove()
        {
            this.Invoke("DestroyThisObject", 4.5f);
        }

        /// <summary>
        /// Example: with Rotate and left, localEulerAngles becomes (0, 180, 0); with Scale and
        /// left, localScale becomes (-1, 1, 1). Any other direction resets to zero rotation or unit
        /// scale, which also overwrites any x or z rotation or other scale set elsewhere.
        /// </summary>
        public void SetDirection(UnitDirection direction)
        {
            if (_isAbleFlipForEnemy == false)
            {
                return;
            }

            _curDirection = direction;

            switch (flipType)
            {
                case FlipType.Rotate:
                    {
                        if (direction == UnitDirection.left)
                        {
                            transform.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            transform.localEulerAngles = new Vector3(0, 0, 0);
                        }
                    }
                    break;
                case FlipType.Scale:
                    {
                        if (direction == UnitDirection.left)
                        {
                            transform.localScale = new Vector3(-1, 1, 1);
                        }
                        else
                        {
                            transform.localScale = Vector3.one;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Within 2 units the x snaps to the target; farther away it moves 10 percent of the
        /// remaining gap each frame. Example: a gap of 10 moves 1, leaving 9, then 0.9, and so on
        /// until the gap is under 2, when it snaps. The step is per frame, not per second, so the
        /// speed follows the frame rate.
        /// </summary>
        void Update()
        {
            if(_objData == null)
                return;

            float temp = _objData.curResourcePositionX - this.transform.localPosition.x;
            if( Mathf.Abs(temp) < 2f)
            {
                transform.localPosition = new Vector3(_objData.curResourcePositionX, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                float move = temp * 0.1f;
                transform.localPosition = new Vector3(transform.localPosition.x + move, transform.localPosition.y, transform.localPosition.z);
            }
        }
    }
}

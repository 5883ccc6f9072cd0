/*
 * Specializes the object controller for field units. On Init it hooks the data's consume callback
 * and plays the animation for the data's current state. Each UpdateController call eases the x
 * position toward the data's and shows or hides a shield effect based on the current shield HP.
 * Consuming a unit that is not a clone spawns a mana-return effect and a floating label and flags
 * the owning side's mana-return effect on the battle manager, and every consume then plays death.
 */
namespace FENNODEX
{
    using UnityEngine;
    using QUADABEX;

    public class FennodexUnitController : FennodexObjControllerBase
    {
        private bool _isShieldEffectOn = false;
        private GameObject _shieldEffectObj;

        /// <summary>
        /// A null data returns before base.Init, so no base initialization runs and no consume
        /// callback is hooked.
        /// </summary>
        public override void Init(InGameSummonDataBase data)
        {
            if (data == null)
                return;

            base.Init(data);
            _objData.consumeDelegate = this.OnConsume;
            if(data != null)
            {
                QUADABEX.Debug.LogWarning("_objData.state : " + _objData.state );
                OnAnimation(_objData.state);
            }
            
        }

        /// <summary>
        /// Within 2 units the x snaps; otherwise it moves a tenth of the gap per call, so a gap of
        /// 4 moves 0.4.
        /// </summary>
        public override void UpdateController()
        {
            base.UpdateController();
            if (_objData != null)
            {
                float temp = _objData.curResourcePositionX - this.transform.localPosition.x;
                if (Mathf.Abs(temp) < 2f)
                {
                    transform.localPosition = new Vector3(_objData.curResourcePositionX, transform.localPosition.y, transform.localPosition.z);
                }
                else
                {
                    float move = temp * 0.1f;
                    transform.localPosition = new Vector3(transform.localPosition.x + move, transform.localPosition.y, transform.localPosition.z);
                }

                // Any positive shield HP shows the effect, and 0 or less hides it.
                SetShiledEffectActive(_objData.curShieldHP > 0f);
            }
        }

        /// <summary>
        /// The early return makes SetActive and the prefab load happen only when the state changes.
        /// The shield prefab is created once under the FX_Shield parent and after that is only
        /// toggled.
        /// </summary>
        private void SetShiledEffectActive(bool isActive)
        {
            if (isActive == _isShieldEffectOn)
                return;

            _isShieldEffectOn = isActive;
            if(_isShieldEffectOn)
            {
                if(_shieldEffectObj == null)
                {
                    _shieldEffectObj = ResourceLoader.CreatePrefab("FX_Prefab/UnitShield", _fxParentList[FxParentType.FX_Shield]);
                }
                _shieldEffectObj.SetActive(true);
            }
            else
            {
                if(_shieldEffectObj == null)
                    return;
                
                _shieldEffectObj.SetActive(false);
            }
        }
        protected override void OnRemove()
        {
            // Resetting the flag keeps it matched to the hidden object, so a later positive shield
            // shows the effect again.
            this._isShieldEffectOn = false;
            if(_shieldEffectObj != null)
            {
                _shieldEffectObj.SetActive(false);
            }
            base.OnRemove();
        }

        /// <summary>
        /// Clones skip every mana-return effect but still die.
        /// </summary>
        protected virtual void OnConsume()
        {
            if ( !_objData.isClone )
            {
                GameObject manaReturnObj = ResourceLoader.CreatePrefab(PJConst.FIELD_RETURN_MANA_RESOURCE_PATH, this.transform.parent, this.transform.position);
                
                // Only the owning side's flag is set, and nothing here clears it.
                if ( _objData.isAlly )
                {
                    MonoSingleton<BattleController>.instance.battleManager.IsAlliesManaReturnEffectOn = true;
                }
                else
                {
                    MonoSingleton<BattleController>.instance.battleManager.IsEnemiesManaReturnEffectOn = true;
                }
                // The label is parented to _uiRoot and follows this unit through UIFollowTarget;
                // GetComponentInChildren takes the first UILabel it finds, so the prefab needs one
                // or the text assignment throws.
                GameObject uiMgrObj = ResourceLoader.CreatePrefab("InGameUI/ManaReturn", _uiRoot);
                uiMgrObj.transform.GetComponentInChildren<UILabel>().text = Util.StringFormat("+ ", _objData.returnMana.ToString(), " Mana");
                UIFollowTarget tempFollowTarget = uiMgrObj.GetComponent<UIFollowTarget>();
                tempFollowTarget.target = this.transform;

                // Both spawned objects are kept in _shouldBeGoneObjList so they are tracked with
                // this unit.
                _shouldBeGoneObjList.Add(manaReturnObj);
                _shouldBeGoneObjList.Add(uiMgrObj);
            }
            OnDead();
        }
    }
}

/*
 * Base class for summon-object controllers. Init stores the summon data, places the object at the
 * data's x, hooks the data's state-change delegate and registers the controller with
 * FieldSummonObjManager, marking it in use. DestroyThisObject reverses this: it destroys the
 * tracked extra objects, unregisters the controller, drops the data and deactivates the
 * GameObject. State changes reported by the data are passed on to an optional camera-director
 * callback.
 */
namespace FENNODEX
{
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// Guarantees that the DirectingController Init fetches with GetComponent is present.
    /// </summary>
    [RequireComponent(typeof(QUADABEX.DirectingController))]
    public abstract class FennodexSummonControllerBase : MonoBehaviour
    {
        protected InGameSummonDataBase _summonData = null;
        protected UnitDirection _originDirection;
        protected UnitDirection _curDirection;

        public UnitDirection curDirection { get { return _curDirection; } }
        public InGameSummonDataBase summonData{get { return _summonData;}}
        protected QUADABEX.DirectingController _directingController = null;
        protected bool _inUse = false;

        /// <summary>
        /// Extra objects spawned for this summon that must go when it does; ResetObjList destroys
        /// and clears them.
        /// </summary>
        protected List<GameObject> _shouldBeGoneObjList = new List<GameObject>();
        public bool InUse { get { return _inUse; } }

        private ChangeStateAction _cameraDirectorAction = null;
        public ChangeStateAction cameraDirectorAction { set { _cameraDirectorAction = value; } }

        /// <summary>
        /// Registration with the manager and setting _inUse happen even when data is null, so a
        /// null Init still counts as in use.
        /// </summary>
        public virtual void Init(InGameSummonDataBase data)
        {
            this._summonData = data;
            if (this._summonData != null)
            {
                _originDirection = data.isAlly ? UnitDirection.right : UnitDirection.left;
                transform.localPosition = new Vector3(_summonData.curResourcePositionX, transform.localPosition.y, transform.localPosition.z);
                _summonData.changeStateDelegate = this.ChangeStateAction;
            }

            this._directingController = this.GetComponent<QUADABEX.DirectingController>();
            QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.AddSummonObj(this);
            _inUse = true;
        }

        protected virtual void ResetObjList()
        {
            for (int i = 0; i < _shouldBeGoneObjList.Count; ++i)
            {
                // A destroyed Unity object compares equal to null, so entries already destroyed
                // elsewhere are skipped.
                if (_shouldBeGoneObjList[i] != null)
                {
                    GameObject.Destroy(_shouldBeGoneObjList[i]);
                }
            }

            _shouldBeGoneObjList.Clear();
        }

        protected virtual void DestroyThisObject()
        {
            ResetObjList();
            QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.RemoveSummonObj(this);
            _summonData = null;
            _inUse = false;
            // The GameObject is deactivated rather than destroyed, and InUse reports false from
            // here on.
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// If no camera-director action has been set, state changes are dropped.
        /// </summary>
        private void ChangeStateAction(UnitState state)
        {
            if(_cameraDirectorAction != null)
            {
                _cameraDirectorAction(state);
            }
        }
    }
}

/*
 * Drives a building unit's view from its summon data. Init plays the animation for the data's
 * current state. Each UpdateController call, once data is set, copies the current facing and, if a
 * bar exists, pushes max shield, shield and HP into the progress bar.
 */
using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 건물 컨트롤러.
    /// </summary>
    public class FennodexBuildingController : FennodexObjControllerBase
    {
        #region public_function
        public override void Init(InGameSummonDataBase data)
        {
            base.Init(data);
            this.OnAnimation(this._objData.state);
        }

        public override void UpdateController()
        {
            if(this._objData != null)
            {
                this.SetDirection(this._objData.curDirection);

                if(this._progressBar != null)
                {
                    this._progressBar.UpdateValue(this._objData.curMaxShieldHP, this._objData.curShieldHP, this._objData.curHP, false);
                }
            }
        }
        #endregion //public_function
    }
}

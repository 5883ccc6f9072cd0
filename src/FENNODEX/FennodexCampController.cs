/*
 * Controls a camp unit's view through animation-state callbacks from its base class. Damage raises
 * an on-screen alert, set on only for allied camps, and punches the camera. Special-move shows the
 * HP bar, and death hides it and starts a destroy sequence as a coroutine. That sequence widens
 * the main camera's field of view, pulses and shrinks the camp, and only then sets the battle
 * storage's isEndDirection flag, so anything waiting on that flag waits for the whole sequence.
 */
using System.Collections;
using System.Collections.Generic;

using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 캠프컨트롤러.
    /// </summary>
    public class FennodexCampController : FennodexObjControllerBase
    {
        public float awakePlayTime;

        #region public_function
        public override void Init(InGameSummonDataBase data)
        {
            base.Init(data);
            this.OnAnimation(this._objData.state);
        }
        #endregion //public_function

        #region animation_event_function
        protected override void OnDead()
        {
            base.OnDead();
            this._progressBar.DeactiveHpProgress();
            this.CampDestroyDirection(this._objData.userNo);
        }

        //파괴상태에서 보간 끝나면 Remove상태로 들어가는데 굳이 뭘 하지않아도 됨.
        protected override void OnRemove()
        {
        }

        /// <summary>
        /// 모션의 경계가 애매해서, 각도조정시키는 것 방지위해.
        /// </summary>
        protected override void OnSpecialIdle()
        {
            // Plays the SpecialIdle state directly from its start, at normalized time 0 with layer
            // -1, without calling the base handler.
            this.GetAnimator().Play(this._aniList[UnitState.SpecialIdle], -1, 0f);
        }

        protected override void OnSpecialMove()
        {
            base.OnSpecialMove();
            this._progressBar.ActiveHpProgress();
        }

        protected override void OnDamage()
        {
            base.OnDamage();
            var alert = false;
            // The flag is true only when the camp's owner is an ally, so enemy camps still call
            // EnableAlert, with false.
            if(GSingleton<StorageBattle>.instance.IsAlly(this._objData.userNo) == true)
                alert = true;

            MonoSingleton<InGameUIDirectionController>.instance.EnableAlert(alert);
            this._directingController.PunchCamera(Vector3.up * 10f, 0.2f);
        }

        #region destroy_direction
        private void CampDestroyDirection(ulong destroyUserNo)
        {
            this.StartCoroutine(this.StartCampDestroyDirection(destroyUserNo));
        }

        IEnumerator StartCampDestroyDirection(ulong destroyUserNo)
        {
            var tempMainCamera = Camera.main;
            bool isFOVComplete = false;
            // The target is seven degrees wider than the FOV at death; for example 60 becomes 67.
            float targetSize = tempMainCamera.fieldOfView + 7;

            while(true)
            {
                yield return null;

                // Eases toward the target: each frame closes 3 × deltaTime of the remaining gap.
                // At 60 fps going from 60 to 67, the first step adds about 0.35 degrees and later
                // steps shrink.
                if(tempMainCamera.fieldOfView < targetSize)
                    tempMainCamera.fieldOfView = tempMainCamera.fieldOfView - ((tempMainCamera.fieldOfView - targetSize) * (Time.deltaTime * 3));

                // The ease never lands exactly, so within 0.02 of the target the FOV is snapped to
                // it, held for 0.1 s, and the loop ends.
                if((isFOVComplete == false) &&
                    (tempMainCamera.fieldOfView >= targetSize - 0.02f))
                {
                    tempMainCamera.fieldOfView = targetSize;
                    yield return new WaitForSeconds(0.1f);
                    isFOVComplete = true;
                    tempMainCamera.fieldOfView = targetSize;
                    break;
                }
            }

            //사라지는 연쇄작용 이펙트.
            iTween.PunchScale(this.gameObject, iTween.Hash(
                                                           "amount",    Vector3.one * 0.3f,
                                                           "islocal",   true,
                                                           "time",      0.4f));

            // The wait is 0.3 s, so the shrink starts just before the 0.4 s punch ends. The camp
            // then scales to 1% of its size with easeInQuart over 0.3 s.
            yield return new WaitForSeconds(0.3f);
            var tarScale = Vector3.one * 0.01f;
            iTween.ScaleTo(this.gameObject, iTween.Hash(
                                                        "scale",    tarScale,
                                                        "islocal",  true,
                                                        "time",     0.3f,
                                                        "easeType", iTween.EaseType.easeInQuart));
            // The 0.4 s wait outlasts the 0.3 s shrink, so the end flag is set only after the camp
            // has shrunk away.
            yield return new WaitForSeconds(0.4f);

            GSingleton<StorageBattle>.instance.isEndDirection = true;
        }

        private void CameraWalk(float duration)
        {
        }
        #endregion //destroy_direction

        #endregion //animation_event_function
    }
}

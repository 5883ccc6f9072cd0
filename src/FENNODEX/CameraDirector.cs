using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 연출_카메라 연출 정보.
    /// </summary>
    [System.Serializable]
    public class CameraShakeData
    {
        /// <summary>
        /// 카메라 쉐이크 유닛 상태.
        /// </summary>
        public UnitState triggerState;

        /// <summary>
        /// 카메라 쉐이크 시작 지연시간.
        /// </summary>
        public float startDelayTime;

        /// <summary>
        /// 카메라 쉐이크 시간.
        /// </summary>
        public float durationTime = 1f;

        /// <summary>
        /// 카메라 쉐이크 강도.
        /// </summary>
        public float intensity = 1f;
    }

    public class CameraDirector : MonoBehaviour
    {
        /// <summary>
        /// 전체 카메라 쉐이커.
        /// </summary>
        private static QUADABEX.CameraShaker _mainCameraShaker = null;

        /// <summary>
        /// 초기화 여부.
        /// </summary>
        private bool _isInitialize = false;

        public List<CameraShakeData> cameraShakeDataList;

        private void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// Runs from Awake and again on the first state callback, so the flag keeps the lookup and
        /// the delegate hookup to a single pass.
        /// </summary>
        private void Initialize()
        {
            if(_isInitialize == true)
            {
                return;
            }

            // The shaker is static and shared by every director, so the scene search runs only
            // while none has been found.
            if(_mainCameraShaker == null)
            {
                _mainCameraShaker = FindObjectOfType(typeof(QUADABEX.CameraShaker)) as QUADABEX.CameraShaker;
            }

            // Needs an FennodexSummonControllerBase on the same object; the delegate is assigned, so
            // it replaces any handler set earlier.
            transform.GetComponent<FennodexSummonControllerBase>().cameraDirectorAction = CheckStateToCameraDirection;

            _isInitialize = true;
        }

        private void CheckStateToCameraDirection(UnitState state)
        {
            Initialize();

            if(_mainCameraShaker == null)
            {
                return;
            }

            // Every entry whose state matches starts its own shake, so several entries for one
            // state overlap.
            for(int i = 0; i < cameraShakeDataList.Count; i++)
            {
                if(cameraShakeDataList[i].triggerState == state)
                {
                    StartCoroutine(StartCameraShakeSequence(cameraShakeDataList[i]));
                }
            }
        }

        /// <summary>
        /// Waits startDelayTime seconds, then shakes with the entry's intensity and duration.
        /// </summary>
        private IEnumerator StartCameraShakeSequence(CameraShakeData data)
        {
            yield return new WaitForSeconds(data.startDelayTime);

            _mainCameraShaker.Shake(data.intensity, data.durationTime);
        }
    }
}

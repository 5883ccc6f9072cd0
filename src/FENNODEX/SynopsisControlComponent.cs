/*
 * Plays a synopsis as a timed series of animation cuts. SetData stores the animation prefix, order
 * and end callback, activates the object and starts the first cut. NextCut plays one cut,
 * optionally switches the BGM, and schedules itself with Invoke after that cut's waitTime. A
 * button can call GoToNextCut to skip ahead, and once the cuts run out the end callback fires
 * once.
 */
using UnityEngine;
using QUADABEX;
using System.Collections.Generic;
using FENNODEX;

namespace FENNODEX
{
    public class SynopsisControlComponent : MonoBehaviour
    {
        /// <summary>
        /// Formats the prefix, the order padded to two digits, and the cut index; for example
        /// prefix "intro", order 3 and cut 0 give "intro_03_0".
        /// </summary>
        private const string SYNOPSIS_ANIMATION_NAME_FRAME = "{0}_{1:D2}_{2}";
        // 이 시간 동안 입력을 막아 Animation이 재생중일때 클릭하는 것을 막는다.
        private const float BASE_BLOCKING_TIME = 0.3f;

        [System.Serializable]
        public class CutData
        {
            public float waitTime;
            public string bgmSoundName;
        }
        public List<CutData> _cutDataList = new List<CutData>();

        private Animator _animator = null;
        private string _animationPrefix = string.Empty;
        private int _animationOrder = 0;
        private int _currentCutOrder = 0;
        private System.Action _synopsisEndAction = null;

        private bool _isSynopsisEnd = false;
        private bool _isInitialize = false;

		public void Initialize ()
        {
            if (_isInitialize)
            {
                return;
            }

            // Initialize hides the object until SetData shows it; the Animator is taken from this
            // object or one of its children.
            _animator = gameObject.GetComponentInChildren<Animator>();
            gameObject.SetActive(false);

            _isInitialize = true;
        }

        public void SetData(string animationPrefix, int animationOrder, System.Action endAction)
        {
            if (!_isInitialize)
            {
                Initialize();
            }

            _animationPrefix = animationPrefix;
            _animationOrder = animationOrder;
            _synopsisEndAction = endAction;

            gameObject.SetActive(true);

            NextCut();
        }

        /// <summary>
        /// 다음 Cut으로 넘어가는 Method. Button에 붙여서 사용
        /// </summary>
        public void GoToNextCut()
        {
            QUADABEX.MonoSingleton<QUADABEX.EffectAudioController>.instance.StopAllEffectAudio();
            // The pending timed call is cancelled first, so the skipped cut's timer cannot advance
            // the synopsis a second time later.
            CancelInvoke("NextCut");
            NextCut();
        }

        private void SynopsisEnd()
        {
            if (_isSynopsisEnd)
            {
                return;
            }

            _isSynopsisEnd = true;

            if (_synopsisEndAction != null)
            {
                _synopsisEndAction();
            }
        }

        private void NextCut()
        {
            // Input is blocked for BASE_BLOCKING_TIME on every advance, whether it comes from the
            // timer or from a button.
            QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.None, -1, BASE_BLOCKING_TIME);

            if (_currentCutOrder >= _cutDataList.Count)
            {
                // _isSynopsisEnd에 따라서 한번만 실행
                SynopsisEnd();
                return;
            }

            CutData currentCutData = _cutDataList[_currentCutOrder];
            if (currentCutData == null)
            {
                SynopsisEnd();
                return;
            }

            string bgmName = currentCutData.bgmSoundName;
            if (!string.IsNullOrEmpty(bgmName))
            {
                QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(bgmName, false, 1f);
            }

            string animationName = string.Format(SYNOPSIS_ANIMATION_NAME_FRAME, _animationPrefix, _animationOrder, _currentCutOrder);
            QUADABEX.Debug.LogWarning("[SynopsisControlComponent] NextCut, animationName : " + animationName);
            _animator.Play(animationName);

            // The counter moves before scheduling, so the next call reads the following cut;
            // Invoke finds the method by its string name, so renaming NextCut breaks the chain.
            ++_currentCutOrder;

            float nextTime = currentCutData.waitTime;
            Invoke("NextCut", nextTime);
        }
	}
}

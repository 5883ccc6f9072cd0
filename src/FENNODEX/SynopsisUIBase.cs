using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 시놉시스 UI 기본 클래스.
    /// </summary>
    public abstract class SynopsisUIBase : MonoBehaviour
    {
        private bool _isInitialize = false;
        
        /// <summary>
        /// 초기화가 되면 호출 된다.
        /// </summary>
        protected abstract void OnInitialize();

        /// <summary>
        /// 초기화
        /// </summary>
        public void Initialize()
        {
            // Skips OnInitialize when the flag is set; the flag is read here but not assigned in
            // this class.
            if (_isInitialize)
            {
                return;
            }

            this.OnInitialize();
        }
    }
}

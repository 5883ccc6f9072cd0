using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 로고UI 기본 클래스.
    /// </summary>
    public abstract class LogoUIBase : MonoBehaviour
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
            // Skips OnInitialize when the flag is set; the flag is set on the first call.
            if (_isInitialize)
            {
                return;
            }

            _isInitialize = true;
            this.OnInitialize();
        }
    }
}

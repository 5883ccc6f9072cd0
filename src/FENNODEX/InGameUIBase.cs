/*
 * Base for in-game UI behaviours that runs the subclass's OnInitialize only once; the flag is set
 * after it returns, so a setup that throws is retried on the next Initialize call.
 */
using QUADABEX;

namespace FENNODEX
{
    public abstract class InGameUIBase : UnityEngine.MonoBehaviour
    {
        protected const int START_DIRECTION_TWEENER_GROUP_NO = 104;
        protected const float START_DIRECTION_TWEENER_SKIP_TIME = 2.0f;

        protected bool _isInitialize = false;

        protected bool isInitialize { get { return _isInitialize; } }

        protected abstract void OnInitialize();

        public void Initialize()
        {
            if (!_isInitialize)
            {
                OnInitialize();
                _isInitialize = true;
            }
        }
    }
}

/*
 * Gives login panels a one-time setup: Initialize runs the subclass's OnInitialize only on the
 * first call, and later calls return at once.
 */
using UnityEngine;

namespace FENNODEX
{
    public abstract class LoginUIBase : MonoBehaviour
    {
        private bool _isInitialize = false;

        public void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            OnInitialize();

            _isInitialize = true;
        }

        protected abstract void OnInitialize();
    }
}

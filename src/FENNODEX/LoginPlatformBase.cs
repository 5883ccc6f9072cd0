/*
 * Common contract for login platforms: Initialize and Login store the caller's callbacks for
 * subclasses to invoke, and the defaults report not signed in with no account info. Subclasses set
 * _isInitialize themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public abstract class LoginPlatformBase
    {
        public delegate void AccountLoginInfoDelegate(List<string> accountInfoList);

        protected bool _isInitialize = false;
        protected Action _initializeEndAction;
        protected Action<bool> _loginEndAction;

        public bool isInitialize { get { return _isInitialize; } }

        #region Public Method

        public virtual void Initialize(Action initializeEndAction = null)
        {
            _initializeEndAction = initializeEndAction;
        }

        public virtual void Login(Action<bool> loginEndAction)
        {
            _loginEndAction = loginEndAction;
        }

        public virtual bool IsLogin()
        {
            return false;
        }

        /// <summary>
        /// Answers null for a platform with no account info to give; a null delegate is ignored.
        /// </summary>
        public virtual void GetAccountLoginInfo(AccountLoginInfoDelegate accountLoginInfoDelegate)
        {
            if (null == accountLoginInfoDelegate)
                return;

            accountLoginInfoDelegate.Invoke(null);
        }

        #endregion

        #region Private Method

        #endregion
    }
}

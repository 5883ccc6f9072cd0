/*
 * Selects the active login platform by type and routes login calls to it. Each type's platform is
 * created once, cached in a dictionary, and reused on later selections. IsLogin, Login and
 * GetAccountLoginInfo go to whichever platform the last InitializeLoginPlatform call chose, or
 * give a default answer when none was chosen.
 */
using System;
using System.Collections.Generic;

using QUADABEX;

namespace FENNODEX
{
    public class LoginPlatformManager : GSingleton<LoginPlatformManager>
    {
        private LoginPlatformBase _currentLoginPlatform;
        private Dictionary<LoginPlatformType, LoginPlatformBase> _loginPlatformDictionary = new Dictionary<LoginPlatformType, LoginPlatformBase>();
        private LoginPlatformType _currentLoginPlatformType;
        public LoginPlatformType currentLoginPlatformType { get { return _currentLoginPlatformType; } }

        #region Public Method

        /// <summary>
        /// Google, Apple and Guest each map to a platform class; any other value is logged and
        /// rejected.
        /// </summary>
        public void InitializeLoginPlatform(LoginPlatformType loginPlatformType, Action initializeEndAction = null)
        {
            // Cleared first so that an unknown type leaves no platform selected, while
            // _currentLoginPlatformType still records the requested type.
            _currentLoginPlatform = null;

            Debug.LogWarning("[LoginPlatformManager] InitializeLoginPlatform, loginPlatformType= " + loginPlatformType);

            _currentLoginPlatformType = loginPlatformType;

            if (_loginPlatformDictionary.ContainsKey(loginPlatformType))
            {
                _currentLoginPlatform = _loginPlatformDictionary[loginPlatformType];

                Debug.LogWarning("[LoginPlatformManager] InitializeLoginPlatform, currentLoginPlatformInitialize= " + _currentLoginPlatform.isInitialize);

                // A cached platform that is already initialized is not initialized again; its
                // callback is run directly instead.
                if (false == _currentLoginPlatform.isInitialize)
                {
                    _currentLoginPlatform.Initialize(initializeEndAction);
                }
                else
                {
                    if (null != initializeEndAction)
                    {
                        Debug.LogWarning("[LoginPlatformManager] InitializeLoginPlatform, initializeEndAction= " + initializeEndAction);
                        initializeEndAction();
                    }
                }

                return;
            }

            LoginPlatformBase loginPlatformBase = null;
            switch (loginPlatformType)
            {
                case LoginPlatformType.Google:
                    loginPlatformBase = new GoogleLoginPlatform();
                    break;
                case LoginPlatformType.Apple:
                    loginPlatformBase = new GameCenterLoginPlatform();
                    break;
                case LoginPlatformType.Guest:
                    loginPlatformBase = new GuestLoginPlatform();
                    break;
                default:
                    Debug.LogErrorWithAdditionalData("[LoginPlatformManager] InitializeLoginPlatform, Can't find type class. Type= ", loginPlatformType.ToString());
                    return;
            }

            // Add is reached only for a type not yet in the dictionary, so it cannot hit a
            // duplicate key.
            _loginPlatformDictionary.Add(loginPlatformType, loginPlatformBase);
            _currentLoginPlatform = loginPlatformBase;
            _currentLoginPlatform.Initialize(initializeEndAction);
        }

        /// <summary>
        /// Returns false when no platform is selected, as after an unknown type.
        /// </summary>
        public bool IsLogin()
        {
            if (null == _currentLoginPlatform)
                return false;

            return _currentLoginPlatform.IsLogin();
        }

        /// <summary>
        /// With no platform selected this only logs a warning, and loginEndAction is never called.
        /// </summary>
        public void Login(Action<bool> loginEndAction = null)
        {
            if (null == _currentLoginPlatform)
            {
                Debug.LogWarning("[LoginPlatformManager] Login, _currentLoginPlatform is null");
                return;
            }

            _currentLoginPlatform.Login(loginEndAction);
        }

        public void GetAccountLoginInfo(LoginPlatformBase.AccountLoginInfoDelegate accountLoginInfoDelegate)
        {
            if (null == accountLoginInfoDelegate)
                return;

            // With no platform selected the delegate gets null; otherwise the platform answers it.
            if (null == _currentLoginPlatform)
            {
                accountLoginInfoDelegate.Invoke(null);
                return;
            }

            _currentLoginPlatform.GetAccountLoginInfo(accountLoginInfoDelegate);
        }
        #endregion

        #region Private Method
        #endregion
    }
}

/*
 * Signs the player in through Google Play Games and hands out a server auth code as account login
 * info. Initialize must run first: it asks for an ID token and a server auth code and makes Play
 * Games the active social platform, which Login and IsLogin depend on. The sign-in result arrives
 * through LoginCallback, which fires the stored callback and then clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;

namespace FENNODEX
{
    public class GoogleLoginPlatform : LoginPlatformBase
    {
        private string _firstServerAuthCode = string.Empty;
        
        #region Public Method

        public GoogleLoginPlatform() { }

        public override void Initialize(Action initializeEndAction = null)
        {
            // 이미 초기화 되었음
            if (_isInitialize)
                return;

            PlayGamesClientConfiguration.Builder builder = new PlayGamesClientConfiguration.Builder();

            builder.RequestIdToken();
            builder.RequestServerAuthCode(false);

            PlayGamesClientConfiguration configuration = builder.Build();

            PlayGamesPlatform.InitializeInstance(configuration);
            // Activate makes Social.localUser a PlayGamesLocalUser, which the cast in IsLogin
            // relies on.
            PlayGamesPlatform.Activate();

            _isInitialize = true;

            base.Initialize(initializeEndAction);

            if (null != _initializeEndAction)
                _initializeEndAction.Invoke();
        }

        /// <summary>
        /// Returns without calling loginEndAction when the platform is not initialized or is
        /// already signed in, so callers waiting on it should check IsLogin first.
        /// </summary>
        public override void Login(Action<bool> loginEndAction)
        {
            if (false == _isInitialize)
                return;

            if (IsLogin())
                return;

            base.Login(loginEndAction);

            Social.localUser.Authenticate(LoginCallback);
        }
        public override bool IsLogin()
        {
            if (false == _isInitialize)
                return false;

            var playerLogin = Social.localUser as PlayGamesLocalUser;

            return playerLogin.authenticated;
        }

        public override void GetAccountLoginInfo(LoginPlatformBase.AccountLoginInfoDelegate accountLoginInfoDelegate)
        {
            if (null == accountLoginInfoDelegate)
                return;

            if (false == _isInitialize)
            {
                accountLoginInfoDelegate.Invoke(null);
                return;
            }

            if (false == IsLogin())
            {
                accountLoginInfoDelegate.Invoke(null);
                return;
            }

            List<string> tempList = new List<string>();
            // The first code is read synchronously and cached. Once it is cached, every later call
            // requests a fresh code and answers asynchronously; in either case the list holds one
            // code.
            if (string.IsNullOrEmpty(_firstServerAuthCode))
            {
                _firstServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();
                tempList.Add(_firstServerAuthCode);
                accountLoginInfoDelegate.Invoke(tempList);
            }
            else
            {
                PlayGamesPlatform.Instance.GetAnotherServerAuthCode(true, (authCode) =>
                {
                    tempList.Add(authCode);

                    accountLoginInfoDelegate.Invoke(tempList);

                    return;
                });
            }
        }

        #endregion

        #region Private Method

        private void LoginCallback(bool result)
        {
            if (null != _loginEndAction)
                _loginEndAction.Invoke(result);

            // Clearing means a stored action fires for at most one Authenticate result.
            _loginEndAction = null;
        }

        #endregion
    }
}

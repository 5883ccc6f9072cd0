/*
 * Treats a guest ID kept in EncryptedPlayerPrefs under LOGIN_GUEST_ID as the login. IsLogin checks
 * only that this ID is non-empty, and GetAccountLoginInfo returns it as a one-item list. Login
 * asks the signin/guest endpoint for an ID, and ResponseGuestSignIn stores it before reporting.
 * Once an ID is stored, IsLogin stays true, so Login returns early without calling its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class GuestLoginPlatform : LoginPlatformBase
    {
        #region Public Method

        public GuestLoginPlatform() { }

        public override void Initialize(Action initializeEndAction = null)
        {
            // 이미 초기화 되었음
            if (_isInitialize)
                return;

            // Guest login needs no setup, so initialization only marks the platform ready and runs
            // the callback at once.
            _isInitialize = true;

            base.Initialize(initializeEndAction);

            if (null != _initializeEndAction)
                _initializeEndAction.Invoke();
        }

        public override void Login(Action<bool> loginEndAction)
        {
            if (_isInitialize == false)
                return;

            if (IsLogin())
                return;

            base.Login(loginEndAction);

            HTTPRequest request = new HTTPRequest("signin/guest");
            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(request, ResponseGuestSignIn);
        }

        public override bool IsLogin()
        {
            if (_isInitialize == false)
                return false;
            
            var id = EncryptedPlayerPrefs.GetString("LOGIN_GUEST_ID");
            return false == string.IsNullOrEmpty(id);
        }

        public override void GetAccountLoginInfo(AccountLoginInfoDelegate accountLoginInfoDelegate)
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

            var id = EncryptedPlayerPrefs.GetString("LOGIN_GUEST_ID");
            List<string> listString = new List<string>();

            listString.Add(id);

            accountLoginInfoDelegate.Invoke(listString);
        }
        #endregion

        #region Private Method

        private void ResponseGuestSignIn(HTTPResponse res, params object[] param)
        {
            IDictionary<string, HTTPResponse> dicRes = res.DecodeDic();

            // resState is true when the response's id is empty; only in that case is nothing
            // stored and the callback given false.
            bool resState = res.IsEmpty("id");

            if (false == resState)
            {
                string id = res.DecodeStr("id");
                EncryptedPlayerPrefs.SetString("LOGIN_GUEST_ID", id);
            }

            if (null != _loginEndAction)
                _loginEndAction.Invoke(!resState);
        }

        #endregion
    }
}

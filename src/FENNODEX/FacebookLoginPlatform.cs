/*
 * Wraps the Facebook Unity SDK behind the login platform base class. Initialize starts the SDK, or
 * reactivates it if it is already running; Login asks for read permissions; GetAccountLoginInfo
 * hands the current user id and token to a callback. Results arrive through callbacks, so until
 * Initialize has run, Login does nothing, IsLogin returns false and GetAccountLoginInfo passes
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
	public class FacebookLoginPlatform : LoginPlatformBase
	{
		public override void Initialize(System.Action initializeEndAction = null)
		{
			if(_isInitialize == true)
				return;

			if(Facebook.Unity.FB.IsInitialized == false)
				Facebook.Unity.FB.Init(InitializeCallback, OnHideUnity);
			else
				Facebook.Unity.FB.ActivateApp();

			// The flag is set as soon as init is requested, not when InitializeCallback fires, so
			// a second call returns early even while the SDK is still starting.
			_isInitialize = true;
			base.Initialize(initializeEndAction);
		}

		public override void Login(System.Action<bool> loginEndAction)
		{
			if(_isInitialize == false)
				return;

			if(IsLogin() == true)
				return;

			base.Login(loginEndAction);

			var perms = new List<string>(){"public_profile", "email", "user_friends"};
			// AuthCallback handles the result and reads success from FB.IsLoggedIn rather than
			// from the result object.
			Facebook.Unity.FB.LogInWithReadPermissions(perms, AuthCallback);
		}

		public override bool IsLogin()
		{
			if(_isInitialize == false)
				return false;

			return Facebook.Unity.FB.IsLoggedIn;
		}

		public override void GetAccountLoginInfo(AccountLoginInfoDelegate accountLoginInfoDelegate)
		{
			if(accountLoginInfoDelegate == null)
				return;

			if(_isInitialize == false)
			{
				accountLoginInfoDelegate(null);
				return;
			}

			if(IsLogin() == false)
			{
				accountLoginInfoDelegate(null);
				return;
			}
			
			List<string> accountInfoList = new List<string>();
			Facebook.Unity.AccessToken accessToken = Facebook.Unity.AccessToken.CurrentAccessToken;
			if(accessToken == null)
			{
				accountLoginInfoDelegate(null);
				return;
			}
			
			// The list order is fixed: index 0 is the user id and index 1 is the access token
			// string.
			accountInfoList.Add(accessToken.UserId);
			accountInfoList.Add(accessToken.TokenString);
			accountLoginInfoDelegate(accountInfoList);
		}

		private void InitializeCallback()
		{
			if(Facebook.Unity.FB.IsInitialized == true)
				Facebook.Unity.FB.ActivateApp();
			else
				QUADABEX.Debug.Log("[FacebookLoginPlatform] InitializeCallback, Failed to Initialize the Facebook SDK");
			
			if(_initializeEndAction != null)
				_initializeEndAction();
		}
		
		/// <summary>
		/// Freezes game time while the Facebook UI covers the game and restores normal speed when
		/// the game is shown again.
		/// </summary>
		private void OnHideUnity(bool isGameShown)
		{
			if(isGameShown == false)
				Time.timeScale = 0.0f;
			else
				Time.timeScale = 1.0f;
		}

		private void AuthCallback(Facebook.Unity.ILoginResult result)
		{
			if(Facebook.Unity.FB.IsLoggedIn == false)
				QUADABEX.Debug.Log("[FacebookLoginPlatform] AythCallback, User cancelled login");
			
			if(_loginEndAction != null)
				_loginEndAction(Facebook.Unity.FB.IsLoggedIn);
			
			// Clearing the callback makes it single-use, so a later auth callback cannot report to
			// an old caller.
			_loginEndAction = null;
		}
	}
}

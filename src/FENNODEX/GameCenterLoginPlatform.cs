/*
 * Signs a player in through Game Center and keeps the returned identity signature in static
 * storage for later hand-off. Login authenticates the Unity local user first if needed, then
 * requests a signature. The static OnSucceeded or OnFailed callback fills the shared auth data and
 * invokes the stored completion callback. IsLogin treats a non-empty public key URL as signed in,
 * and GetAccountLoginInfo hands the fields out as a string list only after Initialize has run and
 * a signature has arrived.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;

namespace FENNODEX
{
#region GameCenterLoginPlatform	
	/// <summary>
	/// Game center login platform.
	/// </summary>
	public class GameCenterLoginPlatform : LoginPlatformBase 
	{	
		/// <summary>
		/// Static so the static native callbacks can write to it, which means every instance shares
		/// one set of auth fields.
		/// </summary>
		public static GameCenterAuthData _gameCenterAuthData = new GameCenterAuthData();
		/// <summary>
		/// Held statically because the result callbacks are static and carry no instance; each path
		/// clears it so a completion fires at most once per request.
		/// </summary>
		public static Action<bool> _loginChildEndAction = null;

		#region validation
		/// <summary>
		/// Need validation.
		/// </summary>
		public class GameCenterAuthData
		{
			public string playerID;
			public string publicKeyUrl;
			public System.UInt64 timeStamp;
			public string signature;
			public string salt;
			public string alias;
			public string bundleID;
		}
		#endregion
		
		public GameCenterLoginPlatform() : base() { }
		
		/// <summary>
		/// Initialize the specified initializeEndAction.
		/// </summary>
		/// <param name="initializeEndAction">Initialize end action.</param>
		public override void Initialize(Action initializeEndAction = null)
		{	
			// A repeat call returns here without clearing stored signature data and without
			// invoking initializeEndAction.
			if(_isInitialize)
			{
				return;
			}

			_gameCenterAuthData.playerID = string.Empty;
			_gameCenterAuthData.publicKeyUrl = string.Empty;
			_gameCenterAuthData.timeStamp = 0;
			_gameCenterAuthData.signature = string.Empty;
			_gameCenterAuthData.salt = string.Empty;
			_gameCenterAuthData.alias = string.Empty;
			_gameCenterAuthData.bundleID = string.Empty;
			_isInitialize = true;

			base.Initialize(initializeEndAction);
			
			if(_initializeEndAction != null)
			{
				_initializeEndAction();
			}
		}

		public override void Login(Action<bool> loginEndAction)
		{	
			if(!_isInitialize)
			{
				return;
			}
			
			// Both early returns leave loginEndAction uncalled, so a caller waiting on it gets no
			// answer when uninitialized or already signed in.
			if(IsLogin())
			{
				return;
			}

			base.Login(loginEndAction);
			_loginChildEndAction = loginEndAction;

			// An already authenticated local user skips straight to signature generation.
			if(Social.localUser.authenticated){
				QUADABEX.GameCenterSignature.Generate(OnSucceeded, OnFailed);
			}
			else{
				Social.localUser.Authenticate(OnLocalAuthenticateResult);
			}
		}

		private void OnLocalAuthenticateResult(bool success)
		{
			if (success)
			{
				QUADABEX.Debug.Log("[GameCenterLoginPlatform] OnLocalAuthenticateResult, LocalAuthenticate success!");
				QUADABEX.GameCenterSignature.Generate(OnSucceeded, OnFailed);
			}
			else
			{
				QUADABEX.Debug.LogError("[GameCenterLoginPlatform] OnLocalAuthenticateResult, LocalAuthentificate failed.");
				// Copied and cleared before invoking, so a Login started from inside the callback
				// keeps its new end action.
				Action<bool> endAction = _loginChildEndAction;
				_loginChildEndAction = null;
				if(endAction != null)
				{
					endAction(false);
				}
			}
		}

		/// <summary>
		/// Needed under AOT compilation so this static method can be passed to native code as a
		/// callback.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(QUADABEX.GameCenterSignature.OnSucceeded))]
		static void OnSucceeded(string publicKeyUrl_, System.UInt64 timeStamp_, string signature_, string salt_, string playerID_, string alias_, string bundleID_)
		{	
			_gameCenterAuthData.playerID = playerID_;
			_gameCenterAuthData.publicKeyUrl = publicKeyUrl_;
			_gameCenterAuthData.timeStamp = timeStamp_;
			_gameCenterAuthData.signature = signature_;
			_gameCenterAuthData.salt = salt_;
			_gameCenterAuthData.alias = alias_;
			_gameCenterAuthData.bundleID = bundleID_;

			if(_loginChildEndAction != null)
			{
				_loginChildEndAction(true);
			}

			_loginChildEndAction = null;
		}

		[AOT.MonoPInvokeCallback(typeof(QUADABEX.GameCenterSignature.OnFailed))]
		static void OnFailed(string reason)
		{	
			QUADABEX.Debug.LogErrorWithAdditionalData("[GameCenterLoginPlatform] OnFailed, GameCenter login failed reason= ", reason);
			Action<bool> endAction = _loginChildEndAction;
			_loginChildEndAction = null;
			if(endAction != null)
			{
				endAction(false);
			}
		}

		public override bool IsLogin()
		{
			if(!_isInitialize)
			{
				return false;
			}
			
			// The URL is only reset by the first Initialize, so it stays set once a signature has
			// arrived.
			if(String.IsNullOrEmpty(_gameCenterAuthData.publicKeyUrl))
			{
				return false;
			}
			
			return true;
		}
		
		public override void GetAccountLoginInfo(AccountLoginInfoDelegate accountLoginInfoDelegate)
		{	
			if(accountLoginInfoDelegate == null)
			{
				return;
			}
			
			if(!_isInitialize)
			{
				accountLoginInfoDelegate(null);
				return;
			}
			
			if(!IsLogin())
			{
				accountLoginInfoDelegate(null);
				return;
			}
			
			// Consumers read by position: playerID, publicKeyUrl, signature, salt, then timeStamp
			// as a decimal string; alias and bundleID are not included.
			List<string> infoList = new List<string>();
			infoList.Add(_gameCenterAuthData.playerID);
			infoList.Add(_gameCenterAuthData.publicKeyUrl);
			infoList.Add(_gameCenterAuthData.signature);
			infoList.Add(_gameCenterAuthData.salt);
			infoList.Add(_gameCenterAuthData.timeStamp.ToString());
			
			accountLoginInfoDelegate(infoList);
		}

		private void OnHideUnity(bool isGameShown)
		{
			// A timeScale of 0 freezes scaled time while the game is hidden, and 1 restores normal
			// speed.
			if (!isGameShown)
			{	
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = 1;
			}
		}
	}
#endregion
}

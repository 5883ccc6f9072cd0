// Stand-in for Google Play Games for Unity (GooglePlayGames): no account is signed in unless a test sets one.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		/// <summary>
		/// TEST HOOK: the server auth code of the account that signs in; null (the default) means
		/// no account signs in.
		/// </summary>
		public static string testServerAuthCode;

		public static PlayGamesPlatform Instance { get; private set; }

		private readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();
		public ILocalUser localUser { get { return _localUser; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform();
		}

		/// <summary>
		/// Makes Play Games the platform behind Social.localUser.
		/// </summary>
		public static void Activate()
		{
			if(Instance == null)
				Instance = new PlayGamesPlatform();
			Social.Active = Instance;
		}

		public string GetServerAuthCode()
		{
			return _localUser.authenticated ? testServerAuthCode : null;
		}

		public void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback)
		{
			callback(GetServerAuthCode());
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = PlayGamesPlatform.testServerAuthCode != null;
			callback(authenticated);
		}
	}
}

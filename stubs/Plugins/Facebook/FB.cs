// Stand-in for the Facebook SDK for Unity (Facebook.Unity): it initialises, and no user is logged in (a login is cancelled) unless a test sets one.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result);

	public enum HttpMethod { GET }

	public interface ILoginResult { }
	public interface IGraphResult { Texture2D Texture { get; } }
	public interface IAppLinkResult { string Url { get; } }

	// No picture and no app link come back here.
	class Result : ILoginResult, IGraphResult, IAppLinkResult
	{
		public Texture2D Texture { get { return null; } }
		public string Url { get { return string.Empty; } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>
		/// TEST HOOK: only a test's own call signs a user in; a null userId logs out.
		/// </summary>
		public static void SetLoggedInUserForTest(string userId, string tokenString)
		{
			AccessToken.CurrentAccessToken = userId == null ? null : new AccessToken { UserId = userId, TokenString = tokenString };
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if(onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp() { }

		/// <summary>
		/// The user cancels the login dialog, so the logged-in state stays as it was.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if(callback != null)
				callback(new Result());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
		{
			if(callback != null)
				callback(new Result());
		}

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			if(callback != null)
				callback(new Result());
		}
	}
}

/*
 * Picks a platform push backend on first initialization or first pause, then gates adds and
 * removals on whether a backend exists and pushes are enabled. When the app pauses with pushes
 * enabled, every stored alarm is registered with the backend. On resume, and once at startup, all
 * registrations are removed, so registrations only persist between a pause and the next resume.
 */
using UnityEngine;

namespace QUADABEX
{
	public class LocalPushManager : MonoSingleton<LocalPushManager>
	{
		private const string LOCAL_PUSH_ENABLE_KEY = "LocalPushEnable";

		private LocalPushBase _localPush;

		private bool _isReadyPlugin;

		private bool _isInitialize;

		/// <summary>
		/// Starts false, so adds return 0 and pauses register nothing until the setter is called.
		/// </summary>
		private bool _isLocalPushEnable;

		public bool isLocalPushEnable
		{
			set
			{
				this._isLocalPushEnable = value;
			}
		}

		public LocalPushManager()
		{
		}

		public int AddPushAlarmData(string pushTitle, string pushDescription, int pushLaunchMillisecond, int pushRegisterID = 0)
		{
			// Returns 0 without storing an alarm when there is no backend or pushes are disabled.
			if (!this._isReadyPlugin)
			{
				return 0;
			}
			if (!this._isLocalPushEnable)
			{
				return 0;
			}
			return this._localPush.AddPushAlarmData(pushTitle, pushDescription, pushLaunchMillisecond, pushRegisterID);
		}

		private void Initialize()
		{
			if (this._isInitialize)
			{
				return;
			}
			RuntimePlatform platform = Application.platform;
			if (platform == RuntimePlatform.Android)
			{
				this._localPush = new LocalPushForAndroid();
				this._isReadyPlugin = true;
			}
			else if (platform == RuntimePlatform.IPhonePlayer)
			{
				this._localPush = new LocalPushForiOS();
				this._isReadyPlugin = true;
			}
			else if (platform == RuntimePlatform.TizenPlayer)
			{
				this._isReadyPlugin = false;
			}
			else
			{
				this._isReadyPlugin = false;
			}
			// Other platforms leave _localPush null, so every later use checks _isReadyPlugin
			// first.
			if (!this._isReadyPlugin)
			{
				return;
			}
			this._localPush.Initialize();
			// Clears any registrations still present when the app starts.
			this._localPush.RemoveRegisterAllPushAlarm();
			this._isInitialize = true;
		}

		public bool IsReadyLocalPushPlugin()
		{
			if (!this._isReadyPlugin)
			{
				return false;
			}
			return this._isReadyPlugin;
		}

		private void OnApplicationPause(bool paused)
		{
			// A pause can arrive before OnInitialize, so initialize lazily here; a repeated
			// Initialize returns early once it has succeeded.
			if (!this._isInitialize)
			{
				this.Initialize();
			}
			if (!this._isReadyPlugin)
			{
				return;
			}
			if (paused)
			{
				if (this._isLocalPushEnable)
				{
					this._localPush.RegisterAllPushAlarm();
				}
			}
			else
			{
				// Resuming drops registrations; the next pause registers them again.
				this._localPush.RemoveRegisterAllPushAlarm();
			}
		}

		protected override void OnInitialize()
		{
			this.Initialize();
		}

		public void RemovePushAlarmData(int pushRegisterID)
		{
			if (!this._isReadyPlugin)
			{
				return;
			}
			this._localPush.RemovePushAlarmData(pushRegisterID);
		}
	}
}

using UnityEngine;

namespace QUADABEX
{
	/// <summary>
	/// Android bridge that forwards alarms to a native Java object; Init must run before any
	/// register or remove call, since those use the object it creates.
	/// </summary>
	public class LocalPushForAndroid : LocalPushBase
	{
		private AndroidJavaObject _androidNativeObject;

		public LocalPushForAndroid()
		{
		}

		protected override void Init()
		{
			Debug.LogWarning("[LocalPushForAndroid] Init, AndroidLocalPush");
			this._androidNativeObject = new AndroidJavaObject("com.sellevik.localpush.ParanoidPushManager", new object[0]);
		}

		protected override void RegisterPushAlarm(QUADABEX.LocalPushBase.BasePushAlarmInfo pushAlarm)
		{
			// Argument order must match the native RegisterAlarm signature: id, delay in
			// milliseconds from now, title, description. The delay runs to the stored launch time,
			// as registering comes later than the add (on pause, or in a later session).
			this._androidNativeObject.Call("RegisterAlarm", new object[] { pushAlarm._pushRegisterID, (int)(System.DateTime.Parse(pushAlarm._pushLaunchTime) - System.DateTime.Now).TotalMilliseconds, pushAlarm._pushTitle, pushAlarm._pushDescription });
		}

		protected override void RemoveRegisterPushAlarm(int registerPushID)
		{
			this._androidNativeObject.Call("RemoveAlarm", new object[] { registerPushID });
		}
	}
}

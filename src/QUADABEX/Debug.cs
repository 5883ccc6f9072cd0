/*
 * Wraps Unity logging so that ordinary logs, warnings and debug drawing appear only when
 * PJConfigHandler reports a non-live build or, for most of these methods, debug mode. LogError and
 * LogErrorWithAdditionalData write to the console with no such check and also send a Unity
 * Analytics custom event built in one reused dictionary. A separate in-memory buffer collects
 * messages while the reporter is on and is written to a file under the persistent data path on
 * export. Each gated call reads the GSingleton PJConfigHandler instance, so its settings at that
 * moment decide the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using Object = UnityEngine.Object;

namespace QUADABEX
{
	/// <summary>
	/// Inside QUADABEX this name hides UnityEngine.Debug, so the wrappers below must call
	/// UnityEngine.Debug by its full name.
	/// </summary>
	public static class Debug
	{
		private const string ANALYTICS_EVENT_NAME = "CNALogError";
		private const string TOTAL_ERROR_EVENT_NAME = "CNALogError_Total";

		/// <summary>
		/// Shared by both error methods; it is cleared and refilled on each call, so it only ever
		/// holds the latest error's payload.
		/// </summary>
		private static Dictionary<string, object> _analyticsDataDictionary = new Dictionary<string, object> ();

		/// <summary>
		/// Filled by LogSave and emptied after each successful export in ExportSaveLog.
		/// </summary>
		public static List<string> saveLogList = new List<string>();
		public static void LogSave (string message)
		{
			if (GSingleton <PJConfigHandler>.instance.IsReporterOn()) 
			{
				saveLogList.Add (message);
			}
		}
		public static void ExportSaveLog (string addedFileName)
		{
			if (GSingleton <PJConfigHandler>.instance.IsReporterOn()) 
			{
				string exportFolderPath = String.Empty;
				exportFolderPath = UnityEngine.Application.persistentDataPath + "/play_log";

				if (!Directory.Exists( exportFolderPath ))
					Directory.CreateDirectory( exportFolderPath );

				// The file name is built from the local time, to the second, and addedFileName.
				string fileName = Util.StringFormat("/",DateTime.Now.ToString( "yyyyMMdd_HH_mm_ss" ), "_" + addedFileName);

				// StreamWriter creates or overwrites the file; the list is cleared only after
				// Close, so an exception while writing leaves the buffered messages in place.
				StreamWriter file = new StreamWriter( exportFolderPath + fileName );

				for(int i = 0; i < saveLogList.Count; i++) 
				{
					file.WriteLine(saveLogList[i]);
				}

				file.Close();

				saveLogList.Clear();
			}
		}

		/// <summary>
		/// Unlike the other gated methods, this overload ignores IsDebug and logs only when not
		/// live.
		/// </summary>
		public static void Log(object message)
		{
			if(GSingleton<PJConfigHandler>.instance.IsLive() == false) 
			{
				UnityEngine.Debug.Log(message);
			} 
		}

		public static void Log(object message, Object context)
		{
			if(GSingleton<PJConfigHandler>.instance.IsLive() == false ||
				GSingleton<PJConfigHandler>.instance.IsDebug()) 
			{
				UnityEngine.Debug.Log(message, context);
			} 
		}

		/// <summary>
		/// 에러는 라이브에서도 동작 해야 한다. 
		/// 에러는 라이브에서 에러 분석을 수집해야 한다.
		/// </summary>
		public static void LogError(object message)
		{
			LogError(message, null);
		}

		public static void LogError(object message, Object context)
		{
			UnityEngine.Debug.LogError(message, context);

			_analyticsDataDictionary.Clear();

			// The message text is used as the analytics key, with the context's text or an empty
			// string as its value, and a second entry under TOTAL_ERROR_EVENT_NAME repeats the
			// message so every error also shares one key.
			if (context == null)
				_analyticsDataDictionary.Add(message.ToString(),string.Empty);
			else
				_analyticsDataDictionary.Add(message.ToString(),context.ToString());
			_analyticsDataDictionary.Add(TOTAL_ERROR_EVENT_NAME,message.ToString());

			Analytics.CustomEvent(ANALYTICS_EVENT_NAME, _analyticsDataDictionary);
		}

		/// <summary>
		/// Appends additionalData's text to the console line instead of passing a Unity context
		/// object; the analytics payload has the same shape as in LogError.
		/// </summary>
		public static void LogErrorWithAdditionalData(object message, object additionalData = null)
		{
			if (additionalData == null)
				UnityEngine.Debug.LogError (message + "\t additionalData= null");
			else
				UnityEngine.Debug.LogError (message + "\t additionalData= " + additionalData.ToString());

			_analyticsDataDictionary.Clear();

			if (additionalData == null)
				_analyticsDataDictionary.Add(message.ToString(),string.Empty);
			else
				_analyticsDataDictionary.Add(message.ToString(),additionalData.ToString());
			_analyticsDataDictionary.Add(TOTAL_ERROR_EVENT_NAME,message.ToString());

			Analytics.CustomEvent(ANALYTICS_EVENT_NAME, _analyticsDataDictionary);
		}

		/// <summary>
		/// static & singleton 등에 접근하여 Config 체크를 할 수 없는 경우. 로컬에서만 출력 하는 경우 주의 하세요. (코드에서 잘 사용 하지 않아야 합니다.)
		/// </summary>
		public static void LogErrorOnLocal(object message, Object context = null)
		{
			// Writes straight to the Unity console without reading PJConfigHandler or sending
			// analytics.
			UnityEngine.Debug.LogError(message, context);
		}

		public static void LogWarning(object message)
		{
			if(GSingleton<PJConfigHandler>.instance.IsLive() == false ||
				GSingleton<PJConfigHandler>.instance.IsDebug()) 
			{
				UnityEngine.Debug.LogWarning(message.ToString());
			} 
		}

		public static void LogWarning(object message, Object context)
		{
			if(GSingleton<PJConfigHandler>.instance.IsLive() == false ||
				GSingleton<PJConfigHandler>.instance.IsDebug()) 
			{
				UnityEngine.Debug.LogWarning(message.ToString(), context);
			} 
		}

		/// <summary>
		/// No live check and no analytics event.
		/// </summary>
		public static void LogException(Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
		{
			if(GSingleton<PJConfigHandler>.instance.IsLive() == false ||
				GSingleton<PJConfigHandler>.instance.IsDebug()) 
			{
				UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
			} 
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
		{
			if(GSingleton<PJConfigHandler>.instance.IsLive() == false ||
				GSingleton<PJConfigHandler>.instance.IsDebug()) 
			{
				UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
			} 
		}

		/// <summary>
		/// Throws a bare Exception with no message in every build, live or not.
		/// </summary>
		public static void Assert(bool condition)
		{
			if(!condition)
			{
				throw new Exception();
			}
		}
	}
}

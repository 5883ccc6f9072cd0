/*
 * Decides whether a maintenance window is active by downloading a JSON notice chosen by the
 * current localizing value and comparing its start and end times with the clock. CheckMaintenance
 * starts the download as a coroutine, and the result arrives only through the callback, later.
 * Title, mention and the time string are filled from the same download. A flag refuses a check
 * while another is running.
 */
namespace FENNODEX
{
    using System;
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

	using JsonFx.Json;

    public class MaintenaceManager : QUADABEX.MonoSingleton<MaintenaceManager>
    {
		/// <summary>
		/// Formatted with the localizing value from the string table loader, so each localizing
		/// value has its own notice file.
		/// </summary>
		private const string MAINTENACE_PATH = "https://maintenance.example/maintenance_{0}.json";

		#region Property
		private string _maintenanceTitle = string.Empty;
		public string maintenanceTitle
		{
			get
			{
				return _maintenanceTitle;
			}
		}
		
		private string _maintenanceMention = string.Empty;
		public string maintenanceMention
		{
			get
			{
				return _maintenanceMention;
			}
		}
		#endregion // Property

		/// <summary>
		/// Left at default DateTime until a download succeeds, so GetMaintenanceTimeString only
		/// means something afterwards.
		/// </summary>
		private DateTime _maintenanceStartTime;
		private DateTime _maintenanceEndTime;

		public string GetMaintenanceTimeString()
		{
			// ToShortTimeString follows the current culture and drops the date, so a window
			// crossing midnight shows only two clock times.
			string timeString = _maintenanceStartTime.ToShortTimeString() + " ~ " + _maintenanceEndTime.ToShortTimeString();
			return timeString;
		}

		private bool _isCheckingMaintenance = false;
		public void CheckMaintenance(DateTime currentTime, Action<bool> checkEndAction)
		{
			if (_isCheckingMaintenance == true)
			{
				QUADABEX.Debug.LogError("[MaintenanceManager] CheckMaintenance, Already checking maintenance.");
				return;
			}
			
			// A null callback is rejected here, so the coroutine calls it without checking.
			if (checkEndAction == null)
			{
				QUADABEX.Debug.LogError("[MaintenanceManager] CheckMaintenance, checkEndAction is null.");
				return;
			}

			// In debug configuration the callback gets false at once and no download starts.
			if (PJConfigHandler.instance.IsDebug() == true)
			{
				checkEndAction(false);
				return;
			}

			// The coroutine is started by method name, so renaming DownloadMaintenanceData without
			// changing this string stops the check from running.
			StartCoroutine("DownloadMaintenanceData", checkEndAction);
		}

        private System.Collections.IEnumerator DownloadMaintenanceData(Action<bool> checkEndAction)
        {
            _isCheckingMaintenance = true;
			string url = string.Format(MAINTENACE_PATH, TableSingleton<QUADABEX.StringTableLoader>.instance.localizing.ToString());
            WWW maintenaceFile = new WWW(url);

            yield return maintenaceFile;

            // On failure a popup whose button quits the application is shown, and the coroutine
            // ends without calling checkEndAction and without resetting _isCheckingMaintenance.
            if (string.IsNullOrEmpty(maintenaceFile.error) == false)
            {
				QUADABEX.GlobalMessagePopup.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, 
				                                         QUADABEX.TableUIString.GetUIString(405), 
				                                         QUADABEX.TableUIString.GetUIString(736),
				                                         QUADABEX.TableUIString.GetUIString(311), //"확인"
				                                         Application.Quit);

				QUADABEX.Debug.LogErrorWithAdditionalData("[MaintenaceManager] DownloadMaintenanceData, www has error. error= ", maintenaceFile.error);

				yield break;
            }

			// The notice must be a flat JSON object of strings with startDate, endDate, title and
			// mention keys; a missing key makes the Dictionary indexer throw.
			Dictionary<string,string> jsonDataDictionary = JsonReader.Deserialize<Dictionary<string, string>>(maintenaceFile.text);
			_maintenanceStartTime = Util.ConvertUnixTimeToDateTime(jsonDataDictionary["startDate"]);
			_maintenanceEndTime = Util.ConvertUnixTimeToDateTime(jsonDataDictionary["endDate"]);
			_maintenanceTitle = jsonDataDictionary["title"];
			_maintenanceMention = jsonDataDictionary["mention"];

			// The callback runs before the flag is cleared, so a CheckMaintenance call made from
			// inside the callback is refused.
			CheckMaintenanceTime(checkEndAction);
			_isCheckingMaintenance = false;
		}
		
		private void CheckMaintenanceTime(Action<bool> checkEndAction)
		{
			bool isStart = Util.IsTimeOver(_maintenanceStartTime);
			bool isEnd = Util.IsTimeOver(_maintenanceEndTime);
			// 점검 시작 시간보다 큰 경우
			// 점검 종료 시간보다 작은 경우
			bool isProgressMaintenance = (isStart == true && isEnd == false);

			QUADABEX.Debug.Log("[Maintenance] CheckMaintenanceTime, isProgressMaintenance= " + isProgressMaintenance);
			checkEndAction(isProgressMaintenance);
		}
    }
}

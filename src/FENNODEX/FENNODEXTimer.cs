/*
 * Counts down to an end time on the lobby server clock, passing the remaining time to a tick
 * callback and running end callbacks once it reaches zero. StartTimer sets the running and set
 * flags and starts the WaitingTimer coroutine by its name string. OnEnable restarts that loop only
 * while both flags hold, so ReleaseTimer keeps it from resuming.
 */
namespace FENNODEX {
	using System;
	using System.Collections;
	using UnityEngine;

	public class FENNODEXTimer : MonoBehaviour
	{
		DateTime			_endTime;
		bool				_isTimeStop		= true;
		System.Action<TimeSpan>			_timerAction;
		System.Action					_endAction;
		bool				_isTimerSetting;

		public bool			isPlayTimer {
			get {
				return _isTimeStop == false;
			}
		}

		public void SetTimerAction(System.Action<TimeSpan> action)
		{
			_timerAction = action;
		}

		/// <summary>
		/// Replaces any earlier end actions; with no arguments they are cleared.
		/// </summary>
		public void SetTimeEndAction(params System.Action[] param)
		{
			_endAction = null;

			if (param.Length <= 0) {
				return;
			}

			for (int i = 0; i < param.Length; i++) {
				_endAction += param[i];
			}
		}

		public void StartTimer(DateTime endTime, int adjustMilliSecond = 0)
		{
			DateTime adjustedEndTime = endTime.AddMilliseconds(adjustMilliSecond);


			// An end time already past returns here without running end actions or changing state.
			if (ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, adjustedEndTime))
			{
				QUADABEX.Debug.LogWarning("[Timer] StartTimer, _endTime is over");
				return;
			}


			_endTime			= adjustedEndTime;
			_isTimeStop			= false;
			_isTimerSetting		= true;
			
			StopCoroutine("WaitingTimer");

			// The flags stay set, so OnEnable starts the loop later.
			if (gameObject.activeInHierarchy == false) {
				QUADABEX.Debug.LogWarning("[FENNODEXTimer] StartTimer, Can't start timer. Object inactive! Name= " + name);
				return;
			}

			StartCoroutine("WaitingTimer");
		}

		public void ReleaseTimer()
		{
			_isTimerSetting = false;
			StopTimer();
		}

		public void StopTimer()
		{
			if (_isTimeStop)
			{
				return;
			}

			_isTimeStop		= true;

			StopCoroutine("WaitingTimer");
		}

		void OnDisable()
		{
			StopCoroutine("WaitingTimer");
		}

		void OnEnable()
		{
			if (_isTimeStop == false && _isTimerSetting == true) {
				StartCoroutine("WaitingTimer");
			}
		}

		public TimeSpan GetRemaningTime()
		{
			return _endTime - ServerTimeManager.instance.GetServerTime(ServerType.kLobby);
		}

		IEnumerator WaitingTimer()
		{
			while (true)
			{
				TimeSpan			_elapsedTime	= _endTime - ServerTimeManager.instance.GetServerTime(ServerType.kLobby);

				if (_timerAction != null)
				{
					_timerAction(_elapsedTime);
				}

				if (_elapsedTime.TotalMilliseconds > 0)
				{
					// Waits only the sub-second part: with 5.3 s left it waits 0.3 s, so later
					// ticks land near whole seconds.
					yield return new WaitForSeconds(_elapsedTime.Milliseconds * 0.001f);
				}
				else
				{
					if (_endAction != null)
					{
						_endAction();
					}

					_isTimeStop		= true;
					break;
				}

				yield return null;
			}
		}
	}
}

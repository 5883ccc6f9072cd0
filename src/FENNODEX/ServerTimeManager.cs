/*
 * Keeps, per server type, the offset between a server's clock and local DateTime.UtcNow, so server
 * time can be estimated later without another request. SetServerTimeGap must run for a type first;
 * until then GetServerTime, GetMidNightTime and IsTimeOver fall back to local UTC.
 */
namespace FENNODEX
{
	using System;
	using System.Collections.Generic;
	using QUADABEX;
	
	public class ServerTimeManager : GSingleton<ServerTimeManager>
	{
		public class ServerTimeUnitData
		{
			private double _serverGapMillieSecond = 0;

			public ServerTimeUnitData()
			{
				;
			}

			public DateTime GetServerTime()
			{
				DateTime resultTime = DateTime.UtcNow.AddMilliseconds(_serverGapMillieSecond);
				return resultTime;
			}

			public void SetServerTimeGap(string serverTime_)
			{
				DateTime serverTime = Util.ConvertUnixTimeToDateTime(serverTime_);
				// Example: a server time of 10:00:05 read while local UTC is 10:00:00 gives a gap
				// of 5000 ms, and GetServerTime then adds 5 seconds to UtcNow.
				TimeSpan timeSpan = serverTime - DateTime.UtcNow;
				_serverGapMillieSecond = timeSpan.TotalMilliseconds;

				QUADABEX.Debug.Log("[ServerTimeUnitData] SetServerTimeGap, Gap(ms)= " + _serverGapMillieSecond);
			}
		}

		private Dictionary<ServerType, ServerTimeUnitData> _serverTimeUnitDataDictionary = new Dictionary<ServerType, ServerTimeUnitData>();

		public void SetServerTimeGap(ServerType serverType, string serverTime)
		{
			ServerTimeUnitData serverTimeGapData = GetServerTimeUnitData(serverType);
			serverTimeGapData.SetServerTimeGap(serverTime);
		}
		
		public DateTime GetMidNightTime(ServerType serverType)
		{
			// Adds one day, then drops the time of day, giving the start of the next server day;
			// 22:30 yields 00:00 of the following day. The result's Kind is Unspecified.
			DateTime currentTime = GetServerTime(serverType).AddDays(1.0f);
			DateTime midNightTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
			return midNightTime;
		}

		public DateTime GetServerTime(ServerType serverType)
		{
			if (_serverTimeUnitDataDictionary.ContainsKey(serverType) == false)
			{
				Debug.LogErrorWithAdditionalData("[ServerTimeManager] GetServerTime, No server time unit data. type= ", serverType);
				return DateTime.UtcNow;
			}

			return _serverTimeUnitDataDictionary[serverType].GetServerTime();
		}

		public bool IsTimeOver(ServerType serverType, DateTime time)
		{
			TimeSpan timeSpan = time - GetServerTime(serverType);
			// Inclusive: a time equal to the current server time counts as over.
			return timeSpan.TotalMilliseconds <= 0;
		}

		private ServerTimeUnitData GetServerTimeUnitData(ServerType serverType)
		{
			// Creates an entry with a zero gap on first use; the caller then overwrites the gap.
			if (_serverTimeUnitDataDictionary.ContainsKey(serverType) == false)
			{
				_serverTimeUnitDataDictionary.Add(serverType, new ServerTimeUnitData());
			}

			return _serverTimeUnitDataDictionary[serverType];
		}
	}
}

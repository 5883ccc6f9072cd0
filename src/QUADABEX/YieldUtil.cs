using System;
using UnityEngine;

namespace QUADABEX
{
	public static class YieldUtil
	{
		/// <summary>
		/// 캐싱용 클래스.
		/// </summary>
		private class YieldCacheData : DataPoolingClassBase
		{
			// 양보 데이터.
			private WaitForSeconds _waitForSeconds;

			/// <summary>
			/// 생성자.
			/// </summary>
			/// <param name="second">초단위 입력.</param>
			public YieldCacheData( float second )
			{
				_waitForSeconds = new WaitForSeconds( second );
			}

			#region Properties


			/// <summary>
			/// WaitForSeconds 객체 반환.
			/// </summary>
			public WaitForSeconds waitForSeconds
			{
				get
				{
					return _waitForSeconds;
				}
			}


			#endregion Properties
		}


		// 캐시 공간.
		private const int YIELD_CACHE_COUNT = 10;

		// Yield 캐시 데이터 풀링 딕셔너리.
		private static DataPoolingDictionary <YieldCacheData> _yieldCacheDataPoolingDictionary 
			= new DataPoolingDictionary <YieldCacheData> ( YIELD_CACHE_COUNT );


		/// <summary>
		/// WaitForSeconds 객체 획득하기.
		/// </summary>
		/// <param name="second"> 대기 시간 입력. </param>
		/// <returns> 양보 객체 반환. </returns>
		public static WaitForSeconds GetWaitForSeconds( float second )
		{
			// The key is the duration in ticks, for example 0.5 s gives 5,000,000. The cast
			// truncates, so durations differing by less than one tick share an entry.
			ulong key = ( ulong )( second * TimeSpan.TicksPerSecond );

			YieldCacheData yieldCacheData = _yieldCacheDataPoolingDictionary.GetData( key );

			if ( yieldCacheData == null )
			{
				yieldCacheData = new YieldCacheData( second );
				_yieldCacheDataPoolingDictionary.AddData( key, yieldCacheData );
			}
			else
			{
				// Refreshed on each hit so busy durations survive eviction from the ten-entry
				// pool.
				yieldCacheData.SetDataUpdateTime( System.DateTime.UtcNow );
			}

			// Every caller asking for the same duration gets the same WaitForSeconds instance.
			return yieldCacheData.waitForSeconds;
		}
	}
}

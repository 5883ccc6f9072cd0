namespace QUADABEX
{
	using System.Collections;
	using System.Collections.Generic;


	/// <summary>
	/// 데이터 풀링 딕셔너리.
	/// </summary>
	public class DataPoolingDictionary<T> where T : DataPoolingClassBase
	{
		/// <summary>
		/// Used when the parameterless constructor is called.
		/// </summary>
		private const int DEFAULT_MAX_DATA_VALUE = 50;

		// 최대 데이터 카운트.
		private int _maxDataCount = DEFAULT_MAX_DATA_VALUE;

		// 데이터 딕셔너리.
		private Dictionary<ulong /* 딕셔너리 고유 키. */,T> _dataDictionary = new Dictionary<ulong, T>();


		/// <summary>
		/// DataPoolingDictionary 클래스 생성자.
		/// </summary>
		public DataPoolingDictionary()
		{
		}


		/// <summary>
		/// DataPoolingDictionary 클래스 생성자.
		/// </summary>
		/// <param name="maxDataCount">저장할 데이터의 최대 갯수.</param>
		public DataPoolingDictionary(int maxDataCount)
		{
			_maxDataCount = maxDataCount;

			// Counts below 1 are raised to 1, so 0 or -5 both become 1 and eviction always has a
			// bound.
			if (_maxDataCount < 1)
			{
			_maxDataCount = 1;
			}
		}


		/// <summary>
		/// 데이터 추가.
		/// </summary>
		/// <param name="dataKey">데이터풀 저장 딕셔너리 키.</param>
		/// <param name="data">저장할 데이터.</param>
		/// <param name="isNotErasedData">데이터를 지울 수 없도록 막음. (isNotErasedData가 true 인 경우 최대 100년 저장).</param>
		public void AddData(ulong dataKey, T data, bool isNotErasedData = false)
		{
			// A time 100 years ahead loses every oldest-time comparison, so a pinned entry is
			// evicted only when every entry is pinned. The time is set even when the key already
			// exists.
			data.SetDataUpdateTime(isNotErasedData ? System.DateTime.UtcNow.AddYears(100) : System.DateTime.UtcNow); // isNotErasedData 이 true인 경우 최대 100년 저장.

			#region 데이터 삭제.

			// 동일한 키가 존재하는 경우.
			if(_dataDictionary.ContainsKey(dataKey))
			{
				// 교체.
				_dataDictionary[dataKey] = data;
				// Replacing keeps the count unchanged, so no eviction is needed.
				return;
			}
			else
			{
				// 최대 데이터 카운트가 넘어가는 경우.
				if(_dataDictionary.Count > _maxDataCount)
				{
					// Count is above the maximum, which is at least 1, so the scan always finds an
					// entry and overwrites this key.
					ulong oldestKey = 0;
					T oldestData = null;

					ulong iterateKey = 0;
					T iterateData = null;

					IDictionaryEnumerator enumerator = (IDictionaryEnumerator)_dataDictionary.GetEnumerator();

					// 가장 오래 된 데이터 찾는다.
					while(enumerator.MoveNext())
					{
						iterateKey = (ulong)enumerator.Key;
						iterateData = enumerator.Value as T;

						if(oldestData == null)
						{
							oldestKey = iterateKey;
							oldestData = iterateData;
						}
						else
						{
							// The comparison is strict, so on equal times the entry met first in
							// enumeration order is the one removed.
							if(iterateData.dataUpdateTime < oldestData.dataUpdateTime)
							{
								oldestKey = iterateKey;
								oldestData = iterateData;
							}
						}
					}

					// 데이터 제거.
					_dataDictionary.Remove(oldestKey);
				}
			}

			#endregion 데이터 삭제.

			// 데이터 추가.
			_dataDictionary.Add(dataKey, data);
		}


		/// <summary>
		/// 데이터 가져오기.
		/// </summary>
		/// <param name="dataKey">데이터풀 저장 딕셔너리 키.</param>
		/// <returns>데이터풀에 저장된 데이터 (없을 경우 null)</returns>
		public T GetData(ulong dataKey)
		{
			// A missing key returns null instead of throwing. The class constraint on T makes null
			// possible.
			if(_dataDictionary.ContainsKey(dataKey) == false)
			{
				// 데이터 풀링에 존재 하지 않는 경우 null 반환.
				return null;
			}

			return _dataDictionary[dataKey];
		}


		/// <summary>
		/// 데이터 지우기.
		/// </summary>
		/// <param name="dataKey">지울 데이터의 딕셔너리 키.</param>
		public void RemoveData(ulong dataKey)
		{
			// Removing an absent key does nothing.
			if(_dataDictionary.ContainsKey(dataKey) == false)
			{
				return;
			}

			_dataDictionary.Remove(dataKey);
		}


		/// <summary>
		/// 데이터 풀 내 모든 데이터 지우기.
		/// </summary>
		public void ClearData()
		{
			_dataDictionary.Clear();
		}
	}
}

using System;

namespace QUADABEX
{
	/// <summary>
	/// QUADABEX 데이터풀링 클래스 베이스. (다형성 하위 클래스에서 데이터 갱신 시간 관리를 한다.)
	/// </summary>
	public abstract class DataPoolingClassBase
	{
		/// <summary>
		/// The pooling dictionary evicts the entry with the earliest time here, so a later time
		/// keeps an entry longer.
		/// </summary>
		private System.DateTime _dataUpdateTime; // 데이터풀링의 데이터 갱신시간.


		/// <summary>
		/// 데이터 갱신 시간.
		/// </summary>
		public System.DateTime dataUpdateTime
		{
			get
			{
				return _dataUpdateTime;
			}
		}


		/// <summary>
		/// 생성자.
		/// </summary>
		protected DataPoolingClassBase()
		{
		}


		#region Functions

		/// <summary>
		/// 데이터의 갱신시간을 설정한다.
		/// </summary>
		/// <param name="dataUpdateTime_">갱신시간.</param>
		public void SetDataUpdateTime(System.DateTime dataUpdateTime_)
		{
			// YieldUtil calls this again on every cache hit, so often-used entries move to the
			// back of the eviction order.
			_dataUpdateTime = dataUpdateTime_;
		}


		#endregion Functions
	}
}

using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// Cooldown tracked in ticks; finished once the latest tick passed in is more than the cool
	/// time past the start tick.
	/// </summary>
	public class StatusEffectCoolTime
	{
		private long _startTimeTicks;
		private long _adjustTimeTicks;	//쿨타임이 갇힐 경우 펜딩되는 시간만큼 빼고 체크한다. 즉 개념상 쿨타임 - 갇힌 시간이다.
		private float _coolTime;

		public StatusEffectCoolTime(long startTime_, long coolTime_)
		{
			_startTimeTicks = startTime_;
			_adjustTimeTicks = startTime_;
			_coolTime = coolTime_;
		}

		/// <summary>
		/// 쿨타임이 갇힌 경우 갇힌 시간만큼 빼서 시간이 흐르게 하기위해 갇힌 다음에 매턴 호출하는 함수.
		/// </summary>
		public bool UpdateCoolTimeAfterFinish(long curTimeTicks)
		{
			_adjustTimeTicks = curTimeTicks;
			// Strictly greater, so a call exactly at start plus cool time still returns false.
			if (_adjustTimeTicks - _startTimeTicks > _coolTime)
				return true;
			return false;                                  
		}
	}
}

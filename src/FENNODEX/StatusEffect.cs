/*
 * Holds one applied status effect built from a table row and reports its remaining time, damage
 * over time and pull movement as the caller advances a tick clock. UpdateDotHp and UpdatePosition
 * both advance the same trigger time, so if both are called on one effect, the second call finds
 * those intervals already consumed. Each call returns the total for every apply interval that has
 * come due since the previous call.
 */
namespace FENNODEX
{
	public class StatusEffect
	{
		public StatusEffect(ulong useUserNo_, QUADABEX.TableUnitStatusEffectData tableData, float dotDamage, long startTimeTicks, float posX)
		{
			_dataNo						= tableData.no;
			_useUserNo					= useUserNo_;
			_triggerActivateTimeTicks	= startTimeTicks;
			_startTimeTicks				= startTimeTicks;
			_objPositionX				= posX;
			_dotDamage					= dotDamage;

			_moveSpeedRate				= tableData.moveSpeedRate;
			_attackSpeedRate			= tableData.attackSpeedRate;

			_magnetMovePos				= (int)(tableData.magnetMovePos * StageManager.CONVERT_X_POSITION_VALUE);
			_knockbackPow				= (int)(tableData.knockbackPow * StageManager.CONVERT_X_POSITION_VALUE);

			// Table values are scaled by 10,000,000, the number of .NET ticks per second.
			_durationTicks				= (long)(tableData.statusEffectDuration * 10000000.0f);
			_applyTimeTicks				= (long)(tableData.statusEffectApplyTime * 10000000.0f);
		}

		public int	 dataNo				{get {return _dataNo;}}
		public ulong useUserNo			{get {return _useUserNo;}}
		public long  durationTicks		{get {return _durationTicks;}}
		public long  startTimeTicks		{get {return _startTimeTicks;}}
		public float objPostionX		{get {return _objPositionX;}}

		public float moveSpeedRate		{get {return _moveSpeedRate;}}
		public float attackSpeedRate	{get {return _attackSpeedRate;}}
		public int	 knockbackPow		{get {return _knockbackPow;}}

		public long UpdateAliveStatusEffectCoolTime(long curTimeTicks)
		{
			// This is negative once the duration has passed: start 0, duration 30,000,000 and now
			// 10,000,000 give 20,000,000 remaining.
			return _startTimeTicks + _durationTicks - curTimeTicks;
		}

		public float UpdateDotHp(long curTimeTicks)
		{
			if (_dotDamage == 0.0f)
			{
				return 0.0f;
			}

			float dotUnit = 0;
			// This catches up on every missed interval. With apply 5,000,000, trigger 0 and now
			// 12,000,000, it runs three times, triples the damage and leaves the trigger at
			// 15,000,000.
			while (_triggerActivateTimeTicks - curTimeTicks <= 0)
			{
				_triggerActivateTimeTicks += _applyTimeTicks;
				dotUnit += _dotDamage;
				// If the interval is zero or negative, the trigger never passes now, so the loop
				// would not end without this break.
				if (_applyTimeTicks <= 0)
				{
					break;
				}
			}

			return dotUnit;
		}

		public int UpdatePosition(long curTimeTicks, int posX, InGameObjDataBase data)
		{
			if (_magnetMovePos == 0)
			{
				return 0;
			}

			int movement   = 0;
			while (_triggerActivateTimeTicks - curTimeTicks <= 0)
			{
				_triggerActivateTimeTicks += _applyTimeTicks;

				// Each step measures from the position after the earlier steps in this call, so it
				// keeps heading toward the stored X. At equal positions it moves positive.
				float direction = _objPositionX - (posX + movement);
				bool flg = direction < 0.0f;
				movement += flg? -_magnetMovePos : _magnetMovePos;
				if (_applyTimeTicks <= 0)
				{
					break;
				}
			}

			return movement;
		}


		private QUADABEX.UnitStatusEffectType _effectType;

		private int _dataNo;
		private ulong _useUserNo;
		private long _durationTicks;

		private long _triggerActivateTimeTicks;
		private long _startTimeTicks;
		private float _objPositionX;

		private float _moveSpeedRate;
		private float _attackSpeedRate;

		private float _dotDamage;
		private long _applyTimeTicks;
		private int _magnetMovePos;
		private int _knockbackPow;
	}

}

/*
 * Scales a unit's animator speed and move-sound pitch by a rate for the length of a status effect,
 * measured against the battle timer's play time, then sets both back to 1, reports the effect type
 * through the callback and destroys its own GameObject. Nothing runs until Initialize is called,
 * because Update returns while the run flag is false. ResetTimer moves the start tick and so
 * restarts the countdown without touching speed or pitch.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
	public delegate void StatusEffectDirectionEnd(UnitStatusEffectType finishedStatusEffectType_);

	public class StatusEffectDirecting : MonoBehaviour
	{
		/************************************************************************/
		/* MEMBER                                                               */
		/************************************************************************/

		private UnitStatusEffectType _statusEffectType = UnitStatusEffectType.NONE;	//이걸 돌리게 만든놈.
		private Animator						_targetAnimator = null;		
		private AudioSource						_targetMoveSoundSrc = null;	//Move, AudioSource
		private StatusEffectDirectionEnd		_endCallback = null;
		private long							_startTimeTicks = 0;
		private long							_durationTicks = 0;
		private bool							_isRun = false;


		/************************************************************************/
		/* API                                                                  */
		/************************************************************************/

		//OnValid에서 가만히 기다리고 Initialize호출로 셋해주기로 했다.
		public void Initialize(UnitStatusEffectType statusEffectType, long startTime, long duration, float aniSpeedRate, Animator animator = null, AudioSource moveSoundSrc = null, StatusEffectDirectionEnd endCallback = null)
		{
			_statusEffectType = statusEffectType;
			_targetAnimator = animator;
			_targetMoveSoundSrc = moveSoundSrc;
			_endCallback = endCallback;

			// Speed is multiplied rather than set, so a rate of 0.5 on a speed of 1 gives 0.5;
			// EndAction later sets 1, not the value it had before.
			if (_targetAnimator != null)
				_targetAnimator.speed = _targetAnimator.speed * aniSpeedRate;

			//찹찹찹오디오
			if (_targetMoveSoundSrc != null && _targetMoveSoundSrc.clip != null)
				_targetMoveSoundSrc.pitch = _targetMoveSoundSrc.pitch * aniSpeedRate;

			_startTimeTicks = startTime;
			_durationTicks = duration;

			_isRun = true;
		}
		

		/************************************************************************/
		/* Unity CallBack                                                       */
		/************************************************************************/

		void Update()
		{
			if (_isRun == false)
				return;

			// The effect ends once elapsed ticks reach the duration; with a start of 1000 and a
			// duration of 500 it ends when play time reaches 1500.
			if (MonoSingleton<BattleController>.instance.battleManager.battleTimer.playTimeTicks - _startTimeTicks >= _durationTicks)
			{
				// Cleared before EndAction so that any later Update returns at once.
				_isRun = false;
				//시간다댐
				EndAction();
				return;
			}
		}

		//리셋타이머 호출 시 시간을 리셋
		public void ResetTimer(long timer)
		{
			_startTimeTicks = timer;
		}

		/************************************************************************/
		/* PRIVATE                                                              */
		/************************************************************************/

		private void EndAction()
		{
			if (_targetAnimator != null)
				_targetAnimator.speed = 1f;

			//찹찹찹오디오
			if (_targetMoveSoundSrc != null && _targetMoveSoundSrc.clip != null)
				_targetMoveSoundSrc.pitch = 1f;

			if (_endCallback != null)
				_endCallback(_statusEffectType);
			
			// Removes the whole GameObject this component sits on, not only the component.
			Destroy(gameObject);
		}

	}
}

/*
 * Drives the battle clock label and the final countdown. OpenView activates the object and starts
 * UpdateTimer. UpdateTimer waits until 181 or fewer seconds remain, then refreshes the label once
 * per whole second of play time while the battle manager reports PLAYING. On matching seconds it
 * switches to time-attack music, pulses the label red, counts down the last ten seconds and shows
 * TIME OVER at zero. StartDirectionSkip speeds up the intro tweeners of tween group 104.
 */
using UnityEngine;
using System.Collections;
using QUADABEX;

namespace FENNODEX
{
	public class InGameUIBattleTimer : InGameUIBase 
	{
		private enum DirectingParentPart
		{
			kDirectingParent = 100
		}

		private enum Parts
		{
			kTimeLabel = 2,
			kCountDown = 3,
		}

		private UILabel _timeLabel;
		private UILabel _countDown;

		public void OpenView()
		{
			gameObject.SetActive (true);
			StartCoroutine (UpdateTimer());
		}
		
		/// <summary>
		/// Play time of the last label refresh, compared by integer part so the label and its
		/// effects run at most once per whole second.
		/// </summary>
		double _prevTime = 0;

		GameObject _directingParent;
		UITweener[] _startDirectionTweeners;

		/// <summary>
		/// Shortens each group 104 tweener to 40% of its duration and takes two seconds off its
		/// delay, then turns it off and on again. For example, a 1 s duration with a 2.5 s delay
		/// becomes 0.4 s with a 0.5 s delay.
		/// </summary>
		public void StartDirectionSkip()
		{
			if (!_isInitialize)
				Initialize ();

			if (_startDirectionTweeners != null)
			{
				for (int i = 0; i < _startDirectionTweeners.Length; i++)
				{
					if (_startDirectionTweeners [i].tweenGroup == 104)
					{
						_startDirectionTweeners [i].duration *= 0.4f;
						_startDirectionTweeners [i].delay -= 2f;
						
						_startDirectionTweeners [i].enabled = false;
						_startDirectionTweeners [i].enabled = true;
					}
				}
			}
		}

		IEnumerator UpdateTimer()
		{
			while (true)
			{
				// Does nothing per second until the remaining time is 181 seconds or less.
				if (MonoSingleton<BattleController>.instance.battleManager.battleTimer.leftTimeSecond <= 181)
				{
					TweenPosition _directingParentTweener = _directingParent.GetComponent<TweenPosition> ();
					break;
				}
				yield return null;
			}

			while (true) 
			{
				// Checked before the frame yield, so reaching GAME_RESULT hides the countdown and
				// ends the coroutine whatever the timer shows.
				if(MonoSingleton<BattleController>.instance.battleManager.playState == PlayState.GAME_RESULT)
				{
					_countDown.gameObject.SetActive(false);
					break;;
				}

				yield return null;
				
				if (MonoSingleton<BattleController>.instance.battleManager.playState != PlayState.PLAYING)
					continue;
				
				var curTime = MonoSingleton<BattleController>.instance.battleManager.battleTimer.playTimeSecond;
				// Skips frames within the same whole second of play time. A change from 12.9 to
				// 13.0 passes, and a change from 13.0 to 13.4 does not.
				if ((int)_prevTime == (int)curTime)
					continue;

				var leftTime = MonoSingleton<BattleController>.instance.battleManager.battleTimer.leftTimeSecond;

				if(leftTime < 0)
				{
					leftTime = 0;
				}

				_prevTime = curTime;
				// Negative remaining time is clamped to 0 above, so 125.7 seconds left shows as
				// 02:05.
				_timeLabel.text = string.Format("{0:00}:{1:00}", (int)(leftTime / 60), (int)(leftTime % 60));

				// The stage's burning-time check comes first in the chain, so if it equals a
				// second in the last ten, that second gets the music change instead of a countdown
				// update.
				if((int)leftTime == GSingleton<StageManager>.instance.curStageData.inGameBattleBurningTime)
				{	
					var bgmName = QUADABEX.TableStage.GetMapTimeAttackSound((int)GSingleton<StorageBattle>.instance.ladderTier);
					QUADABEX.BGMController.instance.SetBGM(bgmName, true, 1.0f);
					ResourceLoader.PlayEffectSound ("Sound/Se/", "time_notice_sound");
				}
				else if((int)leftTime == 30)
				{
					var timeColor = TweenColor.Begin(_timeLabel.gameObject, 1, new Color(1.0f, 0.2f, 0.2f));
					timeColor.style = UITweener.Style.PingPong;

					iTween.ScaleTo(_timeLabel.gameObject, iTween.Hash("scale", Vector3.one * 1.07f, "looptype", iTween.LoopType.pingPong, "time" , 0.4f));
				}
				else if((int)leftTime == 0)
				{
					DestroyImmediate(_countDown.GetComponent<TweenScale>());
					_countDown.transform.localScale = Vector3.one;
					_countDown.text = "TIME OVER";
					_countDown.fontSize = 100;
					_countDown.transform.localScale = Vector3.zero;
					var timeScale = TweenScale.Begin(_countDown.gameObject, 0.5f, Vector3.one);
					timeScale.delay = 1;
				}
				else if(leftTime <= 10)
				{
					QUADABEX.ResourceLoader.PlayEffectSound ("Sound/Se/", "time_count_sound");
					_countDown.gameObject.SetActive(true);
					_countDown.text = ((int)leftTime).ToString();
					// The green channel falls with the remaining time: 10 seconds gives 0.6, shown
					// orange, and 1 second gives 0.15, nearly red.
					float gValue = 0.1f + ((float)leftTime * 0.05f);
					_countDown.color = new Color (1, gValue, 0, 1);
				}
			}
		}

		/// <summary>
		/// Child 100 is the directing parent; the time label and countdown are looked up under it
		/// by the Parts keys, and the object starts hidden until OpenView.
		/// </summary>
		protected override void OnInitialize ()
		{
			_directingParent = TREE.GetChildList<GameObject> (gameObject) [(int)DirectingParentPart.kDirectingParent];
			_startDirectionTweeners = _directingParent.GetComponentsInChildren<UITweener> ();
			var dic = TREE.GetChildList<GameObject> (_directingParent);
			_timeLabel = dic[(int)Parts.kTimeLabel].GetComponent<UILabel>();
			_countDown = dic[(int)Parts.kCountDown].GetComponent<UILabel>();
			_countDown.gameObject.SetActive(false);
			gameObject.SetActive (false);
		}
	}
}

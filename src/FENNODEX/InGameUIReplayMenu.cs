/*
 * Shows replay controls over a battle replay. OnInitialize wires the buttons, sets normal speed
 * and starts a coroutine that waits until the battle timer shows 181 seconds or less, then enables
 * the TweenScale and fades the buttons in. Pause, speed and quit all work through Time.timeScale,
 * with _prevPlaySpeed holding the speed to restore. Fade-in, a 5-second visibility timer and
 * fade-out run as a chain of coroutines, and tapping the touch area restarts the chain once the
 * buttons are hidden; each button click resets the timer.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class InGameUIReplayMenu : InGameUIBase
    {
		enum ButtonParts
		{
			PauseBtn = 1,
			SpeedBtn,
			QuitBtn,
		}

		enum DirectingParentPart
		{
			DirectingParent = 100,
		}
		
		enum Parts
		{
			ButtonsParent = 1,
			ShowButtonTouchArea,			
		}

		private const string PAUSE_BUTTON_SPRITE = "pause_icon";
		private const string PLAY_BUTTON_SPRITE = "play_icon";

		private readonly float SHOW_BUTTON_TIME = 5f;

		/// <summary>
		/// Half to x4 are 1 to 4; Max only marks where SpeedBtnClick wraps back to Half.
		/// </summary>
		enum PlaySpeed
		{
			Half = 1,
			x1,
			x2,
			x4,
			Max,
		}

		GameObject _directingParent;
		UIPanel _btnsParent;
		UIButton _showBtnsTouchArea;
		UIButton _pauseBtn;
		UIButton _speedBtn;
		UILabel _speedLabel;
		UIButton _quitBtn;

		private bool _isPause;
		private bool _isShowBtns;

		private PlaySpeed _playSpeedType = PlaySpeed.x1;
		private float _playSpeed = 1f;
		/// <summary>
		/// Speed to restore after a pause or a cancelled quit.
		/// </summary>
		private float _prevPlaySpeed = 1f;
		private WaitForSeconds _wait;
		private float _showBtnsCheckTime;

		protected override void OnInitialize()
		{
			_directingParent = TREE.GetChildList<GameObject>(gameObject)[(int)DirectingParentPart.DirectingParent];

			Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(_directingParent);
			_btnsParent = parts[(int)Parts.ButtonsParent].GetComponent<UIPanel>();			

			Dictionary<int, UIButton> btnParts = TREE.GetChildList<UIButton>(_btnsParent.gameObject);

			_pauseBtn = btnParts[(int)ButtonParts.PauseBtn];
			EventDelegate.Add(_pauseBtn.onClick, PauseBtnClick);

			_speedBtn = btnParts[(int)ButtonParts.SpeedBtn];
			EventDelegate.Add(_speedBtn.onClick, SpeedBtnClick);
			_speedLabel = _speedBtn.GetComponent<UILabel>();

			_quitBtn = btnParts[(int)ButtonParts.QuitBtn];
			EventDelegate.Add(_quitBtn.onClick, QuitBtnClick);

			_showBtnsTouchArea = parts[(int)Parts.ShowButtonTouchArea].GetComponent<UIButton>();
			EventDelegate.Add(_showBtnsTouchArea.onClick, ShowButtons);

			// The waits use scaled time, so fades and the hide timer stop while the replay is
			// paused and run four times faster at x4.
			_wait = new WaitForSeconds(0.05f);
			_playSpeedType = PlaySpeed.x1;
			SetPlaySpeed(_playSpeedType);
			_isPause = false;

			StartCoroutine("StartUIAction");
		}

		private IEnumerator StartUIAction()
		{
			while (true)
            {
				if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.battleTimer.leftTimeSecond <= 181)
				{
					_directingParent.GetComponent<TweenScale>().enabled = true;
					break;
				}
				yield return null;
            }
			StartCoroutine("ButtonsFadeIn");
		}

		private void SetPlaySpeed(PlaySpeed speed)
		{
			switch (speed)
			{
				case PlaySpeed.Half:
					_playSpeed = 0.5f;
					_speedLabel.text = TableUIString.GetUIString((int)TableUIStringIndex.Battle_Replay_Half_Speed);
					break;

				case PlaySpeed.x1:
					_playSpeed = 1;
					_speedLabel.text = TableUIString.GetUIString((int)TableUIStringIndex.Battle_Replay_X1_Speed);
					break;

				case PlaySpeed.x2:
					_playSpeed	= 2;
					_speedLabel.text = TableUIString.GetUIString((int)TableUIStringIndex.Battle_Replay_X2_Speed);
					break;

				case PlaySpeed.x4:
					_playSpeed = 4;
					_speedLabel.text = TableUIString.GetUIString((int)TableUIStringIndex.Battle_Replay_X4_Speed);
					break;
			}
			// Unknown enum values leave _playSpeed unchanged, and the time scale is set from it
			// anyway.
			Time.timeScale = _playSpeed;
		}

		#region UI Evenet. __________________________________________________________________________________________

		private void PauseBtnClick()
		{
			_isPause = !_isPause;

			if (_isPause)
			{
				// Saves the current speed so that unpausing restores it.
				_prevPlaySpeed = _playSpeed;
				_playSpeed = 0;
			}
			else
			{
				_playSpeed = _prevPlaySpeed;
			}
			_pauseBtn.normalSprite	= _pauseBtn.pressedSprite = _pauseBtn.hoverSprite = _isPause ? PLAY_BUTTON_SPRITE : PAUSE_BUTTON_SPRITE;

			Time.timeScale = _playSpeed;

			_showBtnsCheckTime = 0;
		}

		/// <summary>
		/// 버튼을 클릭했을 경우 다시 1배속으로 변경된다.
		/// </summary>
		private void SpeedBtnClick()
		{
			if (_isPause)
			{
				// Unpauses first, restoring the saved speed, before stepping to the next one.
				PauseBtnClick();
			}			

			// Steps through the speeds; x4 plus one is Max, which wraps to Half.
			_playSpeedType += 1;
			if(_playSpeedType == PlaySpeed.Max)
			{
				_playSpeedType = PlaySpeed.Half;
			}

			SetPlaySpeed(_playSpeedType);

			_showBtnsCheckTime = 0;
		}

		/// <summary>
		/// "게임을 종료하면 선택한 카드는 전투 준비 화면으로 돌아가고, 약탈 획득 결과는 없어집니다. 그래도 종료하시겠습니까?" (Text_des_193)
		/// </summary>
		private void QuitBtnClick()
		{
			GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString((int)TableUIStringIndex.Plunder_Disappear_Reward_Message), TableUIString.GetUIString(56), TableUIString.GetUIString(311), OnReplayQuit, TableUIString.GetUIString(312), OnReplayQuitCancel);

			// If already paused, _prevPlaySpeed already holds the speed from before the pause, so
			// it is kept.
			if (!_isPause) _prevPlaySpeed = _playSpeed;
			_playSpeed = 0;

			Time.timeScale = _playSpeed;
			_showBtnsCheckTime = 0;
		}

		private void OnReplayQuitCancel()
		{
			// Restores the paused state or the saved speed.
			_playSpeed = _isPause ? 0 : _prevPlaySpeed;
			Time.timeScale = _playSpeed;
		}

		/// <summary>
		/// Yes로 나갈경우, 무조건 배속을 1배속으로 만들어준다.
		/// </summary>
		private void OnReplayQuit()
		{
			GSingleton<StorageReplay>.instance.ResetPlayBattleReplayData();
			// Resets the time scale to 1 before summons and pooled units are cleared and the scene
			// changes to the lobby.
			SetPlaySpeed(PlaySpeed.x1);
			FieldSummonObjManager summonObjManager = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance;
			summonObjManager.DestroyAllSummonObj();

			ObjectPoolingManager objectPoolingManager = GSingleton<ObjectPoolingManager>.instance;
			objectPoolingManager.ResetIngameUnitObjectList();
			GSingleton<StorageBattle>.instance.playMode = PlayMode.NONE;
			SceneChanger.ChangeScene(SceneList.Lobby);
		}

		private void ShowButtons()
		{
			// _isShowBtns becomes true only after a fade-in finishes.
			if (_isShowBtns)
			{
				return;
			}
			StartCoroutine("ButtonsFadeIn");
		}

		#endregion ___________________________________________________________________________________________________


		private IEnumerator ButtonsFadeOut()
		{
			while (true)
			{
				// Each step lowers alpha by 0.1 per 0.05-second wait, so a full fade takes about
				// 10 steps, or 0.5 seconds at normal speed.
				_btnsParent.alpha -= 0.1f;
				if(_btnsParent.alpha <= 0)
				{
					break;
				}
				yield return _wait;
			}
			_isShowBtns = false;
		}

		private IEnumerator ButtonsFadeIn()
		{
			while (true)
			{
				_btnsParent.alpha += 0.1f;
				if (_btnsParent.alpha >= 1)
				{
					break;
				}
				yield return _wait;
			}
			_isShowBtns = true;

			StartCoroutine("ShowButtonCheckTimer");
		}

		/// <summary>
		/// 5초뒤 자동으로 버튼이 사라진다.
		/// </summary>
		/// <returns></returns>
		private IEnumerator ShowButtonCheckTimer()
		{
			_showBtnsCheckTime = 0;
			while (true)
			{
				// Counts waits rather than real time: 0.05 per wait passes 5 after about 100
				// waits, and clicks that reset the value restart the count.
				_showBtnsCheckTime += 0.05f;
				if (_showBtnsCheckTime > SHOW_BUTTON_TIME)
				{
					break;
				}
				yield return _wait;
			}

			StartCoroutine("ButtonsFadeOut");
		}
    }
}

/*
 * Plays one background track at a time through a single AudioSource that is added at
 * initialization, loading clips by name from "Sound/BGM/". SetBGM and SetBgmPlayAfterPreviousPlay
 * each cancel any running sequence, store the requested name in _transitioningBGM and start a
 * coroutine. That coroutine loads the clip, fades out whatever is playing, then starts the new
 * clip at _originVolume. The one-shot path remembers the last looping track and returns to it
 * through SetBGM once its clip ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace QUADABEX
{
	public class BGMController : MonoSingleton<BGMController>
	{
		#region BGM Static Path

		private readonly string _bgmPath = "BGM/";


		public readonly string INGAME_WIN     = "ingame_win_bgm";
		public readonly string INGAME_LOSE    = "ingame_lose_bgm";
		public readonly string INGAME_DRAW    = "ingame_draw_bgm";

		public readonly string WIN_GAME_LOSE = "down_bgm";
		public readonly string WIN_GAME_WIN = "up_bgm";

		public readonly string INTRO          = "Opening_theme_Loop";
		public readonly string LOBBY          = "LobbyBgm";
		public readonly string LOADING        = "loading_bgm";
		public readonly string ONE_MIN_LEFT   = "OneMin";
		public readonly string VICTORY        = "BattleResult";
		public readonly string KINGDOM        = "KingdomBGM";
		public readonly string RESULT         = "result_bgm";
		public readonly string BOOSTER		  = "booster_bgm";

		#endregion

		/// <summary>
		/// Set as soon as the clip loads, before the fade ends, so a repeat request for the same
		/// name during a fade is ignored. A failed load resets it to empty.
		/// </summary>
		private string _currentPlayingBGM         = string.Empty;
		private string _transitioningBGM          = string.Empty;
		private string _currentEffectMusic        = string.Empty;
		/// <summary>
		/// Only updated while the current track loops, so two one-shots in a row still return to
		/// the last looping track rather than to the first one-shot.
		/// </summary>
		private string _previousBGM 			  = string.Empty;
		private bool   _isLoop                    = true;
        private AudioSource _bgmSource;

		[SerializeField] [Range(0.0f, 1.0f)] private float _originVolume = 1.0f;

		public string currentPlayingBGM
		{
			get
			{
				return _currentPlayingBGM;
			}
		}


		protected override void OnInitialize()
		{
			base.OnInitialize();

			_bgmSource = gameObject.AddComponent<AudioSource>();
			_bgmSource.loop = true;
			// No fade runs for the first track because nothing is playing yet, and its volume is
			// then raised to _originVolume.
			_bgmSource.volume = 0.0f;
        }

        /// <summary>
        /// BGM 볼륨을 조절합니다.
        /// </summary>
        /// <param name="volumeValue">볼륨값으로 0.0~1.0을 사용</param>
		public void SetBGMVolume(float volumeValue)
        {
			_originVolume = volumeValue;
			_bgmSource.volume = _originVolume;
		}

        /// <summary>
        /// BGM을 세팅합니다.
        /// </summary>
        /// <param name="value">BGM 이름</param>
        /// <param name="isLoop">반복 여부</param>
        /// <param name="bgmTransitionTime">효과시간</param>
		public void SetBGM(string value, bool isLoop = true, float bgmTransitionTime = 1.0f)
		{
			if (_currentPlayingBGM.Equals(value))
			{
				return;
			}

			_transitioningBGM = value;
			_isLoop           = isLoop;

			// Cancelling here also abandons any one-shot still waiting to end, so its pending
			// return to _previousBGM is dropped.
			StopAllCoroutines();
			StartCoroutine("BGMTransitionSequence", bgmTransitionTime);
		}

		public void SetBgmPlayAfterPreviousPlay(string value)
		{
			if (_currentPlayingBGM.Equals(value))
			{
				return;
			}

			if (_isLoop)
			{
				_previousBGM 	  = _currentPlayingBGM;
			}
			_transitioningBGM = value;
			_isLoop           = false;

			StopAllCoroutines();
			StartCoroutine("BgmPlayAfterPreviousPlaySequence");
		}

		private IEnumerator BgmPlayAfterPreviousPlaySequence()
		{
			string fullPath = "Sound/" + _bgmPath + _transitioningBGM;
			Debug.LogWarning("\t\t_transitioningBGM : " + fullPath);

			AudioClip audioClip = ResourceLoader.LoadResource<AudioClip>(fullPath, false);
			if (audioClip == null)
			{
				_currentPlayingBGM = string.Empty;
				_transitioningBGM = string.Empty;
				yield break;
			}

			_currentPlayingBGM = _transitioningBGM;
			_transitioningBGM = string.Empty;

			if (_bgmSource.isPlaying)
			{
				while (_bgmSource.volume > 0.0f)
				{
					// Volume falls by _originVolume per second, so the fade takes about one second
					// whatever the level. For example, 0.5 reaches zero after roughly 1.0 s.
					_bgmSource.volume -= _originVolume * Time.deltaTime;
					yield return null;
				}
			}

			_bgmSource.clip   = audioClip;
			_bgmSource.volume = _originVolume;
			_bgmSource.Play();
			_bgmSource.loop = _isLoop;

			// Only a non-looping clip stops playing by itself, and that is the case this path sets
			// up.
			while (_bgmSource.isPlaying)
			{
				yield return null;
			}

			SetBGM(_previousBGM);
		}

		private IEnumerator BGMTransitionSequence(float bgmTransitionTime)
		{
			string fullPath = "Sound/" + _bgmPath + _transitioningBGM;
			Debug.LogWarning("\t\t_transitioningBGM : " + fullPath);

			AudioClip audioClip = ResourceLoader.LoadResource<AudioClip>(fullPath, false);
			if (audioClip == null)
			{
				_currentPlayingBGM = string.Empty;
				_transitioningBGM = string.Empty;
				yield break;
			}

			_currentPlayingBGM = _transitioningBGM;
			_transitioningBGM  = string.Empty;

			if (_bgmSource.isPlaying)
			{
				float time = 0.0f;
				while (time < 1.0f)
				{
					// Time is normalized to 0..1 over bgmTransitionTime. At 60 fps with a time of
					// 2, each frame adds about 0.0083, so the fade takes about 120 frames.
					time += Time.deltaTime / bgmTransitionTime;
					_bgmSource.volume = Mathf.Lerp(_originVolume, 0.0f, time);
					yield return null;
				}
			}

			_bgmSource.clip   = audioClip;
			_bgmSource.volume = _originVolume;
			_bgmSource.Play();
            _bgmSource.loop = _isLoop;
		}
	}
}

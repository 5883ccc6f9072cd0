using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	public class EffectAudioController : MonoSingleton <EffectAudioController>
	{		
		/// <summary>
		/// One pooled AudioSource and its schedule in UTC ticks. A delayed clip holds its clip on
		/// the source but is not playing yet.
		/// </summary>
		private class EffectAudioPlayData
		{
			// 오디오 소스.
			private AudioSource _audioSource;			
			// 플레이 시작한 Tick.
			private long _playStartTimeTick;
			// 플레이 종료될 Tick.
			private long _playEndTimeTick;
			// 플레이 유무.
			private bool _isPlay;
			// 오디오 클립 이름.
			private string _audioClipName = string.Empty;

			/// <summary>
			/// 생성자.
			/// </summary>
			/// <param name="audioSource_"> 오디오 소스 입력.</param>
			public EffectAudioPlayData( AudioSource audioSource_ )
			{
				_audioSource = audioSource_;
			}

			/// <summary>
			/// 오디오 이름 획득.
			/// </summary>
			public string audioClipName
			{
				get
				{
					return _audioClipName;
				}
			}		

			/// <summary>
			/// 시작 Tick 획득.
			/// </summary>
			public long playStartTimeTick
			{
				get
				{
					return _playStartTimeTick;
				}
			}

			/// <summary>
			/// 종료 Tick 획득.
			/// </summary>
			public long playEndTimeTick
			{
				get
				{
					return _playEndTimeTick;
				}
			}

			/// <summary>
			/// 플레이.
			/// </summary>
			/// <param name="audioClip"> 오디오 클립 객체 입력. </param>
			/// <param name="audioVolume"> 오디오 볼륨 입력. </param>
			/// <param name="delayTimeSecond"> 딜레이 시간. (단위 : 초) </param>
			public void Play( AudioClip audioClip, float audioVolume, float delayTimeSecond = 0f )
			{
				_audioSource.clip = audioClip;
				_audioSource.volume = audioVolume;
				_audioClipName = audioClip.name;

				if ( delayTimeSecond > 0f )
				{
					// The start tick is moved ahead by the delay. Update starts playback once the
					// clock passes it.
					_playStartTimeTick = System.DateTime.UtcNow.AddSeconds( delayTimeSecond ).Ticks;
				}
				else
				{
					_playStartTimeTick = System.DateTime.UtcNow.Ticks;
				}

				// A 1.5 s clip ends 15,000,000 ticks after its start tick. PlayAudio treats the
				// slot as busy until then.
				_playEndTimeTick = _playStartTimeTick + ( long )( audioClip.length * TimeSpan.TicksPerSecond );

				// Reset so that Update calls AudioSource.Play exactly once after the start tick.
				_isPlay = false;
			}

			/// <summary>
			/// 스톱.
			/// </summary>
			public void Stop()
			{
				_audioSource.Stop();
				_audioSource.clip = null;
				// Zero ticks mark the slot as free for PlayAudio. The clip name stays set, but a
				// start tick of 0 never matches the duplicate window.
				_playStartTimeTick = _playEndTimeTick = 0;
				_isPlay = false;
			}

			/// <summary>
			/// 업데이트.
			/// </summary>
			/// <param name="currentTimeTick"> 현재 시간. (단위 : TimeTick) </param>
			public bool Update( long currentTimeTick )
			{
				// 클립이 비어 있을 경우.
				if ( _audioSource.clip == null )
				{
					// False means nothing is left to drive in this slot. When every slot returns
					// false, AudioLoop ends.
					return false;
				}

				// 현재 플레이 중.
				if ( _isPlay )
				{
					// 플레이 종료 시간이 지난 경우.
					if ( currentTimeTick > _playEndTimeTick )
					{
						Stop();
						return false;
					}
				}
				else
				{
					// 아직 플레이를 시작하지 않았으나, 
					// 플레이 시작시간이 되었을 경우, 플레이.
					if ( currentTimeTick > _playStartTimeTick )
					{
						// Playback begins on the first loop frame after the start tick, so a delay
						// is effectively rounded up to frame timing.
						_audioSource.Play();
						_isPlay = true;
					}
				}

				return true;
			}
		}


		/// <summary> 기본 갯수. </summary>
		private const int BASE_AUDIO_COUNT = 30;


		// 오디오 루프 활성화 유무.
		private bool _isAudioLoopActive;

		// 이펙트 오디오 플레이 데이터 가변 리스트.
		private List < EffectAudioPlayData > _effectAudioPlayDataList = new List <EffectAudioPlayData> ();

		// 이펙트 오디오 볼륨.
		[SerializeField] [Range(0, 1)]
		private float _effectAudioVolume = 1;


		/// <summary>
		/// 이펙트 오디오 볼륨 획득.
		/// </summary>
		public float effectAudioVolume
		{
			get
			{
				return _effectAudioVolume;
			}
		}


		/// <summary>
		/// 오버라이드 : 초기화 메서드.
		/// </summary>
		override protected void OnInitialize()
		{
			base.OnInitialize();


			// 오디오 재생 객체 생성.
			for ( int i = 0; i < BASE_AUDIO_COUNT; ++i )
			{
				CreateEffectAudioPlayData();
			}
		}

		/// <summary>
		/// 이펙트 오디오 플레이 데이터 생성.
		/// </summary>
		/// <returns> 생성된 이펙트 오디오 플레이 데이터 반환. </returns>
		private EffectAudioPlayData CreateEffectAudioPlayData()
		{
			EffectAudioPlayData effectAudioPlayData = new EffectAudioPlayData( gameObject.AddComponent<AudioSource>() );
			_effectAudioPlayDataList.Add( effectAudioPlayData );

			return effectAudioPlayData;
		}


		/// <summary>
		/// 이펙트 오디오 볼륨 교체.
		/// </summary>
		/// <param name="volumeValue"> 볼륨값 입력. </param>
		public void SetEffectAudioVolume( float volumeValue )
		{
			// Not clamped, and it affects only later PlayAudio calls. Already scheduled clips keep
			// their volume.
			_effectAudioVolume = volumeValue;
		}


		/// <summary>
		/// 모든 이펙트 오디오 중지.
		/// </summary>
		public void StopAllEffectAudio()
		{
			// 오디오 루프를 중지한다.
			StopAudioLoop();


			EffectAudioPlayData iterateEffectAudioPlayData = null;

			// 모든 이펙트 오디오를 강제적으로 스톱시킨다.
			for ( int i = 0; i < _effectAudioPlayDataList.Count; ++i )
			{
				iterateEffectAudioPlayData = _effectAudioPlayDataList[ i ];
				iterateEffectAudioPlayData.Stop();
			}
		}		


		/// <summary>
		/// 오디오 플레이.
		/// </summary>
		/// <param name="clipObj"> 오디오 클립 입력. </param>
		/// <param name="delayTimeSecond"> 딜레이할 시간. 입력하지 않을 경우, 디폴트 0 적용. (단위 : 초) </param>
		/// <param name="sameSkipTimeMilliSecond"> 현재 재생 중인 사운드와 이름이 같고, 재생 시간이 아직 경과되지 않은 사운드일 경우, 재생하지 않도록 시간 설정. (단위 : 밀리초)  </param>
		/// <param name="initialVolume"> 초기 볼륨. </param>
		public void PlayAudio( AudioClip clipObj, float delayTimeSecond = 0, int sameSkipTimeMilliSecond = 0, float initialVolume = 1f )
		{
			// 음소거면 로직 통과.
			if ( _effectAudioVolume <= 0 )
			{
				// 볼륨 0이면 안한다.
				return;
			}

			// 현재 틱 구함.
			long currentTimeTick = System.DateTime.UtcNow.Ticks;

			// 기본 루프.
			EffectAudioPlayData emptyEffectAudioPlayData = null;
			EffectAudioPlayData iterateEffectAudioPlayData = null;

			for ( int i = 0; i < _effectAudioPlayDataList.Count; ++i )
			{
				iterateEffectAudioPlayData = _effectAudioPlayDataList[ i ];				

				// 중복되는 오디오 이펙트의 사운드 실행을 방지할 때 사용하는 로직.
				// 아직 실행되지 않은 사운드 중 중복되는게 있으면 생략.
				if ( string.Compare( iterateEffectAudioPlayData.audioClipName , clipObj.name ) == 0
				     && currentTimeTick < (iterateEffectAudioPlayData.playStartTimeTick + ( sameSkipTimeMilliSecond * TimeSpan.TicksPerMillisecond )) )
				{
					return;
				}				
						
				// 재생중인 아이템이면 진행 불가.
				if ( currentTimeTick < iterateEffectAudioPlayData.playEndTimeTick )
				{
					continue;
				}

				// 일치될 경우.
				if ( emptyEffectAudioPlayData == null )
				{
					emptyEffectAudioPlayData = iterateEffectAudioPlayData;
				}
			}

			// 못찾을 경우. 새롭게 생성.
			if ( emptyEffectAudioPlayData == null )
			{
				// The pool grows by one AudioSource whenever every slot is busy.
				emptyEffectAudioPlayData = CreateEffectAudioPlayData();
			}

			// 오디오 실행.
			emptyEffectAudioPlayData.Play(clipObj, _effectAudioVolume * initialVolume, delayTimeSecond);

			// 오디오 루프가 활성화가 되어 있지 않을 경우.
			if ( _isAudioLoopActive == false )
			{
				// The coroutine clears the flag itself when it ends, so the next play after it
				// stops restarts it.
				StartAudioLoop();
			}
		}


		/// <summary>
		/// 오디오 루프 시작.
		/// </summary>
		private void StartAudioLoop()
		{
			_isAudioLoopActive = true;
			
			// Started by string name so that StopCoroutine with the same name can stop it.
			StartCoroutine("AudioLoop");
		}

		/// <summary>
		/// 오디오 루프 중지.
		/// </summary>
		private void StopAudioLoop()
		{
			_isAudioLoopActive = false;
			// StopAllEffectAudio calls this before stopping each slot, so no loop pass restarts a
			// source mid-stop.
			StopCoroutine("AudioLoop");
		}

		/// <summary>
		/// 오디오 루프.
		/// </summary>
		/// <returns>반복자 인터페이스 반환.</returns>
		private IEnumerator AudioLoop()
		{					
			Debug.Log("[EffectAudioController] AudioLoop, Start");

			long currentTime;
			bool hasUpdateAudioData;
			EffectAudioPlayData tempEffectAudioPlayData;

			while ( _isAudioLoopActive )
			{
				currentTime = System.DateTime.UtcNow.Ticks;
				hasUpdateAudioData = false;				
				tempEffectAudioPlayData = null;

				for ( int i = 0; i < _effectAudioPlayDataList.Count; ++i )
				{
					tempEffectAudioPlayData = _effectAudioPlayDataList[ i ];

					if ( tempEffectAudioPlayData.Update( currentTime ) == true )
					{
						hasUpdateAudioData = true;
					}
				}

				// 갱신 할 것이 하나라도 있을 경우 로직 진행.
				if ( hasUpdateAudioData )
				{					
					yield return null;					
				}
				// 갱신할 것이 하나도 없으면 오디오 루프 종료.
				else
				{	
					// The loop ends once every slot has no clip. The next PlayAudio starts it
					// again.
					break;
				}
			}

			// Also cleared on a natural exit, or PlayAudio would never restart the loop.
			_isAudioLoopActive = false;

			Debug.Log("[EffectAudioController] AudioLoop, End");
		}
	}
}

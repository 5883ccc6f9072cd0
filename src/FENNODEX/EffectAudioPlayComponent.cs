/*
 * Plays one effect sound through ResourceLoader, either once on Awake when a sound name is
 * serialized, or on demand through PlaySound with any name. Both paths need the serialized parent
 * path, and the bundle flag is passed through unchanged.
 */
using QUADABEX;

using UnityEngine;

using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	/// <summary>
	/// 효과음을 재생합니다.
	/// </summary>
	public class EffectAudioPlayComponent : MonoBehaviour
	{
		[SerializeField]
		private bool _isBundle;
		[SerializeField]
		private string _effectSoundParentPath = string.Empty;
		[SerializeField]
		private string _effectSoundName = string.Empty;

		private void Awake()
		{
			// An empty serialized name only skips the automatic play; PlaySound can still be
			// called later.
			if (string.IsNullOrEmpty(_effectSoundName))
			{
				return;
			}

			PlaySound(_effectSoundName);
		}

		/// <summary>
		/// 효과음을 재생합니다.
		/// </summary>
		/// <param name="audioName">효과음 이름</param>
		public void PlaySound(string audioName)
		{
			if (string.IsNullOrEmpty(_effectSoundParentPath))
			{
				Debug.LogError("[EffectAudioPlayComponent] PlaySound, _effectSoundParentPath is null or empty");
				return;
			}

			ResourceLoader.PlayEffectSound(_effectSoundParentPath, audioName, _isBundle, 0.0f, 0, 1.0f);
		}
	}
}

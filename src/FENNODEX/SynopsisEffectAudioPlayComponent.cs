/*
 * Plays synopsis sound effects from a serialized folder path. Awake records whether the current
 * localization is in the serialized nation list. PlaySound plays a name with the current nation's
 * suffix only in that case, while PlayNonLocalizingSound always plays the plain name.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class SynopsisEffectAudioPlayComponent : MonoBehaviour
    {
        [SerializeField] bool _isBundle = false;
        [SerializeField] List<LocalizingNations> _usingLocalizingNationList = new List<LocalizingNations>();
        [SerializeField] string _effectSoundParentPath = string.Empty;

        private bool _isCurrentLocalizingUsable = false;

        private void Awake()
        {
            LocalizingNations localizing = TableSingleton<StringTableLoader>.instance.localizing;
            // With an empty nation list the flag stays false, and PlaySound never plays anything.
            for (int i = 0; i < _usingLocalizingNationList.Count; ++i)
            {
                if (localizing == _usingLocalizingNationList[i])
                {
                    _isCurrentLocalizingUsable = true;
                    break;
                }
            }
        }

        public void PlaySound(string audioName)
        {
            if (!_isCurrentLocalizingUsable)
            {
                return;
            }

            if (string.IsNullOrEmpty(_effectSoundParentPath))
            {
                QUADABEX.Debug.LogError("[SynopsisEffectAudioPlayComponent] PlaySound, _effectSoundParentPath is null or empty");
                return;
            }

            // The file name is audioName followed by the lowercase nation string from
            // FENNODEXUtil, so each localized clip needs that suffix in its name.
            ResourceLoader.PlayEffectSound(_effectSoundParentPath, audioName + FENNODEXUtil.GetCurrentLocalizingNationLowerString(), _isBundle, 0.0f, 0, 1f);
        }

        public void PlayNonLocalizingSound(string audioName)
        {
            if (string.IsNullOrEmpty(_effectSoundParentPath))
            {
                QUADABEX.Debug.LogError("[SynopsisEffectAudioPlayComponent] PlayNonLocalizingSound, _effectSoundParentPath is null or empty");
                return;
            }
            ResourceLoader.PlayEffectSound(_effectSoundParentPath, audioName, _isBundle, 0.0f, 0, 1f);
        }
	}
}

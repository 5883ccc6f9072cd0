/*
 * Keeps three option settings (frame rate, music volume, effect volume) in encrypted player prefs
 * and applies them to the running game. Each Get method reads the stored value once into its own
 * dictionary cache and from then on answers only from that cache. Each Set method writes both the
 * prefs and the cache, then calls ProcessTings so the change takes effect at once.
 * LoadOptionValueAndProcessing runs ProcessTings for every flag, which is how stored values get
 * applied. The push notification state is held separately in memory and drives topic subscriptions
 * by language.
 */
using System.Collections.Generic;

using UnityEngine;

using QUADABEX;

namespace FENNODEX
{
    public class GameOptionController : GSingleton<GameOptionController>
    {
        public enum OptionFlag
        {
            FPS = 0,
            BGM_SOUND,
            EFFECT_SOUND,

            /// <summary>
            /// NUM counts the flags for loops and is not an option of its own.
            /// </summary>
            NUM
        };

        public enum FPSOption
        {
            kLow,
            kHigh
        };

        /// <summary>
        /// A key is this prefix plus the flag's enum name, for example "GOP_BGM_SOUND", so renaming
        /// an enum member changes its key and the stored value is no longer found.
        /// </summary>
        private const string GAME_OPTION_PREFIX = "GOP_";

        //////////////////////////////////////////////////////////////////
        // Fields

        // 공용
        Dictionary<OptionFlag, int> _gameOptionFlag = new Dictionary<OptionFlag, int>();
        /// <summary>
        /// The int, bool and float caches are separate, but each flag maps to the same prefs key in
        /// all three.
        /// </summary>
        Dictionary<OptionFlag, bool> _gameOptionEnable = new Dictionary<OptionFlag, bool>();

        Dictionary<OptionFlag, float> _gameOptionValue = new Dictionary<OptionFlag, float>();

        #region [ Push notification ]

        private bool _isPushNotificationEnable = false;

        public bool isPushNotificationEnable
        {
            get { return _isPushNotificationEnable; }
        }

        #endregion
        ////////// 함수들 (+유니티 기본 이벤트) //////////

        public void LoadOptionValueAndProcessing()
        {
            // Casting each index back to OptionFlag covers FPS, BGM_SOUND and EFFECT_SOUND, and
            // the loop stops before NUM.
            for (int option = 0; option < (int)OptionFlag.NUM; ++option)
            {
                this.ProcessTings((OptionFlag)option);
            }
        }

        private string GetPlayerPrefsKey(OptionFlag flag)
        {
            return GAME_OPTION_PREFIX + flag.ToString();
        }

        /*
         * SetSettingFlag
         * : flag를 설정 값에 기록합니다.
         */
        public void SetSettingFlag(OptionFlag flag, int value)
        {
            string key = this.GetPlayerPrefsKey(flag);

            EncryptedPlayerPrefs.SetInt(key, value);
            _gameOptionFlag[flag] = value;

            this.ProcessTings(flag);
        }

        /*
         * GetSettingFlag
         * : flag를 설정 값에서 가져옵니다.
         * : 설정값이 없을 시 default값을 사용합니다.
         */
        public int GetSettingFlag(OptionFlag flag, int defaultValue = 0)
        {
            if (!_gameOptionFlag.ContainsKey(flag))
            {
                string key = this.GetPlayerPrefsKey(flag);
                // The default only matters on this first read; once the value is cached, later
                // calls with a different default still return the cached value.
                _gameOptionFlag.Add(flag, EncryptedPlayerPrefs.GetInt(key, defaultValue));
            }

            return _gameOptionFlag[flag];
        }

        /*
         * SetSettingBoolean
         * : flag를 설정 값에 기록합니다.
         */
        public void SetSettingBoolean(OptionFlag flag, bool use)
        {
            string key = this.GetPlayerPrefsKey(flag);

            EncryptedPlayerPrefs.SetInt(key, use ? 1 : 0);
            _gameOptionEnable[flag] = use;

            this.ProcessTings(flag);
        }

        /*
         * GetSettingBoolean
         * : flag를 설정 값에서 가져옵니다.
         * : 설정값이 없을 시 default값을 사용합니다.
         */
        public bool GetSettingBoolean(OptionFlag flag, bool defaultValue = false)
        {
            if (!_gameOptionEnable.ContainsKey(flag))
            {
                string key = this.GetPlayerPrefsKey(flag);
                // Stored as 1 or 0, and any stored value other than 1 reads back as false.
                _gameOptionEnable.Add(flag, EncryptedPlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1 ? true : false);
            }

            return _gameOptionEnable[flag];
        }

        /*
         * SetSettingValue
         * : flag를 설정 값에 기록합니다.
         */
        public void SetSettingValue(OptionFlag flag, float value)
        {
            string key = this.GetPlayerPrefsKey(flag);

            EncryptedPlayerPrefs.SetFloat(key, value);
            _gameOptionValue[flag] = value;

            this.ProcessTings(flag);
        }

        /*
         * GetSettingValue
         * : flag를 설정 값에서 가져옵니다.
         * : 설정값이 없을 시 default값을 사용합니다.
         */
        public float GetSettingValue(OptionFlag flag, float defaultValue = 0.0f)
        {
            if (!_gameOptionValue.ContainsKey(flag))
            {
                string key = this.GetPlayerPrefsKey(flag);
                _gameOptionValue.Add(flag, EncryptedPlayerPrefs.GetFloat(key, defaultValue));
            }

            return _gameOptionValue[flag];
        }

        /*
         * ProcessTings
         * : 설정 flag를 적용합니다.
         */
        public void ProcessTings(OptionFlag flag)
        {
            switch (flag)
            {
                case OptionFlag.FPS:
                    // With nothing stored and no earlier read, the default kHigh (1) applies and
                    // the target becomes 45. If an earlier call already cached FPS with the
                    // default 0, the value is kLow and the target is 30 instead.
                    int fpsValue = this.GetSettingFlag(flag, (int)FPSOption.kHigh);
                    int fps = 60;
                    // A stored value outside kLow and kHigh matches neither case and leaves the
                    // rate at 60.
                    switch((FPSOption)fpsValue)
                    {
                        case FPSOption.kLow:
                        fps = 30;
                        break;
                        case FPSOption.kHigh:
                        fps = 45;
                        break;
                    }

                    Application.targetFrameRate = fps;
                    break;

                case OptionFlag.BGM_SOUND:
                    float bgmValue = this.GetSettingValue(flag, 1.0f);
                    // 배경음 크기 조절.
                    MonoSingleton<BGMController>.instance.SetBGMVolume(bgmValue);
                    break;
                case OptionFlag.EFFECT_SOUND:
                    float effectValue = this.GetSettingValue(flag, 1.0f);
                    // 효과음 크기 조절.
                    MonoSingleton<EffectAudioController>.instance.SetEffectAudioVolume(effectValue);
                    // The same value also sets NGUI's global sound volume, so UI sounds follow the
                    // effect volume.
                    NGUITools.soundVolume = effectValue;
                    break;
            }
        }

        #region [ Push notification ]

        /// <summary>
        /// 푸시 알림 활성화 여부 설정. 언어 푸시알림 그룹에 등록.
        /// </summary>
        public void SetPushNotificationEnable(bool isEnable)
        {
            // Only kept in memory; nothing here writes it to prefs.
            _isPushNotificationEnable = isEnable;

            TableCustomDataManager.SettingLanguageData settingLanguageData =
                TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);

            List<LocalizingNations> settingAbleLocalizingList = settingLanguageData.settingAbleLocalizingNationsList;
            var localizing = LocalizingNations.NONE;
            // Unsubscribes from the topic of every selectable language first, so at most one
            // language topic stays subscribed afterwards.
            for (int i = 0; i < settingAbleLocalizingList.Count; i++)
            {
                localizing = settingAbleLocalizingList[i];
                MonoSingleton<FirebaseNotificationManager>.instance.UnSubscribeTopic(localizing.ToString());
            }

            if (isEnable == true)
            {
                // The topic name is the current localization's enum name, the same form as the
                // names unsubscribed above.
                MonoSingleton<FirebaseNotificationManager>.instance.SubscribeTopic(TableSingleton<StringTableLoader>.instance.localizing.ToString());
            }
        }

        #endregion
    }
}

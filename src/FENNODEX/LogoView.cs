/*
 * Chooses the display language when the logo screen initializes and sets screen sleep from a saved
 * option. After a serialized delay it requests the login scene exactly once. A stored language is
 * kept only if the language setting table accepts it; otherwise the device language decides and is
 * written back.
 */
using UnityEngine;
using FENNODEX;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 로고 뷰.
    /// </summary>
    public class LogoView : LogoUIBase
    {
        private float _time;
        [SerializeField]
        private float _delaytime = 3f;
        private bool _isChangeScene = false;

        const string LANGUAGE_KEY = "LANGUAGE";

        /// <summary>
        /// 초기화
        /// </summary>
        protected override void OnInitialize()
        {
            QUADABEX.Debug.Log("[LogoView] OnInitialize, Set language.");
            // NONE is the fallback when nothing is saved, and it goes through the same table check
            // as a saved value.
            int language = PlayerPrefs.GetInt(LANGUAGE_KEY, (int)LocalizingNations.NONE);
            TableCustomDataManager.SettingLanguageData settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>
                (TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (!settingLanguageData.IsSettingAbleLocalizingNations((LocalizingNations)language))
            {
                SystemLanguage sys = Application.systemLanguage;
                // Only Korean maps to KOR; English and every other device language map to ENG, so
                // a French device stores ENG.
                switch (sys)
                {
                    case SystemLanguage.Korean:
                        language = (int)LocalizingNations.KOR;
                        break;
                    case SystemLanguage.English:
                        language = (int)LocalizingNations.ENG;
                        break;
                    default:
                        language = (int)LocalizingNations.ENG;
                        break;
                }
                PlayerPrefs.SetInt(LANGUAGE_KEY, language);
            }
            StringTableLoader.instance.ChangeLocalizeNation((LocalizingNations)language);
            bool enablePushNotification = PJPlayerPrefs.GetBool(PJConst.POWER_SAVING, false);
            // A true POWER_SAVING value leaves sleep to the system setting; false, including never
            // saved, keeps the screen awake.
            Screen.sleepTimeout = (enablePushNotification == true) ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
        }


        private void Start()
        {
            FirebaseNotificationManager.instance.Initialize();
        }

        void Update()
        {
            // Once the change is requested, this flag stops later frames from requesting it again.
            if(_isChangeScene == true) {
                return;
            }

            _time += Time.deltaTime;

            // With the default 3 second delay and 0.016 s frames, the limit is reached on about
            // the 188th frame.
            if( _time >= _delaytime )
            {
                SceneChanger.ChangeScene( SceneList.Login, false );
                _isChangeScene = true;
            }
        }
    }
}

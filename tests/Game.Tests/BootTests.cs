using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The boot job as the start program runs it: scene 0 from the start's registration, frames
    // until the splash hands over to Login. Table 903 accepts English and Korean.
    public class BootTests : IDisposable
    {
        // On a Korean device the fallback would give Korean, so English here comes from the pref.
        [Fact]
        public void StoredLanguageTheTableAcceptsIsKeptAndLoginIsReached()
        {
            Boot((int)LocalizingNations.ENG, "ko-KR");

            Assert.Equal(LocalizingNations.ENG, StringTableLoader.instance.localizing);
            Assert.Equal(SceneList.Login, SceneChanger.curScene);
        }

        [Fact]
        public void StoredLanguageTheTableRefusesGivesTheDeviceLanguage()
        {
            Boot((int)LocalizingNations.JPN, "ja-JP");

            Assert.Equal(LocalizingNations.ENG, StringTableLoader.instance.localizing);
            Assert.Equal((int)LocalizingNations.ENG, PlayerPrefs.GetInt("LANGUAGE"));
            Assert.Equal(SceneList.Login, SceneChanger.curScene);
        }

        // The options' language change to Korean: the choice is kept, the game restarts from the Logo
        // scene, and the UI strings come from the Korean sheets.
        [Fact]
        public void LanguageChangedToKoreanRestartsInKorean()
        {
            Boot((int)LocalizingNations.ENG, "en-US");
            // The input blocker's parts, as its prefab holds them.
            GameObject blocker = new GameObject("EventBlocker");
            foreach (string part in new[] { "1", "2", "3" }) new GameObject(part).transform.SetParent(blocker.transform);
            GameOptionSettingPopup popup = new GameObject("options").AddComponent<GameOptionSettingPopup>();
            typeof(GameOptionSettingPopup).GetMethod("LanguageSelectAction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, new object[] { (int)LocalizingNations.KOR });
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
            SceneChanger.ChangeNextScene(); // the Loading scene's step; its parts aren't written here
            PlayerLoop.Run(10, () => SceneChanger.curScene == SceneList.Logo);
            PlayerLoop.Run(10, () => SceneChanger.curScene == SceneList.Login);

            Assert.Equal((int)LocalizingNations.KOR, PlayerPrefs.GetInt("LANGUAGE"));
            Assert.Equal(LocalizingNations.KOR, StringTableLoader.instance.localizing);
            Assert.Equal("한국어", FENNODEXUtil.GetLocalizeNationName(LocalizingNations.KOR));
        }

        readonly string _previousPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        readonly CultureInfo _previousCulture = CultureInfo.CurrentUICulture;
        readonly string _dataPath = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));

        public BootTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            PlayerLoop.Reset();
        }

        public void Dispose()
        {
            CultureInfo.CurrentUICulture = _previousCulture;
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _previousPath);
            PlayerLoop.Reset();
            if (Directory.Exists(_dataPath)) Directory.Delete(_dataPath, true);
        }

        static void Boot(int storedLanguage, string deviceCulture)
        {
            CultureInfo.CurrentUICulture = new CultureInfo(deviceCulture);
            PlayerPrefs.SetInt("LANGUAGE", storedLanguage);
            Start.Scenes.Register();
            PlayerLoop.fixedFrameTime = 0.5f;
            SceneManager.LoadScene(0);
            PlayerLoop.Run(10, () => SceneChanger.curScene == SceneList.Login);
        }
    }
}

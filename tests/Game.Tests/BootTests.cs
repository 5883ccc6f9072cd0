using System;
using System.Globalization;
using System.IO;
using QUADABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The boot job as the start program runs it: scene 0 from the start's registration, frames
    // until the splash hands over to Login. Table 903 accepts English only.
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

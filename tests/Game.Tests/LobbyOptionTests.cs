extern alias servers;
using System.Reflection;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;
using LobbyState = servers::Servers.LobbyState;
using Store = servers::Servers.Store;

namespace Game.Tests
{
    // The options popup's settings kept in prefs, the account tab's binding, and push switched
    // through the server and the push SDK stand-in.
    public class LobbyOptionTests : LobbyTestBase
    {
        // Frame rate and effect volume apply at once, are kept in prefs, and apply again at the next start
        // (the login scene loads them).
        [Fact]
        public void OptionsAreKeptForTheNextStart()
        {
            LobbySession.FreshStart();
            GameOptionController options = GSingleton<GameOptionController>.instance;
            options.SetSettingFlag(GameOptionController.OptionFlag.FPS, (int)GameOptionController.FPSOption.kLow);
            options.SetSettingValue(GameOptionController.OptionFlag.EFFECT_SOUND, 0.25f);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(0.25f, NGUITools.soundVolume);

            Application.targetFrameRate = 60;
            NGUITools.soundVolume = 1f;
            PlayerLoop.Reset();
            GSingleton<GameOptionController>.instance.LoadOptionValueAndProcessing();

            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(0.25f, MonoSingleton<EffectAudioController>.instance.effectAudioVolume);
            Assert.Equal(0.25f, NGUITools.soundVolume);
        }

        // Once the push service has a token, the push switch goes to the server (user/push) and the
        // player's language topic follows what the server kept.
        [Fact]
        public void PushSwitchFollowsTheServer()
        {
            LobbySession.LogIn();
            MonoSingleton<FirebaseNotificationManager>.instance.Initialize();
            LobbySession.Wait(() =>
            {
                Firebase.Messaging.FirebaseMessaging.RaiseTokenReceivedForTest("token");
                GameOptionController.instance.SetPushNotificationEnable(true);
                return Firebase.Messaging.FirebaseMessaging.subscribedTopics.Contains("ENG");
            });

            // The popup's push button, wired as its OnInitialize wires it.
            GameOptionSettingPopup popup = new GameObject("options").AddComponent<GameOptionSettingPopup>();
            GameObject buttonObject = new GameObject("push");
            UIButton button = buttonObject.AddComponent<UIButton>();
            new GameObject("1").AddComponent<UILabel>().transform.SetParent(buttonObject.transform);
            new GameObject("2").transform.SetParent(buttonObject.transform);
            OptionButton pushButton = (OptionButton)typeof(GameOptionSettingPopup).GetField("_allowPush", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
            pushButton.Initialize(buttonObject, string.Empty, string.Empty, false);
            pushButton.SetButtonClickAction((System.Action)typeof(GameOptionSettingPopup).GetMethod("PushNotificationButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).CreateDelegate(typeof(System.Action), popup));

            button.OnClick();
            LobbySession.Settle();

            Assert.False(GameOptionController.instance.isPushNotificationEnable);
            Assert.DoesNotContain("ENG", Firebase.Messaging.FirebaseMessaging.subscribedTopics);
            lock (Store.Lock) Assert.False(LobbySession.ServerUser.EnablePush);
        }

        // The account tab binds a Google account: not signed in, the player is told and nothing is bound;
        // signed in, bind/google ties the account to the player, who goes back to log in with it, as itself.
        [Fact]
        public void GoogleAccountBindsOnlyWhenSignedIn()
        {
            LobbySession.LogIn();
            GameOptionAccountPopup popup = new GameObject("account").AddComponent<GameOptionAccountPopup>();
            MethodInfo googleButton = typeof(GameOptionAccountPopup).GetMethod("GooglePlatformButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);

            googleButton.Invoke(popup, null);
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
            LobbySession.Settle();
            Assert.Contains(TableUIString.GetUIString(804), LobbySession.Output);
            lock (Store.Lock) Assert.False(LobbyState.Of(LobbySession.ServerUser).Bound);

            GooglePlayGames.PlayGamesPlatform.testServerAuthCode = "google-account";
            try
            {
                googleButton.Invoke(popup, null);
                GSingleton<GlobalMessagePopup>.instance.Answer(true);
                LobbySession.Wait(() => SceneChanger.nextScene == SceneList.Login);

                // The Login view's request for the Google platform (LoginView.WaitingServerAuthKey) finds the player.
                ulong loggedIn = 0;
                GSingleton<LoginPlatformManager>.instance.GetAccountLoginInfo(info =>
                {
                    HTTPRequest login = new HTTPRequest("login/google");
                    login.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
                    login.EncodeStr("authCode", info[0]);
                    NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(login, (res, param) => loggedIn = res.DecodeUInt64("userNo"));
                });
                LobbySession.Wait(() => loggedIn != 0);
                Assert.Equal(StorageUser.instance.userNo, loggedIn);
            }
            finally
            {
                GooglePlayGames.PlayGamesPlatform.testServerAuthCode = null;
            }
            lock (Store.Lock) Assert.True(LobbyState.Of(LobbySession.ServerUser).Bound);
            Assert.Equal(LoginPlatformType.Google.ToString(), EncryptedPlayerPrefs.GetString(PJConst.LOGIN_PLATFORM_KEY));
        }
    }
}

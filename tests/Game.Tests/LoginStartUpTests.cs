extern alias servers;
using System;
using System.IO;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The log-in and start-up jobs against the stand-in servers, started in this process: requests go
    // out through the client's own handlers as the Login view sends them, and start-up runs its scene.
    public class LoginStartUpTests : IDisposable
    {
        private readonly string _previousPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "login-" + Guid.NewGuid().ToString("N"));

        public LoginStartUpTests()
        {
            servers::Servers.StandIn.Start();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            PlayerLoop.Reset();
            GSingleton<PJConfigHandler>.instance.Initialize();
            GSingleton<PJConfigHandler>.instance.ServerAddressResetting();
            // The language the Logo scene leaves set.
            StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
            // The input blocker each scene's UI Root holds, with its numbered parts.
            GameObject blocker = new GameObject("EventBlocker");
            UnityEngine.Object.DontDestroyOnLoad(blocker);
            Part(blocker, "1");
            Part(blocker, "2");
            Part(blocker, "3");
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            // The settings as pjconfig gives them: the Login scene's tests change them as the player would.
            PJConfigData config = GSingleton<PJConfigHandler>.instance.configData, loaded = PJConfigHandler.LoadConfig();
            config.debugMode = loaded.debugMode;
            config.devMode = loaded.devMode;
            config.manualIP = loaded.manualIP;
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _previousPath);
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        // The guest platform signs up for an id, which logs in a new user who has no nick yet;
        // a debug build logs in by nick alone.
        [Fact]
        public void LogInAsGuestAndByNick()
        {
            LoginPlatformManager platforms = GSingleton<LoginPlatformManager>.instance;
            bool? signedIn = null;
            platforms.InitializeLoginPlatform(LoginPlatformType.Guest, () => platforms.Login(ok => signedIn = ok));
            PlayerLoop.Run(15, () => signedIn != null);
            Assert.True(signedIn);
            string guestId = null;
            platforms.GetAccountLoginInfo(info => guestId = info[0]);

            HTTPResponse guest = LogIn("login/guest", "id", guestId);
            HTTPResponse nick = LogIn("login/nick", "nick", NewNick());

            Assert.True(guest.DecodeBool("requireToSetNick"));
            Assert.False(nick.DecodeBool("requireToSetNick"));
            Assert.NotEqual(guest.DecodeUInt64("userNo"), nick.DecodeUInt64("userNo"));
            Assert.NotEqual(guest.DecodeStr("key"), nick.DecodeStr("key"));
        }

        // A new guest checks a nick another player holds, then a free one, and sets it.
        [Fact]
        public void FirstNickRefusedThenAccepted()
        {
            string taken = NewNick();
            LogIn("login/nick", "nick", taken);
            UseLogIn(LogIn("login/guest", "id", Guid.NewGuid().ToString("N")));

            Assert.Equal("duplicated", CheckNick(taken));
            string free = NewNick();
            Assert.Equal("ok", CheckNick(free));
            HTTPRequest request = new HTTPRequest("user/nick/set");
            request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            request.EncodeStr("nick", free);
            Assert.Equal(free, Send<GameHTTPHandler_Clone>(request).DecodeStr("nick"));
        }

        // The StartUp scene fetches the bundle address and the table key, loads the user from
        // get_user, then goes on to the tutorial check: a new player is offered the tutorial.
        [Fact]
        public void StartUpFillsTheUserFromGetUser()
        {
            string nick = NewNick();
            UseLogIn(LogIn("login/nick", "nick", nick));
            RegisterScenes();

            StorageUser user = GSingleton<StorageUser>.instance;
            Func<bool> tutorialChecked = () => StartUpPart("100") != null && StartUpPart("100").activeSelf;
            RunStartUp(() => user.userData != null && user.userData.nickName == nick && tutorialChecked());

            Assert.True(tutorialChecked());
            Assert.Equal(nick, user.userData.nickName);
            Assert.NotEmpty(MonoSingleton<AssetBundleLoader>.instance.currentAssetBundleTableKey);
            Assert.Equal((ulong)TableInitTable.GetData(1).initGold, user.GetUserWealthQuantity(WealthType.Gold));
            Assert.True(user.GetAllCardListEnumerator().MoveNext());
            Assert.False(string.IsNullOrEmpty(user.MessageServerAddress));
        }

        // A key replaced by a later log-in has expired: start-up's get_user fails, and the popup
        // takes the player back to the Login scene.
        [Fact]
        public void ExpiredKeySendsThePlayerBackToLogin()
        {
            string nick = NewNick();
            UseLogIn(LogIn("login/nick", "nick", nick));
            LogIn("login/nick", "nick", nick);
            RegisterScenes();

            RunStartUp(() => GSingleton<GlobalMessagePopup>.instance.isOpen);
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
            PlayerLoop.Run(5, () => SceneManager.GetActiveScene().buildIndex == (int)SceneList.Login);

            Assert.Equal((int)SceneList.Login, SceneManager.GetActiveScene().buildIndex);
        }

        // The debug screen's Manual button on a device that has no address kept yet shows the address field;
        // the servers have no address until one is entered.
        [Fact]
        public void ManualServerWithoutAddressShowsItsField()
        {
            LoadLogin();
            Assert.False(LoginPart("10/3/1").activeSelf);

            EventDelegate.Execute(LoginPart("10/3").GetComponent<UIButton>().onClick);

            Assert.True(LoginPart("10/3/1").activeSelf);
            Assert.Equal("", GSingleton<PJConfigHandler>.instance.LoginServerURL);
        }

        // Guest start-up, debug build: the device has granted the storage permission, so the chain goes on to the terms;
        // agreeing to both runs review, maintenance and version (debug builds skip their downloads and leave
        // the log-in to the nick entry) with no popup.
        [Fact]
        public void DebugLogInChainGoesFromPermissionToTerms()
        {
            LoadLogin();
            PlayerLoop.Run(5, () => LoginPart("2").activeSelf);
            Assert.True(LoginPart("2").activeSelf);
            Assert.False(LoginPart("3").activeSelf);

            EventDelegate.Execute(LoginPart("2/3").GetComponent<UIButton>().onClick);
            EventDelegate.Execute(LoginPart("2/4").GetComponent<UIButton>().onClick);

            Assert.False(LoginPart("2").activeSelf);
            Assert.True(PJPlayerPrefs.GetBool(PJConst.DID_AGREE_TERMS));
            Assert.False(GSingleton<GlobalMessagePopup>.instance.isOpen);
        }

        // Guest start-up, release build: a returning guest's chain runs permission, terms (agreed before), review (a PC
        // reads no notice), the maintenance notice, the version check and the previous platform, whose log-in
        // reaches StartUp. The review notice an Android or iOS device reads says this version is not in review.
        [Fact]
        public void ReleaseLogInChainReachesStartUp()
        {
            GSingleton<PJConfigHandler>.instance.configData.debugMode = false;
            string id = Guid.NewGuid().ToString("N");
            servers::Servers.User guest;
            lock (servers::Servers.Store.Lock) (guest = servers::Servers.Store.NewUser(id)).Nick = NewNick();
            PJPlayerPrefs.SetBool(PJConst.DID_AGREE_TERMS, true);
            EncryptedPlayerPrefs.SetString(PJConst.LOGIN_PLATFORM_KEY, LoginPlatformType.Guest.ToString());
            EncryptedPlayerPrefs.SetString("LOGIN_GUEST_ID", id);
            RegisterScenes();
            LoadLogin();

            PlayerLoop.Run(15, () => SceneManager.GetActiveScene().buildIndex == (int)SceneList.StartUp);
            Assert.Equal((int)SceneList.StartUp, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(guest.UserNo, (long)GSingleton<StorageUser>.instance.userNo);

            bool? inReview = null;
            new GameObject("Review").AddComponent<ReviewStateCheckComponent>().StartCoroutine("DownloadReviewStateData", (Action<bool>)(review => inReview = review));
            PlayerLoop.Run(5, () => inReview != null);
            Assert.False(inReview);
        }

        internal static string NewNick()
        {
            return "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        // Sent as LoginView sends its log-in requests.
        internal static HTTPResponse LogIn(string type, string field, string value)
        {
            HTTPRequest request = new HTTPRequest(type);
            request.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            request.EncodeStr(field, value);
            return Send<LoginHTTPHandler_Clone>(request);
        }

        // As LoginView.ResponseLogin keeps the session.
        internal static void UseLogIn(HTTPResponse login)
        {
            GSingleton<StorageUser>.instance.userNo = login.DecodeUInt64("userNo");
            GSingleton<StorageUser>.instance.key = login.DecodeStr("key");
        }

        private static string CheckNick(string nick)
        {
            string result = null;
            GSingleton<GameInfoNetManager>.instance.RequestNickCheck(nick, (punctuation, whitespace, prohibited, length, duplicated) =>
                result = duplicated ? "duplicated" : punctuation || whitespace || prohibited || length ? "refused" : "ok");
            PlayerLoop.Run(15, () => result != null);
            return result;
        }

        private static HTTPResponse Send<T>(HTTPRequest request) where T : HTTPHandlerBase
        {
            HTTPResponse reply = null;
            NetSingleton<T>.instance.SendRequest(request, (res, param) => reply = res);
            PlayerLoop.Run(15, () => reply != null);
            Assert.NotNull(reply);
            return reply;
        }

        // Runs the StartUp scene as the player would, agreeing to the download it asks for.
        internal static void RunStartUp(Func<bool> until)
        {
            SceneChanger.ChangeScene(SceneList.StartUp);
            PlayerLoop.Run(20, () =>
            {
                GameObject askDownload = StartUpPart("2");
                if (askDownload != null && askDownload.activeSelf)
                {
                    EventDelegate.Execute(StartUpPart("2/100/1").GetComponent<UIButton>().onClick);
                }
                return until();
            });
        }

        internal static GameObject StartUpPart(string path) => ViewPart<StartUpView>(path);

        private static GameObject LoginPart(string path) => ViewPart<LoginView>(path);

        private static GameObject ViewPart<TView>(string path) where TView : Component
        {
            TView view = UnityEngine.Object.FindObjectOfType<TView>();
            Transform part = view == null ? null : view.transform.Find(path);
            return part == null ? null : part.gameObject;
        }

        // The scenes a log-in leads through, holding the parts their views look up.
        internal static void RegisterScenes()
        {
            SceneManager.RegisterScene((int)SceneList.Login, "Login", null);
            SceneManager.RegisterScene((int)SceneList.Synopsis, "Synopsis", null);
            SceneManager.RegisterScene((int)SceneList.Loading, "Loading", () =>
            {
                GameObject root = new GameObject("Loading");
                Part(root, "1/1", typeof(UISlider));
                Part(root, "1/2", typeof(UILabel));
                root.AddComponent<Loading>();
            });
            SceneManager.RegisterScene((int)SceneList.StartUp, "StartUp", () =>
            {
                GameObject root = new GameObject("StartUp");
                GameObject view = Part(root, "1");
                Part(view, "1");
                Part(view, "2/1", typeof(UILabel));
                Part(view, "2/100/1", typeof(UIButton));
                Part(view, "2/100/2", typeof(UIButton));
                Part(view, "10/1", typeof(UISlider));
                Part(view, "10/2", typeof(UILabel));
                Part(view, "100/1", typeof(UIButton));
                Part(view, "100/2", typeof(UIButton));
                Part(view, "100/10", typeof(UIInput));
                view.AddComponent<StartUpView>();
                root.AddComponent<StartUpUIRoot>();
            });
        }

        // The Login scene, its view holding the parts it looks up: platform buttons, nick entry, terms,
        // permission, server switches.
        private static void LoadLogin()
        {
            SceneManager.RegisterScene((int)SceneList.Login, "Login", () =>
            {
                GameObject root = new GameObject("UI Root");
                GameObject view = Part(root, "1_LoginView");
                foreach (string path in new[] { "1/100/1/2", "1/100/1/3", "1/100/1/4", "1/100/2/2", "1/100/2/3", "2/1", "2/2", "2/3", "2/4", "3/1", "10/1", "10/2", "10/3", "12" })
                    Part(view, path, typeof(UIButton));
                foreach (string path in new[] { "1/100/2/1", "10/3/1", "11" })
                    Part(view, path, typeof(UIInput));
                Part(view, "1/100/2/4", typeof(UISprite));
                Part(view, "1/100/2/2/Lock");
                Part(view, "1/100/2/3/Lock");
                Part(view, "10/10");
                view.AddComponent<LoginView>();
                root.AddComponent<LoginUIRoot>();
            });
            SceneChanger.ChangeScene(SceneList.Login, false);
            PlayerLoop.Run(5, () => LoginPart("1") != null);
        }

        internal static GameObject Part(GameObject root, string path, Type component = null)
        {
            Transform parent = root.transform;
            foreach (string name in path.Split('/'))
            {
                Transform child = parent.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.SetParent(parent, false);
                }
                parent = child;
            }
            if (component != null)
            {
                parent.gameObject.AddComponent(component);
            }
            return parent.gameObject;
        }
    }
}

extern alias servers;
using System;
using System.IO;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;
using Store = servers::Servers.Store;
using User = servers::Servers.User;

namespace Game.Tests
{
    // The lobby's jobs start from a logged-in user: the stand-in servers in-process, the data version from the
    // asset download, a log-in by nick, and get_user stored as the start-up scene stores it.
    public static class LobbySession
    {
        // Logs a new user in; <setup> changes its stored state first, as earlier play would have.
        public static ulong LogIn(Action<User> setup = null)
        {
            s_output = new StringWriter();
            // One lock for both (SetOut and SetError would each wrap it under a lock of its own): the game logs
            // from socket, timer and task threads too, and a StringWriter written by two at once breaks.
            TextWriter output = TextWriter.Synchronized(s_output);
            Console.SetOut(output);
            Console.SetError(output);
            FreshStart();
            servers::Servers.StandIn.Start();
            GSingleton<PJConfigHandler>.instance.Initialize();
            // The language the logo scene settles on.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);

            if (MonoSingleton<AssetBundleLoader>.instance.currentAssetBundleTableKey != servers::Servers.AssetRoutes.TableKey)
            {
                bool loaded = false;
                MonoSingleton<AssetBundleLoader>.instance.LoadAssetBundles(() => loaded = true, null, (size, allow) => allow(), servers::Servers.AssetRoutes.BaseUrl("PC"));
                Wait(() => loaded);
            }

            HTTPRequest login = new HTTPRequest("login/nick");
            login.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            login.EncodeStr("nick", "u" + Guid.NewGuid().ToString("N").Substring(0, 10));
            string key = null;
            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(login, (res, param) =>
            {
                StorageUser.instance.userNo = res.DecodeUInt64("userNo");
                key = res.DecodeStr("key");
            });
            Wait(() => key != null);
            StorageUser.instance.key = key;
            if (setup != null)
                lock (Store.Lock) setup(Store.Users[(long)StorageUser.instance.userNo]);

            bool stored = false;
            GSingleton<BuffDataManager>.instance.ClearData();
            GSingleton<GameInfoNetManager>.instance.RequestMyInfo(key, StorageUser.instance.userNo, res =>
            {
                GSingleton<ServerTimeManager>.instance.SetServerTimeGap(ServerType.kLobby, res.DecodeStr("serverTime"));
                StorageUser.instance.SetUserData(res);
                GSingleton<StorageShop>.instance.SetShopData(res.DecodeDic()["shop"], true);
                StorageUser.instance.SetShopItemLimitDataList(res.DecodeArr("shopItemLimits"));
                GSingleton<StorageEvent>.instance.SetContentsOnData(res.DecodeDic()["contents"].DecodeDic()["on"]);
                GSingleton<StorageEvent>.instance.SetContentsEventData(res.DecodeDic()["contents"].DecodeDic()["events"]);
                GSingleton<GameOptionController>.instance.SetPushNotificationEnable(res.DecodeBool("enablePush"));
                MonoSingleton<LocalPushManager>.instance.isLocalPushEnable = res.DecodeBool("enablePush");
                stored = true;
            });
            Wait(() => stored);
            // The player is in the lobby (its scene content isn't built here).
            SceneChanger.ChangeScene(SceneList.Lobby, false);
            return StorageUser.instance.userNo;
        }

        // A new device: empty prefs, no objects, and the scene's input blocker (its numbered parts) under UI Root.
        public static void FreshStart()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "lobby-tests-" + Guid.NewGuid().ToString("N")));
            PlayerLoop.Reset();
            GameObject blocker = new GameObject("EventBlocker");
            blocker.transform.SetParent(new GameObject("UI Root").transform);
            for (int part = 1; part <= 3; part++) new GameObject(part.ToString()).transform.SetParent(blocker.transform);
        }

        // The stand-in's copy of the logged-in user (read it under Store.Lock).
        public static User ServerUser => Store.Users[(long)StorageUser.instance.userNo];

        // Runs frames on the wall clock until <done>, failing after 15 s.
        public static void Wait(Func<bool> done)
        {
            PlayerLoop.Run(15, done);
            Assert.True(done(), "timed out; the game logged:\n" + Output);
        }

        // Runs frames until the game server's handler has no request in flight.
        public static void Settle()
        {
            PlayerLoop.Run(0.3);
            Wait(() => !Busy(NetSingleton<GameHTTPHandler_Clone>.instance) && !Busy(NetSingleton<BillingHTTPHandler_Clone>.instance));
        }

        static bool Busy(HTTPHandlerBase handler) =>
            (bool)typeof(HTTPHandlerBase).GetField("_isWaitingForResponse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(handler);

        static StringWriter s_output = new StringWriter();
        static readonly TextWriter s_stdout = Console.Out, s_stderr = Console.Error;

        // Gives the console back, so the output of the tests that follow isn't caught here.
        public static void End()
        {
            Console.SetOut(s_stdout);
            Console.SetError(s_stderr);
        }

        // What the game logged since the log-in (the message popup logs each message it shows).
        public static string Output => s_output.ToString();

        // The server's refusal <code> reached the player as its message, which the player then answers.
        public static void AssertRefused(MainServerErrorCode code)
        {
            Assert.True(GSingleton<GlobalMessagePopup>.instance.isOpen);
            Assert.Contains(TableMainServerError.GetMessage((int)code), Output);
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
        }
    }

    // A lobby test class: each test's log-in hands the console back when the test ends.
    public abstract class LobbyTestBase : IDisposable
    {
        public void Dispose() => LobbySession.End();
    }
}

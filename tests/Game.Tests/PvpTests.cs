extern alias servers;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using FENNODEX;
using IxviLio;
using QUADABEX;
using UnityEngine;
using Xunit;
using Servers = servers::Servers;

namespace Game.Tests
{
    // The PvP jobs against the stand-in PvP server, started in this process: the match goes through the
    // client's own TCP handler, battle manager and replay storage. Where a scene's view needs its map prefab
    // and numbered parts (MultiBattleFieldRoot, ReplayBattleFieldRoot, RecordRoomView), the test does the
    // view's calls into the logic below it.
    public class PvpTests : IDisposable
    {
        private readonly string _previousPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "pvp-" + Guid.NewGuid().ToString("N"));
        private GameResult? _result;
        private int _tilePoint;
        private ulong _emoticonFrom;

        public PvpTests()
        {
            Servers.StandIn.Start();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            Restart();
            if (GSingleton<GlobalMessagePopup>.instance.isOpen)
            {
                GSingleton<GlobalMessagePopup>.instance.Answer(false);
            }
        }

        // The app starting: the engine's objects anew, the config read, the language the Logo scene leaves set,
        // the input blocker each scene's UI Root holds, and the unit prefabs' controllers.
        private static void Restart()
        {
            PlayerLoop.Reset();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            GSingleton<PJConfigHandler>.instance.Initialize();
            GSingleton<PJConfigHandler>.instance.ServerAddressResetting();
            TableSingletonManager.ClearAllTableSingleton();
            TableCustomDataManager.ClearTableCustomDataList();
            StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
            GameObject blocker = new GameObject("EventBlocker");
            UnityEngine.Object.DontDestroyOnLoad(blocker);
            foreach (string part in new[] { "1", "2", "3" })
            {
                new GameObject(part).transform.SetParent(blocker.transform, false);
            }
            SingleBattleTests.GiveUnitPrefabsControllers();
        }

        public void Dispose()
        {
            // The app closes: its socket goes with it.
            NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer(false);
            PlayerLoop.fixedFrameTime = 0;
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _previousPath);
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        // A plunder match from the matching popup to the result, then the winner's pick from the loser's
        // deck; the result is the server's, and the store holds what the client was told.
        [Fact]
        public void PlunderMatchRunsFromMatchingToResultAndPick()
        {
            StartUp(NewNick(), true);
            StartMatch(BattleModeType.PlunderNormal);
            MultiBattleManager battle = LoadBattle();
            Summon(battle);
            Wait(() => _result != null);

            Assert.Equal(GameResult.Win, _result);
            Servers.User stored = StoredUser();
            Assert.Equal((ulong)stored.Gold, GSingleton<StorageUser>.instance.gold);
            Assert.True(stored.LadderPoint > 0);
            Assert.True(stored.TilePoint > 0);
            Assert.Contains(stored.BattleResults, r => r.BattleType == (int)BattleModeType.PlunderNormal && r.ResultType == (int)GameResult.Win);

            // As InGameUIPlunderSelect.RequestSelectCard sends the pick.
            int picked = StorageBattle.instance.GetEnemiesList()[0].inGameUserData.inGameDeckData.cardListInDeck[0].tableNo;
            int had = stored.Cards.Where(c => c.TableNo == picked).Sum(c => c.Quantity);
            Protocol.Request request = new Protocol.Request();
            request.PlunderCard = new Protocol.Request.PlunderCardReq();
            request.PlunderCard.PlunderCardTableNo = picked;
            request.PlunderCard.Selected = true;
            NetSingleton<PVPNetHandler_Clone>.instance.Send(Protocol.PacketType.PlunderCard, request, null, EncryptionMode.kNone);
            Wait(() => battle.plunderSelectData.isSelectComplete);

            Assert.Equal(picked, battle.plunderSelectData.selectCardTableNo);
            Assert.Equal(had + battle.plunderSelectData.cardQty, stored.Cards.Where(c => c.TableNo == picked).Sum(c => c.Quantity));
        }

        // A won ladder match counts toward the daily battle quest (quest 2, 601 questTargetType NormalBattleChallenge,
        // two of its three battles played before) and the first win's quest; the reached daily quest then pays.
        [Fact]
        public void WonMatchCountsTowardTheQuests()
        {
            StartUp(NewNick(), true);
            lock (Servers.Store.Lock)
            {
                StoredUser().Quests.Add(new Servers.Quest { TableNo = 2, DetailTableNo = 3, Count = 2 });
            }
            StartMatch(BattleModeType.Ladder);
            Summon(LoadBattle());
            Wait(() => _result != null);
            Assert.Equal(GameResult.Win, _result);

            bool paid = false;
            GSingleton<GameInfoNetManager>.instance.RequestQuestReward(2, (item, items, products, fromPack) => paid = true);
            Wait(() => paid);
            Assert.True(GSingleton<StorageUser>.instance.GetQuestData(2).isComplete);
            Assert.Equal(1, GSingleton<StorageUser>.instance.GetQuestData(1).count);
        }

        // An emoticon sent in battle comes back from the server to the battle's receiver.
        [Fact]
        public void EmoticonGoesThroughTheServer()
        {
            StartUp(NewNick(), true);
            StartMatch(BattleModeType.Ladder);
            LoadBattle();

            // As NormalInGameUIUserHand.RequestEmoticon sends it.
            Protocol.Request req = new Protocol.Request();
            req.Emoticon = new Protocol.Request.EmoticonReq();
            req.Emoticon.SendUserNo = StorageBattle.instance.GetUserNoList();
            req.Emoticon.EmoticonTableNo = StorageBattle.instance.GetUserEmoticonTableNo(StorageBattle.instance.myUserNo);
            req.Emoticon.EmoticonIdx = 1;
            NetSingleton<PVPNetHandler_Clone>.instance.Send(Protocol.PacketType.Emoticon, req);
            Wait(() => _emoticonFrom != 0);

            Assert.Equal(StorageBattle.instance.myUserNo, _emoticonFrom);
        }

        // The app closes mid-match, after its summon has spawned; at the next start-up get_user says
        // isRestart, the client goes back into the running match, gets again what it missed and plays it
        // through from the start, then plays on to the result.
        [Fact]
        public void StartUpReconnectsToTheRunningMatch()
        {
            string nick = NewNick();
            StartUp(nick, true);
            StartMatch(BattleModeType.Ladder);
            MultiBattleManager battle = LoadBattle();
            ulong summoned = Summon(battle);
            Wait(() => battle.fieldUnitList.ContainsKey(summoned) && battle.battleTimer.playTimeSecond > 1.5);
            NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer(false);
            Restart();

            StartUp(nick, true);
            StorageUser user = GSingleton<StorageUser>.instance;
            Assert.True(user.isRestart);
            // StartUpView's restart branch.
            ServerInfo serverInfo = new ServerInfo();
            serverInfo.server_ip = user.RestartIp;
            serverInfo.server_port = user.RestartPort;
            NetSingleton<PVPNetHandler_Clone>.instance.SetServerInfo(serverInfo);
            user.battleConnectToken = user.RestartToken;
            Protocol.Response reply = null;
            NetSingleton<PVPNetHandler_Clone>.instance.StartReconnectionMatching(res => reply = res);
            Wait(() => reply != null);
            Assert.Equal(Protocol.GameStatus.RECONN, reply.Matching.Status);

            battle = LoadBattle();
            Assert.True(battle.fieldUnitList.ContainsKey(summoned));
            Wait(() => _result != null);
            Assert.False(GSingleton<GlobalMessagePopup>.instance.isOpen);
            Assert.Equal(GameResult.Win, _result);
        }

        // The finished match is saved, listed in the record room and played back to the same result.
        [Fact]
        public void SavedMatchPlaysBackToTheSameResult()
        {
            StartUp(NewNick(), true);
            StartMatch(BattleModeType.Ladder);
            MultiBattleManager battle = LoadBattle();
            // Summoned 0.4 s in, the unit's tile changes (0.66 s apart) fall a third of a second either side of the
            // 4 s time-out: the live battle steps on to its frame's wall-clock time before it sees the time-out and
            // the replay stops on it, so a change close to the end would count in one and not in the other.
            Wait(() => battle.battleTimer.playTimeSecond > 0.4);
            Summon(battle);
            Wait(() => _result != null);

            // The record room's list and its watch button.
            StorageReplay replays = GSingleton<StorageReplay>.instance;
            replays.LoadLocalDataList(GSingleton<StorageUser>.instance.userNo);
            ReplayData replay = replays.recordDataList[0];
            Assert.True(replay.hasBattleData);
            replay.SetBattleData(replays.LoadReplayBattleDataLocal(replay.recordData.owner, replay.recordData.dataFileName));
            bool viewed = false;
            GSingleton<GameInfoNetManager>.instance.RequestReplayView(() =>
            {
                replays.SetPlayBattleReplayData(replay);
                GSingleton<StorageBattle>.instance.playMode = PlayMode.REPLAY;
                MonoSingleton<BattleController>.instance.SetBattleManager(PlayMode.REPLAY);
                viewed = true;
            });
            Wait(() => viewed);

            // The ReplayInGame scene's field root, as ReplayBattleFieldRoot.Initialize sets the playback up, the
            // replay clock (frame time) running ahead of the wall clock in steps of 10 ms.
            ReplayBattleManager playback = (ReplayBattleManager)MonoSingleton<BattleController>.instance.battleManager;
            int[] scores = null;
            playback.replayGameResultCallBack = (result, allies, enemies, alliesCamp, enemiesCamp) => scores = new[] { (int)result, allies, enemies };
            playback.receiveEmoticonCallBack = (userNo, no, idx) => { };
            ReplayFieldRoot root = NewFieldRoot<ReplayFieldRoot>();
            playback.LoadingComplete((unit, name, pos, randY) => { }, (line, tiles, fixedTiles) => { }, (line, tile, dir) => { }, (line, tile, dir) => { }, null);
            playback.SetBattleMana(GSingleton<StageManager>.instance.curStageData.increaseMana, GSingleton<StageManager>.instance.curStageData.burningIncreaseMana);
            root.PreLoadUnits();
            playback.SetPlacementUnitList();
            PlayerLoop.fixedFrameTime = 0.01f;
            Wait(() => scores != null);

            Assert.Equal(new[] { (int)replay.recordData.result, (int)replay.recordData.alliesTileScore, (int)replay.recordData.enemiesTileScore }, scores);
            Assert.Equal(_result, replay.recordData.result);
        }

        // A tile change asked for in the match's last half second is due after the time-out: neither side makes
        // it, so the server's count (the result's tile points, as the match is drawn) is the one the client shows.
        [Fact]
        public void ServerAndClientTileCountsAgree()
        {
            StartUp(NewNick(), true);
            StartMatch(BattleModeType.Ladder);
            MultiBattleManager battle = LoadBattle();
            Wait(() => battle.battleTimer.leftTimeSecond < 0.5);

            // As MultiBattleManager.RequestTileChange asks for a tile: the top line's middle one, which neither holds.
            Protocol.Request req = new Protocol.Request();
            req.TileChange = new Protocol.Request.TileChangeReq();
            req.TileChange.OwnerUserNo = StorageBattle.instance.myUserNo;
            req.TileChange.LineIdx = 0;
            req.TileChange.TileIdx = GSingleton<StageManager>.instance.GetTileCount(LineType.Top) / 2;
            req.TileChange.ChangeTime = battle.battleTimer.playTimeTicks / 10000L;
            NetSingleton<PVPNetHandler_Clone>.instance.Send(Protocol.PacketType.TileChange, req);
            Wait(() => _result != null);

            Assert.Equal(battle.GetTileCount(StorageBattle.instance.alliesTeamDirection), _tilePoint);
        }

        // A body that comes in three reads arrives whole: the matching reply, through a relay that splits each
        // body the PvP server sends.
        [Fact]
        public void BodySplitInThreeReadsArrivesWhole()
        {
            StartUp(NewNick(), true);
            using (SplittingRelay relay = new SplittingRelay())
            {
                Protocol.Response reply = Match(IssueToken(BattleModeType.Ladder), relay.Port);

                Assert.Equal(Protocol.ErrorCode.NONE_E, reply.Error);
                Assert.Contains(reply.Matching.Users, u => u.UserNo == GSingleton<StorageUser>.instance.userNo);
            }
        }

        // A header that comes in two reads is read whole before it is parsed.
        [Fact]
        public void HeaderSplitInTwoReadsArrivesWhole()
        {
            StartUp(NewNick(), true);
            using (SplittingRelay relay = new SplittingRelay(2))
            {
                Assert.Equal(Protocol.ErrorCode.NONE_E, Match(IssueToken(BattleModeType.Ladder), relay.Port).Error);
            }
        }

        // A server that drops the connection with what the client sent unread (so it resets) is left at once, not
        // at the 5 s no-response time-out.
        [Fact]
        public void ServerResetIsLeftAtOnce()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () =>
            {
                Socket dropped = await listener.AcceptSocketAsync();
                await Task.Delay(200);
                dropped.Close();
            });
            TakeMatch("not-issued", BattleModeType.Ladder, ((IPEndPoint)listener.LocalEndpoint).Port);
            bool left = false;
            NetSingleton<PVPNetHandler_Clone>.instance.SetLeaveServerAction(() => left = true);
            NetSingleton<PVPNetHandler_Clone>.instance.StartInGame();
            PlayerLoop.Run(2, () => left);
            listener.Stop();
            Assert.True(left);
        }

        // Between the client and the PvP stand-in: what the client sends goes on as it is; each packet the server
        // sends goes on as its header in headerPieces writes, then its body in three, 0.1 s apart.
        private sealed class SplittingRelay : IDisposable
        {
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly TcpClient _server = new TcpClient();
            private TcpClient _client;

            public SplittingRelay(int headerPieces = 1)
            {
                _listener.Start();
                Task.Run(async () =>
                {
                    _client = await _listener.AcceptTcpClientAsync();
                    _client.NoDelay = true;
                    await _server.ConnectAsync(IPAddress.Loopback, Servers.PvpServer.Port);
                    NetworkStream toClient = _client.GetStream(), fromServer = _server.GetStream();
                    _ = toClient.CopyToAsync(fromServer);
                    byte[] header = new byte[10];
                    while (true)
                    {
                        await fromServer.ReadExactlyAsync(header);
                        byte[] body = new byte[Protocol.PacketHeader.Deserialize(header).Size];
                        await fromServer.ReadExactlyAsync(body);
                        await WriteInPieces(toClient, header, headerPieces);
                        await WriteInPieces(toClient, body, 3);
                    }
                });
            }

            private static async Task WriteInPieces(NetworkStream stream, byte[] bytes, int pieces)
            {
                for (int piece = 0; piece < pieces; piece++)
                {
                    await Task.Delay(100);
                    await stream.WriteAsync(bytes, bytes.Length * piece / pieces, bytes.Length * (piece + 1) / pieces - bytes.Length * piece / pieces);
                }
            }

            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            public void Dispose()
            {
                _listener.Stop();
                _client?.Close();
                _server.Close();
            }
        }

        // Matching refused: a client without the served data version, a token no matchmaking issued, and
        // another protocol version.
        [Fact]
        public void MatchingIsRefused()
        {
            StartUp(NewNick(), false);
            string token = IssueToken(BattleModeType.Ladder);
            Assert.Equal(Protocol.ErrorCode.NOT_MATCHED_GAMEDATA, Match(token).Error);
            // The popup's answer to it: a message, then back to log-in.
            new GameObject("MatchingPopup").AddComponent<MatchingPopup>().StartGame();
            Wait(() => GSingleton<GlobalMessagePopup>.instance.isOpen);
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
            Assert.Equal(SceneList.Login, SceneChanger.nextScene);

            LoadBundles();
            Assert.Equal(Protocol.ErrorCode.MATCHING_FAILED, Match("not-issued").Error);

            Protocol.Request req = new Protocol.Request();
            req.Matching = new Protocol.Request.MatchingReq();
            req.Matching.UserNo = GSingleton<StorageUser>.instance.userNo;
            req.Matching.Token = token;
            req.Matching.GameDataVersion = MonoSingleton<AssetBundleLoader>.instance.currentAssetBundleTableKey;
            req.Matching.ProtocolVersion = "an-older-protocol";
            Protocol.Response reply = null;
            NetSingleton<PVPNetHandler_Clone>.instance.Send(Protocol.PacketType.Matching, req, res => reply = res);
            Wait(() => reply != null);
            Assert.Equal(Protocol.ErrorCode.NOT_MATCHED_PROTOCOL, reply.Error);
            Assert.Equal(Protocol.ErrorCode.NONE_E, Match(token).Error);
        }

        private static string NewNick()
        {
            return "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static void Wait(Func<bool> until)
        {
            PlayerLoop.Run(15, until);
            Assert.True(until());
        }

        private static Servers.User StoredUser()
        {
            lock (Servers.Store.Lock)
            {
                return Servers.Store.Users[(long)GSingleton<StorageUser>.instance.userNo];
            }
        }

        // Logs in by nick as a debug build does, then (with the data) starts up as StartUpView does: the bundles
        // give the table key, get_user fills StorageUser.
        private static void StartUp(string nick, bool withData)
        {
            HTTPRequest login = new HTTPRequest("login/nick");
            login.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            login.EncodeStr("nick", nick);
            bool done = false;
            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(login, (res, p) =>
            {
                GSingleton<StorageUser>.instance.userNo = res.DecodeUInt64("userNo");
                GSingleton<StorageUser>.instance.key = res.DecodeStr("key");
                done = true;
            });
            Wait(() => done);
            if (!withData)
            {
                return;
            }

            LoadBundles();
            done = false;
            GSingleton<GameInfoNetManager>.instance.RequestMyInfo(GSingleton<StorageUser>.instance.key, GSingleton<StorageUser>.instance.userNo, res =>
            {
                GSingleton<StorageUser>.instance.SetUserData(res);
                done = true;
            });
            Wait(() => done);
        }

        private static void LoadBundles()
        {
            HTTPRequest bundle = new HTTPRequest("version/bundle");
            bundle.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            string url = null;
            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(bundle, (res, p) => url = res.DecodeStr("url"));
            Wait(() => url != null);
            bool done = false;
            MonoSingleton<AssetBundleLoader>.instance.LoadAssetBundles(() => done = true, null, (size, allow) => allow(), url);
            Wait(() => done);
        }

        // The token the matchmaking server hands out in successMatchmaking; nobody else waits, so the PvP
        // server seats its stand-in opponent.
        private static string IssueToken(BattleModeType mode)
        {
            lock (Servers.Store.Lock)
            {
                return Servers.Matchmaking.IssueToken((long)GSingleton<StorageUser>.instance.userNo, (servers::QUADABEX.BattleModeType)(int)mode);
            }
        }

        // As MatchmakingServerManager takes successMatchmaking: the PvP address, the token and the battle mode.
        private static void TakeMatch(string token, BattleModeType mode, int port = Servers.PvpServer.Port)
        {
            ServerInfo serverInfo = new ServerInfo();
            serverInfo.server_ip = "127.0.0.1";
            serverInfo.server_port = port;
            NetSingleton<PVPNetHandler_Clone>.instance.SetServerInfo(serverInfo);
            GSingleton<StorageUser>.instance.battleConnectToken = token;
            GSingleton<StorageBattle>.instance.battleMode = mode;
        }

        // ... then the matching popup's StartGame.
        private static void StartMatch(BattleModeType mode)
        {
            TakeMatch(IssueToken(mode), mode);
            new GameObject("MatchingPopup").AddComponent<MatchingPopup>().StartGame();
        }

        // The matching reply for a token, as the handler gives it to the popup.
        private static Protocol.Response Match(string token, int port = Servers.PvpServer.Port)
        {
            TakeMatch(token, BattleModeType.Ladder, port);
            Protocol.Response reply = null;
            NetSingleton<PVPNetHandler_Clone>.instance.StartInGame(res => reply = res);
            Wait(() => reply != null);
            return reply;
        }

        // The MultiInGame scene's field root, as MultiBattleFieldRoot.Initialize sets the battle up: its drawing
        // builds on the map prefab's numbered children (scene content), so Initialize is cut off there and the
        // rest runs here with callbacks standing in for the drawing. The result goes where the UI root's
        // OpenResultView would take it. Runs until the server starts the game.
        private MultiBattleManager LoadBattle()
        {
            Wait(() => MonoSingleton<BattleController>.instance.battleManager is MultiBattleManager);
            MultiBattleManager battle = (MultiBattleManager)MonoSingleton<BattleController>.instance.battleManager;
            _result = null;
            battle.gameResultCallBack = (result, endTime, ladderPoint, shopItemNo, tilePoint, gold, mode) =>
            {
                _result = result;
                _tilePoint = tilePoint;
            };
            battle.receiveEmoticonCallBack = (userNo, no, idx) => _emoticonFrom = userNo;
            MultiFieldRoot root = NewFieldRoot<MultiFieldRoot>();
            root.PreLoadUnits();
            battle.LoadingComplete((unit, name, pos, randY) => { }, (line, tiles, fixedTiles) => { }, (line, tile, dir) => { }, (line, tile, dir) => { }, null);
            battle.SetBattleMana(GSingleton<StageManager>.instance.curStageData.increaseMana, GSingleton<StageManager>.instance.curStageData.burningIncreaseMana);
            Wait(() => battle.playState == PlayState.PLAYING);
            return battle;
        }

        private static T NewFieldRoot<T>() where T : BattleFieldRootBase, IFieldRoot
        {
            GameObject fieldObject = new GameObject(typeof(T).Name);
            fieldObject.SetActive(false);
            T root = fieldObject.AddComponent<T>();
            try
            {
                root.InitializeUpToDrawing();
            }
            catch (DrawingLeftOut)
            {
            }
            return root;
        }

        private class DrawingLeftOut : Exception
        {
        }

        private interface IFieldRoot
        {
            void InitializeUpToDrawing();
        }

        private class MultiFieldRoot : MultiBattleFieldRoot, IFieldRoot
        {
            public void InitializeUpToDrawing()
            {
                Initialize();
            }

            public void PreLoadUnits()
            {
                SetUnitPreLoad();
            }

            protected override void BattleFieldInitialize()
            {
                throw new DrawingLeftOut();
            }
        }

        private class ReplayFieldRoot : ReplayBattleFieldRoot, IFieldRoot
        {
            public void InitializeUpToDrawing()
            {
                Initialize();
            }

            public void PreLoadUnits()
            {
                SetUnitPreLoad();
            }

            protected override void BattleFieldInitialize()
            {
                throw new DrawingLeftOut();
            }
        }

        // Summons the deck's fastest unit on the last tile the player holds on the top line, as the field root
        // does on a tile tap; returns the sequence number the server gave its first unit.
        private static ulong Summon(MultiBattleManager battle)
        {
            int held = battle.GetTileCount(StorageBattle.instance.alliesTeamDirection, LineType.Top);
            battle.selectedCardData = StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData.cardListInDeck
                .Where(c => c.cardTableData.unitSummonType == UnitSummonType.Unit)
                .OrderByDescending(c => TableUnit.GetData(c.cardTableData.unitLinkList[0]).moveSpeed).First();
            Protocol.Response summoned = null;
            Assert.True(battle.RequestSummon(LineType.Top, held - 1, res => summoned = res));
            Wait(() => summoned != null);
            Assert.Equal(Protocol.ErrorCode.NONE_E, summoned.Error);
            return summoned.UnitSummon.Units[0].UnitSeq;
        }
    }
}

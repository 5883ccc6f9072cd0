extern alias servers;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using BestHTTP.SocketIO;
using FENNODEX;
using PlatformSupport.Collections.ObjectModel;
using QUADABEX;
using UnityEngine;
using Xunit;
using Servers = servers::Servers;

namespace Game.Tests
{
    // The chat, cheat, donation and matchmaking jobs through MessageServerManager, MatchmakingServerManager and
    // CheatManager against the stand-in servers in-process. Each test logs a new user in as the login screen does,
    // applies its get_user as the start-up view does, and starts both Socket.IO links from the hosts it names.
    public class MessageMatchmakingTests : IDisposable
    {
        private static readonly HttpClient s_http = new HttpClient();
        private static int s_kingdomNo = 5000;

        private readonly List<MatchmakingProtocol.Response> _matchmaking = new List<MatchmakingProtocol.Response>();
        private readonly List<Peer> _peers = new List<Peer>();
        private readonly string _previousPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "social-" + Guid.NewGuid().ToString("N"));

        // Every link closes, so no later test meets this one's players in a queue or group.
        public void Dispose()
        {
            foreach (Peer peer in _peers)
                peer.Close();
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _previousPath);
            if (Directory.Exists(_dataPath))
                Directory.Delete(_dataPath, true);
        }

        private static JsonElement Post(int port, string path, object body)
        {
            StringContent content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
            string text = s_http.PostAsync("http://127.0.0.1:" + port + "/" + path, content).Result.Content.ReadAsStringAsync().Result;
            return JsonDocument.Parse(text).RootElement;
        }

        // A new user by nick, optionally a member of a kingdom (the kingdom part of the store is the kingdom
        // routes' to fill; here its number is enough).
        private static JsonElement LogIn(long kingdomNo = 0)
        {
            JsonElement login = Post(Servers.Http.Login, "login/nick", new { osType = 1, nick = "u" + Guid.NewGuid().ToString("N").Substring(0, 8) });
            lock (Servers.Store.Lock)
                Servers.Store.Users[login.GetProperty("userNo").GetInt64()].KingdomNo = kingdomNo;
            return login;
        }

        private static string GetUser(ulong userNo, string key)
        {
            StringContent content = new StringContent(JsonSerializer.Serialize(new { userNo, key, tableHashKey = Servers.AssetRoutes.TableKey }), Encoding.UTF8, "application/json");
            return s_http.PostAsync("http://127.0.0.1:" + Servers.Http.Game + "/get_user", content).Result.Content.ReadAsStringAsync().Result;
        }

        private void Reset()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            PlayerLoop.Reset();
            Servers.StandIn.Start();
            GSingleton<PJConfigHandler>.instance.Initialize();
            GSingleton<GlobalMessagePopup>.instance.Answer(false);
            // The language the Logo scene leaves set, and the input blocker each scene's UI Root holds.
            StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
            GameObject blocker = new GameObject("EventBlocker");
            UnityEngine.Object.DontDestroyOnLoad(blocker);
            foreach (string part in new[] { "1", "2", "3" })
                new GameObject(part).transform.SetParent(blocker.transform, false);
        }

        // Log-in and start-up: the user's keys, its get_user applied, then both servers joined.
        private void StartUp(long kingdomNo = 0)
        {
            Reset();
            JsonElement login = LogIn(kingdomNo);
            StorageUser storage = GSingleton<StorageUser>.instance;
            storage.userNo = login.GetProperty("userNo").GetUInt64();
            storage.key = login.GetProperty("key").GetString();
            storage.SetUserData(new HTTPResponse(JsonFx.Json.JsonReader.Deserialize(GetUser(storage.userNo, storage.key))));

            // Seen ahead of the manager's own handler, which claims every packet.
            NetSingleton<MatchmakingNetHandler>.instance.AddBinaryResponseDelegate(res => { _matchmaking.Add(res); return false; });
            MonoSingleton<MessageServerManager>.instance.Initialize(storage.MessageServerAddress);
            MonoSingleton<MatchmakingServerManager>.instance.Initialize(storage.MatchmakingServerAddress);

            StorageChatMessage chat = GSingleton<StorageChatMessage>.instance;
            Func<MessageProtocol.Target, StorageChatMessage.ChatServerType, bool> joined = (target, server) => chat.GetChannelRoomIndex(target, server) != -1;
            PlayerLoop.Run(10, () => joined(MessageProtocol.Target.CHANNEL, StorageChatMessage.ChatServerType.kStart)
                && joined(MessageProtocol.Target.USER, StorageChatMessage.ChatServerType.kMatchmaking)
                && (kingdomNo == 0 || (joined(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart)
                    && joined(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kMatchmaking))));
            Assert.True(MonoSingleton<MessageServerManager>.instance.isJoinedChannel);
            Assert.True(MonoSingleton<MatchmakingServerManager>.instance.isJoinedChannel);
        }

        private MatchmakingProtocol.Response WaitFor(MatchmakingProtocol.PacketType type, double seconds = 5)
        {
            PlayerLoop.Run(seconds, () => _matchmaking.Any(r => r.PacketType == type));
            return _matchmaking.FirstOrDefault(r => r.PacketType == type);
        }

        private Peer NewPeer(long kingdomNo)
        {
            Peer peer = new Peer(kingdomNo);
            _peers.Add(peer);
            return peer;
        }

        // A second player on the matchmaking server, on its own link.
        private class Peer
        {
            public readonly List<MatchmakingProtocol.Response> Received = new List<MatchmakingProtocol.Response>();
            private readonly SocketManager _manager;

            public Peer(long kingdomNo)
            {
                JsonElement login = LogIn(kingdomNo);
                SocketOptions options = new SocketOptions { AutoConnect = false };
                options.AdditionalQueryParams = new ObservableDictionary<string, string>();
                options.AdditionalQueryParams.Add("userno", login.GetProperty("userNo").ToString());
                options.AdditionalQueryParams.Add("key", login.GetProperty("key").GetString());
                _manager = new SocketManager(new Uri(Servers.UserRoutes.MatchmakingHost), options);
                _manager.Socket.On("binaryevent", (socket, packet, args) => Received.Add(MatchmakingProtocol.Response.Deserialize(packet.Attachments[0])));
                _manager.Open();
                PlayerLoop.Run(5, () => Received.Count > 0);
            }

            public void Close()
            {
                _manager.Socket.Disconnect();
            }

            public MatchmakingProtocol.Response Send(MatchmakingProtocol.Request request, MatchmakingProtocol.PacketType replyType)
            {
                MemoryStream ms = new MemoryStream();
                MatchmakingProtocol.Request.Serialize(ms, request);
                _manager.Socket.Emit("binaryEvent", ms.ToArray());
                PlayerLoop.Run(5, () => Received.Any(r => r.PacketType == replyType));
                return Received.FirstOrDefault(r => r.PacketType == replyType);
            }
        }

        // A fixed phrase sent to the world channel and to the kingdom comes back from the server with the
        // group's next sequence, stored as its phrase.
        [Fact]
        public void ChatComesBackWithItsSequence()
        {
            StartUp(++s_kingdomNo);
            StorageChatMessage chat = GSingleton<StorageChatMessage>.instance;

            foreach (MessageProtocol.Target target in new[] { MessageProtocol.Target.CHANNEL, MessageProtocol.Target.KINGDOM })
            {
                ulong last = chat.GetChatMessageDataList(target).Select(m => m.sequence).DefaultIfEmpty(0UL).Max();
                string phrase = FENNODEXUtil.MakeFixedChatStringAddPrefix(TableFixedChattingDetail.GetData(2));
                MonoSingleton<MessageServerManager>.instance.SendChat(target, phrase);
                PlayerLoop.Run(5, () => chat.GetChatMessageDataList(target).Any(m => m.sequence > last));

                ChatMessageData sent = chat.GetChatMessageDataList(target).Single(m => m.sequence > last);
                Assert.Equal(last + 1, sent.sequence);
                Assert.Equal(TableFixedChattingDetail.GetFixedChattingContent(2), sent.message);
                Assert.Equal(GSingleton<StorageUser>.instance.userNo, sent.userNo);
            }

            // A phrase from a row this client's table lacks (a newer client's) is stored as received.
            ulong lastChannel = chat.GetChatMessageDataList(MessageProtocol.Target.CHANNEL).Max(m => m.sequence);
            MonoSingleton<MessageServerManager>.instance.SendChat(MessageProtocol.Target.CHANNEL, "###FixedChat&99999");
            PlayerLoop.Run(5, () => chat.GetChatMessageDataList(MessageProtocol.Target.CHANNEL).Any(m => m.sequence > lastChannel));
            Assert.Equal("###FixedChat&99999", chat.GetChatMessageDataList(MessageProtocol.Target.CHANNEL).Single(m => m.sequence > lastChannel).message);
        }

        // A nick change through the client's request reaches the kingdom's chat as MessageServerManager records it.
        [Fact]
        public void NickChangeReachesTheKingdomChat()
        {
            StartUp(++s_kingdomNo);
            string before = GSingleton<StorageUser>.instance.userData.nickName, after = "n" + Guid.NewGuid().ToString("N").Substring(0, 8);
            StorageChatMessage chat = GSingleton<StorageChatMessage>.instance;

            GSingleton<GameInfoNetManager>.instance.RequestNickSet(after, () => { });
            PlayerLoop.Run(5, () => chat.GetChatMessageDataList(MessageProtocol.Target.KINGDOM).Any(m => m is KingdomSystemMessageData));

            ChatMessageData told = Assert.IsType<KingdomSystemMessageData>(chat.GetChatMessageDataList(MessageProtocol.Target.KINGDOM).Single(m => m is KingdomSystemMessageData));
            Assert.Equal(GSingleton<StorageUser>.instance.userNo, told.userNo);
            Assert.Equal(string.Format(TableUIString.GetUIString(1005), before, after), told.message);
        }

        // Table 902's chat rules: a phrase sent more than chattingOverlapCount times within chattingOverlapTimeLimit
        // seconds is refused, the client toasting the ban, and the next chat is refused too while the ban lasts.
        [Fact]
        public void RepeatedChatIsBanned()
        {
            StartUp();
            // The toast's prefab (a blank placeholder here) with the panel, label and script it holds.
            GameObject toast = Resources.Load<GameObject>("UIPrefab/ToastMessagePrefab");
            toast.AddComponent<UIPanel>();
            new GameObject("Label").AddComponent<UILabel>().transform.SetParent(toast.transform, false);
            toast.AddComponent<ToastMessagePrefab>();
            StorageChatMessage chat = GSingleton<StorageChatMessage>.instance;
            int allowed = TableInitTable.GetChattingOverlapCount(1);

            foreach (int detail in Enumerable.Repeat(2, allowed + 1).Append(3))
                MonoSingleton<MessageServerManager>.instance.SendChat(MessageProtocol.Target.CHANNEL, FENNODEXUtil.MakeFixedChatStringAddPrefix(TableFixedChattingDetail.GetData(detail)));
            Func<int> toasts = () => UnityEngine.Object.FindObjectsOfType<UILabel>().Count(l => l.text == TableMainServerError.GetMessage((int)MainServerErrorCode.RepeatChattingBan));
            PlayerLoop.Run(5, () => toasts() == 2);

            Assert.Equal(2, toasts());
            Assert.Equal(allowed, chat.GetChatMessageDataList(MessageProtocol.Target.CHANNEL).Count(m => m.userNo == GSingleton<StorageUser>.instance.userNo));
        }

        // A cheat typed into chat in a test build goes to the game server, which changes the stored user:
        // the client's wealth and the next get_user both show it.
        [Fact]
        public void CheatChangesWhatGetUserReturns()
        {
            StartUp();
            StorageUser storage = GSingleton<StorageUser>.instance;
            ulong gold = storage.gold;
            Assert.True(GSingleton<PJConfigHandler>.instance.IsCheatOn());
            Assert.True(GSingleton<CheatManager>.instance.IsCheatCode("//GetWealth Gold 500"));

            GSingleton<CheatManager>.instance.UseCheatCode("//GetWealth Gold 500");
            PlayerLoop.Run(10, () => storage.gold != gold);

            Assert.Equal(gold + 500, storage.gold);
            JsonElement wealth = JsonDocument.Parse(GetUser(storage.userNo, storage.key)).RootElement.GetProperty("wealth");
            Assert.Contains(wealth.EnumerateArray(), w => w.GetProperty("tableNo").GetInt32() == (int)WealthType.Gold && w.GetProperty("quantity").GetInt64() == (long)gold + 500);
        }

        // The kingdom card request's message half: the kingdom's donation events (raised by the HTTP side when a card is requested
        // and when a member donates) reach the requester, who sees the request and the donated cards.
        [Fact]
        public void DonationUpdatesReachTheRequester()
        {
            long kingdomNo = ++s_kingdomNo;
            StartUp(kingdomNo);
            StorageUser storage = GSingleton<StorageUser>.instance;
            CardData card = storage.GetCardData(storage.userData.privateUserData.currentDeckData.cardUnitNoList[0]);
            int quantity = card.quantity;

            servers::MessageProtocol.Response update = Donation(storage, card, 0, quantity, null);
            ulong seq = Servers.MessageServer.Raise(servers::MessageProtocol.Target.KINGDOM, (ulong)kingdomNo, update);
            PlayerLoop.Run(5, () => GSingleton<StorageChatMessage>.instance.GetChatMessageData(MessageProtocol.Target.KINGDOM, seq) != null);
            Assert.IsType<DonationMessageData>(GSingleton<StorageChatMessage>.instance.GetChatMessageData(MessageProtocol.Target.KINGDOM, seq));

            update = Donation(storage, card, 2, quantity + 2, new servers::MessageProtocol.DonationProgress { UserNo = 1, Nick = "Donor", Quantity = 2 });
            update.IndividualDonationUpdateField.Sequence = seq;
            Servers.MessageServer.Raise(servers::MessageProtocol.Target.KINGDOM, (ulong)kingdomNo, update);
            PlayerLoop.Run(5, () => storage.GetCardData(card.cardNo).quantity != quantity);

            Assert.Equal(quantity + 2, storage.GetCardData(card.cardNo).quantity);
            DonationMessageData request = (DonationMessageData)GSingleton<StorageChatMessage>.instance.GetChatMessageData(MessageProtocol.Target.KINGDOM, seq);
            Assert.Equal(2, request.GetDonationQuantity(1));
            Assert.True(MonoSingleton<MessageServerManager>.instance.HasDisplayDonationData());
        }

        private static servers::MessageProtocol.Response Donation(StorageUser storage, CardData card, uint donated, int receiverQuantity, servers::MessageProtocol.DonationProgress donor)
        {
            servers::MessageProtocol.Response.IndividualDonationUpdate update = new servers::MessageProtocol.Response.IndividualDonationUpdate
            {
                DonationRegisterUserNo = storage.userNo,
                DonationRegisterUserNick = storage.userData.nickName,
                DonationRegisterUserId = "",
                ChattingMessage = "",
                EndTime = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeMilliseconds(),
                DonationCardTableNo = (uint)card.tableNo,
                DonationCardQuantity = donated,
                DonationCardLimitQuantity = 5,
                ReceiverCardNo = (uint)card.cardNo,
                ReceiverCardQuantity = (uint)receiverQuantity,
                DonationProgressList = new List<servers::MessageProtocol.DonationProgress>(),
            };
            if (donor != null)
                update.DonationProgressList.Add(donor);
            return new servers::MessageProtocol.Response { PacketType = servers::MessageProtocol.PacketType.individualDonationUpdate, IndividualDonationUpdateField = update };
        }

        // A friend match opened from the social popup is matched when the friend attends with its token;
        // both get a PvP ticket of one match.
        [Fact]
        public void FriendMatchIsMatchedWhenTheFriendAttends()
        {
            StartUp(++s_kingdomNo);
            Peer friend = NewPeer(0);

            MonoSingleton<MatchmakingServerManager>.instance.RequestCustomizeFriendMatchOpen(BattleModeType.FriendshipBattle,
                MatchmakingProtocol.Target.USER, GSingleton<StorageUser>.instance.userNo, LadderTier.Show6, "730");
            MatchmakingProtocol.Response.OpenCustomizeMatch open = WaitFor(MatchmakingProtocol.PacketType.openCustomizeMatch).OpenCustomizeMatchField;

            MatchmakingProtocol.Request attend = new MatchmakingProtocol.Request { PacketType = MatchmakingProtocol.PacketType.attendCustomizeMatch };
            attend.AttendCustomizeMatchField = new MatchmakingProtocol.Request.AttendCustomizeMatch
            {
                BattleModeType = (uint)BattleModeType.FriendshipBattle,
                ReceiveGroup = open.ReceiveGroup,
                Sequence = open.Sequence,
                MatchmakingToken = open.MatchmakingToken,
            };
            MatchmakingProtocol.Response.SuccessMatchmaking theirs = friend.Send(attend, MatchmakingProtocol.PacketType.successMatchmaking).SuccessMatchmakingField;
            MatchmakingProtocol.Response.SuccessMatchmaking mine = WaitFor(MatchmakingProtocol.PacketType.successMatchmaking).SuccessMatchmakingField;

            Assert.Equal((uint)BattleModeType.FriendshipBattle, mine.BattleModeType);
            Assert.Equal(Ticket(mine.PvpAuthToken).MatchNo, Ticket(theirs.PvpAuthToken).MatchNo);
            Assert.Equal((long)GSingleton<StorageUser>.instance.userNo, Ticket(theirs.PvpAuthToken).OpponentUserNo);

            // The request form opens the match with the message typed in its box.
            _matchmaking.Clear();
            GameObject form = new GameObject("FriendBattleFormPopup");
            form.AddComponent<UIPlayTween>();
            LoginStartUpTests.Part(form, "1", typeof(UIInput));
            foreach (string part in new[] { "2", "3", "31", "32" })
                LoginStartUpTests.Part(form, part, typeof(UILabel));
            foreach (string part in new[] { "11", "41", "42" })
                LoginStartUpTests.Part(form, part, typeof(UIButton));
            LoginStartUpTests.Part(form, "21", typeof(UITexture));
            LoginStartUpTests.Part(form, "22", typeof(UISprite));
            FriendBattleFormPopup popup = form.AddComponent<FriendBattleFormPopup>();
            popup.Initialize();
            popup.SetPopup(FriendBattleFormPopup.FriendBattlePopupType.kRequestPopup, "friend", "me", LadderTier.Show6, LadderTier.Show6);
            popup.GetPart<UIInput>(1).value = "gg?";
            EventDelegate.Execute(popup.GetPart<UIButton>(11).onClick);
            Assert.Equal("gg?", WaitFor(MatchmakingProtocol.PacketType.openCustomizeMatch)?.OpenCustomizeMatchField.Message);
        }

        // The kingdom battle's friendly path: a member's open match shows in the kingdom chat as a battle request; accepting
        // it (the chat item's button) fills it, so it leaves the chat, and matches the two members.
        [Fact]
        public void FriendlyKingdomMatchIsAcceptedFromTheChat()
        {
            long kingdomNo = ++s_kingdomNo;
            StartUp(kingdomNo);
            Peer member = NewPeer(kingdomNo);
            MatchmakingProtocol.Request join = new MatchmakingProtocol.Request { PacketType = MatchmakingProtocol.PacketType.join };
            join.JoinField = new MatchmakingProtocol.Request.Join { JoinGroup = new MatchmakingProtocol.GroupInfo { Target = MatchmakingProtocol.Target.KINGDOM, No = (ulong)kingdomNo } };
            member.Send(join, MatchmakingProtocol.PacketType.join);
            MatchmakingProtocol.Request open = new MatchmakingProtocol.Request { PacketType = MatchmakingProtocol.PacketType.openCustomizeMatch };
            open.OpenCustomizeMatchField = new MatchmakingProtocol.Request.OpenCustomizeMatch
            {
                BattleModeType = (uint)BattleModeType.KingdomFriendshipBattle,
                ReceiveGroup = join.JoinField.JoinGroup,
                Message = "730",
            };
            ulong seq = member.Send(open, MatchmakingProtocol.PacketType.openCustomizeMatch).OpenCustomizeMatchField.Sequence;

            StorageChatMessage chat = GSingleton<StorageChatMessage>.instance;
            PlayerLoop.Run(5, () => chat.GetChatMessageData(MessageProtocol.Target.KINGDOM, seq) != null);
            RequestBattleMessageData request = Assert.IsType<RequestBattleMessageData>(chat.GetChatMessageData(MessageProtocol.Target.KINGDOM, seq));
            // The chat's battle request item (its message part 10, its accept button 21) shows the offer by the
            // sender's nick and accepts it.
            RequestBattleChatItem item = new GameObject("request").AddComponent<RequestBattleChatItem>();
            UILabel message = new GameObject("10").AddComponent<UILabel>();
            message.transform.SetParent(item.transform);
            new GameObject("21").AddComponent<UIButton>().transform.SetParent(item.transform);
            item.Initialize();
            item.SetData(request);
            Assert.StartsWith(request.nickName + " ", message.text);
            EventDelegate.Execute(item.GetComponentInChildren<UIButton>().onClick);

            MatchmakingProtocol.Response.SuccessMatchmaking mine = WaitFor(MatchmakingProtocol.PacketType.successMatchmaking).SuccessMatchmakingField;
            Assert.Null(chat.GetChatMessageData(MessageProtocol.Target.KINGDOM, seq));
            Assert.Equal((uint)BattleModeType.KingdomFriendshipBattle, mine.BattleModeType);
            PlayerLoop.Run(5, () => member.Received.Any(r => r.PacketType == MatchmakingProtocol.PacketType.successMatchmaking));
            Assert.Equal(Ticket(mine.PvpAuthToken).MatchNo, Ticket(member.Received.Last().SuccessMatchmakingField.PvpAuthToken).MatchNo);
        }

        // The PvP match's matchmaking half: a ladder request opens the wait with the server's estimate, and a player
        // left alone is matched with a stand-in opponent: successMatchmaking names the PvP stand-in and a token
        // it will accept for this user.
        [Fact]
        public void LadderRequestEndsInSuccessMatchmaking()
        {
            StartUp();
            ulong userNo = GSingleton<StorageUser>.instance.userNo;

            MonoSingleton<MatchmakingServerManager>.instance.RequestMatching(string.Empty, BattleModeType.Ladder, userNo);
            Assert.Equal((uint)Servers.Matchmaking.StandInWaitMs, WaitFor(MatchmakingProtocol.PacketType.requestOfficialMatch).RequestOfficialMatchField.WaitingTime);
            MatchmakingProtocol.Response.SuccessMatchmaking success = WaitFor(MatchmakingProtocol.PacketType.successMatchmaking, 10).SuccessMatchmakingField;

            Assert.Equal("127.0.0.1", success.PvpHost);
            Assert.Equal((uint)Servers.Matchmaking.PvpPort, success.PvpPort);
            Servers.PvpTicket ticket = Ticket(success.PvpAuthToken);
            Assert.Equal((long)userNo, ticket.UserNo);
            Assert.Equal(BattleModeType.Ladder, (BattleModeType)ticket.BattleMode);
            Assert.Equal(0, ticket.OpponentUserNo);
        }

        private static Servers.PvpTicket Ticket(string token)
        {
            lock (Servers.Store.Lock)
                return Servers.Matchmaking.Tickets[token];
        }

        // Two players asking for the same mode are matched with each other at once.
        [Fact]
        public void TwoLadderRequestsArePaired()
        {
            StartUp();
            Peer other = NewPeer(0);
            MatchmakingProtocol.Request request = new MatchmakingProtocol.Request { PacketType = MatchmakingProtocol.PacketType.requestOfficialMatch };
            request.RequestOfficialMatchField = new MatchmakingProtocol.Request.RequestOfficialMatch { BattleModeType = (uint)BattleModeType.Ladder };
            other.Send(request, MatchmakingProtocol.PacketType.requestOfficialMatch);

            MonoSingleton<MatchmakingServerManager>.instance.RequestMatching(string.Empty, BattleModeType.Ladder, GSingleton<StorageUser>.instance.userNo);
            MatchmakingProtocol.Response.SuccessMatchmaking mine = WaitFor(MatchmakingProtocol.PacketType.successMatchmaking, 2).SuccessMatchmakingField;

            Assert.Equal((long)GSingleton<StorageUser>.instance.userNo, Ticket(mine.PvpAuthToken).UserNo);
            Assert.NotEqual(0, Ticket(mine.PvpAuthToken).OpponentUserNo);
        }

        // Cancelling the wait runs the popup's close callback, and no match follows.
        [Fact]
        public void CancelledRequestIsNotMatched()
        {
            StartUp();
            bool closed = false;
            MonoSingleton<MatchmakingServerManager>.instance.RequestMatching(string.Empty, BattleModeType.Ladder, GSingleton<StorageUser>.instance.userNo);
            WaitFor(MatchmakingProtocol.PacketType.requestOfficialMatch);

            MonoSingleton<MatchmakingServerManager>.instance.RequestMatchingCancel(BattleModeType.Ladder, MatchmakingProtocol.Target.CHANNEL, 0, string.Empty, 0, () => closed = true);
            PlayerLoop.Run(Servers.Matchmaking.StandInWaitMs / 1000.0 + 1);

            Assert.True(closed);
            Assert.DoesNotContain(_matchmaking, r => r.PacketType == MatchmakingProtocol.PacketType.successMatchmaking);
        }

        // A key that a later log-in has replaced is refused: the message server answers serverError, the
        // client offers only the way back to the login screen, and no channel is joined.
        [Fact]
        public void RefusedKeyLeadsBackToLogin()
        {
            Reset();
            JsonElement first = LogIn();
            Post(Servers.Http.Login, "login/nick", new { osType = 1, nick = Servers.Store.Users[first.GetProperty("userNo").GetInt64()].Nick });
            StorageUser storage = GSingleton<StorageUser>.instance;
            storage.userNo = first.GetProperty("userNo").GetUInt64();
            storage.key = first.GetProperty("key").GetString();

            MonoSingleton<MessageServerManager>.instance.Initialize(Servers.UserRoutes.MessageHost);
            PlayerLoop.Run(5, () => GSingleton<GlobalMessagePopup>.instance.isOpen);

            Assert.True(GSingleton<GlobalMessagePopup>.instance.isOpen);
            Assert.False(MonoSingleton<MessageServerManager>.instance.isJoinedChannel);
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
            Assert.Equal(SceneList.Login, SceneChanger.nextScene);
        }
    }
}

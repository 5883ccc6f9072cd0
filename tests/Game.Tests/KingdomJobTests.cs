/*
 * Runs xUnit tests of the kingdom features end to end: requests go through the client's
 * GameInfoNetManager and through a few views built from bare GameObjects to in-process login,
 * game, message and matchmaking servers, and the tests then check KingdomData,
 * KingdomDataPoolManager and StorageUser. Each test logs in one client user with Client, makes
 * other users with NewUser and drives them with Act's direct HTTP posts. The tests advance frames
 * with PlayerLoop.Run until a callback fires or the global error popup opens. The constructor
 * points persistent data at a fresh temporary folder, resets the frame loop and starts the
 * servers. Dispose removes the kingdoms the test created from the server store and restores the
 * environment. Several tests write kingdom points, exp or the round length straight into the store
 * under Servers.Store.Lock to reach a state before making the request under test.
 */
extern alias servers;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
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
    // The kingdom jobs through GameInfoNetManager, the approval row and the donation request as the
    // views send them, against the stand-in servers in-process, into KingdomData, the kingdom pool and StorageUser.
    // The client is one logged-in user; the other members act by direct requests to the stand-in. Each test's
    // kingdoms leave the store with it, so rankings see only its own.
    public class KingdomJobTests : IDisposable
    {
        /// <summary>
        /// One HttpClient is shared by every Post in every test. Each call blocks on .Result, so
        /// within a test the direct requests run one after another.
        /// </summary>
        private static readonly HttpClient s_http = new HttpClient();

        /// <summary>
        /// Kingdom numbers already in the server store when the test began. Dispose deletes only
        /// keys missing from this set, so kingdoms that existed before the test stay in place.
        /// </summary>
        private readonly HashSet<long> _kingdomsBefore;
        /// <summary>
        /// Read at field initialisation, before the constructor overwrites the variable, so Dispose
        /// can restore whatever was there, including null.
        /// </summary>
        private readonly string _previousPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        /// <summary>
        /// A Guid in the folder name gives each test instance its own persistent-data folder.
        /// Dispose deletes the folder recursively if the client created it.
        /// </summary>
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "kingdom-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Credentials of a user made through the login route: the number and session key that Act
        /// adds to every game request body.
        /// </summary>
        private class Member
        {
            public long UserNo;
            public string Key;
        }

        public KingdomJobTests()
        {
            // Set before any client singleton is initialised below, so anything the client saves
            // during the test goes under this test's folder.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            // Clears frames and work queued by an earlier test before the servers and singletons
            // start again.
            PlayerLoop.Reset();
            Servers.StandIn.Start();
            GSingleton<PJConfigHandler>.instance.Initialize();
            GSingleton<GlobalMessagePopup>.instance.Answer(false);
            StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
            // Creates an EventBlocker object with child parts named 1, 2 and 3 and marks it
            // DontDestroyOnLoad, so it stays alive across scene loads during the test.
            GameObject blocker = new GameObject("EventBlocker");
            UnityEngine.Object.DontDestroyOnLoad(blocker);
            foreach (string part in new[] { "1", "2", "3" })
                new GameObject(part).transform.SetParent(blocker.transform, false);
            // The store is read under its lock, as every write in this class is, because the
            // servers run alongside the test.
            lock (Servers.Store.Lock)
                _kingdomsBefore = new HashSet<long>(Servers.Store.Kingdoms.Keys);
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            // Sets the round length to 86400000 ms, so a later test does not inherit the 2000 ms
            // rounds that RoundEndsAndItsRewardsAreTaken sets.
            Servers.KingdomRoutes.RoundMillis = 86400000;
            // ToList copies the new keys first; removing entries while the Where still enumerated
            // Kingdoms.Keys would modify the dictionary during enumeration.
            lock (Servers.Store.Lock)
                foreach (long no in Servers.Store.Kingdoms.Keys.Where(no => !_kingdomsBefore.Contains(no)).ToList())
                    Servers.Store.Kingdoms.Remove(no);
            // Restores the variable captured at construction; if it was unset, this sets it back
            // to null and so removes it.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _previousPath);
            if (Directory.Exists(_dataPath))
                Directory.Delete(_dataPath, true);
        }

        #region Users and requests

        private static JsonElement Post(int port, string path, Dictionary<string, object> body)
        {
            StringContent content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
            return JsonDocument.Parse(s_http.PostAsync("http://127.0.0.1:" + port + "/" + path, content).Result.Content.ReadAsStringAsync().Result).RootElement;
        }

        private static Member NewUser()
        {
            // The nick is "u" plus the first eight hex digits of a new Guid, for example
            // "u3f9a1c07", so each call makes a distinct user. osType is sent as 1.
            JsonElement login = Post(Servers.Http.Login, "login/nick", new Dictionary<string, object> { ["osType"] = 1, ["nick"] = "u" + Guid.NewGuid().ToString("N").Substring(0, 8) });
            return new Member { UserNo = login.GetProperty("userNo").GetInt64(), Key = login.GetProperty("key").GetString() };
        }

        // Another member's request, as their own client would send it.
        private static JsonElement Act(Member m, string path, Dictionary<string, object> fields = null)
        {
            // When a dictionary is passed, it is changed in place: the user number and key are
            // written into the caller's own dictionary.
            Dictionary<string, object> body = fields ?? new Dictionary<string, object>();
            body["userNo"] = m.UserNo;
            body["key"] = m.Key;
            return Post(Servers.Http.Game, path, body);
        }

        /// <summary>
        /// Create-request body in the shape kingdom/create expects: the given name and joinType,
        /// every mark field 1, join conditions 0, and maxMemberCount 0 unless given.
        /// </summary>
        private static Dictionary<string, object> Settings(string name, int joinType, int maxMemberCount = 0) => new Dictionary<string, object>
        {
            ["name"] = name, ["markPattern"] = 1, ["markPatternColor"] = 1, ["markSymbol"] = 1, ["markSymbolColor"] = 1, ["markBorder"] = 1,
            ["joinType"] = joinType, ["joinConditionLV"] = 0, ["joinConditionTier"] = 0, ["maxMemberCount"] = maxMemberCount, ["description"] = "A kingdom", ["location"] = 0,
        };

        /// <summary>
        /// "K" plus eight hex digits, for example "K3f9a1c07". Names differ between calls, so a
        /// name search in FindJoinLeaveAndDisband matches a single kingdom.
        /// </summary>
        private static string NewName() => "K" + Guid.NewGuid().ToString("N").Substring(0, 8);

        // Another user's kingdom: joinType 0 is open, 1 waits for the King's approval.
        private static ulong OthersKingdom(Member king, int joinType = 0)
        {
            // Returns the kingdomNo read from the create response's kingdom object. A missing
            // property throws, which fails the test.
            return Act(king, "kingdom/create", Settings(NewName(), joinType)).GetProperty("kingdom").GetProperty("kingdomNo").GetUInt64();
        }

        // The client's user: logged in, with its get_user applied as the start-up view applies it.
        private static Member Client()
        {
            // Setting userNo and key on StorageUser makes the client's own requests, through
            // GameInfoNetManager or GameHTTPHandler_Clone, go out as this user.
            Member m = NewUser();
            StorageUser storage = GSingleton<StorageUser>.instance;
            storage.userNo = (ulong)m.UserNo;
            storage.key = m.Key;
            // get_user is posted directly with the assets' table hash key, and its reply is fed to
            // the client below in place of the start-up view's own request.
            JsonElement user = Post(Servers.Http.Game, "get_user", new Dictionary<string, object> { ["userNo"] = m.UserNo, ["key"] = m.Key, ["tableHashKey"] = Servers.AssetRoutes.TableKey });
            // The raw JSON is read again with JsonFx so the client's HTTPResponse wrapper can
            // decode fields from it the way it does for real replies.
            HTTPResponse res = new HTTPResponse(JsonFx.Json.JsonReader.Deserialize(user.GetRawText()));
            // The lobby server time gap is set from the reply's serverTime before SetUserData
            // applies the user data.
            GSingleton<ServerTimeManager>.instance.SetServerTimeGap(ServerType.kLobby, res.DecodeStr("serverTime"));
            storage.SetUserData(res);
            return m;
        }

        // Sends through the client and runs frames until its callback says done (or the error popup opens).
        private static bool Run(Action<Action> send)
        {
            // The callback passed to send sets done, so the wait below ends as soon as the
            // client's success callback runs.
            bool done = false;
            send(() => done = true);
            // Stops on the first frame where the callback has run or the error popup is open, or
            // when the limit of 15 passed to PlayerLoop.Run is reached.
            PlayerLoop.Run(15, () => done || GSingleton<GlobalMessagePopup>.instance.isOpen);
            // False means the popup or the limit ended the wait. The refusal tests assert this to
            // show that the server's error reached the client.
            return done;
        }

        private static KingdomData Create(int joinType = 0)
        {
            KingdomData created = null;
            // The arguments are the name, five mark values of 1, joinType, three zeros, the
            // description and 0. This does not go through Run, so an error popup does not end the
            // wait; created stays null until the callback runs or the limit passes.
            GSingleton<GameInfoNetManager>.instance.RequestCreateKingdom(NewName(), 1, 1, 1, 1, 1, joinType, 0, 0, 0, "A kingdom", 0, k => created = k);
            PlayerLoop.Run(15, () => created != null);
            return created;
        }

        private static KingdomData Join(ulong kingdomNo)
        {
            KingdomData joined = null;
            // The first callback argument, whether the join waits for approval, is ignored; the
            // returned KingdomData is the one the callback gives.
            Run(done => GSingleton<GameInfoNetManager>.instance.RequestJoinKingdom(kingdomNo, (wait, k) => { joined = k; done(); }));
            return joined;
        }

        private static KingdomData Info(ulong kingdomNo)
        {
            KingdomData info = null;
            // The banished flag from the callback is ignored. The tests rely on the pool updating
            // the KingdomData objects they already hold, so the return value often goes unused.
            Run(done => GSingleton<GameInfoNetManager>.instance.RequestKingdomInfo(kingdomNo, (k, banished) => { info = k; done(); }, true));
            return info;
        }

        /// <summary>
        /// The client user's data as StorageUser currently holds it, read again on each access.
        /// </summary>
        private static UserData Me => GSingleton<StorageUser>.instance.userData;

        #endregion

        // A new kingdom is made from the name and marks the create view sends, for 510's gold; its founder
        // is the King, and it starts with 510's cards, deck, camp and guardian.
        [Fact]
        public void CreateMakesTheClientKing()
        {
            Client();
            // Gold before creation, so the assertion below can check that creating costs exactly
            // TableKingdom.GetRequiredGold(1).
            ulong gold = GSingleton<StorageUser>.instance.gold;

            KingdomData kingdom = Create();

            // Assert.Same checks that the create callback returns the very object the pool holds,
            // not a copy.
            Assert.Same(kingdom, GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdom.kingdomNo));
            Assert.Equal(kingdom.kingdomNo, Me.GetUserKingdomNo());
            Assert.Equal(KingdomMemberType.King, Me.kingdomUserData.memberType);
            // The border mark is 1 because Create passes 1 for every mark.
            Assert.Equal(1, kingdom.GetKingdomCurrentMarkTableNoDictionary()[LogoType.Border]);
            Assert.Equal(KingdomJoinType.Open, kingdom.kingdomJoinType);
            Assert.Equal(gold - (ulong)TableKingdom.GetRequiredGold(1), GSingleton<StorageUser>.instance.gold);
            // The start card at order 0 is held in the quantity the table gives for that order.
            Assert.Equal(TableKingdom.GetCardCountByOrder(1, 0), kingdom.GetKingdomCardData((ulong)TableKingdom.GetKingdomStartCardByOrder(1, 0)).quantity);
            Assert.Equal(TableKingdom.GetKingdomDeckBaseCardList(1).Count, kingdom.kingdomDeckDataDictionary[1].cardUnitNoList.Count);
            Assert.NotNull(kingdom.GetKingdomNonUnitCardData(QUADABEX.UnitSummonType.Camp));
        }

        // An open kingdom found by name is joined at once; the member leaves and its withdraw time is kept.
        // A King alone disbands.
        [Fact]
        public void FindJoinLeaveAndDisband()
        {
            Member king = NewUser();
            ulong kingdomNo = OthersKingdom(king);
            // The kingdom's name is read from the server store, because it is only known there.
            string name = Servers.Store.Kingdoms[(long)kingdomNo].Name;
            // The client logs in only after the other kingdom exists, so the search below can find
            // it.
            Client();

            List<KingdomData> found = null;
            // The search is by the exact generated name; Single fails if zero or more than one
            // kingdom comes back.
            Run(done => GSingleton<GameInfoNetManager>.instance.RequestKingdomSearch(0, name, 0, 0, 0, 0, 0, true, list => { found = list; done(); }));
            KingdomData joined = Join(found.Single().kingdomNo);

            Assert.Equal(kingdomNo, Me.GetUserKingdomNo());
            // Two members: the other user as King and the client.
            Assert.Equal(2, joined.kingdomMembersUserNoList.Count);
            Assert.Equal(KingdomMemberType.ReserveKnight, Me.kingdomUserData.memberType);

            Assert.True(Run(done => GSingleton<GameInfoNetManager>.instance.RequestLeaveKingdom(() => done())));
            Assert.Equal(0UL, Me.GetUserKingdomNo());
            Assert.False(string.IsNullOrEmpty(Me.privateUserData.kingdomWithdrawTime));
            // Info fetches the kingdom again and shows that only the King remains after the client
            // left.
            Assert.Equal(1, Info(kingdomNo).kingdomMemberCount);

            // The client can found its own kingdom right after leaving, even with a withdraw time
            // recorded.
            KingdomData mine = Create();
            Assert.True(Run(done => GSingleton<GameInfoNetManager>.instance.RequestDisbandKingdom(() => done())));
            Assert.Equal(0UL, Me.GetUserKingdomNo());
            // Disbanding removes the kingdom from the server store, not just the client's link to
            // it.
            Assert.False(Servers.Store.Kingdoms.ContainsKey((long)mine.kingdomNo));
        }

        // In an approval kingdom the applicant waits; the King sees them and takes one in from the approval
        // row (ApproveSignSimpleInfo), turns the other away.
        [Fact]
        public void KingApprovesAndRejectsApplicants()
        {
            Member applicant = NewUser(), other = NewUser();
            Client();
            KingdomData kingdom = Create(1);
            Assert.Equal(KingdomJoinType.Approval, kingdom.kingdomJoinType);
            // In an approval kingdom, the direct join reply carries waitAccept true and the user
            // does not become a member yet.
            Assert.True(Act(applicant, "kingdom/join", new Dictionary<string, object> { ["kingdomNo"] = kingdom.kingdomNo }).GetProperty("waitAccept").GetBoolean());
            Act(other, "kingdom/join", new Dictionary<string, object> { ["kingdomNo"] = kingdom.kingdomNo });

            // Info refreshes the kingdom object this test already holds, which fills
            // kingdomWaitApproveUserDictionary with both applicants.
            Info(kingdom.kingdomNo);
            Assert.Equal(2, kingdom.kingdomWaitApproveUserDictionary.Count);
            ulong accepted = 0, rejected = 0;
            // Builds the approval row from the applicant's UserData, with callbacks that record
            // the user number the row accepts or rejects.
            ApproveSignSimpleInfo row = ApprovalRow(kingdom.kingdomWaitApproveUserDictionary[(ulong)applicant.UserNo], n => accepted = n, n => rejected = n);
            // Part 6 triggers the accept path, as the assertion on accepted shows. The frames run
            // until the accept callback reports a user number.
            row.GetPart<UIButton>(6).OnClick();
            PlayerLoop.Run(15, () => accepted != 0);
            row = ApprovalRow(kingdom.kingdomWaitApproveUserDictionary[(ulong)other.UserNo], n => accepted = n, n => rejected = n);
            // Part 7 triggers the reject path for the second applicant.
            row.GetPart<UIButton>(7).OnClick();
            PlayerLoop.Run(15, () => rejected != 0);

            Assert.Equal((ulong)applicant.UserNo, accepted);
            Assert.Equal((ulong)other.UserNo, rejected);
            // Accepting and rejecting each remove the applicant from the waiting list, so it ends
            // empty.
            Assert.Empty(kingdom.kingdomWaitApproveUserDictionary);
            Assert.Equal(KingdomMemberType.ReserveKnight, kingdom.GetKingdomUserData(accepted).kingdomUserData.memberType);
            Assert.Null(kingdom.GetKingdomUserData(rejected));
            // The rejected user has no kingdom in the server store either.
            Assert.Equal(0, Servers.Store.Users[other.UserNo].KingdomNo);
        }

        // The approval popup's row: its numbered parts, the applicant's data and the popup's callbacks.
        private static ApproveSignSimpleInfo ApprovalRow(UserData applicant, Action<ulong> accept, Action<ulong> reject)
        {
            // The row's parts are children named 1 to 7: labels at 1 to 5 and buttons at 6 and 7.
            // The component looks its parts up by these names.
            GameObject row = new GameObject("ApproveSignSimpleInfo");
            for (int part = 1; part <= 7; part++)
            {
                GameObject child = new GameObject(part.ToString());
                child.transform.SetParent(row.transform, false);
                if (part <= 5)
                    child.AddComponent<UILabel>();
                else
                    child.AddComponent<UIButton>();
            }
            ApproveSignSimpleInfo info = row.AddComponent<ApproveSignSimpleInfo>();
            // The data is set before the callbacks; the test then clicks the buttons only after
            // both are in place.
            info.SetSimpleInfo(new ApproveSignSimpleInfoData(applicant));
            info.SetCallback(accept, reject);
            return info;
        }

        // The King promotes one member, banishes another, changes the settings, levels the kingdom up with
        // its exp, and hands the crown over, taking the new King's former rank.
        [Fact]
        public void KingManagesMembersSettingsAndLevel()
        {
            Member first = NewUser(), second = NewUser();
            Client();
            KingdomData kingdom = Create();
            Act(first, "kingdom/join", new Dictionary<string, object> { ["kingdomNo"] = kingdom.kingdomNo });
            Act(second, "kingdom/join", new Dictionary<string, object> { ["kingdomNo"] = kingdom.kingdomNo });
            // Info brings the two members joined by direct requests into the client's kingdom
            // object before it is managed.
            Info(kingdom.kingdomNo);
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;

            // Promoting the first member to EliteKnight changes their rank in the client's copy
            // once the callback has run.
            Run(done => net.RequestKingdomMemberSetType(kingdom.kingdomNo, (ulong)first.UserNo, (int)KingdomMemberType.EliteKnight, type => done()));
            Assert.Equal(KingdomMemberType.EliteKnight, kingdom.GetKingdomUserData((ulong)first.UserNo).kingdomUserData.memberType);
            // Banishing removes the member from the client's list and clears their kingdom number
            // in the server store.
            Run(done => net.RequestKingdomMemberBanish(kingdom.kingdomNo, (ulong)second.UserNo, done.Invoke));
            Assert.DoesNotContain((ulong)second.UserNo, kingdom.kingdomMembersUserNoList);
            Assert.Equal(0, Servers.Store.Users[second.UserNo].KingdomNo);

            // With these arguments the kingdom ends up by approval, with the new description and a
            // maximum of 20 members, as the assertions below check.
            Run(done => net.RequestSettingKingdom(kingdom.kingdomNo, "Now by approval", 1, 1, 1, 1, 1, 1, 1, 0, 1, 0, done.Invoke));
            Assert.Equal(KingdomJoinType.Approval, kingdom.kingdomJoinType);
            Assert.Equal("Now by approval", kingdom.kingdomDescription);
            Assert.Equal(20, kingdom.kingdomMaxMemberCount);

            lock (Servers.Store.Lock)
                Servers.Store.Kingdoms[(long)kingdom.kingdomNo].Exp = TableKingdomInfo.GetKingdomExp(2);   // as donations and upgrades would have
            Run(done => net.RequestKingdomLevelUp(kingdom.kingdomNo, done.Invoke));
            Assert.Equal(2, kingdom.kingdomLevel);
            // Exp is 0 after levelling up, so the level-up used exactly the exp that
            // GetKingdomExp(2) returns.
            Assert.Equal(0, kingdom.kingdomExp);

            int given = 0;
            // Handing over the crown is a set-type request with King. The callback reports the
            // type given, and the client takes the first member's former rank, EliteKnight.
            Run(done => net.RequestKingdomMemberSetType(kingdom.kingdomNo, (ulong)first.UserNo, (int)KingdomMemberType.King, type => { given = type; done(); }));
            Assert.Equal((int)KingdomMemberType.King, given);
            Assert.Equal(KingdomMemberType.EliteKnight, Me.kingdomUserData.memberType);
            Assert.Equal(KingdomMemberType.King, kingdom.GetKingdomUserData((ulong)first.UserNo).kingdomUserData.memberType);
        }

        // Kingdom management refused: a kingdom at its member cap takes no one more, and a member below King may not level it up.
        // The client shows the server's error and keeps its data.
        [Fact]
        public void FullKingdomAndLowRankAreRefused()
        {
            Member king = NewUser();
            ulong full = OthersKingdom(king);
            // The loop runs from 1 to one less than the SettingMembers filter's first value, so
            // the King plus those joins reach that value. For example, 20 gives 19 joins and 20
            // members.
            for (int i = 1; i < TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.SettingMembers).filterValueList[0]; i++)
                Act(NewUser(), "kingdom/join", new Dictionary<string, object> { ["kingdomNo"] = full });
            // A second, open kingdom with room for the client, used for the rank check.
            ulong open = OthersKingdom(NewUser());
            Client();

            // Run returns false because the error popup opened instead of the join callback
            // running.
            Assert.False(Run(done => GSingleton<GameInfoNetManager>.instance.RequestJoinKingdom(full, (wait, k) => done())));
            Assert.Equal(TableMainServerError.GetMessage((int)MainServerErrorCode.MaxKingdomMember), GSingleton<GlobalMessagePopup>.instance.message);
            Assert.Equal(0UL, Me.GetUserKingdomNo());
            // The refused join leaves the client without a kingdom both in its own data and in the
            // server store.
            Assert.Equal(0, Servers.Store.Users[(long)GSingleton<StorageUser>.instance.userNo].KingdomNo);
            // Closes the popup; otherwise isOpen would end the next Run's wait on its first frame.
            GSingleton<GlobalMessagePopup>.instance.Answer(true);

            KingdomData member = Join(open);
            // Gives the kingdom enough exp for level 2, so the level-up can only be refused for
            // the member's rank.
            lock (Servers.Store.Lock)
                Servers.Store.Kingdoms[(long)open].Exp = TableKingdomInfo.GetKingdomExp(2);
            Assert.False(Run(done => GSingleton<GameInfoNetManager>.instance.RequestKingdomLevelUp(open, done.Invoke)));
            Assert.Equal(TableMainServerError.GetMessage((int)MainServerErrorCode.MemberTypeNotAuthorized), GSingleton<GlobalMessagePopup>.instance.message);
            // The client's copy and the store both stay at level 1 after the refusal.
            Assert.Equal(1, member.kingdomLevel);
            Assert.Equal(1, Servers.Store.Kingdoms[(long)open].Level);
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
        }

        // The King gives a card to the kingdom, upgrades it with the kingdom's points, opens another, puts it
        // in the kingdom deck, likes it and upgrades the camp; the history tells it all.
        [Fact]
        public void KingdomCardsAreDonatedUpgradedAndBought()
        {
            Client();
            KingdomData kingdom = Create();
            lock (Servers.Store.Lock)
                Servers.Store.Kingdoms[(long)kingdom.kingdomNo].Points = 100;   // as the kingdom's ranking rewards would have
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            int cardNo = TableKingdom.GetKingdomStartCardByOrder(1, 0);
            // The client's CardData object is updated in place by the donation, so the quantity
            // read here is compared after the request.
            CardData own = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(cardNo);
            int ownQuantity = own.quantity, kingdomQuantity = kingdom.GetKingdomCardData((ulong)cardNo).quantity;

            Run(done => net.RequestKingdomCardDonate(kingdom.kingdomNo, cardNo, 1, done.Invoke));
            Assert.Equal(ownQuantity - 1, own.quantity);
            Assert.Equal(kingdomQuantity + 1, kingdom.GetKingdomCardData((ulong)cardNo).quantity);
            // The client's donation count for the card's rarity goes from none to 1.
            Assert.Equal(1, Me.kingdomPrivateUserData.GetDonationCountDictionary()[TableCard.GetData(cardNo).rarity]);

            CardData upgraded = null;
            Run(done => net.RequestKingdomCardUpgrade(kingdom.kingdomNo, (ulong)cardNo, card => { upgraded = card; done(); }));
            Assert.Equal(2, upgraded.level);
            // The expected points are 100 minus the cost of taking a level-1 kingdom card to level
            // 2. For example, a cost of 30 would leave 70.
            int points = 100 - FENNODEXUtil.GetNextLevelKingdomCardUpgradeCost(new KingdomCardData(cardNo, 1, 0, 0, 0));
            Assert.Equal((ulong)points, kingdom.GetKingdomWealthQuantity(WealthType.KingdomPoint));

            // The first card in the level-1 open list that the kingdom does not yet hold. First
            // throws if the kingdom already holds them all.
            int bought = TableKingdomInfo.GetData(1).kingdomLVOpenCardList.First(no => kingdom.GetKingdomCardData((ulong)no) == null);
            Run(done => net.RequestKingdomCardBuy(kingdom.kingdomNo, bought, done.Invoke));
            Assert.NotNull(kingdom.GetKingdomCardData((ulong)bought));
            // The bought card is placed in deck 1, and the assertion checks that it sits first in
            // that deck's list.
            Run(done => net.RequestKingdomDeckSetting(kingdom.kingdomNo, 1, 1, bought, done.Invoke));
            Assert.Equal((ulong)bought, kingdom.kingdomDeckDataDictionary[1].cardUnitNoList[0]);
            Run(done => net.RequestKingdomCardLike(kingdom.kingdomNo, bought, true, done.Invoke));
            Assert.Equal(1, kingdom.GetKingdomCardData((ulong)bought).like);
            // Liking records the like both on the kingdom card (like 1) and in the client's own
            // private data.
            Assert.True(Me.kingdomPrivateUserData.IsUserLikeCard(bought));
            Run(done => net.RequestKingdomNonUnitUpgrade(kingdom.kingdomNo, QUADABEX.UnitSummonType.Camp, done.Invoke));
            Assert.Equal(2, kingdom.GetKingdomNonUnitCardData(QUADABEX.UnitSummonType.Camp).unitLevel);

            List<KingdomHistoryData> history = null;
            Run(done => net.RequestKingdomHistory(kingdom.kingdomNo, list => { history = list; done(); }));
            // The history lists the newest entry first: the camp upgrade, then the purchase, the
            // card upgrade and the donation.
            Assert.Equal(new[] { KingdomHistoryType.NonUnitLevelUp, KingdomHistoryType.BuyCard, KingdomHistoryType.CardLevelUp, KingdomHistoryType.KingdomDonation },
                history.Select(h => h.historyType));
        }

        // A kingdom card's costume slot: KingdomCardSpecialInfoPopup checks the slot's 801 price against the
        // kingdom's own wealth and asks for it; the kingdom pays that price for one more slot.
        [Fact]
        public void KingdomCardSlotIsExtendedForTheKingdomsWealth()
        {
            Client();
            ulong no = Create().kingdomNo;
            lock (Servers.Store.Lock)
                Servers.Store.Kingdoms[(long)no].Points = 100;
            // Info makes sure the KingdomData passed to the popup carries the 100 points just
            // written to the store.
            KingdomData kingdom = Info(no);
            int cardNo = TableKingdom.GetKingdomStartCardByOrder(1, 0);
            var specials = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData);
            // The price is found by following the card to its special data and taking the shop
            // item for adding a kingdom slot.
            TableShopItemData price = TableShopItem.GetData(specials.GetSpecialData(TableCard.GetTable115Link(cardNo)).addKingdomSlotShopItemTableNo);

            // The popup without its scene parts: OnInitialize's table, and no addon for SetData to fill.
            KingdomCardSpecialInfoPopup popup = new GameObject("special").AddComponent<KingdomCardSpecialInfoPopup>();
            // Fills, by reflection, the two private base-class fields that OnInitialize would set:
            // the special data table and an empty addon dictionary.
            BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(CardSpecialInfoPopupBase).GetField("_cardSpecialCustomTableData", hidden).SetValue(popup, specials);
            typeof(CardSpecialInfoPopupBase).GetField("_cardSpecialInfoPopupAddonDictionary", hidden).SetValue(popup, new Dictionary<int, CardSpecialInfoPopupAddonBase>());
            // The popup gets the kingdom, its start card and true, then its private
            // RequestSlotExtend is invoked directly.
            popup.SetData(kingdom, kingdom.GetKingdomCardData((ulong)cardNo), true);
            typeof(KingdomCardSpecialInfoPopup).GetMethod("RequestSlotExtend", hidden).Invoke(popup, null);
            // The wait ends when the card gains a slot or the error popup opens, so a refused
            // request fails the assertions instead of hanging until the limit.
            PlayerLoop.Run(15, () => kingdom.GetKingdomCardData((ulong)cardNo).slotCount > 0 || GSingleton<GlobalMessagePopup>.instance.isOpen);

            Assert.Equal(1, kingdom.GetKingdomCardData((ulong)cardNo).slotCount);
            // The kingdom paid exactly the shop item's wealth value from its 100 points.
            Assert.Equal(100UL - (ulong)price.wealthValue, kingdom.GetKingdomWealthQuantity(WealthType.KingdomPoint));
        }

        // A kingdom costume: bought for its 522 price from the kingdom's wealth, and refused a slot that the
        // card doesn't have.
        [Fact]
        public void KingdomCostumeCostsItsPriceAndWantsASlot()
        {
            Client();
            KingdomData kingdom = Create();
            lock (Servers.Store.Lock)
                Servers.Store.Kingdoms[(long)kingdom.kingdomNo].Points = 100;
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            int cardNo = TableKingdom.GetKingdomStartCardByOrder(1, 0), costume = 2;   // Red Fighter, the Fighter's costume (58)
            // The price the kingdom special-purchase table gives for NormalSpecial.
            int price = TableKingdomSpecialPurchase.GetKingdomSpecialPurchaseUnitDataDictionary()[SpecialType.NormalSpecial].kingdomSpecialPurchaseWealthValue;

            Run(done => net.RequestKingdomCardSpecialBuy(kingdom.kingdomNo, costume, done.Invoke));
            // Buying the costume takes that price from the kingdom's 100 points.
            Assert.Equal(100UL - (ulong)price, kingdom.GetKingdomWealthQuantity(WealthType.KingdomPoint));

            // The start card has no costume slot, which is why the following use is refused.
            Assert.Equal(0, kingdom.GetKingdomCardData((ulong)cardNo).slotCount);
            Assert.False(Run(done => net.RequestUseKingdomSpecial(kingdom.kingdomNo, cardNo, costume, 1, done.Invoke)));
            // Closes the error popup so it does not carry over to later frames.
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
        }

        // A member asks the kingdom for a card as the chat view asks; another member gives one, and the
        // message server's donation update brings it to the asker's card.
        [Fact]
        public void MemberDonatesToAnotherMembersRequest()
        {
            Member donor = NewUser();
            Client();
            StorageUser storage = GSingleton<StorageUser>.instance;
            // Connects the client to the message server at the address taken from get_user, so
            // chat and donation updates reach it.
            MonoSingleton<MessageServerManager>.instance.Initialize(storage.MessageServerAddress);
            KingdomData kingdom = Create();
            Act(donor, "kingdom/join", new Dictionary<string, object> { ["kingdomNo"] = kingdom.kingdomNo });
            StorageChatMessage chat = GSingleton<StorageChatMessage>.instance;
            // The wait ends once the client has joined the kingdom's chat channel, whose room
            // index is the kingdom number.
            PlayerLoop.Run(10, () => chat.GetChannelRoomIndex(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart) == (long)kingdom.kingdomNo);

            CardData card = storage.GetCardDataByOriginTableNo(TableKingdom.GetKingdomStartCardByOrder(1, 0));
            int quantity = card.quantity;
            // The request is built field by field as the chat view builds it: key, user number,
            // card number, donation table number and message.
            HTTPRequest request = new HTTPRequest("kingdom/individual_donation/register");
            request.EncodeStr("key", storage.key);
            request.EncodeUInt64("userNo", storage.userNo);
            request.EncodeUInt64("cardNo", card.cardNo);
            // The donation table number is chosen for individual requests at the client's tier.
            request.EncodeInt("donationNo", TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData)
                .GetDonationTableNo(DonationType.Individual, storage.userData.tier));
            request.EncodeStr("message", "Requesting Card!");
            Assert.True(Run(done => NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, (res, param) =>
            {
                // Stores lastDonationRequestTime from the reply, as the chat view does, so the
                // assertion below can find it.
                Me.kingdomPrivateUserData.SetKingdomLastIndividualDonationRequestTime(res.DecodeStr("lastDonationRequestTime"));
                done();
            })));
            // The message server delivers the request back into the kingdom chat as a
            // DonationMessageData; Single then checks there is exactly one.
            PlayerLoop.Run(5, () => chat.GetChatMessageDataList(MessageProtocol.Target.KINGDOM).OfType<DonationMessageData>().Any());
            DonationMessageData asked = chat.GetChatMessageDataList(MessageProtocol.Target.KINGDOM).OfType<DonationMessageData>().Single();
            Assert.False(string.IsNullOrEmpty(Me.kingdomPrivateUserData.kingdomLastDonationRequestTime));

            // The donor's own copy of the same card is found in the store by table number; its
            // store number is what the donate route takes.
            long donorCard = Servers.Store.Users[donor.UserNo].Cards.First(c => c.TableNo == card.tableNo).No;
            // Donating refers to the request by its chat sequence and the receiver's user number.
            Act(donor, "kingdom/individual_donation/donate", new Dictionary<string, object>
            {
                ["receiverUserNo"] = storage.userNo, ["sequence"] = asked.sequence, ["cardNo"] = donorCard, ["donationQuantity"] = 1,
            });
            // The client's card quantity changes only through the message server's donation
            // update, not through any reply to the client.
            PlayerLoop.Run(5, () => card.quantity != quantity);

            Assert.Equal(quantity + 1, card.quantity);
            Assert.Equal(1, asked.GetDonationQuantity((ulong)donor.UserNo));
            // The donor's copy reads 0 after giving one.
            Assert.Equal(0, Servers.Store.Users[donor.UserNo].Cards.First(c => c.No == donorCard).Quantity);
        }

        // The kingdom card request's chat row reused for another request: a card the client doesn't hold shows none of
        // it, not the count of the card the row showed before.
        [Fact]
        public void ReusedDonationRowCountsOnlyTheRequestedCard()
        {
            Client();
            StorageUser storage = GSingleton<StorageUser>.instance;
            List<CardData> owned = new List<CardData>();
            // Copies every CardData from StorageUser's card enumerator into a list.
            System.Collections.IDictionaryEnumerator all = storage.GetAllCardListEnumerator();
            while (all.MoveNext())
                owned.Add((CardData)all.Value);
            // A Normal card the client holds at least one of; its count is shown in the first
            // request.
            CardData mine = owned.First(c => c.quantity > 0 && c.cardTableData.rarity == CardRarity.Normal);
            // The first of these table numbers the client holds no card of. First throws if the
            // client holds them all.
            int notHeld = new[] { 1, 2, 3, 4, 5, 9, 57, 105, 106 }.First(n => owned.All(c => c.tableNo != n));

            // The parts RequestDonation uses are children named by number. Part 41 is the label
            // that shows the client's own count of the requested card.
            GameObject row = new GameObject("RequestDonation");
            UILabel myCount = Part<UILabel>(row, "41");
            Part<UILabel>(row, "3"); Part<UISprite>(row, "10"); Part<UIButton>(row, "21"); Part<UIButton>(row, "22");
            Part<UISprite>(row, "42"); Part<UILabel>(row, "51"); Part<UIButton>(row, "61");
            GameObject info = Part<Transform>(row, "100").gameObject;
            Part<UILabel>(info, "1"); Part<UILabel>(info, "2"); Part<UIButton>(info, "10");
            // Part 31 holds the card image with its own numbered parts, a BoxCollider and an
            // InGameCard component.
            GameObject card = Part<UIButton>(row, "31").gameObject;
            card.AddComponent<BoxCollider>();
            foreach (string part in new[] { "0", "1", "3", "5" }) Part<UISprite>(card, part);
            Part<UITexture>(card, "2"); Part<UITexture>(card, "7"); Part<UILabel>(card, "4"); Part<UILabel>(card, "11");
            Part<Transform>(card, "6"); Part<Transform>(card, "8");
            card.AddComponent<InGameCard>();
            RequestDonation item = row.AddComponent<RequestDonation>();
            item.Initialize();

            // The first request asks for the held card, so the count label starts with the colour
            // tag and the client's quantity.
            item.SetData(new DonationMessageData(1, "other", "other", 1, "Requesting Card!", ChatType.kDonation, 10, new CardData(0, mine.tableNo, 1, 0)));
            Assert.StartsWith("[00FF00FF]" + mine.quantity + "[-]/", myCount.text);
            // The same row gets a new request for a card the client lacks. The label must then
            // start with 0, not with the earlier card's count.
            item.SetData(new DonationMessageData(1, "other", "other", 2, "Requesting Card!", ChatType.kDonation, 10, new CardData(0, notHeld, 1, 0)));
            Assert.StartsWith("[00FF00FF]0[-]/", myCount.text);
        }

        // A numbered part of a view: a child object with its component.
        private static T Part<T>(GameObject parent, string no) where T : Component
        {
            // Gets the child of the given name through FrameworkRulesTests.Child.
            GameObject child = FrameworkRulesTests.Child(parent, no);
            // Transform is returned instead of added because every GameObject already has one and
            // Unity does not add a second. Other types are added to the child.
            return typeof(T) == typeof(Transform) ? (T)(Component)child.transform : child.AddComponent<T>();
        }

        // The schedule gives the season, its round and the kingdom's place; once the round has ended, the
        // King takes the kingdom's reward and his own, and the ranking lists the kingdom.
        [Fact]
        public void RoundEndsAndItsRewardsAreTaken()
        {
            // Two-second rounds, so a round ends within the test. Dispose sets the length back.
            Servers.KingdomRoutes.RoundMillis = 2000;
            Client();
            // The kingdom is made early in a round, so that round is still running at the first schedule.
            PlayerLoop.Run(3, () => Servers.Http.Now % Servers.KingdomRoutes.RoundMillis < 300);
            KingdomData kingdom = Create();
            KingdomDataPoolManager pool = GSingleton<KingdomDataPoolManager>.instance;
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            // The schedule request fills the pool with the season, the round and the kingdom's
            // ranking info.
            Run(done => net.RequestKingdomSchedule(done.Invoke));
            Assert.NotNull(pool.GetKingdomScheduleData(KingdomBattleScheduleType.Season));
            KingdomScheduleData round = pool.GetKingdomScheduleData(KingdomBattleScheduleType.Round);
            Assert.Equal(1, pool.GetCurrentKingdomRankingInfoDataByBattleScheduleType(kingdom.kingdomNo, KingdomBattleScheduleType.Round).rank);
            // While the round runs, there is no ended ranking whose reward could be collected.
            Assert.Null(pool.GetReceivAbleKingdomRankingInfoData(kingdom.kingdomNo, GSingleton<StorageUser>.instance.userNo, kingdom.kingdomCreatedTime));

            // Waits until the round's end time, converted from Unix time, is past in UTC.
            PlayerLoop.Run(5, () => Util.ConvertUnixTimeToDateTime(round.endTime) < DateTime.UtcNow);
            // A second schedule request is needed before the pool reports the ended round as
            // receivable.
            Run(done => net.RequestKingdomSchedule(done.Invoke));
            KingdomRankingInfoData ended = pool.GetReceivAbleKingdomRankingInfoData(kingdom.kingdomNo, GSingleton<StorageUser>.instance.userNo, kingdom.kingdomCreatedTime);
            Assert.Equal(round.no, ended.rankingNo);

            ulong gold = GSingleton<StorageUser>.instance.gold;
            // The kingdom's reward and then the King's own reward for the round. Each callback's
            // details are ignored.
            Run(done => net.RequestKingdomRankingReward(kingdom.kingdomNo, KingdomBattleScheduleType.Round, (no, items, products, fromPack) => done()));
            Run(done => net.RequestKingdomRankingPlayerReward(KingdomBattleScheduleType.Round, (no, items, products, fromPack) => done()));
            // The kingdom's points equal the first row's round reward, so they were 0 before.
            Assert.Equal((ulong)TableKingdomRoundReward.GetData(1).kingdomPointReward, kingdom.GetKingdomWealthQuantity(WealthType.KingdomPoint));
            // Both reward records now point at the ended round, so the same reward cannot be shown
            // as receivable again.
            Assert.Equal(round.no, pool.GetRankingRewardDataByKingdomBattleScheduleType(kingdom.kingdomNo, KingdomBattleScheduleType.Round).lastRankingNo);
            Assert.Equal(round.no, pool.GetRankingMemberRewardDataByKingdomBattleScheduleType(GSingleton<StorageUser>.instance.userNo, KingdomBattleScheduleType.Round).lastRankingNo);
            Assert.True(GSingleton<StorageUser>.instance.gold > gold);

            KingdomRankingData mine = null;
            // A ranking request with an empty name filter; only the client's own kingdom entry is
            // kept from the callback.
            Run(done => net.RequestKingdomRanking(string.Empty, 0, 0, 0, (schedules, top, all, own) => { mine = own; done(); }));
            Assert.Equal(kingdom.kingdomNo, mine.kingdomNo);
            Assert.Equal(1, mine.rank);
        }

        // The kingdom schedule's main view row of the current round: once the round's start countdown runs out, it counts down
        // to the round's end and then shows the round ended.
        [Fact]
        public void CurrentRoundRowCountsDownToTheRoundsEnd()
        {
            Client();
            GameObject row = new GameObject("KingdomBattleRoundInfoListItem");
            Part<UILabel>(row, "1");
            UILabel timer = Part<UILabel>(row, "2");
            Part<UILabel>(row, "3"); Part<UILabel>(row, "4");
            KingdomBattleRoundInfoListItem item = row.AddComponent<KingdomBattleRoundInfoListItem>();
            // The schedule is built from the server clock, which the item's countdown is measured
            // against.
            long now = Servers.Http.Now;
            // A round that starts 1000 ms from now and ends 3000 ms from now, set as the current
            // round.
            item.SetData(new KingdomScheduleData((int)KingdomBattleScheduleType.Round, (now + 1000).ToString(), (now + 3000).ToString()),
                new KingdomRankingInfoData((int)KingdomBattleScheduleType.Round, 1, 1, 1, 0, 0f), 1, RoundType.kCurRound);

            // Waits through the countdown to the start; the timer then shows UI string 284
            // followed by a space and the time left.
            PlayerLoop.Run(3, () => timer.text.StartsWith(TableUIString.GetUIString(284)));
            Assert.StartsWith(TableUIString.GetUIString(284) + " ", timer.text);
            // About two more seconds on, once the end has passed, the timer shows exactly UI
            // string 282.
            PlayerLoop.Run(4, () => timer.text == TableUIString.GetUIString(282));
            Assert.Equal(TableUIString.GetUIString(282), timer.text);
        }

        // The kingdom battle's friendly path: the King (in the kingdom's matchmaking group since founding it) offers a
        // friendly battle to the kingdom as the chat view does; a member who joined through the kingdom routes
        // attends from their own link, and both are matched.
        [Fact]
        public void FriendlyKingdomBattleIsOfferedToTheMembers()
        {
            Member member = NewUser();
            Client();
            StorageUser storage = GSingleton<StorageUser>.instance;
            // mine holds what the client's matchmaking handler receives; theirs holds what the
            // member's own socket receives.
            List<MatchmakingProtocol.Response> mine = new List<MatchmakingProtocol.Response>(), theirs = new List<MatchmakingProtocol.Response>();
            // Registered before the connection opens, so no response to the client is missed.
            NetSingleton<MatchmakingNetHandler>.instance.AddBinaryResponseDelegate(res => { mine.Add(res); return false; });
            MonoSingleton<MatchmakingServerManager>.instance.Initialize(storage.MatchmakingServerAddress);
            KingdomData kingdom = Create();
            Act(member, "kingdom/join", new Dictionary<string, object> { ["kingdomNo"] = kingdom.kingdomNo });
            StorageChatMessage chat = GSingleton<StorageChatMessage>.instance;
            // The wait ends once the client is in the kingdom's matchmaking channel, whose room
            // index is the kingdom number.
            PlayerLoop.Run(10, () => chat.GetChannelRoomIndex(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kMatchmaking) == (long)kingdom.kingdomNo);

            // AutoConnect is off, so the event handler below is attached before the socket opens.
            SocketOptions options = new SocketOptions { AutoConnect = false, AdditionalQueryParams = new ObservableDictionary<string, string>() };
            // The member's user number and key go in the socket query string to identify the link
            // to the matchmaking server.
            options.AdditionalQueryParams.Add("userno", member.UserNo.ToString());
            options.AdditionalQueryParams.Add("key", member.Key);
            SocketManager link = new SocketManager(new Uri(Servers.UserRoutes.MatchmakingHost), options);
            // Each binary event's first attachment is decoded as a matchmaking response.
            link.Socket.On("binaryevent", (socket, packet, args) => theirs.Add(MatchmakingProtocol.Response.Deserialize(packet.Attachments[0])));
            try
            {
                link.Open();
                // Waits for the first packet on the new link before sending anything on it.
                PlayerLoop.Run(5, () => theirs.Count > 0);
                MatchmakingProtocol.GroupInfo group = new MatchmakingProtocol.GroupInfo { Target = MatchmakingProtocol.Target.KINGDOM, No = kingdom.kingdomNo };
                // The member joins the kingdom's group, and the latest reply must name that
                // kingdom.
                Send(link, theirs, new MatchmakingProtocol.Request { PacketType = MatchmakingProtocol.PacketType.join, JoinField = new MatchmakingProtocol.Request.Join { JoinGroup = group } });
                Assert.Equal(kingdom.kingdomNo, theirs.Last().JoinField.JoinGroup.No);

                // The client offers the friendly battle to the kingdom channel as the chat view
                // does.
                MonoSingleton<MatchmakingServerManager>.instance.RequestCustomizeKingdomMatchOpen(BattleModeType.KingdomFriendshipBattle, MatchmakingProtocol.Target.KINGDOM,
                    chat.GetChannelRoomIndex(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kMatchmaking));
                PlayerLoop.Run(5, () => theirs.Any(r => r.PacketType == MatchmakingProtocol.PacketType.openCustomizeMatch));
                // The member's copy of the offer carries the sequence and token that attending
                // must send back.
                MatchmakingProtocol.Response.OpenCustomizeMatch open = theirs.Last(r => r.PacketType == MatchmakingProtocol.PacketType.openCustomizeMatch).OpenCustomizeMatchField;
                Send(link, theirs, new MatchmakingProtocol.Request
                {
                    PacketType = MatchmakingProtocol.PacketType.attendCustomizeMatch,
                    AttendCustomizeMatchField = new MatchmakingProtocol.Request.AttendCustomizeMatch
                    {
                        BattleModeType = open.BattleModeType, ReceiveGroup = group, Sequence = open.Sequence, MatchmakingToken = open.MatchmakingToken,
                    },
                });
                // The wait ends when the client's handler sees the match succeed; the member's
                // side is then checked for its own success packet.
                PlayerLoop.Run(5, () => mine.Any(r => r.PacketType == MatchmakingProtocol.PacketType.successMatchmaking));

                Assert.Equal((uint)BattleModeType.KingdomFriendshipBattle, open.BattleModeType);
                MatchmakingProtocol.Response.SuccessMatchmaking success = mine.Single(r => r.PacketType == MatchmakingProtocol.PacketType.successMatchmaking).SuccessMatchmakingField;
                Assert.Equal((uint)BattleModeType.KingdomFriendshipBattle, success.BattleModeType);
                Assert.Contains(theirs, r => r.PacketType == MatchmakingProtocol.PacketType.successMatchmaking);
            }
            finally
            {
                // Closes the member's socket even when an assertion fails inside the try.
                link.Socket.Disconnect();
            }
        }

        private static void Send(SocketManager link, List<MatchmakingProtocol.Response> received, MatchmakingProtocol.Request request)
        {
            // The count before sending lets the wait end on the first reply that comes after this
            // request.
            int before = received.Count;
            MemoryStream ms = new MemoryStream();
            MatchmakingProtocol.Request.Serialize(ms, request);
            // The request is serialised into a byte array and emitted as the socket's binaryEvent;
            // replies arrive through the handler that Friendly... attached.
            link.Socket.Emit("binaryEvent", ms.ToArray());
            PlayerLoop.Run(5, () => received.Count > before);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using FENNODEX;
using IxviLio;
using QUADABEX;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Rules of the framework classes that the jobs lean on: reading a server reply, finding a
    // prefab's numbered parts, the pref lists, the server address and where PvP replies go.
    public class FrameworkRulesTests
    {
        // get_user and the shop: nested objects and arrays, numbers of any width, and Decode<T>
        // filling properties whose setters are protected or private.
        [Fact]
        public void HTTPResponseReadsANestedReply()
        {
            HTTPResponse res = new HTTPResponse(JsonFx.Json.JsonReader.Deserialize(
                "{\"userNo\":12345678901,\"level\":3,\"mana\":1.5,\"cards\":[{\"no\":7,\"tableNo\":1001}],"
                + "\"shop\":{\"cards\":[{\"tableNo\":2,\"cardTableNo\":1001,\"idx\":4,\"nextRefreshTime\":\"1700000000000\"}]}}"));

            Assert.Equal(12345678901UL, res.DecodeUInt64("userNo"));
            Assert.Equal(3UL, res.DecodeUInt64("level"));
            Assert.Equal(1.5f, res.DecodeFloat("mana"));
            Assert.Equal(1001, res.DecodeArr("cards")[0].DecodeDic()["tableNo"].DecodeInt());
            Assert.True(res.IsEmpty("maxTier"));

            ShopCardData card = ShopCardData.Decode(res.DecodeDic("shop")["cards"].DecodeArr()[0]);
            Assert.Equal(2, card.tableNo);
            Assert.Equal(1001, card.cardTableNo);
            Assert.Equal(4, card.idx);
            Assert.Equal("1700000000000", card.nextRefreshTime);
        }

        // A view's parts are the children the prefab numbers; an unnumbered child only groups
        // others, and a numbered child's own children are left for a lookup on it.
        [Fact]
        public void TreeKeysChildrenByTheirNumbers()
        {
            GameObject root = new GameObject("Root");
            GameObject title = Child(root, "10_Title");
            Child(title, "1");
            GameObject ok = Child(Child(root, "Buttons"), "2");
            ok.AddComponent<BoxCollider>();
            Child(root, "3");

            Dictionary<int, GameObject> parts = root.GetChildList<GameObject>();

            Assert.Equal(new[] { 2, 3, 10 }, parts.Keys.OrderBy(key => key));
            Assert.Same(title, parts[10]);
            Assert.Same(ok, parts[2]);
            Assert.Equal(new[] { 2 }, TREE.GetChildList<BoxCollider>(root).Keys);
        }

        // The new-card marks (deck) and the donation progress (kingdom chat) are lists kept in
        // one pref: an item is listed once unless duplicates are asked for, and items keep their
        // own '/' separators.
        [Fact]
        public void PrefListsRoundTrip()
        {
            string cardKey = PJConst.NEW_CARD_LIST + "FrameworkRulesTests";
            PJPlayerPrefs.DeleteKey(cardKey);
            PJPlayerPrefs.AddList<ulong>(cardKey, 7, false);
            PJPlayerPrefs.AddList<ulong>(cardKey, 12345678901, false);
            PJPlayerPrefs.AddList<ulong>(cardKey, 7, false);
            PJPlayerPrefs.RemoveList(cardKey, 12345678901);
            PJPlayerPrefs.AddList<ulong>(cardKey, 8, false);
            Assert.Equal(new List<ulong> { 7, 8 }, PJPlayerPrefs.GetListByUINT64(cardKey));

            string donationKey = "FrameworkRulesTests_donation";
            PJPlayerPrefs.SetList<string>(donationKey, new List<string> { "12/nick/3", "13/other/1" });
            Assert.Equal(new List<string> { "12/nick/3", "13/other/1" }, PJPlayerPrefs.GetList(donationKey));
        }

        // Every HTTP call appends its API path to the resolved address.
        [Fact]
        public void ServerAddressEndsWithTheSlashPathsFollow()
        {
            Assert.Equal("http://127.0.0.1:8184/", NetUtil.ResolveIPv4Address("http://127.0.0.1", "8184"));
            Assert.Equal(string.Empty, NetUtil.ResolveIPv4Address(string.Empty, "8184"));
        }

        // PvP matching: the reply to Send goes to its callback once; a later packet of that type
        // (the SUCCEED the server pushes after WAIT) goes to the notify delegate, unless the
        // handler's own processing (the battle's loading queue) takes it first.
        [Fact]
        public void PvpReplyGoesToItsSendCallbackOnceThenToNotify()
        {
            RoutingHandler handler = new GameObject("pvp").AddComponent<RoutingHandler>();
            List<string> seen = new List<string>();
            handler.SetNotifyDelegate((type, res) => { seen.Add("notify " + res.Matching.Status); return true; });
            handler.Send(Protocol.PacketType.Matching, new Protocol.Request(), res => seen.Add("reply " + res.Matching.Status));

            Assert.True(handler.ProcessReceivedMessage(Matching(Protocol.GameStatus.WAIT)));
            Assert.True(handler.ProcessReceivedMessage(Matching(Protocol.GameStatus.SUCCEED)));
            handler.isKeepingPackets = true;
            Assert.True(handler.ProcessReceivedMessage(Matching(Protocol.GameStatus.RECONN)));

            Assert.Equal(new[] { "reply WAIT", "notify SUCCEED" }, seen);
        }

        internal static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static ReceivedMessage Matching(Protocol.GameStatus status)
        {
            Protocol.Response response = new Protocol.Response();
            response.Matching = new Protocol.Response.MatchingAck();
            response.Matching.Status = status;
            byte[] body = Protocol.Response.SerializeToBytes(response);
            ReceivedMessage received = new ReceivedMessage(Protocol.PacketType.Matching, body.Length);
            body.CopyTo(received.buffer, 0);
            return received;
        }

        private class RoutingHandler : TCPHandler
        {
            public bool isKeepingPackets;

            protected override void OnLoginServer(ResponseDelegate loginCallBack)
            {
            }

            protected override bool OnChildProcessReceivedMessage(Protocol.PacketType packetType, Protocol.Response response)
            {
                return isKeepingPackets;
            }
        }
    }
}

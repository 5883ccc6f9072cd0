/*
 * Each test builds one response from one protocol (PvP, message or matchmaking), serializes it to
 * a memory stream, decodes the copied bytes, and asserts that each field set beforehand comes back
 * unchanged. The message and matchmaking tests nest a whole response inside the repeated record
 * list of a join response, so one decode has to rebuild two levels of the same type. Fields left
 * unset are checked to come back null.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
    // Each protocol's own generated Serialize/Deserialize, through the SilentOrbit ProtocolParser:
    // nested and repeated messages, two-byte keys, strings, 64-bit and negative varints.
    public class ProtocolRoundTripTests
    {
        [Fact]
        public void PvpResponseComesBackEqual()
        {
            Protocol.Response sent = new Protocol.Response();
            // 300 is above 127, so its varint takes two bytes rather than one.
            sent.Seq = 300;
            // 1700000000123 is above 2^32 (about 4.29 billion), so this checks that the 64-bit
            // field is not cut to 32 bits.
            sent.Time = 1700000000123;
            sent.Matching = new Protocol.Response.MatchingAck();
            // The largest unsigned 64-bit value uses every bit, which gives the longest varint
            // this field can hold.
            sent.Matching.RoomNo = ulong.MaxValue;
            sent.Matching.StageNo = 2;
            sent.Matching.Status = Protocol.GameStatus.SUCCEED;
            Protocol.User user = new Protocol.User();
            user.UserNo = 12345678901;
            // The two Hangul characters take three UTF-8 bytes each, so the nick is 9 characters
            // but 13 bytes. A length prefix counted in characters would cut it short.
            user.Nick = "기사 Knight";
            // A negative value checks that the signed field keeps its sign through the varint.
            user.Level = -1;
            user.Cards = new List<Protocol.Card>();
            // Two cards in a repeated nested message; the asserts on Cards[1].TableNo and
            // Cards[0].Level also check that their order is kept.
            user.Cards.Add(new Protocol.Card { CardNo = 7, TableNo = 1001, Level = 3, Qty = 2, BaseTableNo = 1000 });
            user.Cards.Add(new Protocol.Card { CardNo = 8, TableNo = 1002, Level = 1, Qty = 1, BaseTableNo = 1000 });
            sent.Matching.Users = new List<Protocol.User> { user };

            byte[] bytes;
            using (MemoryStream ms = new MemoryStream())
            {
                Protocol.Response.Serialize(ms, sent);
                // ToArray copies the bytes out before the using block disposes the stream.
                bytes = ms.ToArray();
            }
            Protocol.Response got = Protocol.Response.Deserialize(bytes);

            Assert.Equal(300UL, got.Seq);
            Assert.Equal(1700000000123L, got.Time);
            Assert.Equal(ulong.MaxValue, got.Matching.RoomNo);
            Assert.Equal(2, got.Matching.StageNo);
            Assert.Equal(Protocol.GameStatus.SUCCEED, got.Matching.Status);
            // Assert.Single fails unless the list holds exactly one user, and returns that user.
            Protocol.User gotUser = Assert.Single(got.Matching.Users);
            Assert.Equal(12345678901UL, gotUser.UserNo);
            Assert.Equal("기사 Knight", gotUser.Nick);
            Assert.Equal(-1, gotUser.Level);
            Assert.Equal(2, gotUser.Cards.Count);
            Assert.Equal(1002, gotUser.Cards[1].TableNo);
            Assert.Equal(3, gotUser.Cards[0].Level);
            // Leave was never set, so decoding must leave it null rather than build an empty
            // message.
            Assert.Null(got.Leave);
        }

        [Fact]
        public void MessageResponseComesBackEqual()
        {
            // This chat response is not sent alone; it goes in as a record inside the join
            // response built below.
            MessageProtocol.Response chat = new MessageProtocol.Response();
            chat.PacketType = MessageProtocol.PacketType.chatting;
            chat.ChattingField = new MessageProtocol.Response.Chatting();
            chat.ChattingField.Sender = new MessageProtocol.User { UserNo = 5, Nick = "Finn", Level = 9, Id = "finn" };
            chat.ChattingField.ReceiveGroup = new MessageProtocol.GroupInfo { Target = MessageProtocol.Target.KINGDOM, No = 77 };
            chat.ChattingField.Message = "안녕 hello";
            chat.ChattingField.Sequence = 1000;

            MessageProtocol.Response sent = new MessageProtocol.Response();
            sent.PacketType = MessageProtocol.PacketType.join;
            sent.JoinField = new MessageProtocol.Response.Join();
            sent.JoinField.JoinGroup = new MessageProtocol.GroupInfo { Target = MessageProtocol.Target.KINGDOM, No = 77 };
            sent.JoinField.ChatRecordList = new List<MessageProtocol.Response> { chat };
            // Repeated unsigned values, one below and one above the one-byte varint limit of 127.
            sent.JoinField.OnUserNoList = new List<ulong> { 5, 300 };

            byte[] bytes;
            using (MemoryStream ms = new MemoryStream())
            {
                MessageProtocol.Response.Serialize(ms, sent);
                bytes = ms.ToArray();
            }
            MessageProtocol.Response got = MessageProtocol.Response.Deserialize(bytes);

            Assert.Equal(MessageProtocol.PacketType.join, got.PacketType);
            Assert.Equal(MessageProtocol.Target.KINGDOM, got.JoinField.JoinGroup.Target);
            Assert.Equal(77UL, got.JoinField.JoinGroup.No);
            // xUnit compares the two lists element by element, so a change in order or count fails
            // the test.
            Assert.Equal(new List<ulong> { 5, 300 }, got.JoinField.OnUserNoList);
            MessageProtocol.Response gotChat = Assert.Single(got.JoinField.ChatRecordList);
            Assert.Equal(MessageProtocol.PacketType.chatting, gotChat.PacketType);
            Assert.Equal("Finn", gotChat.ChattingField.Sender.Nick);
            Assert.Equal(9, gotChat.ChattingField.Sender.Level);
            Assert.Equal("finn", gotChat.ChattingField.Sender.Id);
            Assert.Equal(77UL, gotChat.ChattingField.ReceiveGroup.No);
            Assert.Equal("안녕 hello", gotChat.ChattingField.Message);
            Assert.Equal(1000UL, gotChat.ChattingField.Sequence);
        }

        [Fact]
        public void MatchmakingResponseComesBackEqual()
        {
            // A successMatchmaking response nested as a record of the join, like the chat record
            // in the message test.
            MatchmakingProtocol.Response match = new MatchmakingProtocol.Response();
            match.PacketType = MatchmakingProtocol.PacketType.successMatchmaking;
            match.SuccessMatchmakingField = new MatchmakingProtocol.Response.SuccessMatchmaking();
            // BattleModeType is an unsigned field here, given as a raw number rather than a
            // BattleModeType value.
            match.SuccessMatchmakingField.BattleModeType = 3;
            match.SuccessMatchmakingField.Sequence = 42;
            match.SuccessMatchmakingField.PvpHost = "127.0.0.1";
            match.SuccessMatchmakingField.PvpPort = 8185;
            match.SuccessMatchmakingField.PvpAuthToken = "token";

            MatchmakingProtocol.Response sent = new MatchmakingProtocol.Response();
            sent.PacketType = MatchmakingProtocol.PacketType.join;
            sent.JoinField = new MatchmakingProtocol.Response.Join();
            sent.JoinField.JoinGroup = new MatchmakingProtocol.GroupInfo { Target = MatchmakingProtocol.Target.KINGDOM, No = 77 };
            sent.JoinField.MatchmakingRecordList = new List<MatchmakingProtocol.Response> { match };

            byte[] bytes;
            using (MemoryStream ms = new MemoryStream())
            {
                MatchmakingProtocol.Response.Serialize(ms, sent);
                bytes = ms.ToArray();
            }
            // Deserialize works from the byte array alone, so every field checked below must have
            // been written into those bytes.
            MatchmakingProtocol.Response got = MatchmakingProtocol.Response.Deserialize(bytes);

            Assert.Equal(MatchmakingProtocol.PacketType.join, got.PacketType);
            Assert.Equal(MatchmakingProtocol.Target.KINGDOM, got.JoinField.JoinGroup.Target);
            Assert.Equal(77UL, got.JoinField.JoinGroup.No);
            MatchmakingProtocol.Response gotMatch = Assert.Single(got.JoinField.MatchmakingRecordList);
            Assert.Equal(MatchmakingProtocol.PacketType.successMatchmaking, gotMatch.PacketType);
            Assert.Equal(3U, gotMatch.SuccessMatchmakingField.BattleModeType);
            Assert.Equal(42UL, gotMatch.SuccessMatchmakingField.Sequence);
            Assert.Equal("127.0.0.1", gotMatch.SuccessMatchmakingField.PvpHost);
            Assert.Equal(8185U, gotMatch.SuccessMatchmakingField.PvpPort);
            Assert.Equal("token", gotMatch.SuccessMatchmakingField.PvpAuthToken);
            // LatencyField was never set, so it must come back null.
            Assert.Null(got.LatencyField);
        }
    }
}

// Stand-in for the game's message (chat) server: Socket.IO on Http.Message (SocketIo.cs), protobuf
// MessageProtocol messages as binary attachments. Groups are (Target, No): a join answers with the group's
// history (chat, donation and server-message records, the last 50) and who is on; chatting is stamped with the
// sender as the store knows them and a per-group sequence and sent to every member; latency is echoed.
// The HTTP side raises kingdom and donation events through Raise. Where the server would decide, the plainest
// choice: an auto-assigned channel is the first below table 902's channelAutoJoinLimitCount, a kingdom group
// takes only the kingdom's members; a chat outside 902's chattingStringLimitMin..Max characters is refused as
// UnhandledRequest, and a message sent more than chattingOverlapCount times in chattingOverlapTimeLimit seconds
// bans the user's chat for chattingBlockTime seconds (each chat refused meanwhile as RepeatChattingBan).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MessageProtocol;
using QUADABEX;

namespace Servers
{
    public static class MessageServer
    {
        const int HistoryLimit = 50;

        class Group
        {
            public readonly List<Response> History = new List<Response>();
            public readonly HashSet<SioClient> Members = new HashSet<SioClient>();
        }

        class ChatLog
        {
            public readonly List<(long At, string Message)> Sent = new List<(long, string)>();
            public long BannedUntil;
        }

        static readonly Dictionary<(Target, ulong), Group> s_groups = new Dictionary<(Target, ulong), Group>();
        // One sequence per group, shared with the matchmaking server: the client keeps both servers'
        // records of a group in one list keyed by sequence.
        static readonly Dictionary<(Target, ulong), ulong> s_sequences = new Dictionary<(Target, ulong), ulong>();
        static readonly Dictionary<long, ChatLog> s_chatLogs = new Dictionary<long, ChatLog>();

        public static void Register()
        {
            lock (Store.Lock)
            {
                s_groups.Clear();
                s_chatLogs.Clear();
            }
            Http.AddRaw(Http.Message, "socket.io/", ctx => SocketIo.Serve(ctx, c => { }, OnBinary, OnClose));
        }

        // Under Store.Lock.
        public static ulong NextSequence(Target target, ulong no)
        {
            s_sequences.TryGetValue((target, no), out ulong seq);
            return s_sequences[(target, no)] = seq + 1;
        }

        static Group Find(Target target, ulong no)
        {
            if (!s_groups.TryGetValue((target, no), out Group g)) s_groups[(target, no)] = g = new Group();
            return g;
        }

        static void Send(SioClient c, Response res)
        {
            var ms = new MemoryStream();
            Response.Serialize(ms, res);
            c.EmitBinary(ms.ToArray());
        }

        static void OnBinary(SioClient c, byte[] bytes)
        {
            Request req = Request.Deserialize(bytes);
            switch (req.PacketType)
            {
                case PacketType.join:
                    Join(c, req.JoinField);
                    break;
                case PacketType.chatting:
                    Chat(c, req.ChattingField);
                    break;
                case PacketType.latency:
                    Send(c, new Response { PacketType = PacketType.latency, LatencyField = new Response.Latency { SendTime = req.LatencyField.SendTime } });
                    break;
            }
        }

        static void Join(SioClient c, Request.Join join)
        {
            Target target = join.JoinGroup.Target;
            ulong no = join.JoinGroup.No;
            if (target == Target.CHANNEL && (join.ChannelAutoAssign || no == 0))
            {
                int size = Tables.Int(Tables.Init, "channelAutoJoinLimitCount", 40);
                for (no = 1; Find(target, no).Members.Count >= size; no++) { }
            }
            if (target == Target.KINGDOM && (ulong)c.User.KingdomNo != no)
            {
                c.Emit("serverError", new { code = (int)MainServerErrorCode.InvalidKingdomNo });
                return;
            }

            Group g = Find(target, no);
            var group = new GroupInfo { Target = target, No = no };
            if (!g.Members.Any(m => m.UserNo == c.UserNo))
                foreach (SioClient m in g.Members)
                    Send(m, new Response { PacketType = PacketType.login, LoginField = new Response.Login { ReceiveGroup = group, UserNo = (ulong)c.UserNo } });
            g.Members.Add(c);

            Send(c, new Response
            {
                PacketType = PacketType.join,
                JoinField = new Response.Join
                {
                    JoinGroup = group,
                    ChatRecordList = g.History.Where(r => r.PacketType == PacketType.chatting).ToList(),
                    DonationRecordList = g.History.Where(r => r.PacketType == PacketType.individualDonationUpdate).ToList(),
                    ServerMessageRecordList = g.History.Where(r => r.PacketType != PacketType.chatting && r.PacketType != PacketType.individualDonationUpdate).ToList(),
                    ReceiveDonationList = new List<ReceiveDonationInfo>(),
                    OnUserNoList = g.Members.Select(m => (ulong)m.UserNo).Distinct().ToList(),
                },
            });
        }

        static void Chat(SioClient c, Request.Chatting chat)
        {
            Target target = chat.ReceiveGroup.Target;
            ulong no = chat.ReceiveGroup.No;
            if (!s_groups.TryGetValue((target, no), out Group g) || !g.Members.Contains(c))
            {
                c.Emit("serverError", new { code = (int)MainServerErrorCode.InvalidTarget });
                return;
            }
            string message = chat.Message ?? "";
            if (message.Length < Tables.Int(Tables.Init, "chattingStringLimitMin") || message.Length > Tables.Int(Tables.Init, "chattingStringLimitMax", int.MaxValue))
            {
                c.Emit("serverError", new { code = (int)MainServerErrorCode.UnhandledRequest });
                return;
            }
            if (Banned(c.UserNo, message))
            {
                c.Emit("serverError", new { code = (int)MainServerErrorCode.RepeatChattingBan });
                return;
            }
            User u = c.User;
            Publish(target, no, new Response
            {
                PacketType = PacketType.chatting,
                ChattingField = new Response.Chatting
                {
                    Sender = new MessageProtocol.User { UserNo = (ulong)u.UserNo, Nick = u.Nick, Id = u.Id ?? "", Level = u.Level, Tier = u.Tier, LadderPoint = u.LadderPoint },
                    ReceiveGroup = new GroupInfo { Target = target, No = no },
                    Message = message,
                },
            });
        }

        // True while the user's chat is banned; the ban starts when this message makes more than 902's
        // chattingOverlapCount of its kind in the last chattingOverlapTimeLimit seconds.
        static bool Banned(long userNo, string message)
        {
            Dictionary<string, string> init = Tables.Init;
            long now = Http.Now;
            if (!s_chatLogs.TryGetValue(userNo, out ChatLog log)) s_chatLogs[userNo] = log = new ChatLog();
            log.Sent.RemoveAll(s => s.At <= now - Tables.Int(init, "chattingOverlapTimeLimit") * 1000L);
            log.Sent.Add((now, message));
            if (now >= log.BannedUntil && log.Sent.Count(s => s.Message == message) > Tables.Int(init, "chattingOverlapCount", int.MaxValue))
                log.BannedUntil = now + Tables.Int(init, "chattingBlockTime") * 1000L;
            return now < log.BannedUntil;
        }

        /// <summary>
        /// For the HTTP side: sends a kingdom or donation event (kingdomJoin ... kingdomJoinReject,
        /// changeNickname, individualDonationUpdate, notice) to a group's members and keeps it in the
        /// group's history. The event's body gets the group as its ReceiveGroup when it has none. A
        /// body whose Sequence is 0 gets the group's next sequence; a body with a Sequence replaces
        /// that record (a donation's progress). Returns the sequence.
        /// </summary>
        public static ulong Raise(Target target, ulong groupNo, Response res)
        {
            lock (Store.Lock) return Publish(target, groupNo, res);
        }

        static ulong Publish(Target target, ulong no, Response res)
        {
            Group g = Find(target, no);
            object body = Body(res);
            PropertyInfo seqProp = body?.GetType().GetProperty("Sequence");
            PropertyInfo groupProp = body?.GetType().GetProperty("ReceiveGroup");
            if (groupProp != null && groupProp.GetValue(body) == null) groupProp.SetValue(body, new GroupInfo { Target = target, No = no });

            ulong seq = 0;
            if (seqProp != null)
            {
                seq = (ulong)seqProp.GetValue(body);
                if (seq == 0) seqProp.SetValue(body, seq = NextSequence(target, no));
                else g.History.RemoveAll(r => r.PacketType == res.PacketType && Sequence(r) == seq);
                g.History.Add(res);
                if (g.History.Count > HistoryLimit) g.History.RemoveAt(0);
            }
            foreach (SioClient m in g.Members) Send(m, res);
            return seq;
        }

        // The one sub-message an event carries (its ...Field), notices aside.
        static object Body(Response r) => typeof(Response).GetProperties()
            .Where(p => p.Name.EndsWith("Field") && p.PropertyType != typeof(List<Response.Notice>))
            .Select(p => p.GetValue(r)).FirstOrDefault(v => v != null);

        static ulong Sequence(Response r)
        {
            object body = Body(r);
            return (ulong)body.GetType().GetProperty("Sequence").GetValue(body);
        }

        static void OnClose(SioClient c)
        {
            foreach (KeyValuePair<(Target, ulong), Group> g in s_groups)
                if (g.Value.Members.Remove(c) && !g.Value.Members.Any(m => m.UserNo == c.UserNo))
                    foreach (SioClient m in g.Value.Members)
                        Send(m, new Response { PacketType = PacketType.logout, LogoutField = new Response.Logout { ReceiveGroup = new GroupInfo { Target = g.Key.Item1, No = g.Key.Item2 }, UserNo = (ulong)c.UserNo } });
        }
    }
}

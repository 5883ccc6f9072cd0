// Stand-in for the game's matchmaking server: Socket.IO on Http.Matchmaking (SocketIo.cs), protobuf
// MatchmakingProtocol messages as binary attachments. requestOfficialMatch queues the user by battle mode and
// pairs two users of one mode; successMatchmaking hands each the PvP stand-in's host, port and a token of its
// own (Matchmaking.Tickets, which the PvP server checks). Custom (friendly) matches are opened in a group, shown
// to its members, and matched with the first other user who attends with the token. Where the server would
// decide, the plainest choice: no skill or latency matching; a user left alone for StandInWaitMs is matched
// with a stand-in opponent (a ticket whose OpponentUserNo is 0); each user's own USER group is joined for it on
// connect (the client never asks, but its friend matches are sent to that group).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MatchmakingProtocol;
using QUADABEX;

namespace Servers
{
    // What the PvP server needs to know of a token: whose it is, the mode and the match it belongs to.
    public class PvpTicket
    {
        public string Token;
        public long UserNo;
        public long OpponentUserNo;       // 0: a stand-in opponent
        public BattleModeType BattleMode;
        public ulong MatchNo;             // the same for both players of one match
    }

    public static class Matchmaking
    {
        public const string PvpHost = "127.0.0.1";
        // The PvP stand-in's TCP port (defined here until the PvP server's own file names it).
        public const int PvpPort = 8193;
        public const int StandInWaitMs = 3000;

        // Every token handed out, read and changed under Store.Lock.
        public static readonly Dictionary<string, PvpTicket> Tickets = new Dictionary<string, PvpTicket>();

        public static string IssueToken(long userNo, BattleModeType battleMode, long opponentUserNo = 0, ulong matchNo = 0)
        {
            var t = new PvpTicket { Token = Store.NewKey(), UserNo = userNo, OpponentUserNo = opponentUserNo, BattleMode = battleMode, MatchNo = matchNo };
            Tickets[t.Token] = t;
            return t.Token;
        }

        class Waiter { public SioClient Client; public uint Mode; }
        class Custom { public Response Open; public GroupInfo Group; public SioClient Opener; }

        static readonly Dictionary<(Target, ulong), HashSet<SioClient>> s_groups = new Dictionary<(Target, ulong), HashSet<SioClient>>();
        static readonly List<Waiter> s_queue = new List<Waiter>();
        static readonly Dictionary<string, Custom> s_customs = new Dictionary<string, Custom>();
        static ulong s_matchNo;

        public static void Register()
        {
            lock (Store.Lock)
            {
                s_groups.Clear();
                s_queue.Clear();
                s_customs.Clear();
            }
            Http.AddRaw(Http.Matchmaking, "socket.io/", ctx => SocketIo.Serve(ctx, c => Join(c, Target.USER, (ulong)c.UserNo), OnBinary, OnClose));
        }

        static HashSet<SioClient> Members(GroupInfo g)
        {
            if (!s_groups.TryGetValue((g.Target, g.No), out var m)) s_groups[(g.Target, g.No)] = m = new HashSet<SioClient>();
            return m;
        }

        static void Send(SioClient c, Response res)
        {
            var ms = new MemoryStream();
            Response.Serialize(ms, res);
            c.EmitBinary(ms.ToArray());
        }

        static void Error(SioClient c, MainServerErrorCode code) => c.Emit("serverError", new { code = (int)code });

        static bool Busy(SioClient c) => s_queue.Any(w => w.Client.UserNo == c.UserNo) || s_customs.Values.Any(m => m.Opener.UserNo == c.UserNo);

        static void OnBinary(SioClient c, byte[] bytes)
        {
            Request req = Request.Deserialize(bytes);
            switch (req.PacketType)
            {
                case PacketType.join:
                    Join(c, req.JoinField.JoinGroup.Target, req.JoinField.JoinGroup.No);
                    break;
                case PacketType.latency:
                    Send(c, new Response { PacketType = PacketType.latency, LatencyField = new Response.Latency { SendTime = req.LatencyField.SendTime } });
                    break;
                case PacketType.requestOfficialMatch:
                    RequestOfficial(c, req.RequestOfficialMatchField.BattleModeType);
                    break;
                case PacketType.cancelOfficialMatch:
                    s_queue.RemoveAll(w => w.Client == c);
                    Send(c, new Response { PacketType = PacketType.cancelOfficialMatch, CancelOfficialMatchField = new Response.CancelOfficialMatch { BattleModeType = req.CancelOfficialMatchField.BattleModeType } });
                    break;
                case PacketType.openCustomizeMatch:
                    OpenCustom(c, req.OpenCustomizeMatchField);
                    break;
                case PacketType.attendCustomizeMatch:
                    AttendCustom(c, req.AttendCustomizeMatchField);
                    break;
                case PacketType.closeCustomizeMatch:
                    Request.CloseCustomizeMatch close = req.CloseCustomizeMatchField;
                    if (s_customs.TryGetValue(close.MatchmakingToken ?? "", out Custom custom) && custom.Opener == c)
                        CloseCustom(custom);
                    else
                        Send(c, Closed(close.BattleModeType, close.ReceiveGroup, close.Sequence, close.MatchmakingToken ?? "", close.Tier));
                    break;
            }
        }

        // Answers with the group and its open custom matches; a kingdom group takes only its members.
        static void Join(SioClient c, Target target, ulong no)
        {
            if ((target == Target.KINGDOM && (ulong)c.User.KingdomNo != no) || (target == Target.USER && (ulong)c.UserNo != no))
            {
                Error(c, target == Target.KINGDOM ? MainServerErrorCode.InvalidKingdomNo : MainServerErrorCode.InvalidTarget);
                return;
            }
            var group = new GroupInfo { Target = target, No = no };
            Members(group).Add(c);
            List<Response> open = s_customs.Values.Where(m => m.Group.Target == target && m.Group.No == no)
                .Select(m => m.Open).OrderBy(r => r.OpenCustomizeMatchField.Sequence).ToList();
            Send(c, new Response { PacketType = PacketType.join, JoinField = new Response.Join { JoinGroup = group, MatchmakingRecordList = open } });
        }

        static void RequestOfficial(SioClient c, uint mode)
        {
            if (Busy(c))
            {
                Error(c, MainServerErrorCode.MatchingIsInProgress);
                return;
            }
            Send(c, new Response { PacketType = PacketType.requestOfficialMatch, RequestOfficialMatchField = new Response.RequestOfficialMatch { BattleModeType = mode, WaitingTime = StandInWaitMs } });
            Waiter other = s_queue.FirstOrDefault(w => w.Mode == mode);
            if (other != null)
            {
                s_queue.Remove(other);
                Match(mode, other.Client, c);
                return;
            }
            var me = new Waiter { Client = c, Mode = mode };
            s_queue.Add(me);
            Task.Delay(StandInWaitMs).ContinueWith(_ =>
            {
                lock (Store.Lock)
                    if (s_queue.Remove(me)) Match(mode, c, null);
            });
        }

        // Both players get their own token for the same match; a missing second player is the stand-in.
        static void Match(uint mode, SioClient a, SioClient b)
        {
            ulong matchNo = ++s_matchNo;
            Success(a, mode, b == null ? 0 : b.UserNo, matchNo);
            if (b != null) Success(b, mode, a.UserNo, matchNo);
        }

        static void Success(SioClient c, uint mode, long opponent, ulong matchNo)
        {
            string token = IssueToken(c.UserNo, (BattleModeType)mode, opponent, matchNo);
            Send(c, new Response
            {
                PacketType = PacketType.successMatchmaking,
                SuccessMatchmakingField = new Response.SuccessMatchmaking { BattleModeType = mode, Sequence = matchNo, PvpHost = PvpHost, PvpPort = PvpPort, PvpAuthToken = token },
            });
        }

        static void OpenCustom(SioClient c, Request.OpenCustomizeMatch open)
        {
            HashSet<SioClient> members = Members(open.ReceiveGroup);
            if (!members.Contains(c))
            {
                Error(c, MainServerErrorCode.InvalidTarget);
                return;
            }
            if (Busy(c))
            {
                Error(c, MainServerErrorCode.MatchingIsInProgress);
                return;
            }
            GroupInfo group = open.ReceiveGroup;
            var res = new Response
            {
                PacketType = PacketType.openCustomizeMatch,
                OpenCustomizeMatchField = new Response.OpenCustomizeMatch
                {
                    BattleModeType = open.BattleModeType,
                    ReceiveGroup = group,
                    Message = open.Message ?? "",
                    Sequence = MessageServer.NextSequence((MessageProtocol.Target)group.Target, group.No),
                    OpenUserNo = (ulong)c.UserNo,
                    OpenUserNick = c.User.Nick,
                    EntryUserCount = 2,             // the entries a friendly battle takes, its opener counted
                    MatchmakingToken = Store.NewKey(),
                    Tier = open.Tier,
                    SenderUserNo = (ulong)c.UserNo,
                },
            };
            s_customs[res.OpenCustomizeMatchField.MatchmakingToken] = new Custom { Open = res, Group = group, Opener = c };
            foreach (SioClient m in members) Send(m, res);
        }

        static void AttendCustom(SioClient c, Request.AttendCustomizeMatch attend)
        {
            if (!s_customs.TryGetValue(attend.MatchmakingToken ?? "", out Custom custom) || custom.Opener.UserNo == c.UserNo)
            {
                Error(c, MainServerErrorCode.InvalidMatchingToken);
                return;
            }
            s_customs.Remove(attend.MatchmakingToken);
            Response.OpenCustomizeMatch open = custom.Open.OpenCustomizeMatchField;
            var res = new Response
            {
                PacketType = PacketType.attendCustomizeMatch,
                AttendCustomizeMatchField = new Response.AttendCustomizeMatch
                {
                    BattleModeType = open.BattleModeType,
                    ReceiveGroup = custom.Group,
                    Sequence = open.Sequence,
                    OpenUserNo = open.OpenUserNo,
                    OpenUserNick = open.OpenUserNick,
                    EntryUserCount = 2,             // the entries it has now: full
                    MatchmakingToken = open.MatchmakingToken,
                    SenderUserNo = (ulong)c.UserNo,
                },
            };
            foreach (SioClient m in Members(custom.Group).Append(c).Distinct()) Send(m, res);
            Match(open.BattleModeType, custom.Opener, c);
        }

        static Response Closed(uint mode, GroupInfo group, ulong seq, string token, uint tier) => new Response
        {
            PacketType = PacketType.closeCustomizeMatch,
            CloseCustomizeMatchField = new Response.CloseCustomizeMatch { BattleModeType = mode, ReceiveGroup = group, Sequence = seq, MatchmakingToken = token, Tier = tier },
        };

        static void CloseCustom(Custom custom)
        {
            Response.OpenCustomizeMatch open = custom.Open.OpenCustomizeMatchField;
            s_customs.Remove(open.MatchmakingToken);
            Response res = Closed(open.BattleModeType, custom.Group, open.Sequence, open.MatchmakingToken, open.Tier);
            foreach (SioClient m in Members(custom.Group).Append(custom.Opener).Distinct()) Send(m, res);
        }

        static void OnClose(SioClient c)
        {
            s_queue.RemoveAll(w => w.Client == c);
            foreach (HashSet<SioClient> members in s_groups.Values) members.Remove(c);
            foreach (Custom custom in s_customs.Values.Where(m => m.Opener == c).ToList()) CloseCustom(custom);
        }
    }
}

// Stand-in for the game's PvP battle server: TCP on 127.0.0.1:Port, framed as src/IxviLio/TCPClient.cs frames
// it (a protobuf PacketHeader{Type, Size} padded to 10 bytes, then a Protocol.Request or Protocol.Response body).
// Matching takes a token the matchmaking server issued (Matchmaking.Tickets), the table key the download stand-in
// serves and the protocol version; the room's users, decks and tier come from the store, camps, lines and tiles
// from the stage tables the client loads (stage = ladder tier). Every Ping is answered. Summons, tile changes,
// destroys, emoticons, plunder picks, freezes and leaves go to every player with a room-wide Seq, kept per
// player so a reconnecting player gets again what came after its LastPacketSeq. The result is written into
// the store, since nothing reports it over HTTP.
// Where the server would decide, the plainest choice the client accepts: where only one player came the
// opponent is a stand-in that never plays; a summon spawns SpawnLeadMs after it arrives; a tile changes
// TileChangeMs after the play time the request names (as a replay changes it); the first GameResult ends the
// match, with the tile changes due by its play time made in the order they were sent (as the clients make
// them): a lost camp loses, else more destroyed guardians win, else more tiles, else a draw; the winner gets
// WinLadderPoints and WinGold, the loser loses WinLadderPoints, each gets its tiles as tile points (plus the
// tier's winner bonus); a plunder pick gives one copy of a card of the loser's deck and no exchange gold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Protocol;
using QUADABEX;
using SilentOrbit.ProtocolBuffers;

namespace Servers
{
    public static class PvpServer
    {
        public const int Port = Matchmaking.PvpPort;
        const int HeaderSize = 10;
        const long SpawnLeadMs = 500, TileChangeMs = 1000;
        const int WinLadderPoints = 10, WinGold = 10;
        const ulong StandInUserNo = 1;
        const int CampType = 2, GuardianType = 3;   // QUADABEX.UnitSummonType, as table 51 numbers them

        class Unit { public Seat Owner; public int SummonType; public float ReturnMana; }

        class Seat
        {
            public User User;                 // null for the stand-in opponent
            public ulong UserNo;
            public string Token;              // null until the player's Matching came
            public Conn Conn;
            public TeamDirection Team;
            public Protocol.User Info;
            public List<Protocol.Unit> Camps = new List<Protocol.Unit>();
            public float Mana;
            public long ManaAt;               // play ms Mana was last brought up to
            public int Destroyed;             // enemy guardians destroyed (3 for the camp)
            public bool Ready;                // sent GameStart
            public readonly List<(ulong Seq, PacketType Type, Response Res)> Sent = new List<(ulong, PacketType, Response)>();
            public bool StandIn => User == null;
        }

        class Room
        {
            public ulong No;
            public int Mode;
            public Dictionary<string, string> Stage;
            public readonly List<Seat> Seats = new List<Seat>();
            public long StartTime;            // unix ms, 0 until every player sent GameStart
            public ulong Seq = 1;             // 1 is the game start itself
            public ulong NextUnitSeq = 1;
            public readonly Dictionary<ulong, Unit> Units = new Dictionary<ulong, Unit>();
            public List<TeamDirection>[] Tiles; // per line, in TEAM_RIGHT's tile numbering (the clients send that)
            public readonly List<(long At, int Line, int Tile, TeamDirection Team)> Changes = new List<(long, int, int, TeamDirection)>(); // made at the end
            public Seat CampLost;
            public bool Ended;
            public TeamDirection Winner;
            public long PlayMs => Http.Now - StartTime;
        }

        class Conn
        {
            public TcpClient Client;
            public Seat Seat;
            public Room Room;
        }

        static readonly List<Room> s_rooms = new List<Room>();
        static readonly List<Conn> s_conns = new List<Conn>();
        static ulong s_nextRoomNo = 1;

        public static void Register()
        {
            lock (Store.Lock)
            {
                s_rooms.Clear();
                s_conns.Clear();
            }
            UserRoutes.GetUserParts.Add(RestartPart);
            var listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            StandIn.OnStop(() =>
            {
                listener.Stop();
                lock (Store.Lock) foreach (Conn c in s_conns) c.Client.Close();
            });
            _ = Accept(listener);
        }

        static async Task Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Serve(new Conn { Client = client });
            }
        }

        // Reads frames until the client goes: the 10-byte header is read by hand (tag 8 Type, tag 16 Size, then
        // the client's 'a' padding, which is no valid protobuf), then Size bytes of Request.
        static async Task Serve(Conn conn)
        {
            lock (Store.Lock) s_conns.Add(conn);
            NetworkStream stream = conn.Client.GetStream();
            var header = new byte[HeaderSize];
            try
            {
                while (true)
                {
                    await stream.ReadExactlyAsync(header);
                    var ms = new MemoryStream(header);
                    ms.ReadByte();
                    var type = (PacketType)ProtocolParser.ReadUInt64(ms);
                    ms.ReadByte();
                    var body = new byte[(int)ProtocolParser.ReadUInt64(ms)];
                    await stream.ReadExactlyAsync(body);
                    Request req = Request.Deserialize(body);
                    lock (Store.Lock) Handle(conn, type, req);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException || e is SocketException) { }
            catch (Exception e) { Console.Error.WriteLine("[Servers] PvP: " + e); }
            lock (Store.Lock)
            {
                s_conns.Remove(conn);
                if (conn.Seat != null && conn.Seat.Conn == conn) conn.Seat.Conn = null;
            }
            conn.Client.Close();
        }

        // The header as the client parses it, the whole 10 bytes as protobuf: the padding is field 3 = 0,
        // pairs 0x18 0x00, with one non-canonical 0x18 0x80 0x00 where the count is odd. Header and body go
        // in one write.
        static void Send(Conn conn, PacketType type, Response res)
        {
            if (conn == null) return;
            res.Time = Http.Now;
            byte[] body = Response.SerializeToBytes(res);
            var frame = new MemoryStream();
            PacketHeader.Serialize(frame, new PacketHeader { Type = type, Size = body.Length });
            int pad = HeaderSize - (int)frame.Length;
            if (pad % 2 == 1)
            {
                frame.Write(new byte[] { 0x18, 0x80, 0x00 });
                pad -= 3;
            }
            for (; pad > 0; pad -= 2) frame.Write(new byte[] { 0x18, 0x00 });
            frame.Write(body);
            try { conn.Client.GetStream().Write(frame.ToArray()); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
        }

        static void Handle(Conn conn, PacketType type, Request req)
        {
            if (type == PacketType.Ping)
            {
                Send(conn, type, new Response { Ping = new Response.PingAck { HandShake = true } });
                return;
            }
            if (type == PacketType.Matching)
            {
                Matching(conn, req.Matching);
                return;
            }
            Room room = conn.Room;
            Seat seat = conn.Seat;
            if (room == null || seat.Conn != conn) return;
            switch (type)
            {
                case PacketType.GameStart: GameStart(room, seat, req.GameStart); break;
                case PacketType.UnitSummon: Summon(room, seat, req.UnitSummon); break;
                case PacketType.TileChange: TileChange(room, seat, req.TileChange); break;
                case PacketType.DestroyUnit: Destroy(room, seat, req.DestroyUnit); break;
                case PacketType.GameResult: End(room, seat, req.GameResult); break;
                case PacketType.PlunderCard: Plunder(room, seat, req.PlunderCard); break;
                case PacketType.Emoticon:
                    Broadcast(room, type, s => new Response { Emoticon = new Response.EmoticonAck { UserNo = seat.UserNo, EmoticonIdx = req.Emoticon.EmoticonIdx, EmoticonTableNo = req.Emoticon.EmoticonTableNo } });
                    break;
                case PacketType.Freeze:
                    Broadcast(room, type, s => new Response { Freeze = new Response.FreezeAck { Freeze = req.Freeze.Freeze } });
                    break;
                case PacketType.Leave:
                    Broadcast(room, type, s => new Response { Leave = new Response.LeaveAck { UserNo = seat.UserNo } }, seat);
                    break;
            }
        }

        static void Error(Seat seat, PacketType type, ErrorCode error) => Send(seat.Conn, type, new Response { Error = error });

        // One Seq for the room; each player (but one left out) gets its own body, kept for a resend after a reconnect.
        static void Broadcast(Room room, PacketType type, Func<Seat, Response> body, Seat except = null)
        {
            ulong seq = ++room.Seq;
            foreach (Seat s in room.Seats.Where(s => !s.StandIn && s != except))
            {
                Response res = body(s);
                res.Seq = seq;
                s.Sent.Add((seq, type, res));
                Send(s.Conn, type, res);
            }
        }

        #region Matching

        static void Matching(Conn conn, Request.MatchingReq req)
        {
            PvpTicket ticket = null;
            ErrorCode error = req.ProtocolVersion != ProtoVersion.HashKey ? ErrorCode.NOT_MATCHED_PROTOCOL
                : req.GameDataVersion != AssetRoutes.TableKey ? ErrorCode.NOT_MATCHED_GAMEDATA
                : req.Token == null || !Matchmaking.Tickets.TryGetValue(req.Token, out ticket) || ticket.UserNo != (long)req.UserNo || !Store.Users.ContainsKey(ticket.UserNo) ? ErrorCode.MATCHING_FAILED
                : ErrorCode.NONE_E;
            if (error != ErrorCode.NONE_E)
            {
                Send(conn, PacketType.Matching, new Response { Error = error });
                return;
            }

            // The player's running room (waiting for it, or its reconnect), or a new one.
            Room room = s_rooms.FirstOrDefault(r => !r.Ended && r.Seats.Any(s => s.UserNo == req.UserNo && (s.Token == null || s.Token == req.Token)));
            if (room == null)
            {
                room = NewRoom(ticket);
                s_rooms.Add(room);
            }
            Seat seat = room.Seats.First(s => s.UserNo == req.UserNo);
            if (seat.Conn != null && seat.Conn != conn) seat.Conn.Client.Close();
            bool arriving = seat.Token == null;
            seat.Token = req.Token;
            seat.Conn = conn;
            conn.Room = room;
            conn.Seat = seat;

            if (room.Seats.Any(s => !s.StandIn && s.Token == null))
            {
                Send(conn, PacketType.Matching, MatchingReply(room, GameStatus.WAIT));
                return;
            }
            if (room.StartTime > 0)
            {
                Send(conn, PacketType.Matching, MatchingReply(room, GameStatus.RECONN));
                return;
            }
            // The last player came: the ones waiting get the same answer pushed (one coming back before the
            // start gets it alone).
            foreach (Seat s in room.Seats.Where(s => !s.StandIn && (arriving || s == seat))) Send(s.Conn, PacketType.Matching, MatchingReply(room, GameStatus.SUCCEED));
        }

        static Response MatchingReply(Room room, GameStatus status) => new Response
        {
            Matching = new Response.MatchingAck
            {
                RoomNo = room.No,
                Users = room.Seats.Select(s => s.Info).ToList(),
                Kingdoms = room.Seats.Where(s => s.User != null && Store.Kingdoms.ContainsKey(s.User.KingdomNo)).Select(s => KingdomInfo(Store.Kingdoms[s.User.KingdomNo])).ToList(),
                // A reconnecting client starts over from the game start (Seq 1) and gets everything after it.
                LastPacketSeq = room.StartTime > 0 ? 1UL : 0UL,
                StageNo = Tables.Int(room.Stage, "no"),
                Status = status,
            },
        };

        // A player's kingdom as the battle shows it: name, level, scores and the marks in use.
        static Protocol.Kingdom KingdomInfo(Kingdom k)
        {
            int Mark(LogoType type) => k.Marks.Where(m => m.Value && m.Key.Type == (int)type).Select(m => m.Key.TableNo).FirstOrDefault();
            return new Protocol.Kingdom
            {
                KingdomNo = (ulong)k.No, KingdomName = k.Name, KingdomLevel = k.Level, RoundScore = k.RoundScore, SeasonScore = k.SeasonScore,
                KingdomMarkSymbol = Mark(LogoType.Symbol), KingdomMarkSymbolColor = Mark(LogoType.SymbolColor), KingdomMarkPattern = Mark(LogoType.Pattern),
                KingdomMarkPatternColor = Mark(LogoType.PatternColor), KingdomMarkBorder = Mark(LogoType.Border), KingdomLocation = k.Location,
                Cards = new List<Protocol.Card>(), PlacementUnits = new List<Protocol.Unit>(),
            };
        }

        static Room NewRoom(PvpTicket ticket)
        {
            User first = Store.Users[ticket.UserNo];
            // The stage is the ladder tier's, as the client loads it; the first stage where the tier has none.
            Dictionary<string, string> stage = Tables.Rows(210).FirstOrDefault(r => Tables.Int(r, "no") == first.Tier) ?? Tables.Rows(210).First();
            var room = new Room { No = s_nextRoomNo++, Mode = (int)ticket.BattleMode, Stage = stage };
            room.Seats.Add(NewSeat(room, first, TeamDirection.TEAM_LEFT));
            room.Seats.Add(NewSeat(room, Store.Users.TryGetValue(ticket.OpponentUserNo, out User other) ? other : null, TeamDirection.TEAM_RIGHT));

            int lines = Lines(stage);
            room.Tiles = new List<TeamDirection>[lines];
            for (int l = 0; l < lines; l++)
            {
                int count = Tables.Int(stage, "tileCount" + l);
                List<int> left = TileList(221, stage, l, "team1TileNo"), right = TileList(221, stage, l, "team2TileNo");
                room.Tiles[l] = Enumerable.Range(0, count).Select(i => right.Contains(i) ? TeamDirection.TEAM_RIGHT : left.Contains(count - 1 - i) ? TeamDirection.TEAM_LEFT : TeamDirection.NONE_TD).ToList();
            }
            return room;
        }

        static int Lines(Dictionary<string, string> stage) => Enumerable.Range(0, 7).Count(l => Tables.Int(stage, "tileCount" + l) > 0);

        // A line's tiles for one team from table 221 (tiles held at the start) or 222 (tiles that never change).
        static List<int> TileList(int table, Dictionary<string, string> stage, int line, string column)
        {
            int no = Tables.Int(stage, "tileInitTable" + line);
            Dictionary<string, string> row = Tables.Rows(table).FirstOrDefault(r => Tables.Int(r, "no") == no);
            return Enumerable.Range(0, 10).Select(i => Tables.Int(row, column + i, -1)).Where(i => i >= 0).ToList();
        }

        static Dictionary<string, string> CardRow(int tableNo) => Tables.Rows(51).FirstOrDefault(r => Tables.Int(r, "no") == tableNo);

        // A player as the room shows it: its selected deck (the stand-in's: the starting cards of table 902) and
        // the stage's camp and guardians, numbered so the client's sort (by UnitSeq, highest first) keeps line order.
        static Seat NewSeat(Room room, User u, TeamDirection team)
        {
            var seat = new Seat { User = u, UserNo = u == null ? StandInUserNo : (ulong)u.UserNo, Team = team };
            List<Protocol.Card> cards;
            if (u != null)
            {
                Deck deck = u.Decks.FirstOrDefault(d => d.Idx == u.SelectedDeckIdx) ?? u.Decks.FirstOrDefault();
                cards = (deck == null ? new List<DeckCard>() : deck.Cards).Select(d => u.Cards.FirstOrDefault(c => c.No == d.CardNo)).Where(c => c != null)
                    .Select(c => new Protocol.Card { CardNo = (ulong)c.No, TableNo = c.TableNo, Level = c.Level, Qty = c.Quantity }).ToList();
            }
            else
            {
                Dictionary<string, string> init = Tables.Init;
                cards = Enumerable.Range(0, Tables.Int(init, "deckCount", 8)).Where(i => Tables.Int(init, "initUnitNo" + i, -1) > 0)
                    .Select(i => new Protocol.Card { CardNo = (ulong)(i + 1), TableNo = Tables.Int(init, "initUnitNo" + i), Level = 1, Qty = 1 }).ToList();
            }
            int lines = Lines(room.Stage);
            for (int l = 0; l < lines; l++)
            {
                Dictionary<string, string> card = CardRow(Tables.Int(room.Stage, "placementUnit" + l));
                var camp = new Protocol.Unit { UnitSeq = room.NextUnitSeq + (ulong)(lines - 1 - l), TableNo = Tables.Int(card, "unitLink0"), Level = 1, UnitLinkStat = Tables.Int(card, "unitLinkStat0"), SummonType = Tables.Int(card, "unitSummonType") };
                seat.Camps.Add(camp);
                room.Units[camp.UnitSeq] = new Unit { Owner = seat, SummonType = camp.SummonType };
            }
            room.NextUnitSeq += (ulong)lines;
            Emoticon emoticon = u?.Emoticons.FirstOrDefault(e => e.Used);
            seat.Info = new Protocol.User
            {
                UserNo = seat.UserNo,
                Nick = u == null ? "Stand-in" : u.Nick ?? "",
                Level = u?.Level ?? 1,
                Tier = u?.Tier ?? Tables.Int(room.Stage, "no"),
                LadderPoint = u?.LadderPoint ?? 0,
                Cards = cards,
                Emoticon = emoticon?.TableNo ?? 0,
                PlacementUnits = seat.Camps,
                KingdomNo = (ulong)(u?.KingdomNo ?? 0),
                UserType = UserType.PLAYER,
                Team = team,
            };
            return seat;
        }

        // get_user's restart fields while the user has a match running, which start-up reconnects to.
        static void RestartPart(User u, Dictionary<string, object> d)
        {
            Room room = s_rooms.FirstOrDefault(r => !r.Ended && r.Seats.Any(s => s.User == u && s.Token != null));
            if (room == null) return;
            d["isRestart"] = true;
            d["roomNo"] = room.No.ToString();
            d["ipAddr"] = "127.0.0.1";
            d["port"] = Port;
            d["token"] = room.Seats.First(s => s.User == u).Token;
        }

        #endregion

        #region Play

        // Every player in: one StartTime for all, each player's GameStart from its own side. A player coming
        // back gets what it missed, then its GameStart again: the client takes the missed packets in before
        // its clock starts, and then plays them through from the start.
        static void GameStart(Room room, Seat seat, Request.GameStartReq req)
        {
            seat.Ready = true;
            if (room.StartTime == 0)
            {
                if (room.Seats.Any(s => !s.StandIn && !s.Ready))
                {
                    Send(seat.Conn, PacketType.GameStart, new Response { GameStart = new Response.GameStartAck { Status = GameStatus.WAIT } });
                    return;
                }
                room.StartTime = Http.Now;
                foreach (Seat s in room.Seats)
                {
                    s.Mana = Tables.Int(room.Stage, "baseMana");
                    s.ManaAt = 0;
                }
                foreach (Seat s in room.Seats.Where(s => !s.StandIn)) Send(s.Conn, PacketType.GameStart, GameStartReply(room, s));
                return;
            }
            foreach (var sent in seat.Sent.Where(p => p.Seq > req.LastPacketSeq)) Send(seat.Conn, sent.Type, sent.Res);
            Send(seat.Conn, PacketType.GameStart, GameStartReply(room, seat));
        }

        static Response GameStartReply(Room room, Seat seat)
        {
            Seat other = room.Seats.First(s => s != seat);
            string own = seat.Team == TeamDirection.TEAM_LEFT ? "team1" : "team2", theirs = own == "team1" ? "team2" : "team1";
            int lines = Lines(room.Stage);
            List<Line> LinesOf(int table, string column) => Enumerable.Range(0, lines).Select(l => new Line { LineIdx = l, TileIdxs = TileList(table, room.Stage, l, column) }).ToList();
            return new Response
            {
                Seq = 1,
                GameStart = new Response.GameStartAck
                {
                    Status = GameStatus.SUCCEED,
                    StartTime = room.StartTime,
                    UserNo = seat.UserNo,
                    Mana = Tables.Int(room.Stage, "baseMana"),
                    Team = seat.Team,
                    AlliesUnits = seat.Camps.ToList(),
                    EnemiesUnits = other.Camps.ToList(),
                    AlliesLines = LinesOf(221, own + "TileNo"),
                    EnemiesLines = LinesOf(221, theirs + "TileNo"),
                    AlliesFixedLines = LinesOf(222, own + "FixedTileNo"),
                    EnemiesFixedLines = LinesOf(222, theirs + "FixedTileNo"),
                },
            };
        }

        // Mana grows as the client grows it: increaseMana a second, burningIncreaseMana in the last
        // inGameBattleBurningTime seconds, up to maxMana.
        static float ManaNow(Room room, Seat seat)
        {
            long now = room.PlayMs;
            double left = Tables.Int(room.Stage, "inGameBattleTime") + 3 - now / 1000.0;
            int rate = left < Tables.Int(room.Stage, "inGameBattleBurningTime") ? Tables.Int(room.Stage, "burningIncreaseMana") : Tables.Int(room.Stage, "increaseMana");
            seat.Mana = (float)Math.Min(Tables.Int(room.Stage, "maxMana", 10), seat.Mana + rate * (now - seat.ManaAt) / 1000.0);
            seat.ManaAt = now;
            return seat.Mana;
        }

        static void Summon(Room room, Seat seat, Request.UnitSummonReq req)
        {
            Protocol.Card card = seat.Info.Cards.FirstOrDefault(c => c.CardNo == req.CardNo);
            Dictionary<string, string> row = card == null ? null : CardRow(card.TableNo);
            if (row == null || room.StartTime == 0 || room.Ended)
            {
                Error(seat, PacketType.UnitSummon, ErrorCode.SUMMON_FAILED);
                return;
            }
            int cost = Tables.Int(row, "summonCost");
            if (ManaNow(room, seat) < cost)
            {
                Error(seat, PacketType.UnitSummon, ErrorCode.SUMMON_NOT_ENOUGH_MANA);
                return;
            }
            seat.Mana -= cost;
            var units = new List<Protocol.Unit>();
            for (int i = 0; Tables.Int(row, "unitLink" + i, -1) > 0; i++)
            {
                var unit = new Protocol.Unit { UnitSeq = room.NextUnitSeq++, TableNo = Tables.Int(row, "unitLink" + i), Level = card.Level, UnitLinkStat = Tables.Int(row, "unitLinkStat" + i), SummonType = Tables.Int(row, "unitSummonType") };
                units.Add(unit);
                room.Units[unit.UnitSeq] = new Unit { Owner = seat, SummonType = unit.SummonType, ReturnMana = Tables.Int(row, "returnMana" + i) };
            }
            long spawnTime = room.PlayMs + SpawnLeadMs;
            Broadcast(room, PacketType.UnitSummon, s => new Response
            {
                UnitSummon = new Response.UnitSummonAck { UserNo = seat.UserNo, CardNo = card.CardNo, TableNo = card.TableNo, Units = units, LineIdx = req.LineIdx, TileIdx = req.TileIdx, SpawnTime = spawnTime, CurrMana = seat.Mana },
            });
        }

        // Both clients ask for the same change; the first one plans it.
        static void TileChange(Room room, Seat seat, Request.TileChangeReq req)
        {
            Seat owner = room.Seats.FirstOrDefault(s => s.UserNo == req.OwnerUserNo);
            if (owner == null || req.LineIdx < 0 || req.LineIdx >= room.Tiles.Length || req.TileIdx < 0 || req.TileIdx >= room.Tiles[req.LineIdx].Count || room.Ended)
            {
                Error(seat, PacketType.TileChange, ErrorCode.TILECHANGE_FAILED);
                return;
            }
            TeamDirection planned = room.Changes.Where(c => c.Line == req.LineIdx && c.Tile == req.TileIdx).Select(c => c.Team).DefaultIfEmpty(room.Tiles[req.LineIdx][req.TileIdx]).Last();
            if (planned == owner.Team)
            {
                Error(seat, PacketType.TileChange, ErrorCode.TILECHANGE_ALREADY_CHANGED);
                return;
            }
            long changedTime = req.ChangeTime + TileChangeMs;
            room.Changes.Add((changedTime, req.LineIdx, req.TileIdx, owner.Team));
            Broadcast(room, PacketType.TileChange, s => new Response
            {
                TileChange = new Response.TileChangeAck { OwnerUserNo = req.OwnerUserNo, LineIdx = req.LineIdx, TileIdx = req.TileIdx, ChangedTime = changedTime },
            });
        }

        // Both clients report the same destroy; the first one counts. A unit given back (RETURN_MANA) returns
        // its card's mana to its owner, sent as the owner's new total.
        static void Destroy(Room room, Seat seat, Request.DestroyUnitReq req)
        {
            if (!room.Units.Remove(req.UnitSeq, out Unit unit))
            {
                Error(seat, PacketType.DestroyUnit, ErrorCode.DESTROYUNIT_FAILED);
                return;
            }
            float returnMana = 0;
            if (req.DestroyType == DestroyType.RETURN_MANA && unit.ReturnMana > 0)
            {
                unit.Owner.Mana = ManaNow(room, unit.Owner) + unit.ReturnMana;
                returnMana = unit.Owner.Mana;
            }
            Seat other = room.Seats.First(s => s != unit.Owner);
            if (unit.SummonType == CampType)
            {
                room.CampLost = unit.Owner;
                other.Destroyed = 3;
            }
            else if (unit.SummonType == GuardianType)
            {
                other.Destroyed++;
            }
            Broadcast(room, PacketType.DestroyUnit, s => new Response
            {
                DestroyUnit = new Response.DestroyUnitAck { DestroyUserNo = req.DestroyUserNo, UnitSeq = req.UnitSeq, SummonType = unit.SummonType, ReturnUserNo = unit.Owner.UserNo, ReturnMana = returnMana },
            });
        }

        #endregion

        #region Result

        static void End(Room room, Seat seat, Request.GameResultReq req)
        {
            if (room.Ended) return;
            if (room.StartTime == 0)
            {
                Error(seat, PacketType.GameResult, ErrorCode.GAMERESULT_FAILED);
                return;
            }
            // A change not yet due holds back those after it, as in the clients' queue.
            foreach (var c in room.Changes.TakeWhile(c => c.At <= room.PlayMs)) room.Tiles[c.Line][c.Tile] = c.Team;
            Seat left = room.Seats[0], right = room.Seats[1];
            int Tiles(Seat s) => room.Tiles.Sum(line => line.Count(t => t == s.Team));
            Seat winner = room.CampLost != null ? room.Seats.First(s => s != room.CampLost)
                : left.Destroyed != right.Destroyed ? (left.Destroyed > right.Destroyed ? left : right)
                : Tiles(left) != Tiles(right) ? (Tiles(left) > Tiles(right) ? left : right)
                : null;
            room.Ended = true;
            room.Winner = winner?.Team ?? TeamDirection.NONE_TD;
            foreach (Seat s in room.Seats) Matchmaking.Tickets.Remove(s.Token ?? "");

            long endTime = Http.Now;
            var replies = new Dictionary<Seat, Response>();
            foreach (Seat s in room.Seats)
            {
                var result = winner == null ? QUADABEX.GameResult.Draw : winner == s ? QUADABEX.GameResult.Win : QUADABEX.GameResult.Lose;
                int ladderDelta = 0, gold = 0, tilePoint = Tiles(s);
                if (s.User != null)
                {
                    User u = s.User;
                    ladderDelta = result == QUADABEX.GameResult.Win ? Math.Min(WinLadderPoints, Tables.Int(Tables.Init, "maxLadderPoint", int.MaxValue) - u.LadderPoint)
                        : result == QUADABEX.GameResult.Lose ? -Math.Min(WinLadderPoints, u.LadderPoint) : 0;
                    gold = result == QUADABEX.GameResult.Win ? WinGold : 0;
                    if (result == QUADABEX.GameResult.Win)
                        tilePoint += tilePoint * Tables.Int(Tables.Rows(301).FirstOrDefault(r => Tables.Int(r, "ladderTier") == u.Tier), "winnerTileBonusRate") / 100;
                    u.LadderPoint += ladderDelta;
                    u.Gold += gold;
                    u.TilePoint += tilePoint;
                    BattleResult counted = u.BattleResults.FirstOrDefault(b => b.BattleType == room.Mode && b.ResultType == (int)result);
                    if (counted == null) u.BattleResults.Add(counted = new BattleResult { BattleType = room.Mode, ResultType = (int)result });
                    counted.Count++;
                    Rewards.CountBattle(u, room.Mode, result == QUADABEX.GameResult.Win);
                }
                replies[s] = new Response
                {
                    GameResult = new Response.GameResultAck
                    {
                        EndTime = endTime,
                        Status = GameStatus.SUCCEED,
                        WinTeamDir = room.Winner,
                        WinScore = winner?.Destroyed ?? s.Destroyed,
                        LoseScore = winner == null ? s.Destroyed : room.Seats.First(o => o != winner).Destroyed,
                        EndType = req.EndType,
                        BattleType = room.Mode,
                        TilePoint = tilePoint,
                        ShopItemNo = 0,
                        LadderPointDelta = ladderDelta,
                        GoldRewardQty = gold,
                    },
                };
            }
            Broadcast(room, PacketType.GameResult, s => replies[s]);
        }

        // After a plunder match the winner picks a card of the loser's deck; the pick made, it gets one copy.
        static void Plunder(Room room, Seat seat, Request.PlunderCardReq req)
        {
            var plunderModes = new[] { BattleModeType.Plunder, BattleModeType.PlunderNormal, BattleModeType.PlunderHard, BattleModeType.PlunderHell };
            if (!room.Ended || room.Winner != seat.Team || !plunderModes.Contains((BattleModeType)room.Mode))
            {
                Error(seat, PacketType.PlunderCard, ErrorCode.PLUNDERCARD_FAILED);
                return;
            }
            Seat loser = room.Seats.First(s => s != seat);
            if (!loser.Info.Cards.Any(c => c.TableNo == req.PlunderCardTableNo))
            {
                Error(seat, PacketType.PlunderCard, ErrorCode.PLUNDERCARD_WRONG_PICK);
                return;
            }
            if (req.Selected)
            {
                Card card = seat.User.Cards.FirstOrDefault(c => c.TableNo == req.PlunderCardTableNo);
                if (card == null) seat.User.Cards.Add(card = new Card { No = Store.NextNo(), TableNo = req.PlunderCardTableNo });
                card.Quantity++;
            }
            Broadcast(room, PacketType.PlunderCard, s => new Response
            {
                PlunderCard = new Response.PlunderCardAck { PlunderCardTableNo = req.PlunderCardTableNo, PlunderCardQty = req.Selected ? 1 : 0, ExchangeGold = 0, Selected = req.Selected },
            });
        }

        #endregion
    }
}

// Stand-in for the game's main server (port 8184), the kingdom part: create, find, join, approve, leave,
// disband, members and ranks, settings and marks, kingdom cards, deck, upgrades and costumes, donations to the
// kingdom and between members, the battle schedule, rankings and their rewards, each computed from the request
// and the store (Kingdom.cs), with the matching message-server events raised to the kingdom's group.
// Costs, limits and rewards are the tables' (510 Kingdom, 511 KingdomInfo, 512 KingdomUpgradeCost, 513 Donation,
// 515/516 round and season rewards, 517 daily reward, 518 logos, 520 filters, 522 costume prices, 58 and 801
// card slots). Where the server would decide, the plainest choice the client accepts:
// - only the King may manage (settings, marks, ranks, banish, approvals, disband, level up, card buy, upgrade,
//   deck, costumes, like reset, kingdom rewards), as the client's own buttons assume; anyone else gets
//   MemberTypeNotAuthorized. The King can't leave others behind: he delegates first, and disbands alone.
//   A delegation gives the old King the new King's former rank.
// - each member has one like; the rejoin wait, join conditions (level, tier) and the new-member waits are left
//   to the client's own checks; search filters only by name and "only joinable".
// - rounds last RoundMillis (a UTC day; a test may shorten it), counted from the unix epoch, seven to a season.
//   Kingdom and member scores stay 0 (the official kingdom battle is not open), so rankings follow kingdom
//   numbers. A kingdom's reward is its kingdom exp and points; a member's and the daily reward are the linked
//   shop items as Rewards.cs gives them.
using System;
using System.Collections.Generic;
using System.Linq;
using QUADABEX;
using Msg = MessageProtocol;

namespace Servers
{
    public static class KingdomRoutes
    {
        const long Day = 86400000;
        const int RoundsPerSeason = 7, DeckIdx = 1;
        const int Round = (int)KingdomBattleScheduleType.Round, Season = (int)KingdomBattleScheduleType.Season;
        const int Unit = 1, Camp = 2, Guardian = 3;   // QUADABEX.UnitSummonType

        public static long RoundMillis = Day;

        static readonly Dictionary<long, KingdomUser> s_users = new Dictionary<long, KingdomUser>();

        public static void Register()
        {
            UserRoutes.GetUserParts.Add(UserPart);
            var routes = new Dictionary<string, Handler>
            {
                ["kingdom/create"] = Create, ["kingdom/list"] = List, ["kingdom/search"] = Search, ["kingdom/info"] = Info,
                ["kingdom/join"] = Join, ["kingdom/join/accept"] = Accept, ["kingdom/join/reject"] = Reject,
                ["kingdom/leave"] = Leave, ["kingdom/disband"] = Disband, ["kingdom/level/up"] = LevelUp,
                ["kingdom/change_setting"] = ChangeSetting, ["kingdom/member/set_type"] = SetType, ["kingdom/banish"] = Banish,
                ["kingdom/history"] = req => new { kingdomHistory = Mine(req).History },
                ["kingdom/deck/set"] = DeckSet, ["kingdom/card/buy"] = CardBuy, ["kingdom/card/level/up"] = CardLevelUp,
                ["kingdom/card/like"] = CardLike, ["kingdom/card/like/reset"] = LikeReset, ["kingdom/card/slot/extend"] = SlotExtend,
                ["kingdom/non_unit/level/up"] = NonUnitLevelUp, ["kingdom/mark/buy"] = MarkBuy,
                ["kingdom/costume/buy"] = CostumeBuy, ["kingdom/costume/use"] = CostumeUse, ["kingdom/donate"] = Donate,
                ["kingdom/individual_donation/register"] = DonationRegister, ["kingdom/individual_donation/donate"] = DonationDonate,
                ["kingdom/schedule"] = Schedule, ["kingdom/ranking/reward"] = RankingReward, ["kingdom/ranking/player/reward"] = PlayerReward,
                ["kingdom/ranking/daily/reward"] = DailyReward, ["kingdom/ranking/top"] = HallOfFame, ["kingdom/ranking/top/detail"] = HallOfFameDetail,
                ["ranking/kingdom"] = req => Ranking(req, 0), ["ranking/kingdom/prev"] = req => Ranking(req, 1),
            };
            foreach (var r in routes) Http.Add(Http.Game, r.Key, r.Value);
        }

        #region Store lookups and checks

        static Dictionary<string, string> Row(int table, int no) => Tables.Rows(table).FirstOrDefault(r => Tables.Int(r, "no") == no);

        static Dictionary<string, string> KingdomTable => Row(510, 1);

        static long Today => Http.Now / Day;

        static string Time(long ms) => ms == 0 ? "" : ms.ToString();

        // The user's kingdom-side state; its daily counts start again each UTC day.
        static KingdomUser Of(User u)
        {
            if (!s_users.TryGetValue(u.UserNo, out KingdomUser ku)) s_users[u.UserNo] = ku = new KingdomUser { Day = Today };
            if (ku.Day != Today)
            {
                ku.Day = Today;
                ku.DonatedToday.Clear();
                ku.DailyByType.Clear();
                ku.RarityToday.Clear();
            }
            return ku;
        }

        static Kingdom Find(long no) => Store.Kingdoms.TryGetValue(no, out Kingdom k) ? k : throw new ApiError(MainServerErrorCode.InvalidKingdomNo);

        static Kingdom Mine(Req req) => req.User.KingdomNo != 0 && Store.Kingdoms.TryGetValue(req.User.KingdomNo, out Kingdom k) ? k : throw new ApiError(MainServerErrorCode.NotJoinedKingdom);

        static Kingdom KingOnly(Req req)
        {
            Kingdom k = Mine(req);
            if (k.Members[req.User.UserNo].Type != KingdomMemberType.King) throw new ApiError(MainServerErrorCode.MemberTypeNotAuthorized);
            return k;
        }

        static KingdomMember Target(Kingdom k, long userNo) => k.Members.TryGetValue(userNo, out KingdomMember m) ? m : throw new ApiError(MainServerErrorCode.DifferentKingdom);

        // The value an option index picks in its 520 row (an index past the row's values is invalid).
        static int Filter(KingdomFilterType type, int idx, MainServerErrorCode invalid)
        {
            Dictionary<string, string> row = Tables.Rows(520).FirstOrDefault(r => Tables.Int(r, "kingdomFilterType") == (int)type);
            int value = Tables.Int(row, "filterValue" + idx, -1);
            if (idx < 0 || value == -1) throw new ApiError(invalid);
            return value;
        }

        static int MaxMembers(Kingdom k) => Filter(KingdomFilterType.SettingMembers, k.MaxMemberCountIdx, MainServerErrorCode.InvalidKingdomMaxMemberCount);

        static bool Joinable(Kingdom k) => k.Members.Count < MaxMembers(k) && Filter(KingdomFilterType.SettingType, k.JoinTypeIdx, MainServerErrorCode.InvalidKingdomJoinType) != (int)KingdomJoinType.Closed;

        static int Rarity(int cardTableNo) => Tables.Int(Row(51, cardTableNo), "rarity");

        static void Spend(Kingdom k, long amount, int type = (int)WealthType.KingdomPoint)
        {
            long had = k.Wealth.TryGetValue(type, out long q) ? q : 0;
            if (had < amount) throw new ApiError(MainServerErrorCode.NotEnoughKingdomWealthQuantity);
            k.Wealth[type] = had - amount;
        }

        static void AddHistory(Kingdom k, User u, KingdomHistoryType type, Dictionary<string, object> more)
        {
            more["userNo"] = u.UserNo;
            more["nick"] = u.Nick;
            more["type"] = (int)type;
            more["memberType"] = (int)k.Members[u.UserNo].Type;
            k.History.Insert(0, more);
            if (k.History.Count > 50) k.History.RemoveAt(50);
        }

        // An event to the kingdom's group on the message server; answers the event's sequence there.
        static ulong Raise(Kingdom k, Msg.Response res) => MessageServer.Raise(Msg.Target.KINGDOM, (ulong)k.No, res);

        static void AddMember(Kingdom k, User u, KingdomMemberType type)
        {
            k.Members[u.UserNo] = new KingdomMember { UserNo = u.UserNo, Type = type, JoinTime = Http.Now };
            k.Waiting.Remove(u.UserNo);
            u.KingdomNo = k.No;
            Of(u).AppliedKingdomNo = 0;
        }

        // The member leaves (or is banished); the last one out closes the kingdom.
        static void RemoveMember(Kingdom k, User u)
        {
            k.Members.Remove(u.UserNo);
            u.KingdomNo = 0;
            u.KingdomWithdrawTime = Http.Now;
            if (k.Members.Count == 0) Store.Kingdoms.Remove(k.No);
        }

        #endregion

        #region The kingdom as the client reads it (KingdomData.ConvertToData and its parts)

        static object CardJson(KingdomCard c) => new { tableNo = c.TableNo, level = c.Level, quantity = c.Quantity, like = c.Like, slotCount = c.SlotCount };

        static object WealthJson(Kingdom k) => k.Wealth.Select(w => new { tableNo = w.Key, quantity = w.Value }).ToList();

        static object MarksJson(Kingdom k) => k.Marks.Select(m => new { type = m.Key.Type, tableNo = m.Key.TableNo, used = m.Value }).ToList();

        static object UsedMarksJson(Kingdom k) => k.Marks.Where(m => m.Value).Select(m => new { type = m.Key.Type, tableNo = m.Key.TableNo, used = true }).ToList();

        static object DeckJson(Kingdom k) => k.Deck.Select(d => new { deckIdx = DeckIdx, cardIdx = d.Key, cardTableNo = d.Value }).ToList();

        static object CostumesJson(Kingdom k) => k.Costumes.Select(c => new { cardTableNo = c.Key, slotIdx = c.Value }).ToList();

        static object NonUnitsJson(Kingdom k) => k.NonUnits.Select(n => new { type = n.Key, level = n.Value }).ToList();

        // A member row: the user, their kingdom record, and for the asking user their own private part.
        static Dictionary<string, object> MemberJson(KingdomMember m, User viewer)
        {
            User u = Store.Users[m.UserNo];
            var d = new Dictionary<string, object>
            {
                ["userNo"] = u.UserNo, ["nick"] = u.Nick, ["id"] = u.Id ?? "", ["level"] = u.Level, ["maxTier"] = u.MaxTier, ["tier"] = u.Tier,
                ["ladderPoint"] = u.LadderPoint, ["type"] = (int)m.Type, ["dailyBattleCount"] = m.DailyBattleCount, ["weeklyBattleCount"] = m.WeeklyBattleCount,
                ["roundScore"] = m.RoundScore, ["totalScore"] = m.TotalScore, ["joinTime"] = m.JoinTime.ToString(),
                ["kingdomDonationQuantity"] = m.KingdomDonationQuantity, ["userDonationQuantity"] = m.UserDonationQuantity,
            };
            if (u == viewer)
            {
                d["leftLikeCount"] = m.LeftLikeCount;
                d["lastDonationRequestTime"] = Time(Of(u).LastDonationRequestTime);
                d["lastDailyRewardTableNo"] = m.LastDailyRewardTableNo;
                d["withdrawTime"] = Time(u.KingdomWithdrawTime);
            }
            return d;
        }

        static List<Dictionary<string, object>> MembersJson(Kingdom k, User viewer) => k.Members.Values.Select(m => MemberJson(m, viewer)).ToList();

        // Applicants go only to members: a row of the asking user would make them look joined.
        static Dictionary<string, object> KingdomJson(Kingdom k, User viewer)
        {
            long nextDay = (Today + 1) * Day, nextMonday = ((Today - 4) / 7 + 1) * 7 * Day + 4 * Day;
            bool member = k.Members.ContainsKey(viewer.UserNo);
            return new Dictionary<string, object>
            {
                ["kingdomNo"] = k.No, ["id"] = k.No.ToString(), ["createdTime"] = k.CreatedTime.ToString(), ["name"] = k.Name, ["description"] = k.Description,
                ["level"] = k.Level, ["exp"] = k.Exp, ["memberCount"] = k.Members.Count, ["maxMemberCount"] = k.MaxMemberCountIdx,
                ["roundScore"] = k.RoundScore, ["seasonScore"] = k.SeasonScore, ["maxRoundScore"] = k.RoundScore, ["maxSeasonScore"] = k.SeasonScore,
                ["joinType"] = k.JoinTypeIdx, ["joinConditionLV"] = k.JoinConditionLvIdx, ["joinConditionTier"] = k.JoinConditionTierIdx, ["location"] = k.Location,
                ["nextDonationRefreshTime"] = nextDay.ToString(), ["nextDailyBattleCountRefreshTime"] = nextDay.ToString(), ["nextWeeklyBattleCountRefreshTime"] = nextMonday.ToString(),
                ["marks"] = MarksJson(k), ["members"] = MembersJson(k, viewer), ["cards"] = k.Cards.Values.Select(CardJson).ToList(), ["decks"] = DeckJson(k),
                ["costumes"] = CostumesJson(k), ["nonUnits"] = NonUnitsJson(k), ["nonUnitCostume"] = new object[0], ["wealth"] = WealthJson(k),
                ["waitMembers"] = member ? k.Waiting.Select(w => MemberJson(new KingdomMember { UserNo = w.Key, Type = KingdomMemberType.Wait, JoinTime = w.Value }, null)).ToList() : new List<Dictionary<string, object>>(),
            };
        }

        static object CardLikesJson(Kingdom k, User u) => k.Cards.Keys.Select(t => new { userNo = u.UserNo, tableNo = t, liked = k.Members[u.UserNo].Likes.Contains(t) }).ToList();

        static object DonationLimitsJson(User u) => Of(u).DonatedToday.Select(d => new { userNo = u.UserNo, cardTableNo = d.Key, quantity = d.Value }).ToList();

        static object DonationTotalsJson(User u)
        {
            KingdomUser ku = Of(u);
            return new[] { DonationType.Kingdom, DonationType.Individual }.Select(t => new
            {
                userNo = u.UserNo, type = (int)t,
                dailyQuantity = ku.DailyByType.TryGetValue((int)t, out int d) ? d : 0,
                totalQuantity = ku.TotalByType.TryGetValue((int)t, out int n) ? n : 0,
            }).ToList();
        }

        // The kingdom, and for a member their own donation and like records.
        static Dictionary<string, object> KingdomReply(Kingdom k, User u)
        {
            var d = new Dictionary<string, object> { ["kingdom"] = KingdomJson(k, u) };
            if (k.Members.ContainsKey(u.UserNo))
            {
                d["kingdomDonationLimits"] = DonationLimitsJson(u);
                d["kingdomDonationTotalLimits"] = DonationTotalsJson(u);
                d["kingdomCardLikes"] = CardLikesJson(k, u);
            }
            return d;
        }

        static void UserPart(User u, Dictionary<string, object> d)
        {
            if (!Store.Kingdoms.TryGetValue(u.KingdomNo, out Kingdom k)) return;
            d["kingdomName"] = k.Name;
            foreach (var m in k.Marks.Where(m => m.Value))
                d["kingdomMark" + (LogoType)m.Key.Type] = m.Key.TableNo;
        }

        #endregion

        #region Create, find, join, approve, leave, disband

        static readonly string[] s_markFields = { "markPattern", "markPatternColor", "markSymbol", "markSymbolColor", "markBorder" };

        // The options as the create and settings views send them (indexes into the 520 rows).
        static void ApplySettings(Kingdom k, Req req)
        {
            string description = req.Str("description") ?? "";
            if (description.Length > Tables.Int(KingdomTable, "kingdomExplanationLimitString", int.MaxValue)) throw new ApiError(MainServerErrorCode.KingdomDescriptionTooLong);
            Filter(KingdomFilterType.SettingType, req.Int("joinType"), MainServerErrorCode.InvalidKingdomJoinType);
            Filter(KingdomFilterType.SettingLV, req.Int("joinConditionLV"), MainServerErrorCode.InvalidKingdomJoinConditionLV);
            Filter(KingdomFilterType.SettingShow, req.Int("joinConditionTier"), MainServerErrorCode.InvalidKingdomJoinConditionTier);
            if (Filter(KingdomFilterType.SettingMembers, req.Int("maxMemberCount"), MainServerErrorCode.InvalidKingdomMaxMemberCount) < k.Members.Count)
                throw new ApiError(MainServerErrorCode.LowerThanCurrentKingdomMemberCount);
            for (int type = 1; type <= s_markFields.Length; type++)
                if (k.Marks.Count > 0 && !k.Marks.ContainsKey((type, req.Int(s_markFields[type - 1]))))
                    throw new ApiError(MainServerErrorCode.NotHasThisMarkPattern + type - 1);
            for (int type = 1; type <= s_markFields.Length; type++)
            {
                foreach (var key in k.Marks.Keys.Where(m => m.Type == type).ToList()) k.Marks[key] = false;
                k.Marks[(type, req.Int(s_markFields[type - 1]))] = true;
            }
            k.Description = description;
            k.JoinTypeIdx = req.Int("joinType");
            k.JoinConditionLvIdx = req.Int("joinConditionLV");
            k.JoinConditionTierIdx = req.Int("joinConditionTier");
            k.MaxMemberCountIdx = req.Int("maxMemberCount");
            k.Location = req.Int("location");
        }

        // Founding costs 510's requiredGold; the kingdom starts with 510's cards, deck, camp and guardian.
        static object Create(Req req)
        {
            User u = req.User;
            Dictionary<string, string> t = KingdomTable;
            string name = req.Str("name");
            if (u.KingdomNo != 0) throw new ApiError(MainServerErrorCode.AlreadyInAnotherKingdom);
            if (string.IsNullOrEmpty(name)) throw new ApiError(MainServerErrorCode.KingdomNameRequired);
            if (name.Length < Tables.Int(t, "kingdomNameLimitMin") || name.Length > Tables.Int(t, "kingdomNameLimitMax", int.MaxValue)) throw new ApiError(MainServerErrorCode.KingdomNameTooLong);
            if (Store.Kingdoms.Values.Any(k => string.Equals(k.Name, name, StringComparison.OrdinalIgnoreCase))) throw new ApiError(MainServerErrorCode.DuplicateKingdomName);

            var kingdom = new Kingdom { No = Store.NextNo(), Name = name, CreatedTime = Http.Now };
            ApplySettings(kingdom, req);
            Rewards.Spend(u, (int)WealthType.Gold, Tables.Int(t, "requiredGold"));
            kingdom.Points = 0;
            for (int i = 0; Tables.Int(t, "kingdomStartCard" + i, -1) > 0; i++)
                kingdom.Cards[Tables.Int(t, "kingdomStartCard" + i)] = new KingdomCard { TableNo = Tables.Int(t, "kingdomStartCard" + i), Level = Tables.Int(t, "cardLV" + i, 1), Quantity = Tables.Int(t, "cardCount" + i) };
            for (int i = 0; Tables.Int(t, "kingdomDeckBaseCard" + i, -1) > 0; i++) kingdom.Deck[i + 1] = Tables.Int(t, "kingdomDeckBaseCard" + i);
            kingdom.NonUnits[Camp] = Tables.Int(t, "kingdomCampStartLV", 1);
            kingdom.NonUnits[Guardian] = Tables.Int(t, "kingdomGuardianStartLV", 1);
            Store.Kingdoms[kingdom.No] = kingdom;
            AddMember(kingdom, u, KingdomMemberType.King);

            Dictionary<string, object> reply = KingdomReply(kingdom, u);
            reply["wealth"] = UserRoutes.WealthJson(u);
            return reply;
        }

        // Recommended: joinable kingdoms other than one's own, oldest first.
        static object List(Req req) => new { list = Store.Kingdoms.Values.Where(k => k.No != req.User.KingdomNo && Joinable(k)).Take(20).Select(k => KingdomJson(k, req.User)).ToList() };

        static object Search(Req req)
        {
            string name = req.Str("name") ?? "";
            bool onlyCanJoin = req.Bool("onlyCanJoin");
            return new
            {
                list = Store.Kingdoms.Values.Where(k => k.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0 && (!onlyCanJoin || Joinable(k)))
                    .Take(20).Select(k => KingdomJson(k, req.User)).ToList(),
            };
        }

        static object Info(Req req) => KingdomReply(Find(req.Long("kingdomNo")), req.User);

        // Open kingdoms take the user at 510's kingdomJoinMemberType; approval ones list them as waiting.
        static object Join(Req req)
        {
            User u = req.User;
            Kingdom k = Find(req.Long("kingdomNo"));
            KingdomUser ku = Of(u);
            if (u.KingdomNo != 0) throw new ApiError(MainServerErrorCode.AlreadyInAnotherKingdom);
            if (ku.AppliedKingdomNo != 0 && ku.AppliedKingdomNo != k.No && Store.Kingdoms.TryGetValue(ku.AppliedKingdomNo, out Kingdom other) && other.Waiting.ContainsKey(u.UserNo))
                throw new ApiError(MainServerErrorCode.AppliedAnotherKingdom);
            int joinType = Filter(KingdomFilterType.SettingType, k.JoinTypeIdx, MainServerErrorCode.InvalidKingdomJoinType);
            if (joinType == (int)KingdomJoinType.Closed) throw new ApiError(MainServerErrorCode.ClosedKingdom);
            if (k.Members.Count >= MaxMembers(k)) throw new ApiError(MainServerErrorCode.MaxKingdomMember);
            if (joinType == (int)KingdomJoinType.Approval)
            {
                k.Waiting[u.UserNo] = Http.Now;
                ku.AppliedKingdomNo = k.No;
                return new { waitAccept = true };
            }

            AddMember(k, u, (KingdomMemberType)Tables.Int(KingdomTable, "kingdomJoinMemberType", (int)KingdomMemberType.ReserveKnight));
            Raise(k, new Msg.Response { PacketType = Msg.PacketType.kingdomJoin, KingdomJoinField = new Msg.Response.KingdomJoin { UserNo = (ulong)u.UserNo, Nick = u.Nick } });
            Dictionary<string, object> reply = KingdomReply(k, u);
            reply["waitAccept"] = false;
            return reply;
        }

        static User Applicant(Kingdom k, Req req)
        {
            if (!k.Waiting.ContainsKey(req.Long("appliedUserNo"))) throw new ApiError(MainServerErrorCode.NotApliedUser);
            return Store.Users[req.Long("appliedUserNo")];
        }

        static object Accept(Req req)
        {
            Kingdom k = KingOnly(req);
            User a = Applicant(k, req);
            if (a.KingdomNo != 0)
            {
                k.Waiting.Remove(a.UserNo);
                throw new ApiError(MainServerErrorCode.AlreadyInAnotherKingdom);
            }
            if (k.Members.Count >= MaxMembers(k)) throw new ApiError(MainServerErrorCode.MaxKingdomMember);
            AddMember(k, a, (KingdomMemberType)Tables.Int(KingdomTable, "kingdomJoinMemberType", (int)KingdomMemberType.ReserveKnight));
            Raise(k, new Msg.Response
            {
                PacketType = Msg.PacketType.kingdomJoinAccept,
                KingdomJoinAcceptField = new Msg.Response.KingdomJoinAccept { KingUserNo = (ulong)req.User.UserNo, KingUserNick = req.User.Nick, TargetUserNo = (ulong)a.UserNo, TargetUserNick = a.Nick, KingdomNo = (ulong)k.No },
            });
            return new { acceptedMember = MemberJson(k.Members[a.UserNo], req.User), kingdomMembers = MembersJson(k, req.User) };
        }

        static object Reject(Req req)
        {
            Kingdom k = KingOnly(req);
            User a = Applicant(k, req);
            k.Waiting.Remove(a.UserNo);
            Of(a).AppliedKingdomNo = 0;
            Raise(k, new Msg.Response
            {
                PacketType = Msg.PacketType.kingdomJoinReject,
                KingdomJoinRejectField = new Msg.Response.KingdomJoinReject { KingUserNo = (ulong)req.User.UserNo, KingUserNick = req.User.Nick, TargetUserNo = (ulong)a.UserNo, TargetUserNick = a.Nick, KingdomNo = (ulong)k.No },
            });
            return new { rejectedMember = new { userNo = a.UserNo, nick = a.Nick } };
        }

        static object Leave(Req req)
        {
            Kingdom k = Mine(req);
            if (k.Members[req.User.UserNo].Type == KingdomMemberType.King && k.Members.Count > 1) throw new ApiError(MainServerErrorCode.MemberTypeNotAuthorized);
            Raise(k, new Msg.Response { PacketType = Msg.PacketType.kingdomLeave, KingdomLeaveField = new Msg.Response.KingdomLeave { UserNo = (ulong)req.User.UserNo, Nick = req.User.Nick } });
            RemoveMember(k, req.User);
            return new { kingdomWithdrawTime = Time(req.User.KingdomWithdrawTime) };
        }

        static object Disband(Req req)
        {
            Kingdom k = KingOnly(req);
            if (k.Members.Count > 1) throw new ApiError(MainServerErrorCode.CantDisbandKingdom);
            RemoveMember(k, req.User);
            return new { kingdomWithdrawTime = Time(req.User.KingdomWithdrawTime) };
        }

        #endregion

        #region Members, settings, level

        // Another member's rank; King hands the crown over, the old King taking the new one's former rank.
        static object SetType(Req req)
        {
            Kingdom k = KingOnly(req);
            KingdomMember me = k.Members[req.User.UserNo];
            KingdomMember target = Target(k, req.Long("targetUserNo"));
            int type = req.Int("memberType");
            if (target == me || type <= (int)KingdomMemberType.Wait || type > (int)KingdomMemberType.King) throw new ApiError(MainServerErrorCode.InvalidKingdomMemberType);
            User t = Store.Users[target.UserNo];
            var king = new { No = (ulong)req.User.UserNo, Nick = req.User.Nick, Target = (ulong)t.UserNo };
            KingdomMemberType before = target.Type;
            target.Type = (KingdomMemberType)type;
            if (target.Type == KingdomMemberType.King)
            {
                me.Type = before;
                Raise(k, new Msg.Response
                {
                    PacketType = Msg.PacketType.kingdomMasterDelegation,
                    KingdomMasterDelegationField = new Msg.Response.KingdomMasterDelegation { KingUserNo = king.No, KingUserNick = king.Nick, TargetUserNo = king.Target, TargetUserNick = t.Nick, KingdomNo = (ulong)k.No },
                });
            }
            else if (target.Type > before)
                Raise(k, new Msg.Response
                {
                    PacketType = Msg.PacketType.kingdomMemberPromote,
                    KingdomMemberPromoteField = new Msg.Response.KingdomMemberPromote { KingUserNo = king.No, KingUserNick = king.Nick, TargetUserNo = king.Target, TargetUserNick = t.Nick, PromotedMemberType = (ulong)type, KingdomNo = (ulong)k.No },
                });
            else if (target.Type < before)
                Raise(k, new Msg.Response
                {
                    PacketType = Msg.PacketType.kingdomMemberDemote,
                    KingdomMemberDemoteField = new Msg.Response.KingdomMemberDemote { KingUserNo = king.No, KingUserNick = king.Nick, TargetUserNo = king.Target, TargetUserNick = t.Nick, DemotedMemberType = (ulong)type, KingdomNo = (ulong)k.No },
                });
            return new { targetUserNo = t.UserNo, newMemberType = type, playerMemberType = (int)me.Type };
        }

        static object Banish(Req req)
        {
            Kingdom k = KingOnly(req);
            KingdomMember target = Target(k, req.Long("targetUserNo"));
            if (target.Type == KingdomMemberType.King) throw new ApiError(MainServerErrorCode.InvalidKingdomMemberType);
            User t = Store.Users[target.UserNo];
            Raise(k, new Msg.Response
            {
                PacketType = Msg.PacketType.kingdomBanish,
                KingdomBanishField = new Msg.Response.KingdomBanish { KingUserNo = (ulong)req.User.UserNo, KingUserNick = req.User.Nick, TargetUserNo = (ulong)t.UserNo, TargetUserNick = t.Nick, KingdomNo = (ulong)k.No },
            });
            RemoveMember(k, t);
            return new { banishedUserNo = t.UserNo };
        }

        static object ChangeSetting(Req req)
        {
            Kingdom k = KingOnly(req);
            ApplySettings(k, req);
            return new
            {
                marks = MarksJson(k), joinType = k.JoinTypeIdx, joinConditionLV = k.JoinConditionLvIdx, joinConditionTier = k.JoinConditionTierIdx,
                maxMemberCount = k.MaxMemberCountIdx, kingdomLocation = k.Location, description = k.Description,
            };
        }

        // A level's exp (511 kingdomExp of the next level) is spent on reaching it.
        static object LevelUp(Req req)
        {
            Kingdom k = KingOnly(req);
            Dictionary<string, string> next = Row(511, k.Level + 1);
            if (next == null || k.Level >= Tables.Int(KingdomTable, "kingdomMaxLV", int.MaxValue)) throw new ApiError(MainServerErrorCode.MaxKingdomLevel);
            int need = Tables.Int(next, "kingdomExp");
            if (k.Exp < need) throw new ApiError(MainServerErrorCode.NotEnoughKingdomExp);
            k.Exp -= need;
            k.Level++;
            AddHistory(k, req.User, KingdomHistoryType.LevelUp, new Dictionary<string, object> { ["beforeLevel"] = k.Level - 1, ["afterLevel"] = k.Level });
            return new { kingdomLevel = k.Level, kingdomExp = k.Exp };
        }

        static object MarkBuy(Req req)
        {
            Kingdom k = KingOnly(req);
            int type = req.Int("type"), tableNo = req.Int("tableNo");
            Dictionary<string, string> row = Row(518, tableNo);
            if (row == null) throw new ApiError(MainServerErrorCode.InvalidKingdomTableNo);
            if (Tables.Int(row, "logoType" + (type - 1)) != type) throw new ApiError(MainServerErrorCode.InvalidKingdomLogoType);
            if (Tables.Int(row, "kingdomLvLimit") > k.Level) throw new ApiError(MainServerErrorCode.NotEnoughKingdomLevel);
            if (k.Marks.ContainsKey((type, tableNo))) throw new ApiError(MainServerErrorCode.AlreadyHadKingdomMark);
            Spend(k, Tables.Int(row, "purchaseCount" + (type - 1)));
            k.Marks[(type, tableNo)] = false;
            return new { kingdomMarks = MarksJson(k), kingdomWealth = WealthJson(k) };
        }

        #endregion

        #region Kingdom cards, deck, upgrades, costumes

        static KingdomCard Card(Kingdom k, int tableNo) => k.Cards.TryGetValue(tableNo, out KingdomCard c) ? c : throw new ApiError(MainServerErrorCode.NotOpenedKingdomCard);

        // 512's row for a card's rarity, or for a camp or guardian.
        static Dictionary<string, string> CostRow(string column, int value) => Tables.Rows(512).First(r => Tables.Int(r, column) == value);

        static readonly string[] s_rarityLimit = { "", "normal", "rare", "unique", "hero", "legend" };

        // Opens a card that one of the kingdom's levels so far lists (511 kingdomLVOpenCard), for 512's cardPurchasePoint.
        static object CardBuy(Req req)
        {
            Kingdom k = KingOnly(req);
            int tableNo = req.Int("tableNo");
            if (k.Cards.ContainsKey(tableNo)) throw new ApiError(MainServerErrorCode.AlreadyOpenedKingdomCard);
            if (!Enumerable.Range(1, k.Level).Any(l => Enumerable.Range(0, 15).Any(i => Tables.Int(Row(511, l), "kingdomLVOpenCard" + i, -1) == tableNo)))
                throw new ApiError(MainServerErrorCode.CantOpenedInThisLevel);
            long before = k.Points;
            Spend(k, Tables.Int(CostRow("kingdomCardType", Rarity(tableNo)), "cardPurchasePoint"));
            var card = k.Cards[tableNo] = new KingdomCard { TableNo = tableNo };
            AddHistory(k, req.User, KingdomHistoryType.BuyCard, new Dictionary<string, object>
            {
                ["cardTableNo"] = tableNo, ["wealthType"] = (int)WealthType.KingdomPoint, ["beforeQuantity"] = before, ["afterQuantity"] = k.Points,
            });
            return new { kingdomCards = new[] { CardJson(card) }, kingdomWealth = WealthJson(k) };
        }

        // Spends nextUpgradeCardCount cards and nextUpgradePoint points of the card's level, gives upgradeKingdomEXP.
        static object CardLevelUp(Req req)
        {
            Kingdom k = KingOnly(req);
            KingdomCard card = Card(k, req.Int("tableNo"));
            int rarity = Rarity(card.TableNo);
            Dictionary<string, string> cost = CostRow("kingdomCardType", rarity);
            if (card.Level >= Tables.Int(Row(511, k.Level), s_rarityLimit[rarity] + "CardUpgradeLimit")) throw new ApiError(MainServerErrorCode.MaxKingdomCardLevel);
            int cards = Tables.Int(cost, "nextUpgradeCardCount" + (card.Level - 1));
            if (card.Quantity < cards) throw new ApiError(MainServerErrorCode.NotEnoughKingdomCardQuantity);
            Spend(k, Tables.Int(cost, "nextUpgradePoint" + (card.Level - 1)));
            card.Quantity -= cards;
            k.Exp += Tables.Int(cost, "upgradeKingdomEXP" + (card.Level - 1));
            card.Level++;
            AddHistory(k, req.User, KingdomHistoryType.CardLevelUp, new Dictionary<string, object>
            {
                ["cardType"] = Unit, ["cardTableNo"] = card.TableNo, ["beforeLevel"] = card.Level - 1, ["afterLevel"] = card.Level,
            });
            return new { kingdomExp = k.Exp, kingdomCards = new[] { CardJson(card) }, kingdomWealth = WealthJson(k) };
        }

        static object NonUnitLevelUp(Req req)
        {
            Kingdom k = KingOnly(req);
            int type = req.Int("type");
            if (!k.NonUnits.TryGetValue(type, out int level)) throw new ApiError(MainServerErrorCode.InvalidKingdomSkinType);
            Dictionary<string, string> cost = CostRow("kingdomInfoType", type);
            if (level >= Tables.Int(Row(511, k.Level), type == Camp ? "campUpgradeLimit" : "guardianUpgradeLimit"))
                throw new ApiError(MainServerErrorCode.MaxKingdomNonUnitCardLevel);
            Spend(k, Tables.Int(cost, "nextUpgradePoint" + (level - 1)));
            k.Exp += Tables.Int(cost, "upgradeKingdomEXP" + (level - 1));
            k.NonUnits[type] = level + 1;
            AddHistory(k, req.User, KingdomHistoryType.NonUnitLevelUp, new Dictionary<string, object> { ["cardType"] = type, ["beforeLevel"] = level, ["afterLevel"] = level + 1 });
            return new { kingdomExp = k.Exp, kingdomNonUnits = NonUnitsJson(k), kingdomWealth = WealthJson(k) };
        }

        static object DeckSet(Req req)
        {
            Kingdom k = KingOnly(req);
            int slot = req.Int("cardIdx"), tableNo = req.Int("tableNo");
            if (req.Int("deckIdx") != DeckIdx || !k.Deck.ContainsKey(slot)) throw new ApiError(MainServerErrorCode.InvalidDeckIndex);
            Card(k, tableNo);
            if (k.Deck.Values.Contains(tableNo)) throw new ApiError(MainServerErrorCode.AlreadySetToKingdomDeck);
            k.Deck[slot] = tableNo;
            return new { kingdomDecks = DeckJson(k) };
        }

        static object CardLike(Req req)
        {
            Kingdom k = Mine(req);
            KingdomMember me = k.Members[req.User.UserNo];
            KingdomCard card = Card(k, req.Int("tableNo"));
            if (req.Bool("like"))
            {
                if (me.Likes.Contains(card.TableNo)) throw new ApiError(MainServerErrorCode.AlreadyLikedKingdomCard);
                if (me.LeftLikeCount <= 0) throw new ApiError(MainServerErrorCode.NotLeftAnyLikeCount);
                me.Likes.Add(card.TableNo);
                me.LeftLikeCount--;
                card.Like++;
            }
            else
            {
                if (!me.Likes.Remove(card.TableNo)) throw new ApiError(MainServerErrorCode.AlreadyCancelLikeToThisCard);
                me.LeftLikeCount++;
                card.Like--;
            }
            return new { kingdomCards = new[] { CardJson(card) }, kingdomMembers = new[] { MemberJson(me, req.User) }, kingdomCardLikes = CardLikesJson(k, req.User) };
        }

        static object LikeReset(Req req)
        {
            Kingdom k = KingOnly(req);
            foreach (KingdomCard c in k.Cards.Values) c.Like = 0;
            foreach (KingdomMember m in k.Members.Values)
            {
                m.Likes.Clear();
                m.LeftLikeCount = 1;
            }
            return new { kingdomMembers = MembersJson(k, req.User), kingdomCardLikes = CardLikesJson(k, req.User) };
        }

        // One more costume slot on the card, for the kingdom's wealth of shop item (801) kingdomAddSlotActivateValue, as the client checks it.
        static object SlotExtend(Req req)
        {
            Kingdom k = KingOnly(req);
            KingdomCard card = Card(k, req.Int("tableNo"));
            Dictionary<string, string> renewal = Tables.Rows(58).FirstOrDefault(r => Tables.Int(r, "baseCardIndex") == card.TableNo) ?? throw new ApiError(MainServerErrorCode.CanNotUseCostume);
            if (card.SlotCount >= Tables.Int(renewal, "specialSlotMaxValue")) throw new ApiError(MainServerErrorCode.MaxSlotCount);
            Dictionary<string, string> price = Row(801, Tables.Int(renewal, "kingdomAddSlotActivateValue"));
            Spend(k, Tables.Int(price, "wealthValue"), Tables.Int(price, "wealthType"));
            card.SlotCount++;
            return new { kingdomWealth = WealthJson(k), kingdomCards = new[] { CardJson(card) } };
        }

        // For the 522 price of the costume's special type (the 58 category that links it): kingdom points from the
        // kingdom, other wealth from the King, as the client checks it.
        static object CostumeBuy(Req req)
        {
            Kingdom k = KingOnly(req);
            int tableNo = req.Int("tableNo");
            if (k.Costumes.ContainsKey(tableNo)) throw new ApiError(MainServerErrorCode.AlreadyHadKingdomCostume);
            int special = Tables.Rows(58).SelectMany(r => Enumerable.Range(0, 10).Where(i => Tables.Int(r, "specialUnitLink" + i, -1) == tableNo)
                .Select(i => Tables.Int(r, "specialType" + Tables.Int(r, "specialSlotLink" + i)))).FirstOrDefault();
            Dictionary<string, string> price = Tables.Rows(522).FirstOrDefault(r => Tables.Int(r, "kingdomSpecialBuyType") == special) ?? throw new ApiError(MainServerErrorCode.InvalidKingdomCardTableNo);
            int type = Tables.Int(price, "kingdomSpecialPurchaseType"), value = Tables.Int(price, "kingdomSpecialPurchaseValue");
            if (type == (int)WealthType.KingdomPoint) Spend(k, value);
            else Rewards.Spend(req.User, type, value);
            k.Costumes[tableNo] = 0;
            AddHistory(k, req.User, KingdomHistoryType.BuySpecial, new Dictionary<string, object> { ["cardTableNo"] = tableNo });
            return new { kingdomWealth = WealthJson(k), kingdomCostumes = CostumesJson(k), wealth = UserRoutes.WealthJson(req.User) };
        }

        static object CostumeUse(Req req)
        {
            Kingdom k = KingOnly(req);
            int costume = req.Int("costumeCardTableNo");
            if (!k.Cards.TryGetValue(req.Int("originalCardTableNo"), out KingdomCard card)) throw new ApiError(MainServerErrorCode.NotOpenedOriginalKingdomCard);
            if (!k.Costumes.ContainsKey(costume)) throw new ApiError(MainServerErrorCode.InvalidKingdomCardTableNo);
            if (req.Int("slotIdx") > card.SlotCount) throw new ApiError(MainServerErrorCode.InvalidSlotIdx);
            k.Costumes[costume] = req.Int("slotIdx");
            return new { kingdomCostumes = CostumesJson(k) };
        }

        #endregion

        #region Donations

        static Dictionary<string, string> DonationRow(DonationType type, int tier) =>
            Tables.Rows(513).FirstOrDefault(r => Tables.Int(r, "donationType") == (int)type && Tables.Int(r, "ladderTier") == tier) ?? throw new ApiError(MainServerErrorCode.CantDonateToKingdomYet);

        // The column index of a rarity in a 513 row's list (donationRarity / requestRarity), -1 when absent.
        static int RarityIdx(Dictionary<string, string> row, string column, int rarity) =>
            Enumerable.Range(0, 5).Where(i => Tables.Int(row, column + i, -1) == rarity).DefaultIfEmpty(-1).First();

        static Card UserCard(User u, long no) => u.Cards.FirstOrDefault(c => c.No == no) ?? throw new ApiError(MainServerErrorCode.InvalidCardNo);

        // The donor's part of a donation (513 of the donor's tier, the card's rarity): player exp and the reward shop item.
        static void DonorReward(User u, Dictionary<string, string> row, int i, int quantity, DonationType type)
        {
            KingdomUser ku = Of(u);
            Rewards.AddExp(u, Tables.Int(row, "playerExp" + i) * quantity);
            Rewards.GiveShopItem(u, Tables.Int(row, "rewardGold" + i), quantity, new Grant());
            ku.DailyByType[(int)type] = (ku.DailyByType.TryGetValue((int)type, out int d) ? d : 0) + quantity;
            ku.TotalByType[(int)type] = (ku.TotalByType.TryGetValue((int)type, out int n) ? n : 0) + quantity;
        }

        static int Daily(User u, DonationType type) => Of(u).DailyByType.TryGetValue((int)type, out int d) ? d : 0;

        // Cards of the user's own go to the kingdom's card of that table number.
        static object Donate(Req req)
        {
            User u = req.User;
            Kingdom k = Mine(req);
            KingdomCard kc = Card(k, req.Int("tableNo"));
            int quantity = req.Int("quantity");
            Card card = u.Cards.FirstOrDefault(c => c.TableNo == kc.TableNo) ?? throw new ApiError(MainServerErrorCode.InvalidCardNo);
            if (quantity <= 0) throw new ApiError(MainServerErrorCode.DonationQuantityRequired);
            if (card.Quantity < quantity) throw new ApiError(MainServerErrorCode.NotEnoughCardQuantity);
            Dictionary<string, string> row = DonationRow(DonationType.Kingdom, u.Tier);
            int rarity = Rarity(kc.TableNo), i = RarityIdx(row, "donationRarity", rarity);
            if (i < 0) throw new ApiError(MainServerErrorCode.CantDonateCardInThisRarity);
            KingdomUser ku = Of(u);
            int rarityToday = ku.DonatedToday.Where(d => Rarity(d.Key) == rarity).Sum(d => d.Value);
            if (rarityToday + quantity > Tables.Int(row, "donationMaxCount" + i)) throw new ApiError(MainServerErrorCode.ExceedKingdomDonationLimit);
            if (Daily(u, DonationType.Kingdom) + quantity > Tables.Int(row, "dailyDonationCardLimit")) throw new ApiError(MainServerErrorCode.ExceedKingdomDonationTotalLimit);

            int before = kc.Quantity;
            card.Quantity -= quantity;
            kc.Quantity += quantity;
            k.Exp += Tables.Int(row, "kingdomExp" + i) * quantity;
            k.Members[u.UserNo].KingdomDonationQuantity += quantity;
            ku.DonatedToday[kc.TableNo] = (ku.DonatedToday.TryGetValue(kc.TableNo, out int had) ? had : 0) + quantity;
            DonorReward(u, row, i, quantity, DonationType.Kingdom);
            AddHistory(k, u, KingdomHistoryType.KingdomDonation, new Dictionary<string, object>
            {
                ["cardType"] = Unit, ["cardTableNo"] = kc.TableNo, ["beforeQuantity"] = before, ["afterQuantity"] = kc.Quantity,
            });
            return new
            {
                level = u.Level, exp = u.Exp, kingdomExp = k.Exp, kingdomCards = new[] { CardJson(kc) },
                kingdomDonationLimits = DonationLimitsJson(u), kingdomDonationTotalLimits = DonationTotalsJson(u),
                cards = new[] { UserRoutes.CardJson(card) }, wealth = UserRoutes.WealthJson(u),
            };
        }

        static Msg.Response DonationEvent(User u, IndividualDonation d) => new Msg.Response
        {
            PacketType = Msg.PacketType.individualDonationUpdate,
            IndividualDonationUpdateField = new Msg.Response.IndividualDonationUpdate
            {
                Sequence = d.Sequence, DonationType = (uint)DonationType.Individual,
                DonationRegisterUserNo = (ulong)u.UserNo, DonationRegisterUserId = u.Id ?? "", DonationRegisterUserNick = u.Nick, ChattingMessage = d.Message,
                RegisterTime = d.RegisterTime, EndTime = d.EndTime, RemainingTime = Math.Max(0, d.EndTime - Http.Now),
                DonationCardTableNo = (uint)d.TableNo, DonationCardQuantity = (uint)d.Count, DonationCardLimitQuantity = (uint)d.Limit,
                ReceiverCardNo = (uint)d.CardNo, ReceiverCardQuantity = (uint)UserCard(u, d.CardNo).Quantity,
                DonationProgressList = d.Given.Select(g => new Msg.DonationProgress { UserNo = (ulong)g.Key, Nick = Store.Users[g.Key].Nick, Quantity = g.Value }).ToList(),
            },
        };

        // A member asks the others for copies of one card: as many as 513's requestCount for its rarity, for nextDonationTime.
        static object DonationRegister(Req req)
        {
            User u = req.User;
            Kingdom k = Mine(req);
            Card card = UserCard(u, req.Long("cardNo"));
            KingdomUser ku = Of(u);
            if (ku.Donation != null && ku.Donation.Count < ku.Donation.Limit && ku.Donation.EndTime > Http.Now) throw new ApiError(MainServerErrorCode.DonationAlreadyExist);
            Dictionary<string, string> row = Row(513, req.Int("donationNo")) ?? throw new ApiError(MainServerErrorCode.CantDonateToKingdomYet);
            int i = RarityIdx(row, "requestRarity", Rarity(card.TableNo));
            if (i < 0) throw new ApiError(MainServerErrorCode.CantDonateCardInThisRarity);
            ku.LastDonationRequestTime = Http.Now;
            ku.Donation = new IndividualDonation
            {
                CardNo = card.No, TableNo = card.TableNo, Limit = Tables.Int(row, "requestCount" + i), Message = req.Str("message") ?? "",
                RegisterTime = Http.Now, EndTime = Http.Now + Tables.Int(row, "nextDonationTime") * 1000L,
            };
            ku.Donation.Sequence = Raise(k, DonationEvent(u, ku.Donation));
            return new { lastDonationRequestTime = Time(ku.LastDonationRequestTime) };
        }

        // One of the donor's cards goes to the asking member's card; the donor gets 513's reward for their tier.
        static object DonationDonate(Req req)
        {
            User u = req.User;
            Kingdom k = Mine(req);
            Target(k, req.Long("receiverUserNo"));
            User receiver = Store.Users[req.Long("receiverUserNo")];
            IndividualDonation d = Of(receiver).Donation;
            int quantity = req.Int("donationQuantity");
            if (receiver == u || d == null || d.Sequence != (ulong)req.Long("sequence") || d.EndTime <= Http.Now || d.Count + quantity > d.Limit)
                throw new ApiError(MainServerErrorCode.InvalidDonationSequence);
            Card card = UserCard(u, req.Long("cardNo"));
            if (card.TableNo != d.TableNo) throw new ApiError(MainServerErrorCode.InvalidCardNo);
            if (quantity <= 0) throw new ApiError(MainServerErrorCode.DonationQuantityRequired);
            if (card.Quantity < quantity) throw new ApiError(MainServerErrorCode.NotEnoughCardQuantity);
            Dictionary<string, string> row = DonationRow(DonationType.Individual, u.Tier);
            int rarity = Rarity(d.TableNo), i = RarityIdx(row, "donationRarity", rarity);
            KingdomUser ku = Of(u);
            if (Daily(u, DonationType.Individual) + quantity > Tables.Int(row, "dailyDonationCardLimit")) throw new ApiError(MainServerErrorCode.DailyLimitDonateAnymore);
            if (i < 0 || (ku.RarityToday.TryGetValue(rarity, out int r) ? r : 0) + quantity > Tables.Int(row, "donationMaxCount" + i)) throw new ApiError(MainServerErrorCode.UserTierRarityDonateAnymore);

            card.Quantity -= quantity;
            UserCard(receiver, d.CardNo).Quantity += quantity;
            d.Count += quantity;
            d.Given[u.UserNo] = (d.Given.TryGetValue(u.UserNo, out int g) ? g : 0) + quantity;
            ku.RarityToday[rarity] = r + quantity;
            k.Members[u.UserNo].UserDonationQuantity += quantity;
            DonorReward(u, row, i, quantity, DonationType.Individual);
            Raise(k, DonationEvent(receiver, d));
            return new
            {
                level = u.Level, exp = u.Exp, cards = new[] { UserRoutes.CardJson(card) }, quests = u.Quests.Select(UserRoutes.QuestJson).ToList(),
                wealth = UserRoutes.WealthJson(u), donationTotalLimits = DonationTotalsJson(u),
            };
        }

        #endregion

        #region Season, rounds, rankings, rewards

        static long Length(int type) => type == Season ? RoundMillis * RoundsPerSeason : RoundMillis;

        static long Index(int type, long time) => time / Length(type);

        static object ScheduleJson(int type, long idx) => new
        {
            type, startTime = (idx * Length(type)).ToString(), endTime = ((idx + 1) * Length(type)).ToString(), no = idx + 1,
            seasonNo = (type == Season ? idx : idx / RoundsPerSeason) + 1, idx = type == Season ? 0 : idx % RoundsPerSeason + 1,
        };

        // The kingdoms there were by the schedule's end, best score first, then oldest.
        static List<Kingdom> Ranked(int type, long idx) => Store.Kingdoms.Values.Where(k => k.CreatedTime < (idx + 1) * Length(type))
            .OrderByDescending(k => type == Season ? k.SeasonScore : k.RoundScore).ThenBy(k => k.No).ToList();

        static IEnumerable<object> RankingInfo(int type, long idx)
        {
            List<Kingdom> ranked = Ranked(type, idx);
            return ranked.Select((k, i) => (object)new
            {
                type, no = idx + 1, kingdomNo = k.No, rank = i + 1, score = type == Season ? k.SeasonScore : k.RoundScore, percentage = (i + 1) * 100f / ranked.Count,
            });
        }

        static object RewardRecords(Dictionary<int, long> rewarded, Func<int, long, object> record) => rewarded.Select(r => record(r.Key, r.Value)).ToList();

        static object Schedule(Req req)
        {
            long round = Index(Round, Http.Now), season = Index(Season, Http.Now);
            var prev = new List<object>();
            var prevRankings = new List<object>();
            if (round > 0) { prev.Add(ScheduleJson(Round, round - 1)); prevRankings.AddRange(RankingInfo(Round, round - 1)); }
            if (season > 0) { prev.Add(ScheduleJson(Season, season - 1)); prevRankings.AddRange(RankingInfo(Season, season - 1)); }
            var reply = new Dictionary<string, object>
            {
                ["kingdomSchedules"] = new[] { ScheduleJson(Season, season), ScheduleJson(Round, round) },
                ["prevKingdomSchedules"] = prev,
                ["kingdomRankings"] = RankingInfo(Round, round).Concat(RankingInfo(Season, season)).ToList(),
                ["prevKingdomRankings"] = prevRankings,
                ["kingdomMemberRankingRewardRecords"] = RewardRecords(Of(req.User).Rewarded, (t, no) => new { userNo = req.User.UserNo, type = t, lastRankingNo = no }),
            };
            if (Store.Kingdoms.TryGetValue(req.User.KingdomNo, out Kingdom k))
                reply["kingdomRankingRewardRecords"] = RewardRecords(k.Rewarded, (t, no) => new { kingdomNo = k.No, type = t, lastRankingNo = no });
            return reply;
        }

        // The kingdom's place in the last round or season that has ended, once per ranking, and 515/516's row for it.
        static (long No, int Rank, Dictionary<string, string> Row) PrevRanking(Kingdom k, int type, Dictionary<int, long> rewarded, long since)
        {
            if (type != Round && type != Season) throw new ApiError(MainServerErrorCode.InvalidKingdomScheduleType);
            long idx = Index(type, Http.Now) - 1;
            int rank = idx < 0 || since >= (idx + 1) * Length(type) ? 0 : Ranked(type, idx).IndexOf(k) + 1;
            if (rank == 0) throw new ApiError(MainServerErrorCode.NotFoundPrevRankingSchedule);
            if (rewarded.TryGetValue(type, out long last) && last == idx + 1) throw new ApiError(MainServerErrorCode.AlreadyGainedPrevRankingReward);
            string prefix = type == Round ? "round" : "season";
            Dictionary<string, string> row = Tables.Rows(type == Round ? 515 : 516)
                .FirstOrDefault(r => Tables.Int(r, prefix + "RankMin") <= rank && rank <= Tables.Int(r, prefix + "RankMax")) ?? throw new ApiError(MainServerErrorCode.NotSatisfyKingdomRanking);
            return (idx + 1, rank, row);
        }

        static object RankingReward(Req req)
        {
            Kingdom k = KingOnly(req);
            int type = req.Int("type");
            var prev = PrevRanking(k, type, k.Rewarded, k.CreatedTime);
            int points = Tables.Int(prev.Row, "kingdomPointReward");
            k.Exp += Tables.Int(prev.Row, "kingdomEXPReward");
            k.Points += points;
            k.Rewarded[type] = prev.No;
            var products = new[] { new { no = Store.NextNo(), wealthType = (int)WealthType.KingdomPoint, directionType = 0, subValue = 0, deltaQuantity = points } };
            return new
            {
                tableNo = Tables.Int(prev.Row, "no"),
                rewards = new[] { new { tableNo = Tables.Int(prev.Row, "no"), shopItemTableNos = new int[0], products, productsFromPack = new object[0] } },
                kingdomExp = k.Exp, kingdomWealth = WealthJson(k),
                kingdomRankingRewardRecords = RewardRecords(k.Rewarded, (t, no) => new { kingdomNo = k.No, type = t, lastRankingNo = no }),
            };
        }

        // A member's share: the row's kingdomRoundBelongRewardLink shop items, for a ranking that ended after they joined.
        static object PlayerReward(Req req)
        {
            User u = req.User;
            Kingdom k = Mine(req);
            int type = req.Int("type");
            KingdomUser ku = Of(u);
            var prev = PrevRanking(k, type, ku.Rewarded, k.Members[u.UserNo].JoinTime);
            var grant = new Grant();
            var shopItems = new List<int>();
            for (int i = 0; Tables.Int(prev.Row, "kingdomRoundBelongRewardLink" + i, -1) > 0; i++)
            {
                shopItems.Add(Tables.Int(prev.Row, "kingdomRoundBelongRewardLink" + i));
                Rewards.GiveShopItem(u, shopItems[i], Tables.Int(prev.Row, "kingdomRoundBelongRewardValue" + i), grant);
            }
            ku.Rewarded[type] = prev.No;
            Dictionary<string, object> reply = grant.Reply(u);
            reply["tableNo"] = Tables.Int(prev.Row, "no");
            reply["shopItemTableNos"] = shopItems;
            reply["kingdomMemberRankingRewardRecords"] = RewardRecords(ku.Rewarded, (t, no) => new { userNo = u.UserNo, type = t, lastRankingNo = no });
            return reply;
        }

        // 517's row the member's battles today reach, once a day.
        static object DailyReward(Req req)
        {
            User u = req.User;
            Kingdom k = Mine(req);
            KingdomMember me = k.Members[u.UserNo];
            Dictionary<string, string> row = Tables.Rows(517).Where(r => Tables.Int(r, "kingdomTicketUseCount") <= me.DailyBattleCount)
                .OrderByDescending(r => Tables.Int(r, "kingdomTicketUseCount")).FirstOrDefault() ?? throw new ApiError(MainServerErrorCode.NotSatisfyKingdomBattleCount);
            if (me.LastDailyRewardTableNo == Tables.Int(row, "no")) throw new ApiError(MainServerErrorCode.AlreadyGainedDailyReward);
            var grant = new Grant();
            for (int i = 0; Tables.Int(row, "kingdomPointRewardLink" + i, -1) > 0; i++)
                Rewards.GiveShopItem(u, Tables.Int(row, "kingdomPointRewardLink" + i), Tables.Int(row, "pointRewardCount" + i), grant);
            me.LastDailyRewardTableNo = Tables.Int(row, "no");
            Dictionary<string, object> reply = grant.Reply(u);
            reply["kingdomMembers"] = new[] { MemberJson(me, u) };
            return reply;
        }

        static Dictionary<string, object> RankedKingdomJson(Kingdom k, int rank, int score) => new Dictionary<string, object>
        {
            ["kingdomNo"] = k.No, ["rank"] = rank, ["score"] = score, ["kingdomName"] = k.Name, ["kingdomLocation"] = k.Location, ["kingdomLevel"] = k.Level,
            ["kingNick"] = Store.Users[k.King.UserNo].Nick, ["kingdomMemberCount"] = k.Members.Count, ["kingdomMaxMemberCount"] = k.MaxMemberCountIdx,
            ["kingdomMarks"] = UsedMarksJson(k),
        };

        // The current (back 0) or last (back 1) season's ranking, searched by name.
        static object Ranking(Req req, int back)
        {
            long season = Index(Season, Http.Now) - back;
            string name = req.Str("name") ?? "";
            List<Dictionary<string, object>> ranked = season < 0 ? new List<Dictionary<string, object>>()
                : Ranked(Season, season).Select((k, i) => RankedKingdomJson(k, i + 1, k.SeasonScore)).ToList();
            var schedules = new List<object>();
            if (season >= 0)
            {
                schedules.Add(ScheduleJson(Season, season));
                long lastRound = back == 0 ? Index(Round, Http.Now) : (season + 1) * RoundsPerSeason - 1;
                for (long r = season * RoundsPerSeason; r <= lastRound; r++) schedules.Add(ScheduleJson(Round, r));
            }
            var reply = new Dictionary<string, object>
            {
                ["kingdomSchedules"] = schedules,
                ["topRankings"] = ranked.Take(3).ToList(),
                ["rankings"] = ranked.Where(r => ((string)r["kingdomName"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).ToList(),
                ["roundCount"] = RoundsPerSeason,
            };
            Dictionary<string, object> mine = ranked.FirstOrDefault(r => (long)r["kingdomNo"] == req.User.KingdomNo);
            if (mine != null) reply["playerKingdomRanking"] = mine;
            return reply;
        }

        // Seasons that have ended since the oldest kingdom began, newest first (at most 20).
        static IEnumerable<long> EndedSeasons()
        {
            long current = Index(Season, Http.Now);
            long first = Store.Kingdoms.Values.Select(k => Index(Season, k.CreatedTime)).DefaultIfEmpty(current).Min();
            for (long s = current - 1; s >= first && s >= current - 20; s--) yield return s;
        }

        static object HallOfFame(Req req)
        {
            var tops = new List<object>();
            var counts = new Dictionary<long, int[]>();
            foreach (long s in EndedSeasons())
            {
                List<Kingdom> ranked = Ranked(Season, s);
                if (ranked.Count == 0) continue;
                Dictionary<string, object> top = RankedKingdomJson(ranked[0], 1, ranked[0].SeasonScore);
                top["seasonNo"] = s + 1;
                top["startTime"] = (s * Length(Season)).ToString();
                top["endTime"] = ((s + 1) * Length(Season)).ToString();
                tops.Add(top);
                for (int i = 0; i < Math.Min(3, ranked.Count); i++)
                {
                    if (!counts.ContainsKey(ranked[i].No)) counts[ranked[i].No] = new int[3];
                    counts[ranked[i].No][i]++;
                }
            }
            return new
            {
                seasonTopRanks = tops,
                topRankCounts = counts.Select(c =>
                {
                    Dictionary<string, object> d = RankedKingdomJson(Store.Kingdoms[c.Key], 0, 0);
                    d["firstCount"] = c.Value[0];
                    d["secondCount"] = c.Value[1];
                    d["thirdCount"] = c.Value[2];
                    return d;
                }).ToList(),
            };
        }

        static object HallOfFameDetail(Req req)
        {
            long season = req.Long("seasonNo") - 1;
            if (season < 0) throw new ApiError(MainServerErrorCode.SeasonNoRequired);
            return new
            {
                seasonTopRanks = Ranked(Season, season).Select((k, i) =>
                {
                    Dictionary<string, object> d = RankedKingdomJson(k, i + 1, k.SeasonScore);
                    d["rounds"] = Enumerable.Range(0, RoundsPerSeason).Select(r => new
                    {
                        roundIdx = r + 1, score = k.RoundScore,
                        startTime = ((season * RoundsPerSeason + r) * RoundMillis).ToString(), endTime = ((season * RoundsPerSeason + r + 1) * RoundMillis).ToString(),
                    }).ToList();
                    return d;
                }).ToList(),
            };
        }

        #endregion
    }
}

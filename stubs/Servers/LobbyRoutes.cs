// Stand-in for the game's main server (port 8184), the lobby's user part: decks and cards (select_deck, set_card,
// card_level_up, costume/use, card/slot/extend), quests (user/quest, quest/reward, quest/replay/view), ranking and
// profiles (ranking/user, get_another_user, emoticon/use), the nick change (told to the user's kingdom chat), push,
// account binding and friends, and item/use. Where the server would decide, the plainest choice the client
// accepts: a level-up costs what the client shows (52 nextLevelExp cards, 53 nextUpgradeCost gold) and gives 53
// upgradeEXP; a quest step gives its 602 items and questClearExp, then moves to questLinkTableNo keeping its
// count, or is complete (a daily one until midnight); here quests count replays viewed (battles count where
// their results arrive: PvpServer, tutorial/result); every event quest (1105) is on each month from
// eventStartDay at eventStartTime hours through the whole of eventEndDay (the month's last day at most), plus
// eventEndTime hours; the ranking is every user by ladder points, search by nick only (no location); a profile's
// favourite card is its deck's first, its kingdom figures 0; a Google/Apple/Facebook id is taken as the
// platform's answer, unchecked; every other user bound to Facebook counts as a friend; a daily-candy item gives
// its 810 buffContinueImmediatelyValue once a day.
using System;
using System.Collections.Generic;
using System.Linq;
using QUADABEX;
using Msg = MessageProtocol;

namespace Servers
{
    public static class LobbyRoutes
    {
        const int DailyCandy = 4;    // the client's ShopBuffType.DailyCandy
        public static readonly Dictionary<string, long> PlatformIds = new Dictionary<string, long>();   // "google:"/"apple:" id → userNo

        public static void Register()
        {
            PlatformIds.Clear();
            UserRoutes.GetUserParts.Add((u, d) =>
            {
                Rewards.RefreshQuests(u);
                d["quests"] = u.Quests.Select(UserRoutes.QuestJson).ToList();
                d["contents"] = new { on = EventQuests(true), events = EventQuests(false) };
            });
            Http.Add(Http.Game, "select_deck", SelectDeck);
            Http.Add(Http.Game, "set_card", SetCard);
            Http.Add(Http.Game, "card_level_up", CardLevelUp);
            Http.Add(Http.Game, "costume/use", CostumeUse);
            Http.Add(Http.Game, "card/slot/extend", SlotExtend);
            Http.Add(Http.Game, "user/quest", r => new { quests = r.User.Quests.Select(UserRoutes.QuestJson).ToList() });
            Http.Add(Http.Game, "quest/reward", QuestReward);
            Http.Add(Http.Game, "quest/replay/view", ReplayView);
            Http.Add(Http.Game, "ranking/user", Ranking);
            Http.Add(Http.Game, "get_another_user", AnotherUser);
            Http.Add(Http.Game, "emoticon/use", EmoticonUse);
            Http.Add(Http.Game, "user/nick/change", NickChange);
            Http.Add(Http.Game, "user/push", r => new { enablePush = r.User.EnablePush = r.Bool("enablePush") });
            Http.Add(Http.Game, "bind/google", r => Bind(r, "google:" + r.Str("authCode")));
            Http.Add(Http.Game, "bind/apple", r => Bind(r, "apple:" + r.Str("playerID")));
            Http.Add(Http.Game, "bind/facebook", BindFacebook);
            Http.Add(Http.Game, "friend", Friends);
            Http.Add(Http.Game, "item/use", ItemUse);
        }

        #region Deck and cards

        static Deck DeckOf(User u, int idx) => u.Decks.FirstOrDefault(d => d.Idx == idx) ?? throw new ApiError(MainServerErrorCode.InvalidDeckIndex);

        static Card CardOf(User u, long no) => u.Cards.FirstOrDefault(c => c.No == no) ?? throw new ApiError(MainServerErrorCode.InvalidCardNo);

        static object SelectDeck(Req req)
        {
            req.User.SelectedDeckIdx = DeckOf(req.User, req.Int("deckIdx")).Idx;
            return new { deckIdx = req.User.SelectedDeckIdx };
        }

        // cardIdx counts the deck's slots from 1.
        static object SetCard(Req req)
        {
            Deck deck = DeckOf(req.User, req.Int("deckIdx"));
            int slot = req.Int("cardIdx");
            if (slot < 1 || slot > deck.Cards.Count) throw new ApiError(MainServerErrorCode.InvalidCardIndex);
            Card card = CardOf(req.User, req.Long("cardNo"));
            if (deck.Cards.Any(c => c.CardNo == card.No)) throw new ApiError(MainServerErrorCode.AlreadySetInDeck);
            deck.Cards[slot - 1] = new DeckCard { CardNo = card.No };
            return new { deckIdx = deck.Idx, cardIdx = slot, cardNo = card.No };
        }

        static object CardLevelUp(Req req)
        {
            User u = req.User;
            Card card = CardOf(u, req.Long("cardNo"));
            Dictionary<string, string> cost = Rewards.Row(53, Tables.Int(Rewards.Row(51, card.TableNo), "rarity"));
            if (card.Level >= Tables.Int(cost, "maxLevel")) throw new ApiError(MainServerErrorCode.MaxCardLevel);
            int need = Tables.Int(Tables.Rows(52).FirstOrDefault(), "nextLevelExp" + (card.Level - 1));
            if (card.Quantity < need) throw new ApiError(MainServerErrorCode.NotEnoughCardQuantity);
            Rewards.Spend(u, (int)WealthType.Gold, Tables.Int(cost, "nextUpgradeCost" + (card.Level - 1)));
            Rewards.AddExp(u, Tables.Int(cost, "upgradeEXP" + (card.Level - 1)));
            card.Quantity -= need;
            card.Level++;
            return new Dictionary<string, object>
            {
                ["card"] = UserRoutes.CardJson(card),
                ["wealth"] = UserRoutes.WealthJson(u),
                ["level"] = u.Level,
                ["exp"] = u.Exp,
            };
        }

        // Puts the owned costume in the card's slot (slotIdx 0 takes it off); the card's other costumes come off.
        static object CostumeUse(Req req)
        {
            User u = req.User;
            Card card = CardOf(u, req.Long("cardNo"));
            int costumeCard = req.Int("cardTableNo"), slot = req.Int("slotIdx");
            Costume costume = u.Costumes.FirstOrDefault(c => c.CardTableNo == costumeCard) ?? throw new ApiError(MainServerErrorCode.NotHasCostume);
            if (Tables.Int(Rewards.Row(58, costume.TableNo), "baseCardIndex") != card.TableNo) throw new ApiError(MainServerErrorCode.CanNotuseCostumeForThisCard);
            List<Costume> mine = u.Costumes.Where(c => Tables.Int(Rewards.Row(58, c.TableNo), "baseCardIndex") == card.TableNo).ToList();
            foreach (Costume c in mine) c.SlotIdx = c == costume ? slot : 0;
            return new { cardNo = card.No, costumes = mine.Select(UserRoutes.CostumeJson).ToList() };
        }

        // One more costume slot on the card, for the price of shop item (801) playerAddSlotActivateValue, as the client shows it.
        static object SlotExtend(Req req)
        {
            User u = req.User;
            int tableNo = req.Int("cardTableNo");
            Card card = u.Cards.FirstOrDefault(c => c.TableNo == tableNo) ?? throw new ApiError(MainServerErrorCode.NotHasCard);
            Dictionary<string, string> renewal = Tables.Rows(58).FirstOrDefault(r => Tables.Int(r, "baseCardIndex") == tableNo) ?? throw new ApiError(MainServerErrorCode.CanNotUseCostume);
            if (card.SlotCount >= Tables.Int(renewal, "specialSlotMaxValue")) throw new ApiError(MainServerErrorCode.MaxSlotCount);
            Dictionary<string, string> price = Rewards.Row(801, Tables.Int(renewal, "playerAddSlotActivateValue"));
            Rewards.Spend(u, Tables.Int(price, "wealthType"), Tables.Int(price, "wealthValue"));
            card.SlotCount++;
            return new { wealth = UserRoutes.WealthJson(u), cards = new[] { UserRoutes.CardJson(card) } };
        }

        #endregion

        #region Quests

        static object QuestReward(Req req)
        {
            User u = req.User;
            Quest q = Rewards.QuestOf(u, req.Int("tableNo"));
            Dictionary<string, string> detail = Rewards.Row(602, q.DetailTableNo);
            if (q.IsComplete) throw new ApiError(MainServerErrorCode.AlreadyCompletedQuest);
            if (q.Count < Tables.Int(detail, "questCount")) throw new ApiError(MainServerErrorCode.NotAttainObjective);
            var g = new Grant();
            var given = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                int item = Tables.Int(detail, "itemCode" + i, -1);
                if (item < 0) continue;
                Rewards.GiveShopItem(u, item, Math.Max(1, Tables.Int(detail, "questRewardCount" + i)), g);
                given.Add(item);
            }
            Rewards.AddExp(u, Tables.Int(detail, "questClearExp"));
            int rewarded = q.DetailTableNo, next = Tables.Int(detail, "questLinkTableNo", -1);
            if (next > 0)
                q.DetailTableNo = next;
            else
            {
                q.IsComplete = true;
                if (Tables.Int(Rewards.Row(601, q.TableNo), "repeatType") == 1) q.NextRefreshTime = Rewards.NextMidnight;
            }
            Dictionary<string, object> reply = g.Reply(u);
            reply["tableNo"] = rewarded;
            reply["shopItemTableNos"] = given;
            reply["level"] = u.Level;
            reply["exp"] = u.Exp;
            return reply;
        }

        // The event quests on this month, as get_user's contents.on (one entry) or contents.events (one per row).
        static List<object> EventQuests(bool on)
        {
            const int EventQuest = 12;    // the client's ContentsOnType.EventQuest
            DateTime month = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            int days = DateTime.DaysInMonth(month.Year, month.Month);
            var events = Tables.Rows(1105).Select(r => new
            {
                contentsType = EventQuest, eventType = Tables.Int(r, "eventType"), increase = Tables.Int(r, "no"),
                startTime = new DateTimeOffset(month.AddDays(Tables.Int(r, "eventStartDay", 1) - 1).AddHours(Tables.Int(r, "eventStartTime"))).ToUnixTimeMilliseconds().ToString(),
                endTime = new DateTimeOffset(month.AddDays(Math.Min(Tables.Int(r, "eventEndDay", days), days)).AddHours(Tables.Int(r, "eventEndTime"))).ToUnixTimeMilliseconds().ToString(),
            }).ToList();
            if (!on) return events.Cast<object>().ToList();
            return events.Count == 0 ? new List<object>() : new List<object> { new { contentsType = EventQuest, startTime = events.Min(e => e.startTime), endTime = events.Max(e => e.endTime) } };
        }

        static object ReplayView(Req req)
        {
            Rewards.CountQuest(req.User, Rewards.QuestReplay);
            return new { quests = req.User.Quests.Select(UserRoutes.QuestJson).ToList() };
        }

        #endregion

        #region Ranking and profiles

        static object RankingJson(User u, int rank) => new
        {
            userNo = u.UserNo, rank, score = u.LadderPoint, nick = u.Nick, level = u.Level,
            kingdomNo = u.KingdomNo, kingdomName = "", kingdomMarkPattern = 0, kingdomMarkPatternColor = 0,
            kingdomMarkSymbol = 0, kingdomMarkSymbolColor = 0, kingdomMarkBorder = 0,
        };

        static object Ranking(Req req)
        {
            List<User> all = Store.Users.Values.OrderByDescending(u => u.LadderPoint).ThenBy(u => u.UserNo).ToList();
            string nick = req.Str("nick");
            return new
            {
                rankings = all.Select((u, i) => (u, i)).Where(p => string.IsNullOrEmpty(nick) || p.u.Nick.Contains(nick, StringComparison.OrdinalIgnoreCase))
                    .Select(p => RankingJson(p.u, p.i + 1)).ToList(),
                topRankings = all.Take(3).Select((u, i) => RankingJson(u, i + 1)).ToList(),
                playerRanking = RankingJson(req.User, all.IndexOf(req.User) + 1),
            };
        }

        static object AnotherUser(Req req)
        {
            if (!req.Has("anotherUserNo")) throw new ApiError(MainServerErrorCode.AnotherUserNoRequired);
            if (!Store.Users.TryGetValue(req.Long("anotherUserNo"), out User u)) throw new ApiError(MainServerErrorCode.InvalidAnotherUserNo);
            Dictionary<string, object> all = UserRoutes.UserJson(u);
            var d = new Dictionary<string, object>();
            foreach (string key in new[] { "nick", "id", "level", "tier", "selectedDeckIdx", "ladderPoint", "kingdomNo", "kingdomName", "kingdomMarkPattern",
                "kingdomMarkPatternColor", "kingdomMarkSymbol", "kingdomMarkSymbolColor", "kingdomMarkBorder", "cards", "costumes", "decks", "emoticons", "items" })
                d[key] = all[key];
            d["maxLadderPoint"] = u.LadderPoint;
            int wins = u.BattleResults.Where(b => b.ResultType == 1).Sum(b => b.Count), losses = u.BattleResults.Where(b => b.ResultType == 2).Sum(b => b.Count);
            d["winCount"] = wins;
            d["loseCount"] = losses;
            d["winningRate"] = wins + losses == 0 ? 0f : (float)wins / (wins + losses);
            d["castleWinCount"] = wins;
            Deck deck = u.Decks.FirstOrDefault(k => k.Idx == u.SelectedDeckIdx);
            d["favoriteCardTableNo"] = u.Cards.FirstOrDefault(c => deck != null && deck.Cards.Count > 0 && c.No == deck.Cards[0].CardNo)?.TableNo ?? 0;
            foreach (string key in new[] { "kingdomLevel", "kingdomMemberType", "kingdomDonationQuantity", "userDonationQuantity", "kingdomMaxRoundScore",
                "kingdomMaxSeasonScore", "kingdomMemberRoundScore", "kingdomMemberMaxRoundScore", "kingdomWinCount", "kingdomMemberWinCount" })
                d[key] = 0;
            return d;
        }

        // The one in use is marked used; the others not.
        static object EmoticonUse(Req req)
        {
            User u = req.User;
            int tableNo = req.Int("tableNo");
            if (!u.Emoticons.Any(e => e.TableNo == tableNo)) throw new ApiError(MainServerErrorCode.NotHasEmoticon);
            foreach (Emoticon e in u.Emoticons) e.Used = e.TableNo == tableNo;
            return new { emoticons = u.Emoticons.Select(e => new { tableNo = e.TableNo, used = e.Used }).ToList() };
        }

        #endregion

        #region Nick, account, friends, items

        // The price is shop item 902 nickNameChangeCandy, as the client shows it.
        static object NickChange(Req req)
        {
            User u = req.User;
            string nick = req.Str("nick");
            if (string.IsNullOrEmpty(nick)) throw new ApiError(MainServerErrorCode.NicknameRequired);
            if (string.IsNullOrEmpty(u.Nick)) throw new ApiError(MainServerErrorCode.NotSetNickYet);
            if (nick == u.Nick) throw new ApiError(MainServerErrorCode.SameAsCurrentNick);
            UserRoutes.NickCheck check = UserRoutes.CheckNick(nick, u);
            if (check.duplicated) throw new ApiError(MainServerErrorCode.DuplicateNickname);
            if (!check.Ok()) throw new ApiError(MainServerErrorCode.NickHasProhibitedWord);
            Dictionary<string, string> price = Rewards.Row(801, Tables.Int(Tables.Init, "nickNameChangeCandy"));
            Rewards.Spend(u, Tables.Int(price, "wealthType"), Tables.Int(price, "wealthValue"));
            if (u.KingdomNo != 0)
                MessageServer.Raise(Msg.Target.KINGDOM, (ulong)u.KingdomNo, new Msg.Response { PacketType = Msg.PacketType.changeNickname, ChangeNicknameField = new Msg.Response.ChangeNickname { UserNo = (ulong)u.UserNo, BeforeNick = u.Nick, AfterNick = nick } });
            u.Nick = nick;
            return new { nick, wealth = UserRoutes.WealthJson(u) };
        }

        // A platform id another user holds names that user (differentUser); otherwise it is bound to this one.
        static object Bind(Req req, string platformId)
        {
            User u = req.User;
            bool alreadySigned = LobbyState.Of(u).Bound;
            if (PlatformIds.TryGetValue(platformId, out long holder) && holder != u.UserNo)
                return new { alreadySigned, differentUser = true, nick = Store.Users[holder].Nick };
            PlatformIds[platformId] = u.UserNo;
            LobbyState.Of(u).Bound = true;
            return new { alreadySigned, differentUser = false, nick = u.Nick };
        }

        static object BindFacebook(Req req)
        {
            User u = req.User;
            string id = req.Str("id");
            User holder = Store.Users.Values.FirstOrDefault(o => o != u && LobbyState.Of(o).FacebookId == id);
            if (holder != null && req.Bool("forceBind")) LobbyState.Of(holder).FacebookId = null;
            bool alreadySigned = u.BindedToFacebook;
            u.BindedToFacebook = true;
            LobbyState.Of(u).FacebookId = id;
            return new { differentUser = holder != null, alreadySigned };
        }

        static object Friends(Req req) => new
        {
            friends = Store.Users.Values.Where(o => o != req.User && LobbyState.Of(o).FacebookId != null).Select(o => new
            {
                userNo = o.UserNo, level = o.Level, nick = o.Nick, ladderPoint = o.LadderPoint, kingdomNo = o.KingdomNo, kingdomName = "",
                kingdomMarkPattern = 0, kingdomMarkPatternColor = 0, kingdomMarkSymbol = 0, kingdomMarkSymbolColor = 0, kingdomMarkBorder = 0,
                facebook = new { id = LobbyState.Of(o).FacebookId, picture = "" },
            }).ToList(),
        };

        static object ItemUse(Req req)
        {
            User u = req.User;
            Item item = u.Items.FirstOrDefault(i => i.TableNo == req.Int("tableNo")) ?? throw new ApiError(MainServerErrorCode.InvalidItemTableNo);
            Dictionary<string, string> buff = Rewards.Row(810, Tables.Int(Rewards.Row(801, item.TableNo), "wealthValue"));
            if (Tables.Int(buff, "buffContinueImmediately") != DailyCandy || item.ExpireTime <= Http.Now) throw new ApiError(MainServerErrorCode.CantUseThisItem);
            if (item.NextAvailableTime > Http.Now) throw new ApiError(MainServerErrorCode.NotAvailableThisTime);
            double candy = double.TryParse(buff["buffContinueImmediatelyValue"], out double v) ? v : 0;
            u.Wealth[(int)WealthType.Candy] = Rewards.Wealth(u, (int)WealthType.Candy) + (long)candy;
            item.NextAvailableTime = Rewards.NextMidnight;
            return new { wealth = UserRoutes.WealthJson(u), items = new[] { UserRoutes.ItemJson(item) } };
        }

        #endregion
    }
}

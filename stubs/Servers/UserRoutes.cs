// Stand-in for the game's main server (port 8184), the user's start-up part: the nick check and first nick,
// get_user (the whole stored user, every field and array the client reads), and the tutorial steps.
// Where the server would decide, the plainest choice the client accepts: no prohibited-word list (only
// length, whitespace, punctuation and duplicates are checked), no contents or events switched on, an empty
// shop (the lobby part fills shop offers), tutorial rewards only as the tutorial table lists them, and a
// tutorial battle that adds its tiles to tilePoint and gives no pack.
using System;
using System.Collections.Generic;
using System.Linq;
using QUADABEX;

namespace Servers
{
    public static class UserRoutes
    {
        // Other parts add their fields to get_user here (kingdom name and marks, a PvP restart...).
        public static readonly List<Action<User, Dictionary<string, object>>> GetUserParts = new List<Action<User, Dictionary<string, object>>>();

        public static string MessageHost => "http://127.0.0.1:" + Http.Message + "/socket.io/";
        public static string MatchmakingHost => "http://127.0.0.1:" + Http.Matchmaking + "/socket.io/";

        public static void Register()
        {
            Http.Add(Http.Game, "user/nick/validation", NickValidation);
            Http.Add(Http.Game, "user/nick/set", NickSet);
            Http.Add(Http.Game, "get_user", GetUser);
            Http.Add(Http.Game, "tutorial/complete", TutorialComplete);
            Http.Add(Http.Game, "tutorial/result", TutorialResult);
        }

        #region Nick

        public class NickCheck
        {
            public bool hasPunctuation, hasWhitespace, hasProhibitedWord, invalidLength, duplicated;
            public bool Ok() => !hasPunctuation && !hasWhitespace && !hasProhibitedWord && !invalidLength && !duplicated;
        }

        // Length limits (inclusive) from table 902; a nick another user holds is a duplicate.
        public static NickCheck CheckNick(string nick, User self)
        {
            nick = nick ?? "";
            Dictionary<string, string> init = Tables.Init;
            User holder = Store.ByNick(nick);
            return new NickCheck
            {
                hasPunctuation = nick.Any(c => char.IsPunctuation(c) || char.IsSymbol(c)),
                hasWhitespace = nick.Any(char.IsWhiteSpace),
                invalidLength = nick.Length < Tables.Int(init, "nickNameLimitMin", 1) || nick.Length > Tables.Int(init, "nickNameLimitMax", int.MaxValue),
                duplicated = holder != null && holder != self,
            };
        }

        static object NickValidation(Req req) => CheckNick(req.Str("nick"), req.User);

        static object NickSet(Req req)
        {
            string nick = req.Str("nick");
            if (string.IsNullOrEmpty(nick)) throw new ApiError(MainServerErrorCode.NicknameRequired);
            if (!string.IsNullOrEmpty(req.User.Nick)) throw new ApiError(MainServerErrorCode.AlreadySetNickname);
            NickCheck check = CheckNick(nick, req.User);
            if (check.duplicated) throw new ApiError(MainServerErrorCode.DuplicateNickname);
            if (check.invalidLength) throw new ApiError(MainServerErrorCode.NicknameTooLong);
            if (!check.Ok()) throw new ApiError(MainServerErrorCode.NickHasProhibitedWord);
            req.User.Nick = nick;
            return new { nick };
        }

        #endregion

        #region The user as the client reads it (times are unix ms as strings)

        static string Time(long ms) => ms.ToString();

        public static object CardJson(Card c) => new { no = c.No, tableNo = c.TableNo, level = c.Level, quantity = c.Quantity, slotCount = c.SlotCount };

        public static object PackJson(Pack p) => new { no = p.No, idx = p.Idx, tableNo = p.TableNo, tier = p.Tier, unlocked = p.Unlocked, openTimeReduced = p.OpenTimeReduced, openTime = Time(p.OpenTime), closed = p.Closed };

        public static object FreePackJson(Pack p) => new { no = p.No, tableNo = p.TableNo, unlocked = p.Unlocked, openTimeReduced = p.OpenTimeReduced, activateTime = Time(p.ActivateTime), openTime = Time(p.OpenTime) };

        public static object WealthJson(User u) => u.Wealth.Select(w => new { tableNo = w.Key, quantity = w.Value }).ToList();

        public static object ItemJson(Item i) => new { no = i.No, tableNo = i.TableNo, quantity = i.Quantity, expireTime = i.ExpireTime == 0 ? "" : Time(i.ExpireTime), nextAvailableTime = i.NextAvailableTime == 0 ? "" : Time(i.NextAvailableTime) };

        public static object QuestJson(Quest q) => new { tableNo = q.TableNo, detailTableNo = q.DetailTableNo, count = q.Count, isComplete = q.IsComplete, nextRefreshTime = Time(q.NextRefreshTime) };

        public static object CostumeJson(Costume c) => new { tableNo = c.TableNo, cardTableNo = c.CardTableNo, slotIdx = c.SlotIdx };

        public static object BattleResultsJson(User u) => u.BattleResults.Select(b => new { battleType = b.BattleType, resultType = b.ResultType, count = b.Count }).ToList();

        public static Dictionary<string, object> UserJson(User u)
        {
            var d = new Dictionary<string, object>
            {
                ["serverTime"] = Time(Http.Now),
                ["userNo"] = u.UserNo,
                ["nick"] = u.Nick,
                ["id"] = u.Id ?? "",
                ["level"] = u.Level,
                ["exp"] = u.Exp,
                ["maxTier"] = u.MaxTier,
                ["tier"] = u.Tier,
                ["ladderPoint"] = u.LadderPoint,
                ["season"] = u.Season,
                ["tilePoint"] = u.TilePoint,
                ["selectedDeckIdx"] = u.SelectedDeckIdx,
                ["enablePush"] = u.EnablePush,
                ["completedTutorial"] = u.CompletedTutorial,
                ["bindedToFacebook"] = u.BindedToFacebook,
                ["isRestart"] = false,
                ["messageServerHost"] = MessageHost,
                ["matchmakingServerHost"] = MatchmakingHost,
                ["kingdomNo"] = u.KingdomNo,
                ["kingdomWithdrawTime"] = u.KingdomWithdrawTime == 0 ? "" : Time(u.KingdomWithdrawTime),
                ["kingdomName"] = "",
                ["kingdomMarkPattern"] = 0,
                ["kingdomMarkPatternColor"] = 0,
                ["kingdomMarkSymbol"] = 0,
                ["kingdomMarkSymbolColor"] = 0,
                ["kingdomMarkBorder"] = 0,
                ["decks"] = u.Decks.Select(k => new { idx = k.Idx, cards = k.Cards.Select(c => new { cardNo = c.CardNo }).ToList() }).ToList(),
                ["cards"] = u.Cards.Select(CardJson).ToList(),
                ["emoticons"] = u.Emoticons.Select(e => new { tableNo = e.TableNo, used = e.Used }).ToList(),
                ["packs"] = u.Packs.Select(PackJson).ToList(),
                ["adsPacks"] = u.AdsPacks.Select(PackJson).ToList(),
                ["freePacks"] = u.FreePacks.Select(FreePackJson).ToList(),
                ["freeHugePacks"] = u.FreeHugePacks.Select(FreePackJson).ToList(),
                ["tilePacks"] = u.TilePacks.Select(FreePackJson).ToList(),
                ["wealth"] = WealthJson(u),
                ["costumes"] = u.Costumes.Select(CostumeJson).ToList(),
                ["items"] = u.Items.Select(ItemJson).ToList(),
                ["quests"] = u.Quests.Select(QuestJson).ToList(),
                ["battleResults"] = BattleResultsJson(u),
                ["shopItemLimits"] = u.ShopItemLimits.Select(l => new { userNo = u.UserNo, tableNo = l.TableNo, count = l.Count, resetTime = Time(l.ResetTime) }).ToList(),
                ["shop"] = new Dictionary<string, object>
                {
                    ["cards"] = new object[0],
                    ["itemPacks"] = new object[0],
                    ["isSpecialItemPack"] = false,
                    ["specialItemPacks"] = new object[0],
                    ["isPromoted"] = false,
                    ["isItemExpired"] = false,
                },
                ["contents"] = new { on = new object[0], events = new object[0] },
            };
            foreach (var part in GetUserParts) part(u, d);
            return d;
        }

        #endregion

        // The client's data must be the version the download stand-in serves.
        static object GetUser(Req req)
        {
            string hashKey = req.Str("tableHashKey");
            if (string.IsNullOrEmpty(hashKey)) throw new ApiError(MainServerErrorCode.HashKeyRequired);
            if (hashKey != AssetRoutes.TableKey) throw new ApiError(MainServerErrorCode.DifferentHashKey);
            return UserJson(req.User);
        }

        #region Tutorial

        // Records the furthest step reached and gives that step's rewards (table 702: tutorialReward0..2 as
        // wealth types with their counts, tutorialSeasonPromotion as a tier); a step 702 doesn't hold is refused.
        static object TutorialComplete(Req req)
        {
            User u = req.User;
            int tableNo = req.Int("tableNo");
            var reply = new Dictionary<string, object>();
            Dictionary<string, string> row = Tables.Rows(702).FirstOrDefault(r => Tables.Int(r, "no") == tableNo);
            if (row == null) throw new ApiError(MainServerErrorCode.InvalidTutorialTableNo);
            if (tableNo > u.CompletedTutorial)
            {
                for (int i = 0; i < 3; i++)
                {
                    int type = Tables.Int(row, "tutorialReward" + i);
                    if (type > 0)
                        u.Wealth[type] = (u.Wealth.TryGetValue(type, out long had) ? had : 0) + Tables.Int(row, "tutorialRewardCount" + i);
                }
                int tier = Tables.Int(row, "tutorialSeasonPromotion");
                if (tier > u.Tier)
                {
                    u.Tier = tier;
                    u.MaxTier = Math.Max(u.MaxTier, tier);
                    reply["player"] = new { tier = u.Tier };
                }
            }
            u.CompletedTutorial = Math.Max(u.CompletedTutorial, tableNo);
            reply["wealth"] = WealthJson(u);
            return reply;
        }

        // The tutorial battle's result: counted among the user's battle results and toward the quests, its tiles
        // added to tilePoint.
        static object TutorialResult(Req req)
        {
            User u = req.User;
            int type = req.Int("type");
            BattleResult r = u.BattleResults.FirstOrDefault(b => b.BattleType == (int)BattleModeType.TutorialBattle && b.ResultType == type);
            if (r == null) u.BattleResults.Add(r = new BattleResult { BattleType = (int)BattleModeType.TutorialBattle, ResultType = type });
            r.Count++;
            Rewards.CountBattle(u, (int)BattleModeType.TutorialBattle, type == (int)GameResult.Win || type == (int)GameResult.CastleWin);
            u.TilePoint += Math.Max(0, req.Int("tilePoint"));
            return new Dictionary<string, object> { ["battleResults"] = BattleResultsJson(u), ["tilePoint"] = u.TilePoint, ["wealth"] = WealthJson(u), ["packs"] = new object[0] };
        }

        #endregion
    }
}

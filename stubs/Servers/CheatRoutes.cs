// Stand-in for the game's main server (port 8184), the cheat requests that test builds type into chat
// (FENNODEX.CheatManager): each changes the stored user and answers with the part it changed, in the keys
// CheatManager.ResponseCheat reads. Where the server would decide, the plainest choice: GetWealth adds (a
// negative quantity takes away, never below 0); every card of table 51 is given at level 1, with its rarity's
// maxCardValue (table 53) when asked, else one; costumes are the looks that table 58 links to an owned base
// card; a cheat pack goes to the first free slot (1..boosterPackSlotCount, as the booster page numbers them)
// with the shop row (table 801) of its pack type; the level's exp is the table 901 need; a quest reset starts
// every quest over.
using System;
using System.Collections.Generic;
using System.Linq;
using QUADABEX;

namespace Servers
{
    public static class CheatRoutes
    {
        public static void Register()
        {
            Http.Add(Http.Game, "cheat/wealth", Wealth);
            Http.Add(Http.Game, "cheat/card/all", CardAll);
            Http.Add(Http.Game, "cheat/costume/add", CostumeAdd);
            Http.Add(Http.Game, "cheat/emoticon/add/all", EmoticonAll);
            Http.Add(Http.Game, "cheat/tier/change", TierChange);
            Http.Add(Http.Game, "cheat/ladder_point/change", LadderPointChange);
            Http.Add(Http.Game, "cheat/level", Level);
            Http.Add(Http.Game, "cheat/pack", Pack);
            Http.Add(Http.Game, "cheat/pack/free/activate_time", req => FreePackTime(req, p => p.ActivateTime = Http.Now));
            Http.Add(Http.Game, "cheat/pack/free/open_time", req => FreePackTime(req, p => p.OpenTime = Http.Now));
            Http.Add(Http.Game, "cheat/quest/reset/all", QuestReset);
        }

        static object Wealth(Req req)
        {
            int type = req.Int("wealthType");
            if (!Enum.IsDefined(typeof(WealthType), type)) throw new ApiError(MainServerErrorCode.InvalidWealthType);
            req.User.Wealth.TryGetValue(type, out long had);
            req.User.Wealth[type] = Math.Max(0, had + req.Long("quantity"));
            return new { wealth = UserRoutes.WealthJson(req.User) };
        }

        static object CardAll(Req req)
        {
            User u = req.User;
            bool max = req.Bool("withMaxQuantity");
            foreach (Dictionary<string, string> row in Tables.Rows(51))
            {
                int tableNo = Tables.Int(row, "no");
                Card card = u.Cards.FirstOrDefault(c => c.TableNo == tableNo);
                if (card == null) u.Cards.Add(card = new Card { No = Store.NextNo(), TableNo = tableNo });
                int most = Tables.Int(Tables.Rows(53).FirstOrDefault(r => r["rarity"] == row["rarity"]), "maxCardValue", 1);
                card.Quantity = Math.Max(card.Quantity, max ? most : 1);
            }
            return new { cards = u.Cards.Select(UserRoutes.CardJson).ToList() };
        }

        static object CostumeAdd(Req req)
        {
            User u = req.User;
            foreach (Dictionary<string, string> row in Tables.Rows(58))
            {
                int tableNo = Tables.Int(row, "no"), baseCard = Tables.Int(row, "baseCardIndex");
                if (!u.Cards.Any(c => c.TableNo == baseCard)) continue;
                // Each look linked to a slot (specialSlotLinkN, specialUnitLinkN) but the base card's own is a costume.
                for (int i = 0; i < 10; i++)
                {
                    int look = Tables.Int(row, "specialUnitLink" + i, -1);
                    if (Tables.Int(row, "specialSlotLink" + i, -1) >= 0 && look > 0 && look != baseCard && !u.Costumes.Any(c => c.CardTableNo == look))
                        u.Costumes.Add(new Costume { TableNo = tableNo, CardTableNo = look, SlotIdx = -1 });
                }
            }
            return new { costumes = u.Costumes.Select(UserRoutes.CostumeJson).ToList() };
        }

        static object EmoticonAll(Req req)
        {
            User u = req.User;
            foreach (int tableNo in Tables.Rows(1201).Select(r => Tables.Int(r, "no")))
                if (!u.Emoticons.Any(e => e.TableNo == tableNo)) u.Emoticons.Add(new Emoticon { TableNo = tableNo });
            return new { emoticons = u.Emoticons.Select(e => new { tableNo = e.TableNo, used = e.Used }).ToList() };
        }

        static object Player(User u) => new { player = new { tier = u.Tier, ladderPoint = u.LadderPoint } };

        static object TierChange(Req req)
        {
            User u = req.User;
            u.Tier = req.Int("tier");
            if (req.Bool("changeMaxTier") || u.MaxTier < u.Tier) u.MaxTier = u.Tier;
            return Player(u);
        }

        static object LadderPointChange(Req req)
        {
            req.User.LadderPoint = req.Int("ladderPoint");
            return Player(req.User);
        }

        static object Level(Req req)
        {
            User u = req.User;
            u.Level = req.Int("level");
            u.Exp = Tables.Int(Tables.Rows(901).FirstOrDefault(r => Tables.Int(r, "no") == u.Level), "needExp");
            return new { level = u.Level, exp = u.Exp };
        }

        static object Pack(Req req)
        {
            User u = req.User;
            int type = req.Int("boosterPackType");
            int slots = Tables.Int(Tables.Init, "boosterPackSlotCount", 4);
            int idx = Enumerable.Range(1, slots).FirstOrDefault(i => u.Packs.All(p => p.Idx != i), -1);
            if (idx < 0) throw new ApiError(MainServerErrorCode.ClosedPackSlot);
            var pack = new Pack
            {
                No = Store.NextNo(),
                Idx = idx,
                TableNo = Tables.Int(Tables.Rows(801).FirstOrDefault(r => Tables.Int(r, "wealthType") == type), "no"),
                Tier = req.Int("tier"),
            };
            u.Packs.Add(pack);
            return new { pack = UserRoutes.PackJson(pack) };
        }

        static object FreePackTime(Req req, Action<Pack> change)
        {
            long no = req.Long("packNo");
            Pack pack = req.User.FreePacks.Concat(req.User.TilePacks).FirstOrDefault(p => p.No == no);
            if (pack == null) throw new ApiError(MainServerErrorCode.InvalidPackNo);
            change(pack);
            return new { freePack = UserRoutes.FreePackJson(pack) };
        }

        static object QuestReset(Req req)
        {
            foreach (Quest q in req.User.Quests)
            {
                q.Count = 0;
                q.IsComplete = false;
            }
            return new { quests = req.User.Quests.Select(UserRoutes.QuestJson).ToList() };
        }
    }
}

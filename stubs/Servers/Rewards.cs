// Stand-in for the game's main server: what the lobby's routes give and take (the shop, packs, quests and ads
// share it), read from the same tables the client loads. Where the server would decide, the plainest choice:
// a pack gives its tier's lowest gold and candy (402 gainGoldMin, gainCandyMin) and, for each rarity, its
// appearCardCount copies of the lowest-numbered unit card of that rarity (51); a reward of a card type picks
// the same way; user levels follow 901's needExp as totals; a finished battle counts toward the battle quests
// of its mode, and a win toward the win quests (a tutorial battle as a ladder one). No wealth cap is applied.
using System;
using System.Collections.Generic;
using System.Linq;
using QUADABEX;

namespace Servers
{
    // What one request gave, in the arrays the client reads back.
    public class Grant
    {
        public readonly List<object> Products = new List<object>(), FromPack = new List<object>();
        public readonly List<Item> Items = new List<Item>();
        public readonly List<Emoticon> Emoticons = new List<Emoticon>();
        public int PackTableNo;

        // The reply every reward shares: products, productsFromPack, appliedBuffs, wealth, items, emoticons, quests.
        public Dictionary<string, object> Reply(User u)
        {
            var d = new Dictionary<string, object>
            {
                ["products"] = Products,
                ["productsFromPack"] = FromPack,
                ["appliedBuffs"] = new int[0],
                ["wealth"] = UserRoutes.WealthJson(u),
                ["quests"] = u.Quests.Select(UserRoutes.QuestJson).ToList(),
            };
            if (Items.Count > 0) d["items"] = Items.Select(UserRoutes.ItemJson).ToList();
            if (Emoticons.Count > 0) d["emoticons"] = Emoticons.Select(e => new { tableNo = e.TableNo, used = e.Used }).ToList();
            return d;
        }
    }

    // Lobby state the shared User doesn't hold, kept by userNo.
    public class LobbyState
    {
        public readonly HashSet<int> OpenAdSlots = new HashSet<int>();
        public readonly Dictionary<int, int> ShopCardTableNo = new Dictionary<int, int>();   // shop card offer → card
        public readonly Dictionary<int, int> ShopBuyCount = new Dictionary<int, int>();      // shop offer → bought
        public int AdStarted, AdCardIdx;                                                              // ad shop item begun
        public bool Bound;
        public string FacebookId;

        static readonly Dictionary<long, LobbyState> s_all = new Dictionary<long, LobbyState>();

        public static LobbyState Of(User u)
        {
            if (!s_all.TryGetValue(u.UserNo, out LobbyState s)) s_all[u.UserNo] = s = new LobbyState();
            return s;
        }
    }

    public static class Rewards
    {
        const int DirectionCard = 1;    // the client's DirectionType.Card
        public const int QuestReplay = 9, QuestCardCollection = 5;    // the client's QuestTargetType

        // The quest types (the client's QuestTargetType) that a finished battle of a mode counts toward: every
        // battle, and every win (0: none).
        static readonly Dictionary<BattleModeType, int[]> s_battleQuests = new Dictionary<BattleModeType, int[]>
        {
            [BattleModeType.Ladder] = new[] { 10, 11 }, [BattleModeType.TutorialBattle] = new[] { 10, 11 },
            [BattleModeType.Plunder] = new[] { 14, 15 }, [BattleModeType.PlunderNormal] = new[] { 14, 15 },
            [BattleModeType.PlunderHard] = new[] { 14, 15 }, [BattleModeType.PlunderHell] = new[] { 14, 15 },
            [BattleModeType.KingdomBattle] = new[] { 17, 18 }, [BattleModeType.KingdomTeamBattle] = new[] { 17, 18 },
            [BattleModeType.FriendshipBattle] = new[] { 8, 0 }, [BattleModeType.KingdomFriendshipBattle] = new[] { 8, 0 },
        };

        public static Dictionary<string, string> Row(int table, int no) => Tables.Rows(table).FirstOrDefault(r => Tables.Int(r, "no") == no);

        public static long Wealth(User u, int type) => u.Wealth.TryGetValue(type, out long q) ? q : 0;

        public static void Spend(User u, int type, long amount)
        {
            if (Wealth(u, type) < amount) throw new ApiError(type == (int)WealthType.Gold ? MainServerErrorCode.NotEnoughGold : MainServerErrorCode.NotEnoughWealthQuantity);
            u.Wealth[type] = Wealth(u, type) - amount;
        }

        public static long NextMidnight => new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeMilliseconds();

        static object Product(long no, int wealthType, int directionType, long subValue, long delta) =>
            new { no, wealthType, directionType, subValue, deltaQuantity = delta };

        // A card a player can hold: the castle and guardian are no cards, a closed card (cardPublicType 2) is a costume's look.
        public static bool Holdable(Dictionary<string, string> r) => Tables.Int(r, "unitSummonType") != 2 && Tables.Int(r, "unitSummonType") != 3 && Tables.Int(r, "cardPublicType") != 2;

        // The lowest-numbered card of a rarity that a player can hold.
        public static int CardOfRarity(int rarity) => Tables.Rows(51)
            .Where(r => Tables.Int(r, "rarity") == rarity && Holdable(r))
            .Select(r => Tables.Int(r, "no")).DefaultIfEmpty(0).Min();

        public static Card GiveCard(User u, int tableNo, int count, List<object> into)
        {
            Card c = u.Cards.FirstOrDefault(k => k.TableNo == tableNo);
            if (c == null) u.Cards.Add(c = new Card { No = Store.NextNo(), TableNo = tableNo, Level = 1, SlotCount = 1 });
            c.Quantity += count;
            into.Add(Product(c.No, (int)WealthType.Card, DirectionCard, tableNo, count));
            return c;
        }

        static void GiveWealth(User u, int type, long count, List<object> into)
        {
            u.Wealth[type] = Wealth(u, type) + count;
            into.Add(Product(0, type, 0, 0, count));
        }

        // Gives shop item <no> (table 801) <count> times: gold and candy as wealth, a card (cardTableNo, or its
        // lowest of rarity 1), a buff or other timed item as an item, an emoticon, and a pack opened at once.
        public static void GiveShopItem(User u, int no, int count, Grant g, int cardTableNo = 0, bool fromPack = false)
        {
            Dictionary<string, string> row = Row(801, no);
            if (row == null) throw new ApiError(MainServerErrorCode.InvalidShopItemTableNo);
            int type = Tables.Int(row, "wealthType");
            long value = Tables.Int(row, "wealthValue") * (long)count;
            List<object> into = fromPack ? g.FromPack : g.Products;
            if (type == (int)WealthType.Gold || type == (int)WealthType.Candy)
                GiveWealth(u, type, value, into);
            else if (type == (int)WealthType.Card)
                GiveCard(u, cardTableNo > 0 ? cardTableNo : CardOfRarity(1), (int)value, into);
            else if (type == (int)WealthType.Buff)
                g.Items.Add(GiveBuff(u, no, Tables.Int(row, "wealthValue")));
            else if (type == (int)WealthType.Emoticon)
            {
                foreach (Dictionary<string, string> e in Tables.Rows(1201))
                    if (!u.Emoticons.Any(m => m.TableNo == Tables.Int(e, "no")))
                    {
                        var em = new Emoticon { TableNo = Tables.Int(e, "no") };
                        u.Emoticons.Add(em);
                        g.Emoticons.Add(em);
                        break;
                    }
            }
            else if (type > 99 && type < 199)
                for (int i = 0; i < count; i++) OpenPack(u, no, u.Tier, g);
        }

        // A buff (table 810) runs from now for buffContinueTime seconds; one item per buff row.
        static Item GiveBuff(User u, int shopItemNo, int buffNo)
        {
            Item it = u.Items.FirstOrDefault(i => i.TableNo == shopItemNo);
            if (it == null) u.Items.Add(it = new Item { No = Store.NextNo(), TableNo = shopItemNo });
            it.Quantity = 1;
            it.ExpireTime = Http.Now + Tables.Int(Row(810, buffNo), "buffContinueTime") * 1000L;
            it.NextAvailableTime = Http.Now;
            return it;
        }

        // Opens pack <shopItemNo> (table 801) for <tier>: its tierLink picks the 402 row.
        public static void OpenPack(User u, int shopItemNo, int tier, Grant g)
        {
            g.PackTableNo = shopItemNo;
            Dictionary<string, string> item = Row(801, shopItemNo);
            int tierPack = Tables.Int(item, "tierLink" + Math.Max(0, tier - 1), -1);
            if (tierPack < 0) tierPack = Tables.Int(item, "tierLink0", -1);
            Dictionary<string, string> pack = Row(402, tierPack);
            if (pack == null) return;
            if (Tables.Int(pack, "gainGoldMin") > 0) GiveWealth(u, (int)WealthType.Gold, Tables.Int(pack, "gainGoldMin"), g.FromPack);
            if (Tables.Int(pack, "gainCandyMin") > 0) GiveWealth(u, (int)WealthType.Candy, Tables.Int(pack, "gainCandyMin"), g.FromPack);
            for (int r = 0; r < 5; r++)
            {
                int count = Tables.Int(pack, "appearCardCount" + r), card = CardOfRarity(r + 1);
                if (count > 0 && card > 0) GiveCard(u, card, count, g.FromPack);
            }
        }

        // Adds exp; the level is the last 901 row whose needExp the total reaches.
        public static void AddExp(User u, int exp)
        {
            u.Exp += exp;
            u.Level = Tables.Rows(901).Where(r => Tables.Int(r, "needExp") <= u.Exp).Select(r => Tables.Int(r, "no")).DefaultIfEmpty(u.Level).Max();
        }

        // A quest the user has no record of, or a repeating one past its refresh time, stands at its first step
        // (601 beginDetailNo) with no count.
        public static Quest QuestOf(User u, int tableNo)
        {
            Quest q = u.Quests.FirstOrDefault(k => k.TableNo == tableNo);
            if (q != null && (q.NextRefreshTime == 0 || q.NextRefreshTime > Http.Now)) return q;
            u.Quests.Remove(q);
            Dictionary<string, string> row = Row(601, tableNo);
            if (row == null) throw new ApiError(MainServerErrorCode.InvalidQuestTableNo);
            u.Quests.Add(q = new Quest { TableNo = tableNo, DetailTableNo = Tables.Int(row, "beginDetailNo") });
            return q;
        }

        public static void RefreshQuests(User u)
        {
            foreach (Quest q in u.Quests.Where(k => k.NextRefreshTime > 0 && k.NextRefreshTime <= Http.Now).ToList()) QuestOf(u, q.TableNo);
        }

        // Counts one more toward every open quest whose target (601 questTargetType) is <target>.
        public static void CountQuest(User u, int target)
        {
            foreach (Dictionary<string, string> row in Tables.Rows(601).Where(r => Tables.Int(r, "questTargetType") == target))
            {
                Quest q = QuestOf(u, Tables.Int(row, "no"));
                if (!q.IsComplete) q.Count++;
            }
        }

        // Counts a finished battle of <mode> (BattleModeType), and a win, toward the quests of its types.
        public static void CountBattle(User u, int mode, bool won)
        {
            if (!s_battleQuests.TryGetValue((BattleModeType)mode, out int[] types)) return;
            CountQuest(u, types[0]);
            if (won && types[1] > 0) CountQuest(u, types[1]);
        }
    }
}

// Stand-in for the game's servers: the one in-memory store every part shares (users by userNo, later kingdoms
// and rooms). Everything in it is read and changed under Store.Lock; HTTP handlers already run inside it.
// A new user starts with the plainest state the client accepts: the starting values of table 902 (InitTable:
// gold, candy, tier, ladder points, the initial cards) and every deck holding those cards.
using System;
using System.Collections.Generic;
using System.Linq;
using QUADABEX;

namespace Servers
{
    public class Card { public long No; public int TableNo; public int Level = 1; public int Quantity; public int SlotCount; }
    public class DeckCard { public long CardNo; }
    public class Deck { public int Idx; public List<DeckCard> Cards = new List<DeckCard>(); }
    public class Pack { public long No; public int Idx; public int TableNo; public int Tier; public bool Unlocked; public bool OpenTimeReduced; public long OpenTime; public long ActivateTime; public bool Closed; }
    public class Emoticon { public int TableNo; public bool Used; }
    public class Costume { public int TableNo; public int CardTableNo; public int SlotIdx; }
    public class Item { public long No; public int TableNo; public long Quantity; public long ExpireTime; public long NextAvailableTime; }
    public class Quest { public int TableNo; public int DetailTableNo; public int Count; public bool IsComplete; public long NextRefreshTime; }
    public class BattleResult { public int BattleType; public int ResultType; public int Count; }
    public class ShopItemLimit { public int TableNo; public int Count; public long ResetTime; public long NextAdTime; }

    public class User
    {
        public long UserNo;
        public string Id;                 // the guest id of signin/guest, or the platform's id
        public string Nick = "";
        public string Key;
        public readonly HashSet<string> OldKeys = new HashSet<string>();
        public int Level = 1, Exp, Tier, MaxTier, LadderPoint, Season, TilePoint, SelectedDeckIdx, CompletedTutorial;
        public bool EnablePush = true, BindedToFacebook;
        public long KingdomNo, KingdomWithdrawTime;
        public readonly Dictionary<int, long> Wealth = new Dictionary<int, long>();   // WealthType → quantity
        public readonly List<Card> Cards = new List<Card>();
        public readonly List<Deck> Decks = new List<Deck>();
        public readonly List<Pack> Packs = new List<Pack>(), AdsPacks = new List<Pack>(), FreePacks = new List<Pack>(),
            FreeHugePacks = new List<Pack>(), TilePacks = new List<Pack>();
        public readonly List<Emoticon> Emoticons = new List<Emoticon>();
        public readonly List<Costume> Costumes = new List<Costume>();
        public readonly List<Item> Items = new List<Item>();
        public readonly List<Quest> Quests = new List<Quest>();
        public readonly List<BattleResult> BattleResults = new List<BattleResult>();
        public readonly List<ShopItemLimit> ShopItemLimits = new List<ShopItemLimit>();

        public long Gold { get => Wealth.TryGetValue((int)WealthType.Gold, out long g) ? g : 0; set => Wealth[(int)WealthType.Gold] = value; }
    }

    public static class Store
    {
        public static readonly object Lock = new object();
        public static readonly Dictionary<long, User> Users = new Dictionary<long, User>();
        public static readonly Dictionary<long, Kingdom> Kingdoms = new Dictionary<long, Kingdom>();   // by kingdomNo (Kingdom.cs)
        static long s_nextUserNo = 10000, s_nextNo = 1;

        // A fresh number for a user's card, pack or item (unique across the store).
        public static long NextNo() => s_nextNo++;

        public static string NewKey() => Guid.NewGuid().ToString("N");

        public static User ById(string id) => id == null ? null : Users.Values.FirstOrDefault(u => u.Id == id);

        public static User ByNick(string nick) => string.IsNullOrEmpty(nick) ? null : Users.Values.FirstOrDefault(u => string.Equals(u.Nick, nick, StringComparison.OrdinalIgnoreCase));

        public static User NewUser(string id)
        {
            Dictionary<string, string> init = Tables.Init;
            var u = new User { UserNo = s_nextUserNo++, Id = id };
            u.Tier = u.MaxTier = Tables.Int(init, "initTier", 1);
            u.LadderPoint = Tables.Int(init, "initLadderPoint");
            u.Wealth[(int)WealthType.Gold] = Tables.Int(init, "initGold");
            u.Wealth[(int)WealthType.Candy] = Tables.Int(init, "initCandy");
            for (int i = 0; init != null && init.ContainsKey("initUnitNo" + i); i++)
            {
                int tableNo = Tables.Int(init, "initUnitNo" + i, -1);
                if (tableNo > 0)
                    u.Cards.Add(new Card { No = NextNo(), TableNo = tableNo, Level = Tables.Int(init, "initUnitLevel" + i, 1), Quantity = Tables.Int(init, "initUnitQuantity" + i) });
            }
            int deckSize = Tables.Int(init, "deckCount", 8);
            // The client numbers decks from 1 (its deck tabs run 1..deckListCount).
            u.SelectedDeckIdx = 1;
            for (int d = 1; d <= Tables.Int(init, "deckListCount", 1); d++)
                u.Decks.Add(new Deck { Idx = d, Cards = u.Cards.Take(deckSize).Select(c => new DeckCard { CardNo = c.No }).ToList() });
            Users[u.UserNo] = u;
            return u;
        }

        // Issues a new session key; the user's earlier keys answer KeyExpired from then on.
        public static void IssueKey(User u)
        {
            if (u.Key != null) u.OldKeys.Add(u.Key);
            u.Key = NewKey();
        }

        // The shared check of every game request: userNo and key must name a user's current key.
        public static User CheckKey(Req req)
        {
            if (!req.Has("userNo")) throw new ApiError(MainServerErrorCode.UserNoRequired);
            if (string.IsNullOrEmpty(req.Str("key"))) throw new ApiError(MainServerErrorCode.KeyRequired);
            if (!Users.TryGetValue(req.Long("userNo"), out User u)) throw new ApiError(MainServerErrorCode.InvalidUserNo);
            string key = req.Str("key");
            if (u.Key == key) return u;
            throw new ApiError(u.OldKeys.Contains(key) ? MainServerErrorCode.KeyExpired : MainServerErrorCode.InvalidKey);
        }
    }
}

// Stand-in for the game's main server (port 8184), the shop: the offers (user/shop, and get_user's shop, limits
// and starting packs), shop/buy, and the cash side (shop/token, shop/cash/provide) that billing's verified orders
// (BillingRoutes) pay for. Where the server would decide, the plainest choice the client accepts: every 802 offer
// is on sale (the 804 card offers as the lowest-numbered card of their rarity), with no expiry and a refresh at
// midnight; a card costs what the client shows (wealthValue + cardIncrease per copy already bought) up to
// repeatCount copies; a cash (999) offer is never sold for nothing: shop/buy refuses it (CantBuyDirectly) and
// only shop/cash/provide gives it, once, for a verified order; each limited 801 item (limitType > 0) has a
// count that starts at 0 and resets at its reset time (midnight).
using System;
using System.Collections.Generic;
using System.Linq;
using QUADABEX;

namespace Servers
{
    public static class ShopRoutes
    {
        const int WatchAdvertisement = 4;    // the client's ShopLimitType

        public class Order { public string Id, Token, Sku, TransactionId; public long UserNo; public int TableNo; public bool Verified, Provided; }

        public static readonly Dictionary<string, Order> Tokens = new Dictionary<string, Order>(), Orders = new Dictionary<string, Order>();

        public static void Register()
        {
            Tokens.Clear();
            Orders.Clear();
            UserRoutes.GetUserParts.Add(UserParts);
            Http.Add(Http.Game, "user/shop", r => new { shop = ShopJson(r.User), shopItemLimits = LimitsJson(r.User) });
            Http.Add(Http.Game, "shop/buy", Buy);
            Http.Add(Http.Game, "shop/token", Token);
            Http.Add(Http.Game, "shop/cash/provide", Provide);
        }

        static void UserParts(User u, Dictionary<string, object> d)
        {
            PackRoutes.GiveStartingPacks(u);
            d["freePacks"] = u.FreePacks.Select(UserRoutes.FreePackJson).ToList();
            d["freeHugePacks"] = u.FreeHugePacks.Select(UserRoutes.FreePackJson).ToList();
            d["tilePacks"] = u.TilePacks.Select(UserRoutes.FreePackJson).ToList();
            d["shop"] = ShopJson(u);
            d["shopItemLimits"] = LimitsJson(u);
        }

        #region Offers and limits

        public static Dictionary<string, string> ShopCardAt(int idx) => idx >= 1 && idx <= Tables.Rows(804).Count ? Tables.Rows(804)[idx - 1] : null;

        static int CardOffer(User u, int tableNo) =>
            LobbyState.Of(u).ShopCardTableNo.TryGetValue(tableNo, out int card) ? card : Rewards.CardOfRarity(Tables.Int(Rewards.Row(804, tableNo), "shopCardRarityData"));

        static int Bought(User u, int tableNo) => LobbyState.Of(u).ShopBuyCount.TryGetValue(tableNo, out int n) ? n : 0;

        static object OfferJson(User u, int tableNo, int idx = 0)
        {
            var d = new Dictionary<string, object>
            {
                ["tableNo"] = tableNo, ["buyCount"] = Bought(u, tableNo), ["accumulatedBuyCount"] = Bought(u, tableNo),
                ["nextRefreshTime"] = Rewards.NextMidnight.ToString(), ["endExposeTime"] = "",
            };
            if (idx > 0)
            {
                d["idx"] = idx;
                d["cardTableNo"] = CardOffer(u, tableNo);
            }
            return d;
        }

        public static object ShopJson(User u)
        {
            List<int> cards = Tables.Rows(804).Select(r => Tables.Int(r, "no")).ToList();
            return new Dictionary<string, object>
            {
                // A rarity with no card in the tables has no card offer.
                ["cards"] = cards.Select((no, i) => OfferJson(u, no, i + 1)).Where(o => (int)((Dictionary<string, object>)o)["cardTableNo"] > 0).ToList(),
                ["itemPacks"] = Tables.Rows(802).Select(r => Tables.Int(r, "no")).Where(no => !cards.Contains(no)).Select(no => OfferJson(u, no)).ToList(),
                ["isSpecialItemPack"] = false,
                ["specialItemPacks"] = new object[0],
                ["isPromoted"] = false,
                ["isItemExpired"] = false,
            };
        }

        // The card reset ad moves shop card <idx> to the next card of its rarity and clears its count.
        public static object ResetShopCard(User u, int idx)
        {
            Dictionary<string, string> offer = ShopCardAt(idx) ?? throw new ApiError(MainServerErrorCode.InvalidShopCardIdx);
            int tableNo = Tables.Int(offer, "no"), current = CardOffer(u, tableNo);
            List<int> same = Tables.Rows(51).Where(r => Tables.Int(r, "rarity") == Tables.Int(offer, "shopCardRarityData") && Rewards.Holdable(r))
                .Select(r => Tables.Int(r, "no")).OrderBy(n => n).ToList();
            LobbyState.Of(u).ShopCardTableNo[tableNo] = same.FirstOrDefault(n => n > current) is int next && next > 0 ? next : same.FirstOrDefault();
            LobbyState.Of(u).ShopBuyCount.Remove(tableNo);
            return OfferJson(u, tableNo, idx);
        }

        public static ShopItemLimit LimitOf(User u, int tableNo)
        {
            ShopItemLimit l = u.ShopItemLimits.FirstOrDefault(k => k.TableNo == tableNo);
            if (l == null) u.ShopItemLimits.Add(l = new ShopItemLimit { TableNo = tableNo, ResetTime = Rewards.NextMidnight });
            if (l.ResetTime <= Http.Now)
            {
                l.Count = 0;
                l.ResetTime = Rewards.NextMidnight;
            }
            return l;
        }

        // An ad limit (801 limitType WatchAdvertisement) counts until midnight too, but the client reads its
        // resetTime as the time the next ad may be watched.
        static bool IsAdLimit(int tableNo) => Tables.Int(Rewards.Row(801, tableNo), "limitType") == WatchAdvertisement;

        public static object LimitsJson(User u)
        {
            foreach (Dictionary<string, string> row in Tables.Rows(801).Where(r => Tables.Int(r, "limitType") > 0)) LimitOf(u, Tables.Int(row, "no"));
            return u.ShopItemLimits.Select(l => new
            {
                userNo = u.UserNo, tableNo = l.TableNo, count = l.Count,
                resetTime = (IsAdLimit(l.TableNo) ? Math.Max(l.NextAdTime, Http.Now) : l.ResetTime).ToString(),
            }).ToList();
        }

        #endregion

        #region Buying

        static Dictionary<string, string> OfferRow(int tableNo) => Rewards.Row(802, tableNo) ?? throw new ApiError(MainServerErrorCode.InvalidShopItemPackTableNo);

        // Gives offer <tableNo> (its shopItemLink items) and counts it bought.
        static Dictionary<string, object> Give(User u, int tableNo, int count, int cardTableNo)
        {
            Dictionary<string, string> offer = OfferRow(tableNo);
            var g = new Grant();
            for (int i = 0; i < 4; i++)
            {
                int item = Tables.Int(offer, "shopItemLink" + i, -1);
                if (item > 0) Rewards.GiveShopItem(u, item, Tables.Int(offer, "shopItemCount" + i, 1) * count, g, cardTableNo);
            }
            LobbyState.Of(u).ShopBuyCount[tableNo] = Bought(u, tableNo) + count;
            Dictionary<string, object> reply = g.Reply(u);
            int idx = Tables.Rows(804).FindIndex(r => Tables.Int(r, "no") == tableNo) + 1;
            reply["shop"] = idx > 0 ? (object)new { cards = new[] { OfferJson(u, tableNo, idx) } } : new { itemPacks = new[] { OfferJson(u, tableNo) } };
            return reply;
        }

        static object Buy(Req req)
        {
            User u = req.User;
            int tableNo = req.Int("tableNo"), count = req.Has("count") ? req.Int("count") : 1;
            Dictionary<string, string> offer = OfferRow(tableNo);
            int type = Tables.Int(offer, "wealthType"), price = Tables.Int(offer, "wealthValue"), cardTableNo = 0;
            if (type == (int)WealthType.Cash) throw new ApiError(MainServerErrorCode.CantBuyDirectly);
            if (count < 1) throw new ApiError(MainServerErrorCode.CountRequired);
            long cost = (long)price * count;
            if (Rewards.Row(804, tableNo) != null)
            {
                cardTableNo = CardOffer(u, tableNo);
                if (req.Int("cardTableNo") != cardTableNo) throw new ApiError(MainServerErrorCode.DifferentCardTableNo);
                int bought = Bought(u, tableNo);
                if (bought + count > Tables.Int(offer, "repeatCount")) throw new ApiError(MainServerErrorCode.ItemLimitReached);
                cost = Enumerable.Range(bought, count).Sum(i => (long)price + Tables.Int(offer, "cardIncrease") * i);
            }
            Rewards.Spend(u, type, cost);
            return Give(u, tableNo, count, cardTableNo);
        }

        // A purchase begins with a token for a cash offer.
        static object Token(Req req)
        {
            int tableNo = req.Int("tableNo");
            if (Tables.Int(OfferRow(tableNo), "wealthType") != (int)WealthType.Cash) throw new ApiError(MainServerErrorCode.CantNotBuyUsingCash);
            var o = new Order { Token = Store.NewKey(), UserNo = req.User.UserNo, TableNo = tableNo, Sku = OfferRow(tableNo)["iAPProductID"] };
            Tokens[o.Token] = o;
            return new { token = o.Token };
        }

        static object Provide(Req req)
        {
            if (!Orders.TryGetValue(req.Str("orderID") ?? "", out Order o) || o.UserNo != req.User.UserNo || !o.Verified || o.Provided)
                throw new ApiError(MainServerErrorCode.InvalidOrderID);
            o.Provided = true;
            Dictionary<string, object> reply = Give(req.User, o.TableNo, 1, 0);
            reply["tableNo"] = o.TableNo;
            return reply;
        }

        #endregion
    }
}

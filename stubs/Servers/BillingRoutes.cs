// Stand-in for the game's billing server (port 8183): order/id turns a shop/token into an order for the token's
// store product, order/id/restore issues a fresh order for the user's unpaid order of a product, and verify pays
// an order only for a receipt of that product with a transaction not seen before. Nothing is paid otherwise: the
// store's receipt is the only proof taken (no store is asked), and an order is provided once (ShopRoutes).
using System.Linq;
using System.Text.Json;
using QUADABEX;

namespace Servers
{
    public static class BillingRoutes
    {
        public static void Register()
        {
            Http.Add(Http.Billing, "order/id", OrderId);
            Http.Add(Http.Billing, "order/id/restore", Restore);
            Http.Add(Http.Billing, "verify", Verify);
        }

        static object NewOrder(ShopRoutes.Order from)
        {
            var o = new ShopRoutes.Order { Id = Store.NewKey(), Token = from.Token, UserNo = from.UserNo, TableNo = from.TableNo, Sku = from.Sku };
            ShopRoutes.Orders[o.Id] = o;
            return new { orderID = o.Id };
        }

        static object OrderId(Req req)
        {
            if (!ShopRoutes.Tokens.TryGetValue(req.Str("token") ?? "", out ShopRoutes.Order t) || t.UserNo != req.User.UserNo || t.Sku != req.Str("sku"))
                throw new ApiError(MainServerErrorCode.InvalidOrderID);
            ShopRoutes.Tokens.Remove(t.Token);
            return NewOrder(t);
        }

        static object Restore(Req req)
        {
            ShopRoutes.Order o = ShopRoutes.Orders.Values.LastOrDefault(k => k.UserNo == req.User.UserNo && k.Sku == req.Str("sku") && !k.Verified)
                ?? throw new ApiError(MainServerErrorCode.InvalidOrderID);
            ShopRoutes.Orders.Remove(o.Id);
            return NewOrder(o);
        }

        // The receipt is the store's payload: {"productId","transactionId"}.
        static object Verify(Req req)
        {
            string transaction = req.Str("transactionID");
            if (!ShopRoutes.Orders.TryGetValue(req.Str("orderID") ?? "", out ShopRoutes.Order o) || o.UserNo != req.User.UserNo || o.Verified
                || string.IsNullOrEmpty(transaction) || ShopRoutes.Orders.Values.Any(k => k.TransactionId == transaction))
                throw new ApiError(MainServerErrorCode.InvalidOrderID);
            using (JsonDocument receipt = JsonDocument.Parse(req.Str("receipt") ?? "{}"))
                if (!receipt.RootElement.TryGetProperty("productId", out JsonElement sku) || sku.GetString() != o.Sku
                    || !receipt.RootElement.TryGetProperty("transactionId", out JsonElement id) || id.GetString() != transaction)
                    throw new ApiError(MainServerErrorCode.InvalidOrderID);
            o.Verified = true;
            o.TransactionId = transaction;
            return new { orderID = o.Id };
        }
    }
}

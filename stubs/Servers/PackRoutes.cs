// Stand-in for the game's main server (port 8184), the booster packs and rewarded ads: the slot packs and the ad
// slot's pack (pack/unlock|open, ads/pack/unlock|open), the free, huge-free and tile ("winner") packs
// (pack/free[/huge]/unlock|open, pack/winner/unlock|open), and ads/start, ads/reward. Where the server would
// decide, the plainest choice the client accepts: a slot pack unlocks for its 801 gainCoolTime and opens early
// for the candy the client shows (902 boosterRightOffOpenCandy per started boosterRightOffOpenTime minutes); a
// free or tile pack is ready again gainCoolTime after it opens; a tile pack costs the tier's 301
// needTilePointForReward tile points; every user holds one free, one huge-free and one tile pack; an ad counts
// toward its own 801 limit and the daily total (73) until midnight, and the next ad of a limit waits its
// gainCoolTime after the last; an ad pack (70) gives the free pack's (100) contents, an ad slot (71) opens the
// ad slots, a card reset (72) moves the shop card to the next card of its rarity.
using System;
using System.Collections.Generic;
using System.Linq;
using QUADABEX;

namespace Servers
{
    public static class PackRoutes
    {
        const int FreePack = 100, FreeHugePack = 101, TilePack = 102, AdPack = 70, AdSlot = 71, AdCardReset = 72, AdDailyTotal = 73;

        public static void Register()
        {
            Http.Add(Http.Game, "pack/unlock", r => new { pack = UserRoutes.PackJson(Unlock(r.User, SlotPack(r.User.Packs, r))) });
            Http.Add(Http.Game, "pack/open", r => OpenSlot(r, r.User.Packs));
            Http.Add(Http.Game, "ads/pack/unlock", r => new { adsPacks = new[] { UserRoutes.PackJson(Unlock(r.User, SlotPack(r.User.AdsPacks, r))) } });
            Http.Add(Http.Game, "ads/pack/open", r => OpenSlot(r, r.User.AdsPacks));
            Http.Add(Http.Game, "pack/free/unlock", r => new { freePacks = UserRoutes.FreePackJson(Unlock(r.User, SlotPack(r.User.FreePacks, r))) });
            Http.Add(Http.Game, "pack/free/open", r => OpenFree(r, r.User.FreePacks, "freePacks"));
            Http.Add(Http.Game, "pack/free/huge/unlock", r => new { freeHugePacks = UserRoutes.FreePackJson(Unlock(r.User, SlotPack(r.User.FreeHugePacks, r))) });
            Http.Add(Http.Game, "pack/free/huge/open", r => OpenFree(r, r.User.FreeHugePacks, "freeHugePacks"));
            Http.Add(Http.Game, "pack/winner/unlock", r => new { tilePacks = UserRoutes.FreePackJson(Unlock(r.User, SlotPack(r.User.TilePacks, r))) });
            Http.Add(Http.Game, "pack/winner/open", OpenTile);
            Http.Add(Http.Game, "ads/start", AdsStart);
            Http.Add(Http.Game, "ads/reward", AdsReward);
        }

        static long CoolTime(int shopItemNo) => Tables.Int(Rewards.Row(801, shopItemNo), "gainCoolTime") * 1000L;

        // The starting packs get_user shows: one of each free kind, ready now.
        public static void GiveStartingPacks(User u)
        {
            if (u.FreePacks.Count == 0) u.FreePacks.Add(new Pack { No = Store.NextNo(), TableNo = FreePack, ActivateTime = Http.Now });
            if (u.FreeHugePacks.Count == 0) u.FreeHugePacks.Add(new Pack { No = Store.NextNo(), TableNo = FreeHugePack, ActivateTime = Http.Now });
            if (u.TilePacks.Count == 0) u.TilePacks.Add(new Pack { No = Store.NextNo(), TableNo = TilePack, ActivateTime = Http.Now });
        }

        #region Packs

        static Pack SlotPack(List<Pack> packs, Req req) => packs.FirstOrDefault(p => p.No == req.Long("packNo")) ?? throw new ApiError(MainServerErrorCode.InvalidPackNo);

        // One slot pack unlocks at a time.
        static Pack Unlock(User u, Pack p)
        {
            if (p.Unlocked) throw new ApiError(MainServerErrorCode.AlreadyUnlockedPack);
            if (u.Packs.Contains(p) && u.Packs.Any(o => o.Unlocked && o.OpenTime > Http.Now)) throw new ApiError(MainServerErrorCode.OtehrPackUnlocked);
            p.Unlocked = true;
            p.OpenTime = Http.Now + CoolTime(p.TableNo);
            return p;
        }

        static object OpenSlot(Req req, List<Pack> packs)
        {
            User u = req.User;
            Pack p = SlotPack(packs, req);
            long left = Math.Max(0, p.Unlocked ? p.OpenTime - Http.Now : CoolTime(p.TableNo));
            if (req.Bool("useCandy"))
            {
                double unit = Tables.Int(Tables.Init, "boosterRightOffOpenTime", 1);
                Rewards.Spend(u, (int)WealthType.Candy, (long)Math.Ceiling(left / 60000.0 / unit) * Tables.Int(Tables.Init, "boosterRightOffOpenCandy"));
            }
            else if (!p.Unlocked) throw new ApiError(MainServerErrorCode.NotUnlockedPack);
            else if (left > 0) throw new ApiError(MainServerErrorCode.NotBeenOpenTimeYet);
            var g = new Grant();
            Rewards.OpenPack(u, p.TableNo, p.Tier, g);
            packs.Remove(p);
            if (packs == u.AdsPacks) LobbyState.Of(u).OpenAdSlots.Remove(p.Idx);
            Dictionary<string, object> reply = g.Reply(u);
            reply["packNo"] = p.TableNo;
            if (packs == u.AdsPacks) reply["shopItemLimits"] = ShopRoutes.LimitsJson(u);
            return reply;
        }

        // Opens the free pack and starts its wait for the next one.
        static Dictionary<string, object> OpenFreePack(User u, Pack p, List<Pack> packs, string key)
        {
            if (p.ActivateTime > Http.Now) throw new ApiError(MainServerErrorCode.NotActivatedYet);
            var g = new Grant();
            Rewards.OpenPack(u, p.TableNo, u.Tier, g);
            p.Unlocked = false;
            p.ActivateTime = Http.Now + CoolTime(p.TableNo);
            Dictionary<string, object> reply = g.Reply(u);
            reply["tableNo"] = p.TableNo;
            reply[key] = packs.Select(UserRoutes.FreePackJson).ToList();
            return reply;
        }

        static object OpenFree(Req req, List<Pack> packs, string key) => OpenFreePack(req.User, SlotPack(packs, req), packs, key);

        static object OpenTile(Req req)
        {
            User u = req.User;
            Pack p = SlotPack(u.TilePacks, req);
            int need = Tables.Int(Tables.Rows(301).FirstOrDefault(r => Tables.Int(r, "ladderTier") == u.Tier), "needTilePointForReward");
            if (u.TilePoint < need) throw new ApiError(MainServerErrorCode.NotEnoughTilePoint);
            Dictionary<string, object> reply = OpenFreePack(u, p, u.TilePacks, "tilePacks");
            u.TilePoint -= need;
            reply["tilePoint"] = u.TilePoint;
            return reply;
        }

        #endregion

        #region Ads

        // The limits an ad counts toward: its own, the daily total, and for a card reset the card's rarity (804).
        static IEnumerable<int> AdLimits(User u, int ad, int shopCardIdx)
        {
            yield return ad;
            yield return AdDailyTotal;
            if (ad == AdCardReset && ShopRoutes.ShopCardAt(shopCardIdx) is Dictionary<string, string> card)
                yield return Tables.Int(card, "advertisementRarityLimitLink");
        }

        // An ad is refused past its limits' counts and before their next ad time.
        static void CheckAdLimits(User u, int ad, int shopCardIdx)
        {
            foreach (int limit in AdLimits(u, ad, shopCardIdx))
            {
                ShopItemLimit l = ShopRoutes.LimitOf(u, limit);
                if (l.Count >= Tables.Int(Rewards.Row(801, limit), "ableToGainCount")) throw new ApiError(MainServerErrorCode.ItemLimitReached);
                if (l.NextAdTime > Http.Now) throw new ApiError(MainServerErrorCode.NotAvailableThisTime);
            }
        }

        static object AdsStart(Req req)
        {
            User u = req.User;
            int ad = req.Int("adsTableNo");
            if (Rewards.Row(801, ad) == null) throw new ApiError(MainServerErrorCode.InvalidShopItemTableNo);
            CheckAdLimits(u, ad, req.Int("shopCardIdx"));
            LobbyState s = LobbyState.Of(u);
            s.AdStarted = ad;
            s.AdCardIdx = req.Int("shopCardIdx");
            return new { };
        }

        // Only the ad begun with ads/start is rewarded, once.
        static object AdsReward(Req req)
        {
            User u = req.User;
            LobbyState s = LobbyState.Of(u);
            int ad = req.Int("adsTableNo");
            if (s.AdStarted != ad) throw new ApiError(MainServerErrorCode.NotAvailableThisTime);
            CheckAdLimits(u, ad, s.AdCardIdx);
            s.AdStarted = 0;
            foreach (int limit in AdLimits(u, ad, s.AdCardIdx))
            {
                ShopItemLimit l = ShopRoutes.LimitOf(u, limit);
                l.Count++;
                l.NextAdTime = Http.Now + CoolTime(limit);
            }
            var g = new Grant();
            Dictionary<string, object> reply;
            if (ad == AdPack)
            {
                Rewards.OpenPack(u, FreePack, u.Tier, g);
                reply = g.Reply(u);
                reply["tableNo"] = FreePack;
            }
            else
            {
                reply = g.Reply(u);
                if (ad == AdSlot)
                {
                    int slots = Tables.Int(Tables.Init, "advertisementPackSlotCount", 1);
                    for (int i = 1; i <= slots; i++) s.OpenAdSlots.Add(i);
                    reply["adsPacks"] = s.OpenAdSlots.Select(i => new { idx = i, closed = false }).ToList();
                }
                else if (ad == AdCardReset)
                    reply["shop"] = new { cards = new[] { ShopRoutes.ResetShopCard(u, s.AdCardIdx) } };
            }
            reply["isSkipped"] = false;
            reply["shopItemLimits"] = ShopRoutes.LimitsJson(u);
            return reply;
        }

        #endregion
    }
}

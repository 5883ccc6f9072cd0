extern alias servers;
using System;
using System.Linq;
using System.Reflection;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Pack = servers::Servers.Pack;
using Store = servers::Servers.Store;

namespace Game.Tests
{
    // The booster page's packs and rewarded ads through GameInfoNetManager and AdManager, and the
    // test builds' pack and costume cheats.
    public class LobbyPackTests : LobbyTestBase
    {
        static ulong AddSlotPack(servers::Servers.User u, int idx)
        {
            var p = new Pack { No = Store.NextNo(), Idx = idx, TableNo = 104, Tier = 1 };
            u.Packs.Add(p);
            return (ulong)p.No;
        }

        // A won pack is unlocked, which starts its 801 cool time and the booster page's unlock push (1501 row 4,
        // naming the pack), and opened early for the candy the page shows; the free and tile packs open too. Each
        // pack's tier contents (402 row 1: 10 gold, 1 candy, 3 rarity-1 and 1 rarity-2 cards) land in the storage.
        [Fact]
        public void PacksOpenIntoTheStorage()
        {
            ulong packNo = 0;
            LobbySession.LogIn(u =>
            {
                packNo = AddSlotPack(u, 1);
                u.TilePoint = 10;
            });
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            StorageUser storage = StorageUser.instance;
            CardData fighter = storage.GetCardDataByOriginTableNo(1);

            TimeSpan wait = TimeSpan.Zero;
            bool pushed = false;
            net.RequestBoosterPackUnlock(packNo, data =>
            {
                storage.SetBoosterPackData(data);
                wait = Util.ConvertUnixTimeToDateTime(data.openTime) - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
                pushed = FENNODEXUtil.AddLocalPushData(4, (int)wait.TotalMilliseconds, TableShopItem.GetData(data.tableNo).name);
            });
            LobbySession.Settle();
            Assert.True(storage.GetBoosterPackData(1).isUnlocked);
            Assert.True(pushed);
            Assert.InRange(wait.TotalSeconds, 1, TableShopItem.GetData(104).gainCoolTime + 1);
            int cost = FENNODEXUtil.GetPackImmediatelyOpenCost(wait.TotalMinutes);

            int opened = 0;
            net.RequestBoosterPackOpen(packNo, true, (tableNo, products, fromPack, buffs) =>
            {
                Assert.Equal(104, tableNo);
                Assert.Equal(4, fromPack.Count);
                storage.RemoveBoosterPack(1);
                opened++;
            });
            LobbySession.Settle();
            Assert.Equal(4, fighter.quantity);
            Assert.Equal(2, storage.GetCardDataByOriginTableNo(5).quantity);
            Assert.Equal(1010UL, storage.gold);
            // Paid, and no more than the page showed (the server counts the time left a moment later).
            Assert.InRange(storage.candy, 101UL - (ulong)cost, 100UL);

            net.RequestFreeBoosterPackOpen(storage.freePackDictionary.Keys.First(), (tableNo, products, fromPack, buffs) => opened++);
            LobbySession.Settle();
            net.RequestTileBoosterPackOpen(storage.tileBoosterPackDictionary.Keys.First(), (tableNo, products, fromPack, buffs) => opened++);
            LobbySession.Settle();
            Assert.Equal(3, opened);
            Assert.Equal(10, fighter.quantity);
            Assert.Equal(0, storage.tilePoint);
            Assert.Equal(1030UL, storage.gold);
        }

        // A locked pack opens only for candy; without it the server refuses and the slot keeps it.
        [Fact]
        public void LockedPackOpensOnlyForCandy()
        {
            ulong packNo = 0;
            LobbySession.LogIn(u => packNo = AddSlotPack(u, 1));

            GSingleton<GameInfoNetManager>.instance.RequestBoosterPackOpen(packNo, false, (tableNo, products, fromPack, buffs) => Assert.Fail("opened"));
            LobbySession.Settle();

            LobbySession.AssertRefused(MainServerErrorCode.NotUnlockedPack);
            Assert.Equal(1000UL, StorageUser.instance.gold);
            lock (Store.Lock) Assert.Single(LobbySession.ServerUser.Packs);
        }

        // With every slot full the main view warns before a battle, and the battle starts only when the
        // player goes on.
        [Fact]
        public void FullPackSlotsWarnBeforeABattle()
        {
            LobbySession.LogIn(u =>
            {
                for (int i = 1; i <= 4; i++) AddSlotPack(u, i);
            });
            ContentsMainView main = new GameObject("main").AddComponent<ContentsMainView>();
            MethodInfo check = typeof(ContentsMainView).GetMethod("CheckForStartBattle", BindingFlags.NonPublic | BindingFlags.Instance);
            bool started = false;

            check.Invoke(main, new object[] { new Action(() => started = true) });

            Assert.True(GSingleton<GlobalMessagePopup>.instance.isOpen);
            Assert.False(started);
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
            Assert.True(started);
        }

        // An ad slot opens through a watched ad: ads/start, the ad, ads/reward; the slot and the ad counts
        // reach the storage. Ads are never ready unless a test says so, and then nothing is asked.
        [Fact]
        public void WatchedAdOpensTheAdSlot()
        {
            LobbySession.LogIn();
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            DateTime next;
            Assert.False(AdManager.AbleToShowAd(PJConst.ADS_SLOT_OPEN_TABLE_NO, out next));
            bool failed = false;
            AdManager.ShowRewardedAd(() => Assert.Fail("rewarded"), () => failed = true);
            Assert.True(failed);

            Advertisement.testReady = true;
            // The ad button shows (BoosterPackPage.RefreshAdPackState): an ad is allowed and its time has come.
            Assert.True(AdManager.AbleToShowAd(PJConst.ADS_SLOT_OPEN_TABLE_NO, out next));
            Assert.True(GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, next));
            bool rewarded = false;
            net.RequestAdsStart(PJConst.ADS_SLOT_OPEN_TABLE_NO, () =>
                AdManager.ShowRewardedAd(() => net.RequestAdsReward(PJConst.ADS_SLOT_OPEN_TABLE_NO, () => rewarded = true), () => Assert.Fail("no ad")));
            LobbySession.Wait(() => rewarded);

            Assert.True(StorageUser.instance.IsOpenAdsSlotByIdx(1));
            Assert.Equal(1, StorageUser.instance.GetShopItemLimitData(PJConst.ADS_SLOT_OPEN_TABLE_NO).count);
            Assert.Equal(1, StorageUser.instance.GetShopItemLimitData(73).count);

            // The next ad of the kind waits its 801 gainCoolTime, and the server refuses it before then.
            Assert.True(AdManager.AbleToShowAd(PJConst.ADS_SLOT_OPEN_TABLE_NO, out next));
            Assert.False(GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, next));
            net.RequestAdsStart(PJConst.ADS_SLOT_OPEN_TABLE_NO, () => Assert.Fail("started"));
            LobbySession.Settle();
            LobbySession.AssertRefused(MainServerErrorCode.NotAvailableThisTime);
        }

        // The test builds' //GetPack puts the pack in the booster page's first slot (1), and //GetSpecialAll
        // gives the costume looks of the owned cards, which a card then wears.
        [Fact]
        public void CheatPackAndCostumesAreUsable()
        {
            LobbySession.LogIn();
            StorageUser storage = StorageUser.instance;
            CardData fighter = storage.GetCardDataByOriginTableNo(1);

            GSingleton<CheatManager>.instance.UseCheatCode("//GetPack SilverPack Prologue");
            LobbySession.Settle();
            Assert.Equal(104, storage.GetBoosterPackData(1).tableNo);

            GSingleton<CheatManager>.instance.UseCheatCode("//GetSpecialAll");
            LobbySession.Settle();
            Assert.NotNull(storage.GetSpecialData(fighter.cardNo, 2));
            GSingleton<GameInfoNetManager>.instance.RequestUseUserSpecial(fighter.cardNo, 2, 1, () => { });
            LobbySession.Settle();
            Assert.Equal(2, fighter.tableNo);
        }
    }
}

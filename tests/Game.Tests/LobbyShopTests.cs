using System;
using System.Linq;
using FENNODEX;
using QUADABEX;
using Xunit;

namespace Game.Tests
{
    // The shop view's requests through GameInfoNetManager and IAPManager, into StorageShop and
    // StorageUser, and the daily candy buff used through item/use.
    public class LobbyShopTests : LobbyTestBase
    {
        // The offers load (a card offer for each rarity of 804), a pack bought with candy opens into the storage,
        // and a bought boost becomes an applied buff.
        [Fact]
        public void BoughtOffersReachTheStorage()
        {
            LobbySession.LogIn();
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            StorageUser storage = StorageUser.instance;

            net.RequestShopInfo(() => { });
            LobbySession.Settle();
            Assert.NotNull(GSingleton<StorageShop>.instance.GetShopItemPackData(1001));
            Assert.Equal(TableShopCardData.GetSheet().Count, GSingleton<StorageShop>.instance.GetShopCardCount());

            int packCards = 0;
            net.RequestShopBuy(1001, null, (products, fromPack) => packCards = fromPack.Count);
            LobbySession.Settle();
            Assert.Equal(4, packCards);
            Assert.Equal(51UL, storage.candy);
            Assert.Equal(4, storage.GetCardDataByOriginTableNo(1).quantity);
            Assert.Equal(1, GSingleton<StorageShop>.instance.GetShopItemPackData(1001).buyCount);

            net.RequestShopBuy(1301, null, (products, fromPack) => { });
            LobbySession.Settle();
            Assert.Equal(31UL, storage.candy);
            Assert.Equal(ShopBuffType.GoldUp, GSingleton<BuffDataManager>.instance.GetAppliedBuffDataByAppliedType(WealthType.Gold).buffType);
            // An owned boost whose rows this client's tables lack is passed over by the lookup (the booster
            // page's), which then finds nothing for the pack types.
            BuffData bought = GSingleton<BuffDataManager>.instance.GetAppliedBuffDataList()[0];
            GSingleton<BuffDataManager>.instance.AddBuffDataFromItemData(new ItemData(bought.no + 1000, 99999, 1, bought.expireTime, bought.nextAvailableTime));
            Assert.Null(GSingleton<BuffDataManager>.instance.GetAppliedBuffDataByAppliedType(WealthType.FreePack, WealthType.SlotOpenPack));

            // Two copies of the shop's normal card, the second dearer by cardIncrease (as ShopBuyCardPopup prices them).
            ShopCardData offer = GSingleton<StorageShop>.instance.GetShopCardData(2001);
            ulong gold = storage.gold;
            net.RequestShopBuy(2001, null, (products, fromPack) => { }, 2, offer.cardTableNo);
            LobbySession.Settle();
            Assert.Equal(2, GSingleton<StorageShop>.instance.GetShopCardData(2001).buyCount);
            Assert.Equal(gold - 41, storage.gold);
            Assert.Equal(6, storage.GetCardDataByOriginTableNo(offer.cardTableNo).quantity);
        }

        // The daily candy item, bought as a buff offer of the player's tier (the shop view's 301
        // shopBuffFixedData), is shown as claimable (DailyRewardBuff's test), pays its candy once used, and is not
        // claimable again until its next time.
        [Fact]
        public void DailyCandyIsClaimedOnce()
        {
            LobbySession.LogIn();
            int offer = TableLadderTier.GetData((int)StorageUser.instance.userData.tier).shopBuffFixedDataList.Single(no => TableShopItemPack.GetData(no).shopItemLinkList.Contains(1005));
            GSingleton<GameInfoNetManager>.instance.RequestShopBuy(offer, null, (products, fromPack) => { });
            LobbySession.Settle();
            ulong candy = 100UL - (ulong)TableShopItemPack.GetData(offer).wealthValue;
            Assert.Equal(candy, StorageUser.instance.candy);
            BuffData buff = Assert.Single(GSingleton<BuffDataManager>.instance.GetAppliedBuffDataList());
            Assert.Equal(ShopBuffType.DailyCandy, buff.buffType);
            Func<bool> claimable = () => GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, Util.ConvertUnixTimeToDateTime(buff.nextAvailableTime));
            Assert.True(claimable());

            GSingleton<GameInfoNetManager>.instance.RequestItemUse(buff.shopItemTableData.no, () => { });
            LobbySession.Settle();
            Assert.Equal(candy + 10, StorageUser.instance.candy);
            Assert.False(claimable());
        }

        // A cash offer is never given for nothing: bought as a plain shop item the server refuses it, and
        // with the store started (as the start-up scene starts it) this PC store has no product for it.
        [Fact]
        public void CashOfferIsRefusedWithoutPayment()
        {
            LobbySession.LogIn();

            GSingleton<GameInfoNetManager>.instance.RequestShopBuy(1201, null, (products, fromPack) => Assert.Fail("given"));
            LobbySession.Settle();
            LobbySession.AssertRefused(MainServerErrorCode.CantBuyDirectly);
            Assert.Equal(100UL, StorageUser.instance.candy);

            MonoSingleton<IAPManager>.instance.Initialize();
            LobbySession.Wait(() => MonoSingleton<IAPManager>.instance.isInitialize);
            MonoSingleton<IAPManager>.instance.BuyProduct(1201);
            Assert.Contains(TableContentsClientError.GetMessage(11), LobbySession.Output);
            GSingleton<GlobalMessagePopup>.instance.Answer(true);
            LobbySession.Settle();
            Assert.Equal(100UL, StorageUser.instance.candy);
        }
    }
}

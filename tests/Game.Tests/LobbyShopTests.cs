using FENNODEX;
using QUADABEX;
using Xunit;

namespace Game.Tests
{
    // J12: the shop view's requests through GameInfoNetManager and IAPManager, into StorageShop and StorageUser.
    public class LobbyShopTests
    {
        // The offers load, a pack bought with candy opens into the storage, and a bought boost becomes an
        // applied buff.
        [Fact]
        public void BoughtOffersReachTheStorage()
        {
            LobbySession.LogIn();
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            StorageUser storage = StorageUser.instance;

            net.RequestShopInfo(() => { });
            LobbySession.Settle();
            Assert.NotNull(GSingleton<StorageShop>.instance.GetShopItemPackData(1001));
            Assert.Equal(4, GSingleton<StorageShop>.instance.GetShopCardCount());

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

extern alias servers;
using System.Linq;
using System.Reflection;
using FENNODEX;
using QUADABEX;
using Xunit;
using Costume = servers::Servers.Costume;
using Store = servers::Servers.Store;

namespace Game.Tests
{
    // The deck view's requests through GameInfoNetManager, from the stand-in into StorageUser.
    public class LobbyDeckTests : LobbyTestBase
    {
        // A deck is chosen, the new user's card that no deck holds (902 gives more cards than a deck takes) is
        // set in its last slot, and a card with enough copies and gold levels up; the storage the deck view reads
        // holds each result.
        [Fact]
        public void DeckAndCardChangesReachTheStorage()
        {
            ulong spare = 0, fighter = 0;
            LobbySession.LogIn(u =>
            {
                spare = (ulong)u.Cards.First(c => u.Decks.All(d => d.Cards.All(k => k.CardNo != c.No))).No;
                fighter = (ulong)u.Cards.First(c => c.TableNo == 1).No;
                u.Cards.First(c => c.TableNo == 1).Quantity = 10;
            });
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;

            net.RequestSelectdeck(2, deckIdx => { });
            LobbySession.Settle();
            Assert.Equal(2, StorageUser.instance.userData.privateUserData.selectedDeckNo);

            // The view's next and previous buttons step from the deck selected now (2), over its three tabs.
            DeckInfoView view = new UnityEngine.GameObject("decks").AddComponent<DeckInfoView>();
            var tabs = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, UIWidget>>)typeof(DeckInfoView)
                .GetField("_deckSelectTabDictionary", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            for (int deck = 1; deck <= 3; deck++) tabs.Add(deck, new System.Collections.Generic.Dictionary<int, UIWidget>());
            typeof(DeckInfoView).GetMethod("NextDeckChange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
            LobbySession.Settle();
            Assert.Equal(3, StorageUser.instance.userData.privateUserData.selectedDeckNo);
            typeof(DeckInfoView).GetMethod("PrevDeckChange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
            LobbySession.Settle();
            Assert.Equal(2, StorageUser.instance.userData.privateUserData.selectedDeckNo);

            net.RequestSetCardInDeck(2, 8, spare, (deckIdx, slot, cardNo) => StorageUser.instance.GetDeckData(deckIdx).SetCardUnitNoInDeck(slot - 1, cardNo));
            LobbySession.Settle();
            Assert.Equal(spare, StorageUser.instance.GetDeckData(2).cardUnitNoList[7]);

            CardData levelled = null;
            net.RequestCardLevelUp(fighter, card => levelled = card);
            LobbySession.Settle();
            Assert.Same(StorageUser.instance.GetCardData(fighter), levelled);
            Assert.Equal(2, levelled.level);
            Assert.Equal(0, levelled.quantity);
            Assert.Equal(980UL, StorageUser.instance.gold);
            Assert.Equal(5, StorageUser.instance.exp);
        }

        // A card's costume slot is bought and the costume put on, as UserCardSpecialInfoPopup asks and reads:
        // the slot for its 801 price, then the card wears the costume's look.
        [Fact]
        public void CostumeIsPutOnInABoughtSlot()
        {
            LobbySession.LogIn(u => u.Costumes.Add(new Costume { TableNo = 1, CardTableNo = 2 }));
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            CardData card = StorageUser.instance.GetCardDataByOriginTableNo(1);
            TableShopItemData price = TableShopItem.GetData(TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(
                TableCustomDataManager.TableCustomDataType.kCardSpecialData).GetSpecialData(TableCard.GetTable115Link(card.originTableNo)).addUserSlotShopItemTableNo);
            Assert.Equal(0, card.slotCount);

            net.RequestUserSpecialSlotExtend(card.originTableNo, () => { });
            LobbySession.Settle();
            Assert.Equal(1, card.slotCount);
            Assert.Equal(100UL - (ulong)price.wealthValue, StorageUser.instance.GetUserWealthQuantity(price.wealthType));

            net.RequestUseUserSpecial(card.cardNo, 2, 1, () => { });
            LobbySession.Settle();
            Assert.Equal(1, StorageUser.instance.GetSpecialData(card.cardNo, 2).slotIndex);
            Assert.Equal(2, card.tableNo);
            Assert.Equal("Red Fighter", card.cardTableData.name);
        }

        // Too few copies: the server refuses, the player is told, and the card stays as it was.
        [Fact]
        public void LevelUpWithoutTheCopiesIsRefused()
        {
            LobbySession.LogIn();
            CardData card = StorageUser.instance.GetCardData(StorageUser.instance.userData.privateUserData.currentDeckData.cardUnitNoList[0]);

            GSingleton<GameInfoNetManager>.instance.RequestCardLevelUp(card.cardNo, c => Assert.Fail("levelled"));
            LobbySession.Settle();

            LobbySession.AssertRefused(MainServerErrorCode.NotEnoughCardQuantity);
            Assert.Equal(1, card.level);
            Assert.Equal(1000UL, StorageUser.instance.gold);
        }

        // After a log-in elsewhere the old key has expired: the deck change is refused, and answering the
        // message goes back to the login scene.
        [Fact]
        public void RequestWithAnExpiredKeyGoesBackToLogin()
        {
            LobbySession.LogIn();
            lock (Store.Lock) Store.IssueKey(LobbySession.ServerUser);

            GSingleton<GameInfoNetManager>.instance.RequestSelectdeck(2, deckIdx => Assert.Fail("selected"));
            LobbySession.Settle();

            LobbySession.AssertRefused(MainServerErrorCode.KeyExpired);
            Assert.Equal(1, StorageUser.instance.userData.privateUserData.selectedDeckNo);
            Assert.Equal(SceneList.Login, SceneChanger.nextScene);
        }
    }
}

extern alias servers;
using System.Reflection;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;
using Quest = servers::Servers.Quest;

namespace Game.Tests
{
    // Achievements, daily quests and event quests claimed through GameInfoNetManager.
    public class LobbyQuestTests : LobbyTestBase
    {
        // A reached achievement step pays both rewards the achievements view reads (gold and candy) and exp and
        // moves to its next step; the month's event quest is open, its daily event quest lights the main view's
        // event badge and, once claimed, pays, closes until midnight and puts the badge out.
        [Fact]
        public void ReachedQuestsPayTheirRewards()
        {
            LobbySession.LogIn(u =>
            {
                u.Quests.Add(new Quest { TableNo = 1, DetailTableNo = 1, Count = 1 });
                u.Quests.Add(new Quest { TableNo = 4, DetailTableNo = 5, Count = 1 });
            });
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;
            StorageUser storage = StorageUser.instance;

            TableShopItemData reward = null;
            net.RequestQuestReward(1, (item, items, products, fromPack) => reward = item);
            LobbySession.Settle();
            Assert.Equal(WealthType.Gold, reward.wealthType);
            Assert.Equal(1100UL, storage.gold);
            Assert.Equal(110UL, storage.candy);
            Assert.Equal(10, storage.exp);
            Assert.Equal(2, storage.GetQuestData(1).detailTableNo);

            EventData quest = Assert.Single(GSingleton<StorageEvent>.instance.GetOpenedEventQuestList());
            int questNo = TableEventQuest.GetData(quest.increase).questTableLink;
            ContentsMainView main = new GameObject("main").AddComponent<ContentsMainView>();
            MethodInfo badge = typeof(ContentsMainView).GetMethod("CheckTopRightMenuNewIcon", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True((bool)badge.Invoke(main, new object[] { ContentsMainView.TopRight.kEventQuestButton }));
            net.RequestQuestReward(questNo, (item, items, products, fromPack) => { });
            LobbySession.Settle();
            Assert.Equal(1200UL, storage.gold);
            Assert.True(storage.GetQuestData(questNo).isComplete);
            Assert.False((bool)badge.Invoke(main, new object[] { ContentsMainView.TopRight.kEventQuestButton }));
        }

        // The record room's watch button: a watched replay counts toward the replay achievement (601 questTargetType Replay).
        [Fact]
        public void WatchedReplayCountsTowardItsQuest()
        {
            LobbySession.LogIn();

            GSingleton<GameInfoNetManager>.instance.RequestReplayView(() => { });
            LobbySession.Settle();

            Assert.Equal(1, StorageUser.instance.GetQuestData(3).count);
        }

        // A quest not yet reached is refused and pays nothing.
        [Fact]
        public void UnreachedQuestIsRefused()
        {
            LobbySession.LogIn();

            GSingleton<GameInfoNetManager>.instance.RequestQuestReward(2, (item, items, products, fromPack) => Assert.Fail("paid"));
            LobbySession.Settle();

            LobbySession.AssertRefused(MainServerErrorCode.NotAttainObjective);
            Assert.Equal(1000UL, StorageUser.instance.gold);
            Assert.False(StorageUser.instance.GetQuestData(2).isComplete);
        }
    }
}

extern alias servers;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;
using Emoticon = servers::Servers.Emoticon;
using Store = servers::Servers.Store;

namespace Game.Tests
{
    // J16 and J8: the ranking list, another player's profile, the emoticon choice and the nick change.
    public class LobbyProfileTests : LobbyTestBase
    {
        // The ranking orders players by ladder points, a rival's profile shows their cards, and the chosen
        // emoticon becomes the one in use.
        [Fact]
        public void RankingProfileAndEmoticonReachTheViews()
        {
            ulong rival = 0;
            LobbySession.LogIn(u =>
            {
                servers::Servers.User other = Store.NewUser(null);
                other.Nick = "rival" + other.UserNo;
                other.LadderPoint = 50;
                rival = (ulong)other.UserNo;
                u.Emoticons.Add(new Emoticon { TableNo = 0, Used = true });
                u.Emoticons.Add(new Emoticon { TableNo = 1 });
            });
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;

            PlayerRankingData mine = null, top = null;
            net.RequestPlayerRanking(string.Empty, 0, (list, topList, player) => { mine = player; top = topList[0]; });
            LobbySession.Settle();
            Assert.True(mine.rank > top.rank);
            Assert.True(top.score >= 50);

            ProfileData profile = null;
            net.RequestAnotherUserInfo(rival, p => profile = p);
            LobbySession.Settle();
            Assert.Equal("rival" + rival, profile.userNickName);
            OutGameDeckData deck = profile.GetDeckData(profile.userSelectedDeckIndex);
            Assert.Equal(8, deck.cardUnitNoList.Count);
            Assert.NotNull(profile.GetCardData(deck.cardUnitNoList[0]));

            EmoticonSelectPopup popup = new GameObject("emoticons").AddComponent<EmoticonSelectPopup>();
            bool chosen = false;
            popup.SetEmoticonSettingEndAction(() => chosen = true);
            popup.RequestChangeEmoticon(1);
            LobbySession.Wait(() => chosen);
            Assert.Equal(1, StorageUser.instance.GetUsingEmoticonTableNo());
        }

        // A free nick costs the price the popup shows (shop item 902 nickNameChangeCandy: 10 candy); one
        // that another player holds is flagged by the check and refused on change.
        [Fact]
        public void NickChangeCostsItsPrice()
        {
            string taken = null;
            LobbySession.LogIn(u => { servers::Servers.User other = Store.NewUser(null); taken = other.Nick = "taken" + other.UserNo; });
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;

            bool duplicated = false;
            net.RequestNickCheck(taken, (punctuation, whitespace, prohibited, length, dup) => duplicated = dup);
            LobbySession.Settle();
            Assert.True(duplicated);
            net.RequestNickSet(taken, () => Assert.Fail("changed"));
            LobbySession.Settle();
            LobbySession.AssertRefused(MainServerErrorCode.DuplicateNickname);

            bool changed = false;
            net.RequestNickSet("newname", () => changed = true);
            LobbySession.Settle();
            Assert.True(changed);
            lock (Store.Lock)
            {
                Assert.Equal("newname", LobbySession.ServerUser.Nick);
                Assert.Equal(90, LobbySession.ServerUser.Wealth[(int)WealthType.Candy]);
            }
        }
    }
}

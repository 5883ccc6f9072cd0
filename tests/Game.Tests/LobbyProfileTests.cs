/*
 * Checks lobby profile features end to end against the test server. Each test logs in through
 * LobbySession with a callback that edits the server's user first. It then sends requests through
 * GameInfoNetManager or a popup, and calls Settle or Wait before asserting. Assertions read the
 * callbacks' results, StorageUser, or the server user under Store.Lock. The chat test builds a UI
 * tree by slash paths with LoginStartUpTests.Part, so LobbyUIRoot can initialize ChattingView
 * against it.
 */
extern alias servers;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;
using Emoticon = servers::Servers.Emoticon;
using Store = servers::Servers.Store;

namespace Game.Tests
{
    // The ranking list, another player's profile, the emoticon choice, the nick change
    // and the lobby's chat view.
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
                // The rival is a second server user made inside the log-in callback, so it exists
                // before the session's first request; 50 ladder points give the ranking a known
                // score to meet.
                servers::Servers.User other = Store.NewUser(null);
                other.Nick = "rival" + other.UserNo;
                other.LadderPoint = 50;
                rival = (ulong)other.UserNo;
                // Emoticon 0 starts in use and 1 is only owned, so a later switch to 1 is a
                // visible change.
                u.Emoticons.Add(new Emoticon { TableNo = 0, Used = true });
                u.Emoticons.Add(new Emoticon { TableNo = 1 });
            });
            GameInfoNetManager net = GSingleton<GameInfoNetManager>.instance;

            PlayerRankingData mine = null, top = null;
            // A larger rank number is a lower place, so the player's own entry must rank below the
            // first entry of the top list.
            net.RequestPlayerRanking(string.Empty, 0, (list, topList, player) => { mine = player; top = topList[0]; });
            LobbySession.Settle();
            Assert.True(mine.rank > top.rank);
            Assert.True(top.score >= 50);

            ProfileData profile = null;
            net.RequestAnotherUserInfo(rival, p => profile = p);
            LobbySession.Settle();
            Assert.Equal("rival" + rival, profile.userNickName);
            // The profile carries the rival's selected deck index, eight card numbers and the card
            // data they point to, which is all a profile view needs.
            OutGameDeckData deck = profile.GetDeckData(profile.userSelectedDeckIndex);
            Assert.Equal(8, deck.cardUnitNoList.Count);
            Assert.NotNull(profile.GetCardData(deck.cardUnitNoList[0]));

            EmoticonSelectPopup popup = new GameObject("emoticons").AddComponent<EmoticonSelectPopup>();
            bool chosen = false;
            popup.SetEmoticonSettingEndAction(() => chosen = true);
            // The popup sends the request itself and runs the end action when answered, so Wait
            // runs until that flag is set.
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
            // Only the duplicate flag of the check's five results is kept; the other flags cover
            // punctuation, whitespace, prohibited words and length.
            net.RequestNickCheck(taken, (punctuation, whitespace, prohibited, length, dup) => duplicated = dup);
            LobbySession.Settle();
            Assert.True(duplicated);
            // The taken nick must never reach the success callback, and the refusal is read back
            // as DuplicateNickname.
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
                // A new user starts with 100 candy, as the other lobby tests assert, so one change
                // at 10 leaves 90.
                Assert.Equal(90, LobbySession.ServerUser.Wealth[(int)WealthType.Candy]);
            }
        }

        // The lobby's root initializes the chat view with the views: it starts locked, a player with no kingdom
        // isn't shown the kingdom's buttons, and once the main view unlocks the chat its toggle opens it.
        [Fact]
        public void LobbyRootWiresTheChatView()
        {
            LobbySession.LogIn();
            GameObject root = new GameObject("UI Root");
            // Part creates the child at each slash path under the given object, e.g. "100/4/10" as
            // 10 under 4 under 100, with the listed components, so every lookup the chat view
            // makes finds an object.
            GameObject chat = LoginStartUpTests.Part(root, "ChattingView", typeof(ChattingView));
            LoginStartUpTests.Part(chat, "50", typeof(TweenPosition));
            foreach (string path in new[] { "50", "100/3/1", "100/4/1", "100/4/10", "100/4/11", "100/4/12", "100/4/13", "100/4/21", "100/4/50", "100/10", "100/20/99", "100/30" })
                LoginStartUpTests.Part(chat, path, typeof(UIButton));
            foreach (string path in new[] { "50/1", "50/1/1", "100/20/1", "100/20/2" })
                LoginStartUpTests.Part(chat, path, typeof(UISprite));
            foreach (string path in new[] { "100/3/100", "100/4/100" })
                foreach (System.Type type in new[] { typeof(UIPanel), typeof(UIScrollView), typeof(ChattingListViewer) })
                    LoginStartUpTests.Part(chat, path, type);
            LoginStartUpTests.Part(chat, "100", typeof(TweenPosition));
            LoginStartUpTests.Part(chat, "100/0");
            LoginStartUpTests.Part(chat, "100/1", typeof(UIInput));
            LoginStartUpTests.Part(chat, "100/4/51", typeof(UILabel));
            LoginStartUpTests.Part(chat, "100/5", typeof(UILabel));
            LoginStartUpTests.Part(chat, "50/1/10", typeof(PlayTweenWhenEnable));
            LoginStartUpTests.Part(chat, "100/20", typeof(FixedChatPopup));
            LoginStartUpTests.Part(chat, "100/20/100", typeof(UIGrid));
            LoginStartUpTests.Part(chat, "100/20/200", typeof(UIGrid));

            root.AddComponent<LobbyUIRoot>().Initialize();
            Assert.False(chat.activeSelf);
            // "100/4/10" is one of the kingdom buttons, hidden because this player has no kingdom.
            Assert.False(chat.transform.Find("100/4/10").gameObject.activeSelf);

            // SetChattingLock(false) does here what the main view does when it unlocks the chat.
            MonoSingleton<ChattingView>.instance.SetChattingLock(false);
            EventDelegate.Execute(chat.transform.Find("50").GetComponent<UIButton>().onClick);
            // The toggle's sprite turns to the close icon only once the click has opened the chat.
            Assert.Equal("chat_tap_close_icon", chat.transform.Find("50/1").GetComponent<UISprite>().spriteName);
        }
    }
}

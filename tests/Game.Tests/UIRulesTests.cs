using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Views, the back button's list and the persistent data folder are process-wide, so these run
    // apart from other tests.
    [CollectionDefinition("UIRules", DisableParallelization = true)]
    public class UIRulesCollection
    {
    }

    // Rules of the lobby's UI bases that the jobs lean on: a view reached by its number, going
    // back through the opened views, the record room's saved replays, the replay's pause and the
    // top notices.
    [Collection("UIRules")]
    public class UIRulesTests
    {
        private class NumberedView : ContentsUIBase
        {
            public void SetViewNo(UIViewNo viewNo)
            {
                _viewNo = viewNo;
            }
        }

        private static NumberedView AddView(GameObject root, UIViewNo viewNo)
        {
            GameObject viewObject = new GameObject(viewNo.ToString());
            viewObject.transform.SetParent(root.transform);
            NumberedView view = viewObject.AddComponent<NumberedView>();
            view.SetViewNo(viewNo);
            return view;
        }

        // The lobby's root registers the views under it, so the main view's buttons reach any
        // view by its number.
        [Fact]
        public void ViewIsFoundByItsNumber()
        {
            PlayerLoop.Reset();
            GameObject root = new GameObject("LobbyUIRoot");
            NumberedView kingdomView = AddView(root, UIViewNo.kKingdomView);
            NumberedView shopView = AddView(root, UIViewNo.kShopView);

            root.AddComponent<LobbyUIRoot>().Initialize();

            Assert.Same(kingdomView, ContentsUIBase.GetView(UIViewNo.kKingdomView));
            Assert.Same(shopView, ContentsUIBase.GetView<NumberedView>(UIViewNo.kShopView));
        }

        // Back closes the view on top and reopens the one under it; views dropped from the list
        // are skipped, and the bottom view stays open.
        [Fact]
        public void BackButtonClosesTheTopView()
        {
            PlayerLoop.Reset();
            GameObject root = new GameObject("LobbyUIRoot");
            NumberedView mainView = AddView(root, UIViewNo.kContentsMainView);
            NumberedView kingdomView = AddView(root, UIViewNo.kKingdomView);
            NumberedView createView = AddView(root, UIViewNo.kKingdomCreateView);
            NumberedView infoView = AddView(root, UIViewNo.kKingdomInfoView);
            BackButton backButton = MonoSingleton<BackButton>.instance;

            mainView.OpenView();
            kingdomView.OpenView();
            createView.OpenView();
            Assert.False(kingdomView.gameObject.activeSelf);

            backButton.RunBackButton();
            Assert.False(createView.gameObject.activeSelf);
            Assert.True(kingdomView.gameObject.activeSelf);
            Assert.Same(kingdomView, ContentsUIBase.currentView);

            infoView.OpenView();
            backButton.RemoveView(UIViewNo.kKingdomView);
            backButton.RunBackButton();
            Assert.Same(mainView, ContentsUIBase.currentView);

            backButton.RunBackButton();
            Assert.True(mainView.gameObject.activeSelf);
        }

        // A replay paused, then quit and the quit cancelled, plays on at its speed when unpaused.
        [Fact]
        public void PausedReplayResumesAfterQuitIsCancelled()
        {
            PlayerLoop.Reset();
            GameObject menuObject = new GameObject("ReplayMenu");
            GameObject directing = FrameworkRulesTests.Child(menuObject, "100");
            GameObject buttons = FrameworkRulesTests.Child(directing, "1");
            buttons.AddComponent<UIPanel>();
            UIButton pause = FrameworkRulesTests.Child(buttons, "1").AddComponent<UIButton>();
            GameObject speed = FrameworkRulesTests.Child(buttons, "2");
            speed.AddComponent<UIButton>();
            speed.AddComponent<UILabel>();
            UIButton quit = FrameworkRulesTests.Child(buttons, "3").AddComponent<UIButton>();
            FrameworkRulesTests.Child(directing, "2").AddComponent<UIButton>();
            InGameUIReplayMenu menu = menuObject.AddComponent<InGameUIReplayMenu>();
            try
            {
                menu.Initialize();

                EventDelegate.Execute(pause.onClick);
                EventDelegate.Execute(quit.onClick);
                GSingleton<GlobalMessagePopup>.instance.Answer(false);
                Assert.Equal(0f, Time.timeScale);
                EventDelegate.Execute(pause.onClick);

                Assert.Equal(1f, Time.timeScale);
            }
            finally
            {
                Time.timeScale = 1f;
            }
        }

        // A finished battle is written under its owner; the record room lists it again from the
        // files and loads its battle data when it is watched.
        [Fact]
        public void ReplaySavedIsLoadedBackEqual()
        {
            string previousPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            string dataPath = Path.Combine(Path.GetTempPath(), "uirules-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            try
            {
                ReplayData replayData = new ReplayData();
                replayData.SetRecordData(new RecordData());
                replayData.recordData.SetOwner(42UL);
                replayData.recordData.SetBattleDataFileName("20240102030405");
                replayData.recordData.SetBattleResult(GameResult.Win);
                replayData.recordData.SetTileScore(5, 3);
                replayData.SetBattleData(new ReplayBattleData());
                replayData.battleData.SetMana(2.5f);
                replayData.battleData.SetSeedID(9876543210UL);
                replayData.battleData.SetRoomStageTier(LadderTier.NONE + 2);
                replayData.battleData.SetCampData(new Dictionary<int, List<ReplayCampData>>
                {
                    { 1, new List<ReplayCampData> { new ReplayCampData(LineType.NONE + 1, 301, 4, 12, 2) } },
                });
                replayData.battleData.SetEmoticonDataList(new Dictionary<int, List<ReplayEmoticonData>>
                {
                    { 2, new List<ReplayEmoticonData> { new ReplayEmoticonData(15000000L, 1, 7) } },
                });

                StorageReplay storageReplay = GSingleton<StorageReplay>.instance;
                storageReplay.SaveReplayData(replayData);
                storageReplay.LoadLocalDataList(42UL);

                Assert.Single(storageReplay.recordDataList);
                RecordData recordData = storageReplay.recordDataList[0].recordData;
                Assert.True(storageReplay.recordDataList[0].hasBattleData);
                Assert.Equal(GameResult.Win, recordData.result);
                Assert.Equal((byte)3, recordData.enemiesTileScore);

                ReplayBattleData battleData = storageReplay.LoadReplayBattleDataLocal(recordData.owner, recordData.dataFileName);
                Assert.Equal(2.5f, battleData.mana);
                Assert.Equal(9876543210UL, battleData.seedID);
                Assert.Equal(LadderTier.NONE + 2, battleData.roomStageTier);
                ReplayCampData campData = battleData.campDataList[1][0];
                Assert.Equal(new[] { 301, 4, 12, 2 }, new[] { campData.tableNo, campData.level, campData.unitStatLinkNo, campData.summonType });
                Assert.Equal(LineType.NONE + 1, campData.line);
                ReplayEmoticonData emoticonData = battleData.emoticonDataList[2][0];
                Assert.Equal(15000000L, emoticonData.useTimeTicks);
                Assert.Equal((byte)7, emoticonData.no);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", previousPath);
                Directory.Delete(dataPath, true);
            }
        }

        // A table notice pushed before its start is first due at the start; one pushed during its
        // second slot is due at once, at that slot.
        [Fact]
        public void TableNoticeIsDueFromItsStart()
        {
            const long hour = 3600000;
            long now = (long)Util.ConvertDateTimeToUnixTime(ServerTimeManager.instance.GetServerTime(ServerType.kLobby));
            TopNotification.TopNotificationData early = new TopNotification.TopNotificationData(1, now + hour, now + 4 * hour, 3, "", "");
            TopNotification.TopNotificationData late = new TopNotification.TopNotificationData(2, now - hour * 3 / 2, now + hour * 3 / 2, 3, "", "");

            Assert.Equal(Util.ConvertUnixTimeToDateTime(now + hour), early.startTime);
            Assert.Equal(Util.ConvertUnixTimeToDateTime(now - hour / 2), late.startTime);
        }

        // Notice text after the remaining-time keyword has the time put at {0}; other braces stay.
        [Fact]
        public void RemainingTimeNoticeKeepsItsOtherBraces()
        {
            PlayerLoop.Reset();
            MethodInfo getText = typeof(TopNotification).GetMethod("GetText", BindingFlags.NonPublic | BindingFlags.Instance);
            object[] args = { "[REMAINING_TIME]{Event} ends in {0}", new TopNotification.TopNotificationData("", "") };

            Assert.Equal("{Event} ends in -", getText.Invoke(MonoSingleton<TopNotification>.instance, args));
        }
    }
}

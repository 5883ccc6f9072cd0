extern alias servers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using FENNODEX;
using Protocol;
using QUADABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The single battle against the AI: a player started up from the stand-in servers, the field root
    // of the SingleInGame scene, SingleBattleManager driven by BattleController's Update on the wall
    // clock, BattleAIProcess playing the other side. The match lasts the tutorial AI table's limitTime
    // (1 s) plus the timer's 3 s.
    public class SingleBattleTests : IDisposable
    {
        private readonly string _previousPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N"));
        private readonly List<InGameSummonDataBase> _drawnUnits = new List<InGameSummonDataBase>();
        private readonly List<TeamDirection> _tileChanges = new List<TeamDirection>();
        private readonly List<int> _steps = new List<int>();
        private GameResult? _result;
        private int _gainLadderPoint;
        private BattleModeType _resultMode;

        public SingleBattleTests()
        {
            servers::Servers.StandIn.Start();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            PlayerLoop.Reset();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            TableSingletonManager.ClearAllTableSingleton();
            TableCustomDataManager.ClearTableCustomDataList();
            StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
            GSingleton<PJConfigHandler>.instance.Initialize();
            GSingleton<PJConfigHandler>.instance.ServerAddressResetting();
            // The input blocker each scene's UI Root holds, with its numbered parts.
            GameObject blocker = new GameObject("EventBlocker");
            UnityEngine.Object.DontDestroyOnLoad(blocker);
            for (int i = 1; i <= 3; i++)
            {
                new GameObject(i.ToString()).transform.SetParent(blocker.transform, false);
            }
            GiveUnitPrefabsControllers();
        }

        private static readonly Dictionary<UnitCreateType, Type> ControllerTypes = new Dictionary<UnitCreateType, Type>
        {
            { UnitCreateType.UnitCommon, typeof(FennodexUnitController) },
            { UnitCreateType.BuildingCommon, typeof(FennodexBuildingController) },
            { UnitCreateType.SpellCommon, typeof(FennodexRangeSpellController) },
            { UnitCreateType.CampCommon, typeof(FennodexCampController) },
            { UnitCreateType.GuardCommon, typeof(FennodexGuardController) },
        };

        // The unit prefabs (blank placeholders here) get the controller a prefab carries, with plain
        // timings: an attack of 0.3 s that hits at 0.2 s, no multi triggers, no bullets. The preload
        // reads these through the same cached load; call after each PlayerLoop.Reset, before a battle.
        internal static void GiveUnitPrefabsControllers()
        {
            foreach (TableUnitData unit in TableUnit.GetSheet().Values)
            {
                GameObject prefab = ResourceLoader.LoadResource<GameObject>("ingameunit/" + unit.resourceName, true);
                if (prefab.GetComponent<FennodexSummonControllerBase>() != null)
                {
                    continue;
                }
                Component controller = prefab.AddComponent(ControllerTypes[unit.createType]);
                FennodexObjControllerBase obj = controller as FennodexObjControllerBase;
                if (obj == null)
                {
                    ((FennodexRangeSpellController)controller).attackTriggerTime = 0.2;
                    ((FennodexRangeSpellController)controller).attackMultiTriggerTimeList = new List<float>();
                    continue;
                }
                obj.attackAnimationData = Timings();
                obj.specialAnimationData = Timings();
                if (obj is FennodexCampController)
                {
                    ((FennodexCampController)obj).awakePlayTime = 0.3f;
                }
            }
        }

        private static FennodexObjControllerBase.AnimationPack Timings()
        {
            return new FennodexObjControllerBase.AnimationPack
            {
                animationStartTime = 0.3f,
                damageTriggerTime = 0.2f,
                multiAttackTriggerTimeList = new List<float>(),
                bulletOriginObjectList = new List<FennodexObjControllerBase.BulletPack>(),
            };
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _previousPath);
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }

        // From the tutorial's Section15 on, the battle is Training against an AI of the player's
        // tier; the AI summons, its units fight and take tiles, and at time-out the tiles decide a
        // result kept on this side.
        [Fact]
        public void TrainingBattleEndsInALocalResult()
        {
            StartUp(TutorialSkipType.Section15);
            SingleBattleManager battle = StartBattle();
            PlayerLoop.Run(10, () => _result != null);

            Assert.Equal(BattleModeType.Training, StorageBattle.instance.battleMode);
            Assert.Contains(StorageBattle.instance.aiTableNo, TableLadderTier.GetTrainingAILinkList((int)StorageUser.instance.userData.tier));
            Assert.Contains(_drawnUnits, unit => !unit.isAlly && unit.summonType == UnitSummonType.Unit);
            Assert.Contains(_drawnUnits, unit => unit is InGameObjDataBase && ((InGameObjDataBase)unit).curHP < unit.tableUnitStatData.baseHp);
            Assert.Contains(StorageBattle.instance.enemiesTeamDirection, _tileChanges);
            int allies = battle.GetTileCount(StorageBattle.instance.alliesTeamDirection);
            int enemies = battle.GetTileCount(StorageBattle.instance.enemiesTeamDirection);
            Assert.Equal(allies > enemies ? GameResult.Win : allies < enemies ? GameResult.Lose : GameResult.Draw, _result);
            Assert.Equal(-1, _gainLadderPoint);
            Assert.Equal(BattleModeType.Training, _resultMode);
            Assert.Equal(PlayState.GAME_RESULT, battle.playState);
            Assert.True(StorageBattle.instance.isEndDirection);
        }

        // Between the battle tutorial (Section4) and Section15, a player fights the tutorial AI;
        // the result goes to the server as tutorial/result, whose answer is stored and handed to
        // the result view.
        [Fact]
        public void TutorialBattleSendsItsResultToTheServer()
        {
            StartUp(TutorialSkipType.Section7);
            SingleBattleManager battle = StartBattle();
            PlayerLoop.Run(15, () => _result != null);

            Assert.Equal(BattleModeType.TutorialBattle, StorageBattle.instance.battleMode);
            Assert.Equal(1, StorageBattle.instance.aiTableNo);
            Assert.Equal(BattleModeType.TutorialBattle, _resultMode);
            Assert.Equal(0, _gainLadderPoint);
            Assert.Equal(1, StorageUser.instance.GetBattleResultCount(BattleModeType.TutorialBattle));
            servers::Servers.User stored = servers::Servers.Store.Users[(long)StorageUser.instance.userNo];
            Assert.Equal((int)_result, stored.BattleResults.Single().ResultType);
            Assert.Equal(battle.GetTileCount(StorageBattle.instance.alliesTeamDirection), stored.TilePoint);
        }

        // A new player is offered the tutorial at start-up and proceeds to the battle, whose Section1
        // steps run in turn as the player taps them through: 204-208 pick and summon two cards on the
        // lower lane, the last once its delay has brought the mana. The first battle's result stays
        // on this side; the result guide is saved and goes home, where the lobby's guide runs on to
        // the booster page and is saved. The next start-up goes to the Lobby without the choice.
        [Fact]
        public void NewPlayerWhoProceedsPlaysTheTutorialIntoTheLobby()
        {
            TutorialProcessInfo tutorial = StartUpToTheChoice("100/1");
            Assert.Equal(SceneList.SingleInGame, SceneChanger.nextScene);
            PlayerLoop.Run(15, () => SceneChanger.curScene == SceneList.SingleInGame);

            // The Loading scene released the cached loads that the unit preload reads.
            GiveUnitPrefabsControllers();
            StartBattle();
            Assert.Equal(Start(TutorialSkipType.Section1), tutorial.currentTutorialTableNo);
            Assert.True(tutorial.isPlayTutorial);
            // The field's own actions for these steps pick and summon through its hand and tiles, scene
            // content cut off with its drawing: the steps run with what those do, below the views.
            typeof(TutorialProcessInfo).GetField("_processTutorialAdditionalAction", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(tutorial, new TutorialProcessInfo.ProcessTutorialAddtionalAction(Hand));
            Play(() => !tutorial.isPlayTutorial);
            Assert.Equal(new[] { 200, 204, 205, 206, 207, 208 }, _steps);
            Assert.Equal(Start(TutorialSkipType.Section3), tutorial.currentTutorialTableNo);
            PlayerLoop.Run(15, () => _result != null);
            Assert.Equal(-1, _gainLadderPoint);

            // The result view (scene content) starts its guide as NormalInGameUIBattleResult.SetResultView
            // does; its step 300 goes home as HomeClick does.
            Assert.True(tutorial.IsInclusiveValue(Start(TutorialSkipType.Section4)));
            tutorial.StartTutorial(Start(TutorialSkipType.Section3), (no, blocker, finish) =>
            {
                SceneChanger.ChangeScene(SceneList.Lobby, true);
                finish(true);
            });
            Play(() => SceneChanger.curScene == SceneList.Lobby && !tutorial.isPlayTutorial);
            Assert.Equal(300, CompletedTutorial());

            LobbyGuide(tutorial);
            Play(() => !tutorial.isPlayTutorial);
            Assert.Equal(Start(TutorialSkipType.Section5), tutorial.currentTutorialTableNo);
            Assert.Equal(400, CompletedTutorial());
            AssertNextStartUpGoesToTheLobby();
        }

        // A player who skips the tutorial at start-up goes to the Lobby, where the first guide is
        // saved; the next start-up doesn't offer the choice again.
        [Fact]
        public void PlayerWhoSkipsIsNotOfferedTheTutorialAgain()
        {
            TutorialProcessInfo tutorial = StartUpToTheChoice("100/2");
            Assert.Equal(SceneList.Lobby, SceneChanger.nextScene);
            PlayerLoop.Run(15, () => SceneChanger.curScene == SceneList.Lobby);

            LobbyGuide(tutorial);
            Play(() => tutorial.currentTutorialTableNo != Start(TutorialSkipType.SkipBattleTutorial));
            Assert.Equal(Start(TutorialSkipType.SkipBattleTutorial), CompletedTutorial());
            AssertNextStartUpGoesToTheLobby();
        }

        // A lobby guide step with no skip section (350 here) runs on to its next step (400) when the
        // player finishes it, as a step with one does.
        [Fact]
        public void GuideStepWithoutSkipSectionRunsOnToItsNextStep()
        {
            TutorialProcessInfo tutorial = StartUpToTheChoice("100/2");
            PlayerLoop.Run(15, () => SceneChanger.curScene == SceneList.Lobby);
            typeof(TableTutorialData).GetField("_skipSection", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(TableTutorial.GetData(350), TutorialSkipType.NONE);

            LobbyGuide(tutorial);
            Play(() => !tutorial.isPlayTutorial);
            Assert.Equal(400, CompletedTutorial());
            Assert.Equal(Start(TutorialSkipType.Section5), tutorial.currentTutorialTableNo);
        }

        // RequestSummon takes the card's cost from the player's mana and refuses a card the mana
        // doesn't cover.
        [Fact]
        public void SummonIsRefusedWithoutTheCardsMana()
        {
            StartUp(TutorialSkipType.Section15);
            SingleBattleManager battle = StartBattle();
            InGameUserData me = StorageBattle.instance.GetMyUserData().inGameUserData;
            CardData card = me.inGameDeckData.cardListInDeck.First(c => c.cardTableData.unitSummonType == UnitSummonType.Unit);
            int cost = card.cardTableData.summonCost;

            me.SetManaValue(cost - 1);
            battle.selectedCardData = card;
            Assert.False(battle.RequestSummon(LineType.Top, 2));
            Assert.Equal(cost - 1, me.mana);

            me.SetManaValue(cost);
            Assert.True(battle.RequestSummon(LineType.Top, 2));
            Assert.Equal(0, me.mana);
        }

        // The camp's fall ends the match at once: its owner loses.
        [Fact]
        public void DestroyedCampEndsTheGame()
        {
            StartUp(TutorialSkipType.Section15);
            SingleBattleManager battle = StartBattle();
            PlayerLoop.Run(1, () => _drawnUnits.Count >= 6);
            ((InGameObjDataBase)_drawnUnits.First(unit => !unit.isAlly && unit.summonType == UnitSummonType.Camp)).ForceDead();
            PlayerLoop.Run(1, () => _result != null);

            Assert.Equal(GameResult.Win, _result);
            Assert.Equal(PlayState.GAME_RESULT, battle.playState);
            Assert.True(battle.battleTimer.leftTimeSecond > 0);
        }

        // A unit walking onto a tile its team doesn't hold takes it a second later, for the tile
        // count that decides a time-out.
        [Fact]
        public void UnitTakesTheTilesItWalksOnto()
        {
            StartUp(TutorialSkipType.Section15);
            SingleBattleManager battle = StartBattle();
            TeamDirection allies = StorageBattle.instance.alliesTeamDirection;
            int held = battle.GetTileCount(allies, LineType.Top);
            InGameUserData me = StorageBattle.instance.GetMyUserData().inGameUserData;
            me.SetManaValue(10);
            // The deck's fastest unit, summoned on the last tile the player holds.
            battle.selectedCardData = me.inGameDeckData.cardListInDeck.Where(c => c.cardTableData.unitSummonType == UnitSummonType.Unit)
                .OrderByDescending(c => TableUnit.GetData(c.cardTableData.unitLinkList[0]).moveSpeed).First();
            Assert.True(battle.RequestSummon(LineType.Top, held - 1));
            PlayerLoop.Run(5, () => battle.GetTileCount(allies, LineType.Top) > held);

            Assert.Equal(held + 1, battle.GetTileCount(allies, LineType.Top));
            Assert.Contains(allies, _tileChanges);
        }

        // Logs in a new player by nick (a debug build) and starts up as StartUpView does: the bundles
        // (for the table key), get_user into StorageUser and the tutorial progress; then the progress
        // is set to the start of <section>, as far as the player has come.
        private static void StartUp(TutorialSkipType section)
        {
            HTTPRequest login = new HTTPRequest("login/nick");
            login.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            login.EncodeStr("nick", "b" + Guid.NewGuid().ToString("N").Substring(0, 8));
            HTTPResponse loggedIn = Send<LoginHTTPHandler_Clone>(login);
            StorageUser.instance.userNo = loggedIn.DecodeUInt64("userNo");
            StorageUser.instance.key = loggedIn.DecodeStr("key");

            HTTPRequest bundle = new HTTPRequest("version/bundle");
            bundle.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            string url = Send<LoginHTTPHandler_Clone>(bundle).DecodeStr("url");
            bool loaded = false;
            MonoSingleton<AssetBundleLoader>.instance.LoadAssetBundles(() => loaded = true, null, (size, allow) => allow(), url);
            PlayerLoop.Run(15, () => loaded);

            HTTPResponse user = null;
            GSingleton<GameInfoNetManager>.instance.RequestMyInfo(StorageUser.instance.key, StorageUser.instance.userNo, res => user = res);
            PlayerLoop.Run(15, () => user != null);
            StorageUser.instance.SetUserData(user);
            MonoSingleton<TutorialProcessInfo>.instance.SetTutorialCompleteTableNo(user.DecodeInt("completedTutorial"));

            MonoSingleton<TutorialProcessInfo>.instance.SetCurrentTutorialTableNo(Start(section));
        }

        private static int Start(TutorialSkipType section)
        {
            return TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(section);
        }

        // A new player logs in and starts up in the StartUp scene, which offers the tutorial; the player
        // presses <button> (proceed or skip). The intro (the Synopsis scene) counts as seen, so the choice
        // leads straight on.
        private static TutorialProcessInfo StartUpToTheChoice(string button)
        {
            string nick = LoginStartUpTests.NewNick();
            LoginStartUpTests.UseLogIn(LoginStartUpTests.LogIn("login/nick", "nick", nick));
            PJPlayerPrefs.SetBool(StorageUser.instance.userNo + "_SYNOPSIS", true);
            LoginStartUpTests.RegisterScenes();
            SceneManager.RegisterScene((int)SceneList.SingleInGame, "SingleInGame", UIRootWithTutorialParts);
            SceneManager.RegisterScene((int)SceneList.Lobby, "Lobby", UIRootWithTutorialParts);
            Func<bool> offered = () => StorageUser.instance.userData != null && StorageUser.instance.userData.nickName == nick && LoginStartUpTests.StartUpPart("100").activeSelf;
            LoginStartUpTests.RunStartUp(offered);
            Assert.True(offered());
            EventDelegate.Execute(LoginStartUpTests.StartUpPart(button).GetComponent<UIButton>().onClick);
            return MonoSingleton<TutorialProcessInfo>.instance;
        }

        // Each scene's UI Root, under which the steps put the speech viewer and the finger; those
        // prefabs (blank here) get the numbered parts they look up.
        private static void UIRootWithTutorialParts()
        {
            new GameObject("UI Root").AddComponent<UIRoot>();
            GameObject speech = ResourceLoader.LoadResource<GameObject>("UIPrefab/SpeechViewer", true);
            if (speech.GetComponent<SpeechViewer>() != null)
            {
                return;
            }
            Type[] speechParts = { typeof(UISprite), typeof(UIButton), typeof(UIButton), null, typeof(UILabel), typeof(UISprite), null };
            for (int part = 0; part < speechParts.Length; part++)
            {
                LoginStartUpTests.Part(speech, part.ToString(), speechParts[part]);
            }
            LoginStartUpTests.Part(speech, "5/1");
            LoginStartUpTests.Part(speech, "5/2");
            speech.AddComponent<UIPanel>();
            speech.AddComponent<SpeechViewer>();
            GameObject finger = ResourceLoader.LoadResource<GameObject>("TutorialRelated/TutorialFinger", true);
            LoginStartUpTests.Part(finger, "0", typeof(UITexture));
            LoginStartUpTests.Part(finger, "1", typeof(UIButton));
            LoginStartUpTests.Part(finger, "2");
            finger.AddComponent<TutorialFinger>();
        }

        // Plays the running steps as the player: taps each speech through (its end button, part 2)
        // and each finger (its button, part 1), until <done>.
        private static void Play(Func<bool> done)
        {
            PlayerLoop.Run(15, () =>
            {
                SpeechViewer speech = UnityEngine.Object.FindObjectOfType<SpeechViewer>();
                TutorialFinger finger = UnityEngine.Object.FindObjectOfType<TutorialFinger>();
                Transform button = speech != null ? speech.transform.Find("2") : finger != null ? finger.transform.Find("1") : null;
                if (button != null)
                {
                    EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
                }
                return done();
            });
            Assert.True(done());
        }

        // What the field's hand and tiles do for steps 204-208 (SingleBattleFieldRoot's
        // ProcessTutorialAddtionalAction), through the battle manager: 204 and 207 pick the hand's first
        // and second card, 205 and 208 summon the picked card on the lower lane's tiles 3 and 1.
        private void Hand(int tableNo, Action<bool> blockerSettingAction, Action<bool> processFinishAction)
        {
            _steps.Add(tableNo);
            BattleManagerBase battle = BattleController.instance.battleManager;
            if (tableNo == 204 || tableNo == 207)
            {
                battle.selectedCardData = StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData.GetCardBySlotInOrderDeck(tableNo == 204 ? 0 : 1);
            }
            if (tableNo == 205 || tableNo == 208)
            {
                Assert.True(battle.RequestSummon(LineType.Bottom, tableNo == 205 ? 3 : 1));
            }
            processFinishAction(true);
        }

        // The lobby's main view (scene content) starts the guide at the player's progress as
        // ContentsMainView.ShowTutorialMainView does; its step 400 opens the booster page, where the
        // guide goes on (ContentsMainView.ProcessTutorialAddtionalAction).
        private static void LobbyGuide(TutorialProcessInfo tutorial)
        {
            Assert.Equal(Start(TutorialSkipType.Section4), tutorial.currentTutorialTableNo);
            tutorial.StartTutorial(tutorial.currentTutorialTableNo, (no, blocker, finish) => finish(no != 400));
        }

        private static int CompletedTutorial()
        {
            lock (servers::Servers.Store.Lock)
            {
                return servers::Servers.Store.Users[(long)StorageUser.instance.userNo].CompletedTutorial;
            }
        }

        // The StartUp scene again, as on the next start of the game: the stored progress takes the
        // player on to the Lobby instead of offering the choice.
        private static void AssertNextStartUpGoesToTheLobby()
        {
            LoginStartUpTests.RunStartUp(() => SceneChanger.nextScene == SceneList.Lobby);
            Assert.Equal(SceneList.Lobby, SceneChanger.nextScene);
        }

        private static HTTPResponse Send<T>(HTTPRequest request) where T : HTTPHandlerBase
        {
            HTTPResponse reply = null;
            NetSingleton<T>.instance.SendRequest(request, (res, param) => reply = res);
            PlayerLoop.Run(15, () => reply != null);
            Assert.NotNull(reply);
            return reply;
        }

        // The SingleInGame scene's field root, as SingleBattleFieldRoot.Initialize sets the battle up.
        // Its drawing builds on the map prefab's numbered children, which are scene content: Initialize
        // is cut off at BattleFieldInitialize, and the rest of it runs here with callbacks standing in
        // for DrawTile, StartChangeTile, SetChangedTile and RenderSummonObj, which note what they get.
        // The result goes where SingleInGameUIRoot's OpenResultView would take it.
        private SingleBattleManager StartBattle()
        {
            GameObject fieldObject = new GameObject("SingleBattleFieldRoot");
            fieldObject.SetActive(false);
            FieldRoot root = fieldObject.AddComponent<FieldRoot>();
            root.InitializeUpToDrawing();

            SingleBattleManager battle = (SingleBattleManager)BattleController.instance.battleManager;
            battle.LoadingComplete(
                (unit, resourceName, offset, isRandPos) => _drawnUnits.Add(unit),
                (line, tiles, fixedTiles) => { },
                (line, tileNo, team) => { },
                (line, tileNo, team) => _tileChanges.Add(team),
                root.myDummyUnitList);
            battle.SetBattleMana(StageManager.instance.curStageData.increaseMana, StageManager.instance.curStageData.burningIncreaseMana);
            root.PreLoadUnits();
            battle.SetPlacementUnitList();
            battle.gameResultCallBack = (result, endTime, gainLadderPoint, gainShopItemNo, gainTilePoint, gainGold, mode) =>
            {
                _result = result;
                _gainLadderPoint = gainLadderPoint;
                _resultMode = mode;
            };
            return battle;
        }

        private class FieldRoot : SingleBattleFieldRoot
        {
            private class DrawingLeftOut : Exception
            {
            }

            public void InitializeUpToDrawing()
            {
                try
                {
                    Initialize();
                }
                catch (DrawingLeftOut)
                {
                }
            }

            public void PreLoadUnits()
            {
                SetUnitPreLoad();
            }

            protected override void BattleFieldInitialize()
            {
                throw new DrawingLeftOut();
            }
        }
    }
}

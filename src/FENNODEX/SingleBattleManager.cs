/*
 * Runs a battle locally, either against a table-driven AI or against a mirrored opponent.
 * SetBattleData builds both users' placement units, decks and tile ownership, then starts the
 * timer. SetPlacementUnitList reads the users that SetBattleData stored and spawns the placed
 * units, numbering them from the same counter RequestSummon uses. Each frame, UpdateBattle
 * advances the timer and runs fixed-size steps in which UpdateBattleData pushes AI spawns,
 * processes spawn data and regenerates the player's mana. DestroyUnit tracks camp and guardian
 * losses, and both it and the timeout path end the game through BattleEnd, which picks how the
 * result is delivered based on tutorial progress.
 */
using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Single-player variant of BattleManagerBase that overrides the setup, summon, update,
    /// tile-change and destroy hooks so the simulation runs in this process.
    /// </summary>
    public sealed class SingleBattleManager : BattleManagerBase
    {
        /// <summary>
        /// Stays null unless SetBattleData takes the tutorial-AI branch; every use below checks for
        /// null, so in a mirrored battle no AI acts.
        /// </summary>
        private BattleAIProcess _battleAIProcess = null;
        // 싱글플레이에서 사용할 유닛 넘버의 최초 넘버. 
        private ulong _localUnitSeqOnlySingle = 1;
        /// <summary>
        /// AI 정보
        /// </summary>
        public BattleAIProcess battleAIProcess
        {
            get { return _battleAIProcess; }
        }

        /// <summary>
        /// Next unit number to hand out; SetPlacementUnitList and RequestSummon each take the
        /// current value and post-increment it, so numbers rise by one per created unit across both
        /// teams. The public setter can move this counter from outside.
        /// </summary>
        public ulong localUnitSeqOnlySingle
        {
            get { return _localUnitSeqOnlySingle; }
            set { _localUnitSeqOnlySingle = value; }
        }

        /// <summary>
        /// Must run before SetPlacementUnitList, which reads the user list stored here. dummyUnits
        /// only matters in the branch without a tutorial AI table, where it replaces the default
        /// card list.
        /// </summary>
        protected override void SetBattleData(List<int> dummyUnits = null)
        {
            // The state is set to playing first, so that UpdateBattle's state check lets frames
            // through once the timer starts below.
            _playState = PlayState.PLAYING;

            // 캐릭터 데이터 연결
            UserData aliveUserData = null;
            UserData aiUserData = null;

            var unitInfo = new Protocol.Unit();
            var userCardData = new Protocol.Card();

            // A non-positive aiTableNo builds a mirror match: both users share the same placement
            // list and card list instances, and no BattleAIProcess is created.
            if (StorageBattle.instance.aiTableNo <= 0)
            {
                var placementUnitList = new List<Protocol.Unit>();
                var cardList = new List<Protocol.Card>();

                // Iterates every LineType from Top up to but not including Count; the placement
                // list index is lineType - 1, so the table list needs one entry per line.
                for (LineType lineType = LineType.Top; lineType < LineType.Count; lineType++)
                {
                    unitInfo = new Protocol.Unit();
                    // In this branch, placement units always come from the placement list for
                    // value 1, whatever the user's tier.
                    TableCardData unitData = TableCard.GetData(TableStage.GetPlacementUnitList(1)[(int)lineType - 1]);

                    // summonCard, 유닛 데이터 테이블 넘버
                    unitInfo.TableNo = unitData.unitLinkList[0];
                    unitInfo.UnitLinkStat = unitData.unitLinkStatList[0];
                    unitInfo.Level = 1;
                    unitInfo.SummonType = (int)unitData.unitSummonType;
                    placementUnitList.Add(unitInfo);
                }

                List<int> cardInitList = null;
                //dummyUnits This is the list of summoned units that are used on the Raid Target.
                cardInitList = dummyUnits;
                // When no dummy units are given, a fixed list of eight card table numbers is used.
                if(cardInitList == null)
                    cardInitList = new List<int>() { 58, 105, 1, 57, 4, 9, 32, 5 };
                // This level list has eight entries and is indexed in step with cardInitList, so
                // dummyUnits may hold at most eight cards.
                var cardLevelPel = new List<int>() { 1, 1, 1, 1, 1, 1, 1, 1 };
                
                for(int i = 0; i < cardInitList.Count; i++)
                {
                    userCardData = new Protocol.Card();
                    userCardData.Qty = 1;
                    // Deck card numbers start at 11: index 0 gives 0 + 1 + 10 = 11, and the eighth
                    // card gets 18.
                    userCardData.CardNo = (ulong)i + 1 + 10;
                    userCardData.TableNo = cardInitList[i];
                    userCardData.Level = cardLevelPel[i];
                    userCardData.BaseTableNo = 0;

                    cardList.Add(userCardData);
                }

                // User number 0 is the left-side player and 1 is the right-side opponent; both
                // start at level 1 in the Prologue tier with zero ladder points.
                aliveUserData = AllocateSingleBattleUserData(0, "Fever", 1, LadderTier.Prologue, 0, placementUnitList, cardList, Protocol.TeamDirection.TEAM_LEFT);
                aiUserData = AllocateSingleBattleUserData(1, "NaDa", 1, LadderTier.Prologue, 0, placementUnitList, cardList, Protocol.TeamDirection.TEAM_RIGHT);
            }
            else
            {
                TableTutorialAIData aITableData = TableTutorialAI.GetData(StorageBattle.instance.aiTableNo);
                string myNickName = StorageUser.instance.userData.nickName;
                string aiName = aITableData.aiName;
                var placementUnitList = new List<Protocol.Unit>();
                var cardList = new List<Protocol.Card>();

                for (LineType lineType = LineType.Top; lineType < LineType.Count; lineType++)
                {
                    unitInfo = new Protocol.Unit();
                    // Unlike the mirror branch, the player's placement list is chosen by the
                    // player's tier, and the units take the player's level.
                    TableCardData unitData = TableCard.GetData(TableStage.GetPlacementUnitList((int)StorageUser.instance.userData.tier)[(int)lineType - 1]);

                    unitInfo.TableNo = unitData.unitLinkList[0];
                    unitInfo.UnitLinkStat = unitData.unitLinkStatList[0];
                    unitInfo.Level = StorageUser.instance.userData.level;
                    unitInfo.SummonType = (int)unitData.unitSummonType;
                    placementUnitList.Add(unitInfo);
                }

                // The player's current deck sets the card order; each card unit number is resolved
                // to stored card data for its table number, level and any transformation.
                var currentDestData = StorageUser.instance.userData.privateUserData.currentDeckData;
                CardData tempCardData = null;

                var cardTableNoList = new List<int>();
                var cardLevelList1 = new List<int>();
                var cardTransformDataList = new List<CardData>();
                for (int i = 0; i < currentDestData.cardUnitNoList.Count; i++)
                {
                    tempCardData = StorageUser.instance.GetCardData(currentDestData.cardUnitNoList[i]);

                    cardTableNoList.Add(tempCardData.tableNo);
                    cardLevelList1.Add(tempCardData.level);

                    // Cards with transformation data are gathered here so that each one also gets
                    // an extra transformed card below.
                    if (tempCardData.transformationData != null)
                    {
                        cardTransformDataList.Add(tempCardData);
                    }
                }

                for (int i = 0; i < cardTableNoList.Count; i++)
                {
                    userCardData = new Protocol.Card();
                    userCardData.Qty = 1;
                    userCardData.CardNo = (ulong)i + 1 + 10;
                    userCardData.TableNo = cardTableNoList[i];
                    userCardData.Level = cardLevelList1[i];
                    userCardData.BaseTableNo = 0;

                    cardList.Add(userCardData);
                }

                for (int i = 0; i < cardTransformDataList.Count; i++)
                {
                    // Transformed cards are numbered from 101 to keep them apart from the deck's
                    // numbers, which start at 11. Their TableNo is the transformation's
                    // subTableNo, and BaseTableNo points back at the original card. For example,
                    // eight deck cards with two transformable ones yield cards 11 to 18 plus 101
                    // and 102.
                    userCardData = new Protocol.Card();
                    userCardData.Qty = 1;
                    userCardData.CardNo = (ulong)i + 1 + 100;
                    userCardData.TableNo = cardTransformDataList[i].transformationData.subTableNo;
                    userCardData.Level = cardTransformDataList[i].level;
                    userCardData.BaseTableNo = cardTransformDataList[i].tableNo;

                    cardList.Add(userCardData);
                }
                aliveUserData = AllocateSingleBattleUserData(0, myNickName, StorageUser.instance.userData.level, StorageUser.instance.userData.tier, StorageUser.instance.userData.ladderPoint, placementUnitList, cardList, Protocol.TeamDirection.TEAM_LEFT);
                // Kingdom data is attached only when the user belongs to a kingdom; it is a new
                // KingdomBaseData built from the stored one.
                if (StorageUser.instance.userData.GetUserKingdomNo() > 0)
                {
                    KingdomBaseData kingdomBaseData = new KingdomBaseData(StorageUser.instance.userData.kingdomBaseData);
                    aliveUserData.SetKingdomBaseDataLink(ref kingdomBaseData);
                }
                Debug.LogWarning("StorageBattle.instance.aiTableNo : " + StorageBattle.instance.aiTableNo);

                var placementUnitList1 = new List<Protocol.Unit>();
                var cardList1 = new List<Protocol.Card>();
                // AI unit and card levels are looked up by the player's level, so the opponent
                // scales with the player.
                var aiCardLevelTableData = TableAIInfo.GetData(StorageUser.instance.userData.level);

                int currentSectionNo = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
                int section15No = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section15);
                // Before the Section15 start table number, the AI's castle and guardians take stat
                // revisions from the tutorial AI table; from that point on they use the card
                // table's own link stat. In both cases the Middle line counts as the castle and
                // every other line as a guardian.
                if (currentSectionNo < section15No)
                {
                    for (LineType lineType = LineType.Top; lineType < LineType.Count; lineType++)
                    {
                        unitInfo = new Protocol.Unit();
                        TableCardData unitData = TableCard.GetData(TableStage.GetPlacementUnitList(1)[(int)lineType - 1]);

                        unitInfo.TableNo = unitData.unitLinkList[0];
                        unitInfo.UnitLinkStat = lineType == LineType.Middle ? aITableData.aICastleRevise : aITableData.aIGuardianRevise;
                        unitInfo.Level = lineType == LineType.Middle ? aiCardLevelTableData.aICastleLv : aiCardLevelTableData.aIGuardianLv;
                        unitInfo.SummonType = (int)unitData.unitSummonType;
                        placementUnitList1.Add(unitInfo);
                    }
                }
                else
                {
                    for (LineType lineType = LineType.Top; lineType < LineType.Count; lineType++)
                    {
                        unitInfo = new Protocol.Unit();
                        TableCardData unitData = TableCard.GetData(TableStage.GetPlacementUnitList(1)[(int)lineType - 1]);

                        unitInfo.TableNo = unitData.unitLinkList[0];
                        unitInfo.UnitLinkStat = unitData.unitLinkStatList[0];
                        unitInfo.Level = lineType == LineType.Middle ? aiCardLevelTableData.aICastleLv : aiCardLevelTableData.aIGuardianLv;
                        unitInfo.SummonType = (int)unitData.unitSummonType;
                        placementUnitList1.Add(unitInfo);
                    }
                }

                var cardInitList1 = aITableData.unitNoLinkList;
                for (int i = 0; i < cardInitList1.Count; i++)
                {
                    userCardData = new Protocol.Card();
                    userCardData.Qty = 1;
                    userCardData.CardNo = (ulong)i + 1 + 10;
                    userCardData.TableNo = cardInitList1[i];
                    TableCardData cardData = TableCard.GetData(cardInitList1[i]);
                    // AI card level is chosen by card rarity, with rarity 1 reading index 0 of the
                    // level list, so rarity values must start at 1 and stay within the list
                    // length.
                    userCardData.Level = aiCardLevelTableData.aICardLvList[(int)cardData.rarity - 1];

                    userCardData.BaseTableNo = 0;

                    cardList1.Add(userCardData);
                }

                // The AI takes the player's level and tier but has zero ladder points.
                aiUserData = AllocateSingleBattleUserData(1, aiName, StorageUser.instance.userData.level, StorageUser.instance.userData.tier, 0, placementUnitList1, cardList1, Protocol.TeamDirection.TEAM_RIGHT);
                // The AI receives _tileList by reference before this method adds the per-line tile
                // states further down.
                _battleAIProcess = new BattleAIProcess(aiUserData.userNo, StorageBattle.instance.aiTableNo, aiUserData.inGameUserData.inGameDeckData, ref _tileList);
            }

            // The player goes first because SetRoomData takes the room tier from userList[0].
            List<UserData> userList = new List<UserData>();
            userList.Add(aliveUserData);
            userList.Add(aiUserData);

            // The local player is always on the left, matching the TEAM_LEFT direction given to
            // the player's UserData in both branches.
            StorageBattle.instance.SetTeamDirectionData(Protocol.TeamDirection.TEAM_LEFT);
            StorageBattle.instance.SetRoomData(0, 1, Protocol.GameStatus.NONE_GS, userList, userList[0].tier);

            if (StorageUser.instance.userData != null)
            {
                StorageBattle.instance.SetMyEmoticonTableNo(StorageUser.instance.GetUsingEmoticonTableNo());
            }

            // lineCount is the number of tile counts in the current stage, and line index i maps
            // to LineType i + 1, the same mapping StageManager uses.
            int lineCount = StageManager.instance.lineCount;
            for (int i = 0; i < lineCount; i++)
            {
                int stageTileInitTableNo = StageManager.instance.curStageData.tileInitTableList[i];
                List<int> team1TileList = TableStageTileInit.GetTeam1TileNoList(stageTileInitTableNo);
                List<int> team2TileList = TableStageTileInit.GetTeam2TileNoList(stageTileInitTableNo);

                // Each line's starting ownership list is built from the tile numbers the stage
                // assigns to team 1 and team 2; the fixed-tile pass below does the same into
                // _fixedTileList.
                List<Protocol.TeamDirection> tileTeamDirList = MakeTileState(i, team1TileList, team2TileList);

                _tileList.Add((LineType)(i + 1), tileTeamDirList);
            }

            for (int i = 0; i < lineCount; i++)
            {
                int stageTileInitTableNo = StageManager.instance.curStageData.tileInitTableList[i];
                List<int> team1FixedTileList = TableStageFixedTIleInit.GetTeam1FixedTileNoList(stageTileInitTableNo);
                List<int> team2FixedTileList = TableStageFixedTIleInit.GetTeam2FixedTileNoList(stageTileInitTableNo);

                List<Protocol.TeamDirection> tileTeamDirList = MakeTileState(i, team1FixedTileList, team2FixedTileList);

                _fixedTileList.Add((LineType)(i + 1), tileTeamDirList);
            }

            for (int i = 0; i < lineCount; i++)
            {
                // Tile objects are created only after both dictionaries hold every line, because
                // each callback reads both entries for its line.
                _createTileObjCallback((LineType)(i + 1), _tileList[(LineType)(i + 1)], _fixedTileList[(LineType)(i + 1)]);
            }

            int aiTableNo = StorageBattle.instance.aiTableNo;

            // Only an aiTableNo of exactly zero takes the stage's battle time and base mana; any
            // other value reads the limit time and starting mana from the tutorial AI table. Only
            // the player's mana is set here.
            if (aiTableNo == 0)
            {
                _battleTimer.StartTimerForSingle(StageManager.instance.curStageData.inGameBattleTime);
                aliveUserData.inGameUserData.SetManaValue(StageManager.instance.curStageData.baseMana);
            }
            else
            {
                int limitTime = TableTutorialAI.GetLimitTime(aiTableNo);
                _battleTimer.StartTimerForSingle(limitTime);
                aliveUserData.inGameUserData.SetManaValue(TableTutorialAI.GetInitMana(aiTableNo));
            }

            // Random.Range with integer bounds excludes the maximum, so the value is 0 to 99;
            // tutorial battles pass a fixed 29 instead, so every tutorial run shuffles with the
            // same value. Only the player's deck is shuffled.
            var random = (ulong)UnityEngine.Random.Range(0, 100);
            if (StorageBattle.instance.battleMode == BattleModeType.TutorialBattle)
                random = 29;
            aliveUserData.inGameUserData.inGameDeckData.ShuffleCard(random);
        }

        /// <summary>
        /// Spawns both sides' placed units, allies first, drawing one unit number per unit. With
        /// three placement units per side and a fresh counter, the player's units get 1, 2 and 3,
        /// and the enemy's get 4, 5 and 6.
        /// </summary>
        public override void SetPlacementUnitList()
        {
            // alliesUserDataList[0]가 본인이라 가정.
            var myUserData = StorageBattle.instance.GetAlliesUserList()[0];

            ulong tempUnitNo = 0;

            // 배치된 유닛 생성
            for (int i = 0; i < myUserData.inGameUserData.placementUnitList.Count; ++i)
            {
                tempUnitNo = _localUnitSeqOnlySingle++;
                // The camp's unit number is stored in _alliesCampSeqNo; any other summon type only
                // uses up a number.
                if (myUserData.inGameUserData.placementUnitList[i].SummonType == (int)UnitSummonType.Camp)
                {
                    _alliesCampSeqNo = tempUnitNo; // 본진의 유닛 넘버는 따로 받아놔야한다.
                }
                // Placement index i is spawned on LineType i + 1, matching the Top-first order in
                // which SetBattleData built the list. Cooldown and return mana are passed as 0 for
                // placed units.
                CreateCamp(myUserData, (LineType)(i + 1), new SummonUnit(tempUnitNo, myUserData.inGameUserData.placementUnitList[i].TableNo, myUserData.inGameUserData.placementUnitList[i].Level, (UnitSummonType)myUserData.inGameUserData.placementUnitList[i].SummonType, 0, 0, myUserData.inGameUserData.placementUnitList[i].UnitLinkStat), myUserData.inGameUserData.placementUnitList[i].Level);
            }

            // 적을 찾아 위에 한대로...
            myUserData = StorageBattle.instance.GetEnemiesList()[0];

            // The same steps repeat for the first enemy, continuing the counter so that no number
            // repeats between teams.
            for (int i = 0; i < myUserData.inGameUserData.placementUnitList.Count; ++i)
            {
                tempUnitNo = _localUnitSeqOnlySingle++;

                if (myUserData.inGameUserData.placementUnitList[i].SummonType == (int)UnitSummonType.Camp)
                {
                    _enemiesCampSeqNo = tempUnitNo;
                }
                CreateCamp(myUserData, (LineType)(i + 1), new SummonUnit(tempUnitNo, myUserData.inGameUserData.placementUnitList[i].TableNo, myUserData.inGameUserData.placementUnitList[i].Level, (UnitSummonType)myUserData.inGameUserData.placementUnitList[i].SummonType, 0, 0, myUserData.inGameUserData.placementUnitList[i].UnitLinkStat), myUserData.inGameUserData.placementUnitList[i].Level);
            }
        }

        // 유저 네트 상에서 생성되는 경우를 가정한 데이터.
        private UserData AllocateSingleBattleUserData(ulong userNo, string nick, int level, LadderTier userTier,
            int ladderPoint, List<Protocol.Unit> placementUnits, List<Protocol.Card> cardList, Protocol.TeamDirection direction)
        {
            // The profile field after the nickname is left empty, and the tier enum is stored as
            // its integer value.
            var baseUserData = new UserData(userNo, nick, string.Empty, level, (int)userTier, ladderPoint);
            // Every user built here, the AI included, is typed as PLAYER; the in-game data carries
            // the side, placement units and cards.
            var inGameUserData = new InGameUserData(direction, Protocol.UserType.PLAYER, placementUnits, cardList);
            baseUserData.SetInGameUserDataLink(ref inGameUserData);
            return baseUserData;
        }

        /// <summary>
        /// 싱글 플레이어 카드 소환
        /// </summary>
        public override bool RequestSummon(LineType lineType, int tileNo, IxviLio.ResponseDelegate summonCallback = null)
        {
            // _selectedCardData must already hold the card to summon. When mana is short, this
            // returns false without changing anything; otherwise it queues the spawn and then
            // deducts the cost. For example, 7.5 mana and a cost of 4 leaves 3.5.
            int mana = TableCard.GetSummonCost(_selectedCardData.tableNo);

            // 소환 조건이 되나? - 현재 마나량에 소환비용의 총합
            if (StorageBattle.instance.GetMyUserData().inGameUserData.mana < mana)
            {
                return false;
            }

            // The spawn is scheduled 10,000,000 ticks after the current play time, the same delay
            // RequestTileChange adds.
            long currentTick = battleTimer.playTimeTicks + 10000000L;

            var summonUnitList = new List<SummonUnit>();
            for (int i = 0; i < _selectedCardData.cardTableData.unitLinkList.Count; ++i)
            {
                // Each linked unit gets its own number and reads unitLinkList, returnManaList and
                // unitLinkStatList at the same index, so the latter two must be at least as long
                // as unitLinkList.
                ulong tempUnitNo = _localUnitSeqOnlySingle++;
                summonUnitList.Add(new SummonUnit(tempUnitNo, _selectedCardData.cardTableData.unitLinkList[i], _selectedCardData.level, _selectedCardData.cardTableData.unitSummonType, _selectedCardData.cardTableData.summonCoolTime, _selectedCardData.cardTableData.returnManaList[i], _selectedCardData.cardTableData.unitLinkStatList[i]));
            }

            string sound = string.Empty;
            float GapTime = 0.0f;
            // Spells use the start effect sound and delay; every other summon type uses the unit
            // sound and delay.
            switch (_selectedCardData.cardTableData.unitSummonType)
            {
                case UnitSummonType.Spell:
                    sound = _selectedCardData.cardTableData.startEffectSound;
                    GapTime = _selectedCardData.cardTableData.startEffectDelayTime;
                    break;
                default:
                    sound = _selectedCardData.cardTableData.startUnitSound;
                    GapTime = _selectedCardData.cardTableData.startUnitDelayTime;
                    break;
            }

            PushUnitSpawnData(StorageBattle.instance.myUserNo, _selectedCardData.cardNo, _selectedCardData.tableNo, currentTick, summonUnitList, _selectedCardData.level, lineType, 0, sound, GapTime, tileNo, UnitSpawnType.None, 0);

            // Mana is deducted only after the spawn is queued; the earlier check keeps the result
            // at or above zero.
            float mana1 = StorageBattle.instance.GetMyUserData().inGameUserData.mana - mana;
            StorageBattle.instance.GetMyUserData().inGameUserData.SetManaValue(mana1);

            return true;
        }

        /// <summary>
        /// 배틀 진행 데이터 업데이트
        /// </summary>
        public override void UpdateBattle()
        {
            // Returns at once unless the play mode is SINGLE and the state is past NONE and not
            // yet GAME_RESULT.
            if (StorageBattle.instance.playMode != PlayMode.SINGLE)
            {
                return;
            }

            // 플레이 중인지 체크.
            if (_playState <= PlayState.NONE || _playState == PlayState.GAME_RESULT)
            {
                return;
            }
            long deltaNanoSec = 0;
            // UpdateTimer returns the current play time and outputs the elapsed time, which builds
            // up until it covers a fixed step.
            var currentTimeTicks = _battleTimer.UpdateTimer(out deltaNanoSec);
            _addedDeltaTimeTicks += deltaNanoSec;

            // 종료 체크.
            if (_battleTimer.leftTimeTicks <= 0)
            {
                // On timeout, the side that destroyed more enemy camps wins. Equal counts fall
                // back to tile ownership, and equal tiles stay a Draw. For example, 2 to 2
                // destroys with 14 tiles against 11 is a Win.
                _playState = PlayState.GAME_RESULT;
                Debug.LogWarning("-------------------------------Time Out---");
                GameResult endType = GameResult.Draw;
                if (_alliesCampDestroyCount > _enemiesCampDestroyCount)
                {
                    endType = GameResult.Win;
                }
                else if (_alliesCampDestroyCount < _enemiesCampDestroyCount)
                {
                    endType = GameResult.Lose;
                }

                // 양쪽 본진 파괴 수가 같다면 타일을 더 많이 차지한 팀이 승자
                if (endType == GameResult.Draw)
                {
                    int alliesTileCount = GetTileCount(StorageBattle.instance.alliesTeamDirection);
                    int enemiesTileCount = GetTileCount(StorageBattle.instance.enemiesTeamDirection);

                    if(alliesTileCount > enemiesTileCount)
                    {
                        endType = GameResult.Win;
                    }
                    else if (alliesTileCount < enemiesTileCount)
                    {
                        endType = GameResult.Lose;
                    }
                }

                // Passes true when the player lost and false when the player won, the same flag
                // DestroyUnit uses; a Draw destroys no field units.
                switch (endType)
                {
                    case GameResult.Win:
                        DestroyLoseFieldUnits(false);
                        break;
                    case GameResult.Lose:
                        DestroyLoseFieldUnits(true);
                        break;
                }

                _playState = PlayState.GAME_RESULT;
                BattleEnd(endType);
                StorageBattle.instance.isEndDirection = true;

                return;
            }

            // Built-up time is consumed in fixed _frameAsyncTicks steps, each stamped at the
            // current time minus what is still left. For example, with a step of 100, 250 built up
            // and a current time of 1000, steps run at 850 and 950, and 50 carries to the next
            // frame. Units are instantiated once after the steps, and only if at least one step
            // ran.
            if (_addedDeltaTimeTicks > _frameAsyncTicks)
            {
                long alliesGemAddPosition = 0;
                while (_addedDeltaTimeTicks > _frameAsyncTicks)
                {
                    _addedDeltaTimeTicks -= _frameAsyncTicks;
                    alliesGemAddPosition = currentTimeTicks - _addedDeltaTimeTicks;

                    UpdateBattleData(_frameAsyncTicks, alliesGemAddPosition);
                    UpdateTileChangeCallbackList(alliesGemAddPosition);
                }
                InstantiateUnits();
            }
        }

        /// <summary>
        /// Single play accepts every tile change request.
        /// </summary>
        protected override bool IsTileChangeAble(InGameObjDataBase data)
        {
            return true;
        }

        /// <summary>
        /// The start callback fires at once, while the finished change is queued 10,000,000 ticks
        /// later on the pack list that UpdateBattle processes after each step.
        /// </summary>
        protected override void RequestTileChange(InGameObjDataBase data, long currentTimeTicks)
        {
            _startChangeTileCallback(data.curLine, data.curTileNo, data.teamDirection);
            var changeTilePack = new ChangeTilePack(0, data.userNo, data.curLine,
                data.curTileNo, currentTimeTicks + 10000000L);
            _tileChangeCallbackList.Add(changeTilePack);
        }

        protected override void UpdateBattleData(long deltaTimeTicks, long curTimeTicks, bool onlyData = false)
        {
            // The base simulation runs first; burning time begins once the remaining seconds drop
            // below the stage's burning threshold.
            base.UpdateBattleData(deltaTimeTicks, curTimeTicks, onlyData);

            bool isBurningTimeTiming = _battleTimer.leftTimeSecond < StageManager.instance.curStageData.inGameBattleBurningTime;

            // AI spawn decisions are pushed before UpdateUnitSpawnData runs in this step.
            if (_battleAIProcess != null)
            {
                UnitSpawnData data = _battleAIProcess.UpdateAIData(curTimeTicks, isBurningTimeTiming);
                PushUnitSpawnData(data);
            }

            UpdateUnitSpawnData(deltaTimeTicks, curTimeTicks, onlyData);

            // SetInGameBattleInfoData is called again each step until isAISetting becomes true.
            if (_battleAIProcess != null && !_battleAIProcess.isAISetting)
            {
                _battleAIProcess.SetInGameBattleInfoData();
            }

            // 초당 유닛 소환 포인트를 델타 타임스탬프에 적용하여 마나 갱신.
            float mana = StorageBattle.instance.GetMyUserData().inGameUserData.mana;
            // Only the player's mana regenerates here, at a separate per-tick rate during burning
            // time, and it is capped at 10. For example, 9.8 mana plus a gain of 0.5 gives 10.3,
            // which is clamped to 10.
            if (isBurningTimeTiming)
            {
                mana += deltaTimeTicks * _increaseManaUnderOneMinRatePerTick;
            }
            else
            {
                mana += deltaTimeTicks * _increaseManaRatePerTick;
            }

            // The cap also pulls back any mana that DestroyUnit's refund pushed above 10.
            if (mana > 10)
                mana = 10;
            StorageBattle.instance.GetMyUserData().inGameUserData.SetManaValue(mana);
        }

        /// <summary>
        /// Losing a camp ends the battle at once; losing a guardian adds one to the opposing side's
        /// destroy count and opens the owning side's camp to attack. isAlliesCamp is true for any
        /// unit owned by an ally, not only for camps.
        /// </summary>
        protected override void DestroyUnit(InGameObjDataBase objData, long playTimeTicks)
        {
            bool isAlliesCamp = StorageBattle.instance.IsAlly(objData.userNo);
            switch (objData.summonType)
            {
                case UnitSummonType.Camp:
                    // 팀별 본진 파괴되는지 체크
                    if (isAlliesCamp)
                    {
                        // The destroyed camp's opponent gets a count of 3; the result is Win when
                        // the destroyed camp is not the player's.
                        _enemiesCampDestroyCount = 3;
                        DestroyLoseFieldUnits(true);
                    }
                    else
                    {
                        _alliesCampDestroyCount = 3;
                        DestroyLoseFieldUnits(false);
                    }

                    _playState = PlayState.GAME_RESULT;

                    GameResult endType = objData.userNo != StorageBattle.instance.GetMyUserData().userNo ?
                        GameResult.Win : GameResult.Lose;
                    BattleEnd(endType);
                    break;
                case UnitSummonType.Guardian:
                    // 수호석 갯수 체크
                    if (isAlliesCamp)
                    {
                        _enemiesCampDestroyCount++;
                        _isAlliesCampAttackPossible = true;
                    }
                    else
                    {
                        _alliesCampDestroyCount++;
                        _isEnemiesCampAttackPossible = true;
                    }

                    // Marks the destroyed guardian's team and line in _consumeCheckList.
                    _consumeCheckList[objData.teamDirection][objData.curLine] = true;
                    break;
                default:
                    break;
            }

            // Mana is refunded only for consumable units that belong to the player's allies,
            // adding their returnMana with no cap here.
            Protocol.DestroyType destroyType = objData.isConsume == true ? Protocol.DestroyType.RETURN_MANA : Protocol.DestroyType.NONE_DT;

            bool isMyUnitKillNeedManaBack = destroyType == Protocol.DestroyType.RETURN_MANA;
            if (isMyUnitKillNeedManaBack && isAlliesCamp)
            {
                float myFullMana = StorageBattle.instance.GetMyUserData().inGameUserData.mana;
                myFullMana += objData.returnMana;

                StorageBattle.instance.GetMyUserData().inGameUserData.SetManaValue(myFullMana);
                Debug.Log("[SingleBattleManager] DestroyUnit, RETURN_MANA. objData.returnMana= " + objData.returnMana);
            }

            // The AI is told about every destroyed unit on either side, along with the refund flag
            // and the burning state.
            if (_battleAIProcess != null)
            {
                bool isBurningTimeTiming = _battleTimer.leftTimeSecond < StageManager.instance.curStageData.inGameBattleBurningTime;
                _battleAIProcess.DestroyUnit(objData, isMyUnitKillNeedManaBack, isBurningTimeTiming);
            }
        }

        /// <summary>
        /// Clears every summon object, then delivers the result in one of three ways based on
        /// tutorial progress. At or past the Section15 start, it reports locally with no rewards.
        /// If IsInclusiveValue matches the Section4 start, it reports locally with 103 as the
        /// fourth argument. Otherwise, the result and the player's tile count go to the server, and
        /// the result is reported in its response.
        /// </summary>
        private void BattleEnd(GameResult gameResultType)
        {
            MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();

            int afterSection15 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section15);
            if (MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo >= afterSection15)
            {
                _normalGameResultCallBack(gameResultType, battleTimer.playTimeSecond, -1, 0, 0, 0, StorageBattle.instance.battleMode);
                return;
            }
            int before5Section4 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section4);
            if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(before5Section4, 0))
            {
                _normalGameResultCallBack(gameResultType, battleTimer.playTimeSecond, -1, 103, 0, 0, StorageBattle.instance.battleMode);
                return;
            }

            // The lambda reads playTimeSecond and battleMode when the server response arrives, not
            // when the battle ended.
            GameInfoNetManager.instance.RequestTutorialBattleResult(gameResultType, GetTileCount(StorageBattle.instance.alliesTeamDirection),
            (gainPackTableNo, gainTilePoint, gainGold) => {
                _normalGameResultCallBack(gameResultType, battleTimer.playTimeSecond, 0
                    , gainPackTableNo, gainTilePoint, gainGold, StorageBattle.instance.battleMode);
            });
            return;
        }
        /// <summary>
        /// Forwards an emoticon to the registered callback; nothing happens when none is
        /// registered.
        /// </summary>
        public void ReceiveEmoticon(ulong userNo, int emoticonTableNo, int emoticonIndex)
        {
            if (_receiveEmoticonCallback != null)
            {
                _receiveEmoticonCallback(userNo, emoticonTableNo, emoticonIndex);
            }
        }
    }
}

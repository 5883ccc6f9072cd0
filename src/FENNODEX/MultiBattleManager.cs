/*
 * Runs the networked multiplayer battle: local requests for summons, tile changes, unit
 * destruction and the game result go to the PvP server, and the server's replies and notifications
 * drive the shared battle state. While the battle loads, OnInitialize makes incoming packets
 * buffer through KeepServerPacket. SetBattleData then replays them in arrival order through
 * NotificateMessageReceiver, the single dispatcher for all later packets, and asks the server to
 * start. UpdateBattle advances the simulation in fixed steps, latches the reconnect catch-up state
 * and decides when the stored result is shown. Along the way, summons, emoticons, camps, tiles and
 * the seed are collected into a ReplayData, which CheckBattleResult saves once per battle.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    public sealed class MultiBattleManager : BattleManagerBase
    {
        /// <summary>
        /// Holds the server's answer to the post-battle card plunder: the chosen card table number
        /// arrives first, and the quantity and gold are filled only when the server reports the
        /// pick as selected.
        /// </summary>
        public class PlunderSelectPack
        {
            public bool isSelectComplete = false;
            public int selectCardTableNo = 0;
            public int cardQty = 0;
            public int exchangeGold = 0;

            public void Reset()
            {
                isSelectComplete = false;
                selectCardTableNo = 0;
                cardQty = 0;
                exchangeGold = 0;
            }
        }

        /// <summary>
        /// Signature of the view callback that OpenPlunderSelectView forwards to; the caller
        /// supplies the list of cards to choose from and a callback to run when the selection ends.
        /// </summary>
        public delegate void OnPlunderSelect(double endCheckTime, BattleModeType battleMode, bool isWin, List<CardData> cardList, Action endCallBack);

        /// <summary>
        /// Reset at every GameStart response and filled by PlunderCard packets in
        /// NotificateMessageReceiver, so readers only see data from the current battle.
        /// </summary>
        private PlunderSelectPack _plunderSelectData = new PlunderSelectPack();
        public PlunderSelectPack plunderSelectData { get { return _plunderSelectData; } }

        private OnPlunderSelect _plunderSelectCallBack;
        /// <summary>
        /// Write-only; it must be assigned before OpenPlunderSelectView is called, because that
        /// method invokes it without a null check.
        /// </summary>
        public OnPlunderSelect plunderSelectCallBack { set { _plunderSelectCallBack = value; } }

        /// <summary>
        /// Keyed by GetLineTileKey of line and tile, valued by the team that last asked to change
        /// that tile; IsTileChangeAble uses it to suppress a repeat request from the same team.
        /// Entries are overwritten by RequestTileChange and emptied in OnInitialize.
        /// </summary>
        private Dictionary<int, TeamDirection> _requestTileChangeStatusDictionary = new Dictionary<int, TeamDirection>();

        /// <summary>
        /// Callback from the last RequestSummon; it is invoked both on the UnitSummon response and
        /// on summon error codes.
        /// </summary>
        private IxviLio.ResponseDelegate _responseSummon;

        /// <summary>
        /// Set by the network handler through LeaveServerAction and consumed by UpdateBattle, which
        /// shows the disconnect popup once and clears it.
        /// </summary>
        private bool _isLeaveServer = false;

        /// <summary>
        /// Maps a user number to the index that keys the replay spawn, camp and emoticon
        /// dictionaries; lookups of a user not present throw KeyNotFoundException.
        /// </summary>
        private Dictionary<ulong, int> _userIndexList;
        public Dictionary<ulong, int> userIndexList { get { return _userIndexList; } }

        private ReplayData _saveToReplayData;
        public ReplayData saveToReplayData
        {
            get { return _saveToReplayData; }
        }
        /// <summary>
        /// Must run before the GameStart response is handled, since ResponseGameStart writes into
        /// _saveToReplayData without a null check.
        /// </summary>
        public void ResetSaveToReplayData()
        {
            _saveToReplayData = new ReplayData();
        }
        /// <summary>
        /// Summons and emoticons are collected per user index during play and handed to the replay
        /// data only when CheckBattleResult saves it.
        /// </summary>
        private Dictionary<int, List<ReplayUnitSpawnData>> _toSaveUnitSummonReplayDataList = new Dictionary<int, List<ReplayUnitSpawnData>>();
        private Dictionary<int, List<ReplayEmoticonData>> _toSaveEmoticonReplayDataList = new Dictionary<int, List<ReplayEmoticonData>>();

        /// <summary>
        /// The accepted GameResult response; _isResultComplete tells UpdateBattle to start waiting
        /// for the result's end time, and both are cleared after the result is shown.
        /// </summary>
        private Response _resultRes = null;
        private bool _isResultComplete = false;
        /// <summary>
        /// Becomes true only at the end of a successful GameStart handling, so a battle that never
        /// fully started saves no replay.
        /// </summary>
        private bool _isReplaySavePossible = false;

        /// <summary>
        /// Packets that arrive before SetBattleData, kept in arrival order so they can be processed
        /// once the battle data is ready.
        /// </summary>
        private List<KeyValuePair<PacketType, Response>> _loadingResponsePacketList = new List<KeyValuePair<PacketType, Response>>();
        /// <summary>
        /// True while packets resent after a reconnect are being caught up; it blocks tile-change
        /// and destroy requests and is released in UpdateBattle after the catch-up frames ran.
        /// </summary>
        private bool _isReconnectProcess = false;
        /// <summary>
        /// Every positive packet sequence number already processed, used to drop duplicates that
        /// can arrive again after a reconnect.
        /// </summary>
        private List<ulong> _gainSeqList = new List<ulong>();

        public MultiBattleManager() { }

        /// <summary>
        /// Resets per-battle state and routes the network handler's callbacks to this instance;
        /// until SetBattleData resets the process delegate, received packets go to KeepServerPacket
        /// and are only queued.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            _requestTileChangeStatusDictionary.Clear();

            _userIndexList = new Dictionary<ulong, int>();

            _resultRes = null;
            _isResultComplete = false;
            _isReplaySavePossible = false;

            _loadingResponsePacketList.Clear();

            NetSingleton<PVPNetHandler_Clone>.instance.SetProcessReceivedMessageDelegate(KeepServerPacket);
            NetSingleton<PVPNetHandler_Clone>.instance.SetNotifyDelegate(NotificateMessageReceiver);
            NetSingleton<PVPNetHandler_Clone>.instance.SetLeaveServerAction(LeaveServerAction);
        }

        protected override void SetBattleData(List<int> dummyUnits = null)
        {
            // Buffered packets are dispatched in the order they were received, so a GameStart that
            // arrived during loading is handled before any summon that followed it.
            for(int i=0;i<_loadingResponsePacketList.Count;++i)
            {
                KeyValuePair<PacketType, Response> keyValue = _loadingResponsePacketList[i];

                NotificateMessageReceiver(keyValue.Key, keyValue.Value);
            }

            _loadingResponsePacketList.Clear();

            // From here on packets are no longer queued, and incoming ones reach
            // NotificateMessageReceiver directly.
            NetSingleton<PVPNetHandler_Clone>.instance.ResetProcessReceivedMessageDelegate();

            Debug.Log("[MultiBattleManager] SetBattleData, _playState : " + _playState);

            // A result that already arrived among the buffered packets means the battle is over,
            // so no start request is sent.
            if (_playState != PlayState.GAME_RESULT)
                RequestGameStart();
        }
        
        /// <summary>
        /// Returns false without sending when the player lacks mana for the selected card or
        /// AddRequestCardData refuses; true only means the request was sent, and the outcome comes
        /// back through NotificateMessageReceiver or CheckErrorCode.
        /// </summary>
        public override bool RequestSummon(LineType lineType, int tileNo, IxviLio.ResponseDelegate summonCallback = null)
        {
            int summonCost = TableCard.GetSummonCost(_selectedCardData.tableNo);
            if(GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana < summonCost)
                return false;
            
            if(!MonoSingleton<BattleController>.instance.battleManager.AddRequestCardData())
                return false;
            
            _responseSummon = summonCallback;

            Request request = new Request();
            request.UnitSummon = new Request.UnitSummonReq();
            request.UnitSummon.CardNo = _selectedCardData.cardNo;
            request.UnitSummon.TableNo = _selectedCardData.tableNo;
            // LineType is one-based and the server's line index is zero-based: LineType value 1 is
            // sent as 0, and responses add 1 back.
            request.UnitSummon.LineIdx = (int)lineType - 1;
            request.UnitSummon.TileIdx = tileNo;
            NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.UnitSummon, request);

            return true;
        }
        
        private void RequestGameStart()
        {
            Request request = new Request();
            request.GameStart = new Request.GameStartReq();
            request.GameStart.StartTime = 0; 
            // Sending the last received sequence lets the server know where this client stopped,
            // so a reconnecting client can receive the packets it missed.
            request.GameStart.LastPacketSeq = NetSingleton<PVPNetHandler_Clone>.instance.reconnectLastSeqNo;
            
            Debug.LogWarning("REQUEST GAME START");
            NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.GameStart, request);

            // On a reconnect the handler stays frozen here; UpdateBattle unfreezes it after the
            // resent packets have been simulated.
            if(!NetSingleton<PVPNetHandler_Clone>.instance.isReconnecting)
                NetSingleton<PVPNetHandler_Clone>.instance.SetUnFreeze();
        }
        /// <summary>
        /// Shows the stored result once and saves the replay; it does nothing until both the result
        /// callback and a stored GameResult response exist.
        /// </summary>
        private void CheckBattleResult()
        {
            if (_normalGameResultCallBack == null)
                return;

            if(_resultRes == null)
                return;

            BattleModeType battleMode = (BattleModeType)_resultRes.GameResult.BattleType;
            GameResult result = GameResult.Draw;
            // Only the first ally and the first enemy are compared with the winning team; when
            // neither matches, the result stays Draw.
            if (GSingleton<StorageBattle>.instance.GetAlliesUserList()[0].inGameUserData.teamDirection == _resultRes.GameResult.WinTeamDir)
                result = GameResult.Win;
            else if (GSingleton<StorageBattle>.instance.GetEnemiesList()[0].inGameUserData.teamDirection == _resultRes.GameResult.WinTeamDir)
                result = GameResult.Lose;

            Debug.LogWarning(" _resultRes.GameResult.LadderPointDelta : " + _resultRes.GameResult.LadderPointDelta);

            // A win passes false and a loss passes true to DestroyLoseFieldUnits, the same values
            // the DestroyUnit camp handling uses for each side; a draw destroys nothing.
            switch(result)
            {
                case GameResult.Win:
                    DestroyLoseFieldUnits(false);
                    break;
                case GameResult.Lose:
                    DestroyLoseFieldUnits(true);
                    break;
            }
            _normalGameResultCallBack.Invoke(result, _resultRes.GameResult.EndTime, _resultRes.GameResult.LadderPointDelta, _resultRes.GameResult.ShopItemNo, _resultRes.GameResult.TilePoint, _resultRes.GameResult.GoldRewardQty, battleMode);

            // The end flag is raised only when playing time has passed, so a result arriving
            // before any play time skips it.
            if(_battleTimer.playTimeTicks > 0)
                GSingleton<StorageBattle>.instance.isEndDirection = true;
            
            // Both conditions are needed: saving requires a fully handled GameStart and an unsaved
            // replay object, which is nulled below so the replay is written at most once.
            if(_isReplaySavePossible && _saveToReplayData != null)
            {
                _saveToReplayData.recordData.SetBattleMode(battleMode);
                _saveToReplayData.recordData.SetBattleResult(result);
                _saveToReplayData.recordData.SetAcquiredPoint(_resultRes.GameResult.LadderPointDelta);
                _saveToReplayData.recordData.SetCampDestroyCount((byte)_alliesCampDestroyCount, (byte)_enemiesCampDestroyCount);
                _saveToReplayData.recordData.SetTileScore((byte)GetTileCount(GSingleton<StorageBattle>.instance.alliesTeamDirection), (byte)GetTileCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection));
                _saveToReplayData.recordData.SetRecordTime(DateTime.UtcNow.ToString());

                // The file name is the UTC time as fourteen digits, four for the year and two each
                // for month, day, hour, minute and second.
                string fileName = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
                _saveToReplayData.recordData.SetBattleDataFileName(fileName);
                _saveToReplayData.battleData.SetUnitSpawnDataList(_toSaveUnitSummonReplayDataList);
                _saveToReplayData.battleData.SetEmoticonDataList(_toSaveEmoticonReplayDataList);

                // 리플레이 저장
                GSingleton<StorageReplay>.instance.SaveReplayData(_saveToReplayData);

                _saveToReplayData = null;
            }

            // Clearing these stops UpdateBattle from calling this method again on the next frame.
            _resultRes = null;
            _isResultComplete = false;
        }

        /// <summary>
        /// Asks for an upload token for the current replay record and, once the token arrives,
        /// uploads the battle data under the given file name; with no replay data held, including
        /// after CheckBattleResult saved and cleared it, nothing is requested.
        /// </summary>
        private void ReplayDataUpload(ReplayShareType shareType, string fileName)
        {
            if(_saveToReplayData == null)
                return;

             // 리플레이 데이터 업로드 토큰 요청
            GSingleton<GameInfoNetManager>.instance.RequestReplayUploadToken(GSingleton<StorageUser>.instance.battleConnectToken,
                                                                                shareType,
                                                                                _saveToReplayData.recordData, 
                                                                                new GameInfoNetManager.ReceiveReplayUploadToken((string token) => 
                                                                                {
                                                                                    GSingleton<ReplayNetManager>.instance.RequestReplayBattleDataUpload(fileName, token);
                                                                                }));
        }
        
        /// <summary>
        /// Called every frame: first decides whether a received result can be shown, then handles a
        /// lost server connection, then advances the battle in fixed steps and finally detects the
        /// end of the battle timer.
        /// </summary>
        public override void UpdateBattle()
        {
            if (GSingleton<StorageBattle>.instance.playMode != PlayMode.MULTI)
                return;
                
            if (_normalGameResultCallBack == null)
                return;
                
            if(_isResultComplete)
            {
                // The result is shown once server play time passes its end time, the local timer
                // has ended, or the connection is gone, so a lost connection cannot leave the game
                // waiting forever.
                long endCheckTime = _battleTimer.ConvertMakeTime(_resultRes.GameResult.EndTime);
                if(_battleTimer.serverPlayTime > endCheckTime || _battleTimer.timerState == BattleTimer.TimerState.End || !NetSingleton<PVPNetHandler_Clone>.instance.isConnecting)
                {
                    _playState = PlayState.GAME_RESULT;

                    MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();

                    CheckBattleResult();
                    return;
                }
            }

            // The popup is shown once per leave notice and not after the result screen is reached;
            // confirming it runs ChangeLoginScene.
            if (_isLeaveServer && MonoSingleton<BattleController>.instance.battleManager.playState != PlayState.GAME_RESULT)
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableContentsClientError.GetMessage(28), TableUIString.GetUIString(311), ChangeLoginScene, string.Empty, null);
                _isLeaveServer = false;
            }
                
            // Before GameStart succeeds, play state is not positive, so no simulation runs while
            // the client waits for the other user.
            if(_playState <= 0 || _playState == PlayState.GAME_RESULT)
                return;

            if(!NetSingleton<PVPNetHandler_Clone>.instance.isConnecting)
                return;

            // Real elapsed time is accumulated and consumed in steps of _frameAsyncTicks so each
            // client simulates the same step sizes; any remainder waits for the next frame.
            long deltaTimeTicks = 0;
            long nowPlayTimeTicks = _battleTimer.UpdateTimer(out deltaTimeTicks, false);
            _addedDeltaTimeTicks += deltaTimeTicks;
            if (_addedDeltaTimeTicks > _frameAsyncTicks)
            {
                long adjustNowTimeTicks = 0;
                // Each step is stamped with the time at which it ends; for example with a step of
                // 10, an accumulation of 25 and now at 1000, the steps run at 985 and 995, and 5
                // remains. An accumulation exactly equal to the step is kept, because the test is
                // strictly greater.
                while (_addedDeltaTimeTicks > _frameAsyncTicks)
                {
                    _addedDeltaTimeTicks -= _frameAsyncTicks;
                    adjustNowTimeTicks = nowPlayTimeTicks - _addedDeltaTimeTicks;
                    UpdateBattleData(_frameAsyncTicks, adjustNowTimeTicks);
                    UpdateTileChangeCallbackList(adjustNowTimeTicks);
                }

                // Units spawned by any of the steps are created once, after all steps of this
                // frame.
                InstantiateUnits();

                // Reaching this point means the resent packets have been simulated, so the
                // reconnect latch is released and the handler resumes normal processing.
                if(_isReconnectProcess)
                {
                    Debug.LogWarning("[MultiBattleManager] UpdateBattle, _isReconnectProcess release. TCPHandler state= " + NetSingleton<PVPNetHandler_Clone>.instance.reconnectProcessState);

                    _isReconnectProcess = false;
                    NetSingleton<PVPNetHandler_Clone>.instance.SetUnFreeze();
                }
            }
            // EndTimer moves the timer out of Playing, so the timeout result is requested only
            // once.
            if (_battleTimer.leftTimeTicks <= 0 && _battleTimer.timerState == BattleTimer.TimerState.Playing)
            {
                _battleTimer.EndTimer();
                Debug.LogWarning("-------------------------------Time Out---");
                RequestGameResult(0, GameEndType.TIMEOUT);
            }
        }

        /// <summary>
        /// Refuses a tile change while reconnect catch-up runs, and when the same team already has
        /// a pending request on that line and tile; a request by the other team is still allowed.
        /// </summary>
        protected override bool IsTileChangeAble(InGameObjDataBase data)
        {
            if(_isReconnectProcess)
                return false;

            int lineTileKey = GetLineTileKey((LineType)data.curLine, data.curTileNo);
            if (_requestTileChangeStatusDictionary.ContainsKey(lineTileKey) &&
                 _requestTileChangeStatusDictionary[lineTileKey] == data.teamDirection)
            {
                // 같은 방향의 타일변경요청 중 일 때.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Records the pending request before sending, so IsTileChangeAble blocks a repeat by the
        /// same team until a different team's request overwrites the entry or OnInitialize clears
        /// it.
        /// </summary>
        protected override void RequestTileChange(InGameObjDataBase data, long currentTimeTicks)
        {
            TeamDirection direction = GSingleton<StorageBattle>.instance.GetUserData(data.userNo).inGameUserData.teamDirection;

            // 중복 요청 방지
            int tileNo = data.curTileNo;
            int lineTileKey = GetLineTileKey((LineType)data.curLine, tileNo);
            if (!_requestTileChangeStatusDictionary.ContainsKey(lineTileKey))
            {
                _requestTileChangeStatusDictionary.Add(lineTileKey, direction);
            }
            else
            {
                _requestTileChangeStatusDictionary[lineTileKey] = direction;
            }

            // When the local allies play from the left, the tile number is converted with
            // ConvertTileNoForEnemies before sending, and TileChange responses convert back with
            // ReverseTileNo.
            if (GSingleton<StorageBattle>.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT)
                tileNo = GSingleton<StageManager>.instance.ConvertTileNoForEnemies(data.curLine, data.curTileNo);

            // The send time is the tick value divided by 10000 with the remainder dropped;
            // responses multiply by 10000, so 25,004,321 ticks are sent as 2500 and come back as
            // 25,000,000.
            long changedTimeTicks = currentTimeTicks/10000L;
            Request request = new Request();
            request.TileChange = new Request.TileChangeReq();
            request.TileChange.LineIdx = (int)data.curLine - 1;
            request.TileChange.TileIdx = tileNo;
            request.TileChange.OwnerUserNo = data.userNo;
            request.TileChange.ChangeTime = changedTimeTicks;
            NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.TileChange, request);

            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                // The logged tick value is rebuilt from the truncated send value, so it shows the
                // time as the server receives it.
                string txt = Util.StringFormat("RequestTileChange ChangeTimeTicks : ", (changedTimeTicks * 10000L).ToString(), "\tOwnerUserNo : ", data.userNo.ToString(), "\tLine : ", data.curLine.ToString(), "\tTileNo : ", tileNo.ToString());
                Debug.LogSave(txt);
            }
        }

        /// <summary>
        /// After the base update and spawn processing, regenerates only the local player's mana for
        /// this step; opponents' mana is set from server packets.
        /// </summary>
        protected override void UpdateBattleData(long deltaTimeTicks, long curTimeTicks, bool onlyData = false)
        {
            base.UpdateBattleData(deltaTimeTicks, curTimeTicks, onlyData);

            UpdateUnitSpawnData(deltaTimeTicks, curTimeTicks, onlyData);

            float mana = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana;
            // Mana grows at the burning rate once the remaining seconds fall below the stage's
            // burning time, otherwise at the normal rate, in both cases in proportion to the step
            // length in ticks.
            if (_battleTimer.leftTimeSecond < GSingleton<StageManager>.instance.curStageData.inGameBattleBurningTime)
            {
                mana += deltaTimeTicks*_increaseManaUnderOneMinRatePerTick;
            }
            else
            {
                mana = mana + (deltaTimeTicks * _increaseManaRatePerTick);
            }

            // Mana is capped at 10; for example 9.8 plus a 0.5 gain becomes 10, while a value
            // below 10 is kept as computed.
            if (mana > 10f)
                mana = 10f;
            GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.SetManaValue(mana);
        }

        public void OpenPlunderSelectView(double endCheckTime, BattleModeType battleMode, bool isWin, List<CardData> cardList, Action endCallback)
        {
            _plunderSelectCallBack(endCheckTime, battleMode, isWin, cardList, endCallback);
        }

        private void RequestGameResult(ulong winUserNo, GameEndType resultType)
        {
            Request request = new Request();
            request.GameResult = new Request.GameResultReq();
            request.GameResult.EndType = resultType;

            NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.GameResult, request);
        }

        /// <summary>
        /// Left empty because placement of starting units comes from the server's GameStart
        /// response.
        /// </summary>
        public override void SetPlacementUnitList()
        {
            return;
        }

        /// <summary>
        /// Handles the server's start reply: waits, cancels to the lobby, or starts the timer, then
        /// builds tiles, camps, shuffled decks and the replay's initial data from the response.
        /// </summary>
        private void ResponseGameStart(Response res)
        {
            Debug.LogWarning("[MultiBattleManager] ResponseGameStart");

            _plunderSelectData.Reset();

            // A GameStart reply that arrives while already playing is ignored, so the timer and
            // camps are not built twice; the plunder data is still reset above.
            if(_playState == PlayState.PLAYING)
                return;

            if(res.GameStart.Status == GameStatus.WAIT)
            {
                Debug.LogWarning("Wait Other UserState ");
                return;
            }
            else if(res.GameStart.Status == GameStatus.SUCCEED)
            {
                // The timer starts from the server's start time and lasts the stage battle time,
                // so both clients count from the same moment.
                _battleTimer.StartTimer(res.GameStart.StartTime, GSingleton<StageManager>.instance.curStageData.inGameBattleTime);
                _playState = PlayState.PLAYING;
            }
            else if(res.GameStart.Status == GameStatus.CANCEL)
            {
                // 여러 팀이 들어온 때 모두 못들어왔을 때. ..
                NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer(false);
                SceneChanger.ChangeScene(SceneList.Lobby);
                return;
            }

            GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.SetManaValue(res.GameStart.Mana);

            Debug.LogWarning("[MultiBattleManager] ResponseGameStart, mana = " + res.GameStart.Mana);
            // Needs _saveToReplayData created by ResetSaveToReplayData earlier; a null value here
            // throws.
            _saveToReplayData.battleData.SetMana(res.GameStart.Mana);

            TeamDirection team = res.GameStart.Team;

            //board tile (고정 칸)
            if (_tileList.Count <= 0)
            {
                _tileList.Clear();
                _fixedTileList.Clear();

                int alliesLinesCount = res.GameStart.AlliesLines.Count;
                for (int i = 0; i < alliesLinesCount; ++i)
                {
                    LineType line = (LineType)(i + 1);
                    List<TeamDirection> tile = MakeTileState(res.GameStart.AlliesLines[i].LineIdx, res.GameStart.AlliesLines[i].TileIdxs, res.GameStart.EnemiesLines[i].TileIdxs);
                    _tileList.Add(line, tile);
                }

                for (int i = 0; i < alliesLinesCount; ++i)
                {
                    LineType line = (LineType)(i + 1);
                    List<TeamDirection> tile = MakeTileState(res.GameStart.AlliesFixedLines[i].LineIdx, res.GameStart.AlliesFixedLines[i].TileIdxs, res.GameStart.EnemiesFixedLines[i].TileIdxs);
                    _fixedTileList.Add(line, tile);
                }
                // The tile objects are created only after both the normal and the fixed tile
                // states of every line exist, since the callback receives both for a line.
                for (int i = 0; i < alliesLinesCount; ++i)
                {
                    LineType line = (LineType)(i + 1);
                    _createTileObjCallback(line, _tileList[line], _fixedTileList[line]);
                }
            }

            _saveToReplayData.battleData.SetLineData(res.GameStart.AlliesLines, res.GameStart.AlliesFixedLines, res.GameStart.EnemiesLines, res.GameStart.EnemiesFixedLines);

            List<Unit> units = res.GameStart.AlliesUnits;

            Unit temp = null;
            // Bubble sort on UnitSeq in descending order, so seqs 3, 7, 5 become 7, 5, 3; the unit
            // at position i then becomes the camp of line i + 1.
            for (int i = 0; i < units.Count; i++)
            {
                for (int j = 0; j < units.Count - 1; j++)
                {
                    if (units[j].UnitSeq < units[j + 1].UnitSeq)
                    {
                        temp = units[j + 1];
                        units[j + 1] = units[j];
                        units[j] = temp;
                    }
                }
            }
            // Shuffle
            ulong ShuffleSeed = GSingleton<StorageBattle>.instance.roomSeedID + (ulong)res.GameStart.StartTime;
            UserData user = GSingleton<StorageBattle>.instance.GetMyUserData();

            user.inGameUserData.inGameDeckData.ShuffleCard(ShuffleSeed);
            int userIndex = _userIndexList[user.userNo];
            Dictionary<int, List<ReplayCampData>> replayCampDataList = new Dictionary<int, List<ReplayCampData>>();

            for (int i = 0; i < units.Count; i++)
            {
                UnitSummonType type = (UnitSummonType)units[i].SummonType;
                if (type == UnitSummonType.Camp)
                {
                    // The sequence number of the Camp unit is remembered so the DestroyUnit
                    // handling can find and destroy the allies' camp.
                    _alliesCampSeqNo = units[i].UnitSeq;
                }

                CreateCamp(user, (LineType)(i + 1), new SummonUnit(units[i], (UnitSummonType)units[i].SummonType, 0, 0), units[i].Level);

                if(!replayCampDataList.ContainsKey(userIndex))
                {
                    replayCampDataList.Add(userIndex, new List<ReplayCampData>());
                }
                replayCampDataList[userIndex].Add(new ReplayCampData((LineType)(i + 1), units[i].TableNo, units[i].Level, units[i].UnitLinkStat, units[i].SummonType));
            }

            List<Unit> enemiesUnits = res.GameStart.EnemiesUnits;

            // Same descending sort and line assignment as for the allied units, applied to the
            // enemy's units.
            temp = null;
            for (int i = 0; i < enemiesUnits.Count; i++)
            {
                for (int j = 0; j < enemiesUnits.Count - 1; j++)
                {
                    if (enemiesUnits[j].UnitSeq < enemiesUnits[j + 1].UnitSeq)
                    {
                        temp = enemiesUnits[j + 1];
                        enemiesUnits[j + 1] = enemiesUnits[j];
                        enemiesUnits[j] = temp;
                    }
                }
            }

            // Only the first enemy is set up, matching the one-against-one comparison in
            // CheckBattleResult.
            UserData enemyUser = GSingleton<StorageBattle>.instance.GetEnemiesList()[0];
            enemyUser.inGameUserData.inGameDeckData.ShuffleCard(ShuffleSeed);

            userIndex = _userIndexList[enemyUser.userNo];

            for (int i = 0; i < enemiesUnits.Count; i++)
            {
                UnitSummonType type = (UnitSummonType)enemiesUnits[i].SummonType;
                if (type == UnitSummonType.Camp)
                {
                    _enemiesCampSeqNo = enemiesUnits[i].UnitSeq;
                }

                CreateCamp(enemyUser, (LineType)(i + 1), new SummonUnit(enemiesUnits[i], (UnitSummonType)enemiesUnits[i].SummonType, 0, 0), enemiesUnits[i].Level);

                if(!replayCampDataList.ContainsKey(userIndex))
                {
                    replayCampDataList.Add(userIndex, new List<ReplayCampData>());
                }
                replayCampDataList[userIndex].Add(new ReplayCampData((LineType)(i + 1), enemiesUnits[i].TableNo, enemiesUnits[i].Level, enemiesUnits[i].UnitLinkStat, enemiesUnits[i].SummonType));
            }
            _saveToReplayData.battleData.SetCampData(replayCampDataList);
            
            _saveToReplayData.battleData.SetSeedID(ShuffleSeed);

            _saveToReplayData.battleData.SetRoomStageTier(GSingleton<StorageBattle>.instance.ladderTier);

            // From here on the battle can be saved as a replay when the result arrives.
            _isReplaySavePossible = true;
            Debug.LogWarning("Start Game Data Initialize Complete.");
            // Processes spawn data for time zero and creates the camp units at once, before the
            // first fixed step.
            UpdateUnitSpawnData(0, 0, false);
            InstantiateUnits();
        }

        /// <summary>
        /// Updates camp and guardian bookkeeping locally, then reports the destruction to the
        /// server unless reconnect catch-up is running.
        /// </summary>
        protected override void DestroyUnit(InGameObjDataBase objData, long playTimeTicks)
        {
            // A consumed unit is reported as RETURN_MANA; any other destruction is reported as
            // NONE_DT.
            DestroyType destroyType = (DestroyType)(objData.isConsume ? (int)DestroyType.RETURN_MANA : (int)DestroyType.NONE_DT);

            switch (objData.summonType)
            {
                case UnitSummonType.Camp:
                case UnitSummonType.Guardian:
                    // The attack-possible flag is set for the side whose user owns the destroyed
                    // camp or guardian.
                    if (GSingleton<StorageBattle>.instance.IsAlly(objData.userNo))
                        _isAlliesCampAttackPossible = true;
                    else
                        _isEnemiesCampAttackPossible = true;

                    _consumeCheckList[objData.teamDirection][objData.curLine] = true;

                    if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        string txt = Util.StringFormat("[DestroyUnit] PlayTime : ", playTimeTicks.ToString(), "\tuserNo : ", objData.userNo.ToString(), "\tsummonType : ", objData.summonType.ToString(), "\tUnitSeq : ", objData.objSeqNo.ToString());
                        Debug.LogSave(txt);
                    }
                    break;
            }

            // During catch-up the local state above is still updated, but no DestroyUnit request
            // is sent.
            if(_isReconnectProcess)
                return;

            Request request = new Request();
            PacketType packetType = PacketType.DestroyUnit;
            request.DestroyUnit = new Request.DestroyUnitReq();
            // A mana return is credited to the unit's owner; a normal destruction names the last
            // attacker as the destroying user.
            if (destroyType == DestroyType.RETURN_MANA)
            {
                request.DestroyUnit.DestroyUserNo = objData.userNo;
            }
            else
            {
                request.DestroyUnit.DestroyUserNo = objData.lastAttackerUserNo;
            }
            request.DestroyUnit.UnitSeq = objData.objSeqNo;
            request.DestroyUnit.DestroyType = destroyType;
            // Same division by 10000 as in RequestTileChange, so the time is sent in the server's
            // coarser unit.
            request.DestroyUnit.DestroyTime = playTimeTicks / 10000L;
            NetSingleton<PVPNetHandler_Clone>.instance.Send(packetType, request);
        }

        protected override void PushUnitSpawnData(UnitSpawnData spawnData)
        {
            base.PushUnitSpawnData(spawnData);
        }

        /// <summary>
        /// Every deck update driven by a spawn is also recorded for the replay.
        /// </summary>
        protected override void UpdateDeckDataUserCard(UnitSpawnData spawnData)
        {
            base.UpdateDeckDataUserCard(spawnData);

            ReplayDataSaveToUnitSpawnData(spawnData);
        }

        /// <summary>
        /// Records a spawn for the replay under its user's index, skipping null data, unit number 0
        /// and the Clone, MoveToLeft and MoveToRight spawn types.
        /// </summary>
        private void ReplayDataSaveToUnitSpawnData(UnitSpawnData spawnData)
        {
            if(spawnData == null)
                return;

            if(spawnData.unitNo == 0)
                return;

            if(spawnData.spawnType == UnitSpawnType.Clone || spawnData.spawnType == UnitSpawnType.MoveToLeft || spawnData.spawnType == UnitSpawnType.MoveToRight)
                return;

            ReplayUnitSpawnData addUnitSpawnData = new ReplayUnitSpawnData(spawnData);
                
            // A user missing from _userIndexList makes this lookup throw KeyNotFoundException.
            if(!_toSaveUnitSummonReplayDataList.ContainsKey(_userIndexList[spawnData.userNo]))
            {
                _toSaveUnitSummonReplayDataList.Add(_userIndexList[spawnData.userNo], new List<ReplayUnitSpawnData>());
            }
            _toSaveUnitSummonReplayDataList[_userIndexList[spawnData.userNo]].Add(addUnitSpawnData);
        }

        /// <summary>
        /// Returning true reports the packet as handled, even though it is only queued until
        /// SetBattleData dispatches it.
        /// </summary>
        private bool KeepServerPacket(PacketType packetType, Response res)
        {
            _loadingResponsePacketList.Add(new KeyValuePair<PacketType, Response>(packetType, res));

            Debug.Log("[MultiBattleManager] KeepServerPacket, packetType= " + packetType);

            return true;
        }
        /// <summary>
        /// Single entry point for server packets. Error codes and repeated sequence numbers are
        /// consumed first, then each packet type updates the battle. Returns false only for packet
        /// types it does not handle.
        /// </summary>
        private bool NotificateMessageReceiver(PacketType packetType, Response res)
        {
            // The reconnect flag is latched: it becomes true when the handler is in its receive
            // state and stays true until UpdateBattle releases it.
            if(!_isReconnectProcess)
                _isReconnectProcess = NetSingleton<PVPNetHandler_Clone>.instance.reconnectProcessState == IxviLio.TCPHandler.ReconnectProcessState.kReceive;

            Debug.LogWarning("[MultiBattleManager] NotificateMessageReceiver, packetType= " + packetType + ", sequence= " + res.Seq + ", isReconnect= " + _isReconnectProcess);

            // When CheckErrorCode returns true, the packet is treated as handled and no further
            // processing happens.
            if(CheckErrorCode(res))
            {
                Debug.LogWarning("Check Error Code : " + res);
                return true;
            }

            // Sequence 0 is never recorded, so packets without a sequence are never filtered as
            // duplicates; a positive sequence seen before is dropped, for example when it is
            // resent after a reconnect.
            if(res.Seq > 0 && _gainSeqList.Contains(res.Seq))
            {
                Debug.LogWarning("Check Error Code : " + (res.Seq) +"\t\t_gainSeqList : " + (res.Seq));
                return true;
            }
            if(res.Seq > 0)
                _gainSeqList.Add(res.Seq);
            
            switch (packetType)
            {
                case PacketType.GameStart:
                    {
                        ResponseGameStart(res);
                    }
                    break;
                case PacketType.UnitSummon:
                    {
                        // The stored summon callback runs for every UnitSummon response, whichever
                        // user summoned.
                        if (_responseSummon != null)
                        {
                            _responseSummon(res);
                        }

                        // Only the local player's mana is taken from the server's current value,
                        // which overrides the locally regenerated amount.
                        if (res.UnitSummon.UserNo == GSingleton<StorageBattle>.instance.myUserNo)
                        {
                            GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.SetManaValue(res.UnitSummon.CurrMana);
                            Debug.LogWarning("[MultiBattleManager] NotificateMessageReceiver, PacketType.UnitSummon mana = " + res.UnitSummon.CurrMana);
                        }

                        long spawnTime = res.UnitSummon.SpawnTime * 10000L;
                        CardData cardData = GSingleton<StorageBattle>.instance.GetCardData(res.UnitSummon.UserNo, res.UnitSummon.CardNo);
                        if(cardData == null)
                        {
                            Debug.LogError("[MultiBattleManager] NotificateMessageReceiver to PacketType.UnitSummon cardData is null...");
                            return true;
                        }

                        List<SummonUnit> unitDataList = new List<SummonUnit>();
                        float returnManaValue = 0;
                        // For each summoned unit, the return mana comes from returnManaList at the
                        // index of the first matching table number in unitLinkList. A unit with no
                        // match keeps the value found for the previous unit, or 0 for the first
                        // unit.
                        for (int i = 0; i < res.UnitSummon.Units.Count; ++i)
                        {                            
                            for (int j = 0; j < cardData.cardTableData.unitLinkList.Count; ++j)
                            {
                                if (cardData.cardTableData.unitLinkList[j] == res.UnitSummon.Units[i].TableNo)
                                {
                                    returnManaValue = cardData.cardTableData.returnManaList[j]; // 소멸시 반환 마나.
                                    break;
                                }
                            }
                            unitDataList.Add(new SummonUnit(res.UnitSummon.Units[i], cardData.cardTableData.unitSummonType, cardData.cardTableData.summonCoolTime, returnManaValue));
                        }
                        string startEffectSound = string.Empty;
                        float startUnitDelayTime = 0;
                        // Spells use the card's start effect sound and delay; every other summon
                        // type uses the unit start sound and delay.
                        switch(cardData.cardTableData.unitSummonType)
                        {
                            case UnitSummonType.Spell:
                                startEffectSound = cardData.cardTableData.startEffectSound;
                                startUnitDelayTime = cardData.cardTableData.startEffectDelayTime;
                                break;
                            default:
                                startEffectSound = cardData.cardTableData.startUnitSound;
                                startUnitDelayTime = cardData.cardTableData.startUnitDelayTime;
                                break;
                        }

                        // The server's zero-based line index is converted back to a LineType, and
                        // the summon is queued to spawn at its server time.
                        PushUnitSpawnData(res.UnitSummon.UserNo, res.UnitSummon.CardNo, cardData.tableNo, spawnTime, unitDataList, cardData.level, (LineType)(res.UnitSummon.LineIdx + 1), 0, startEffectSound, startUnitDelayTime, res.UnitSummon.TileIdx, UnitSpawnType.None, 0);
                            
                        Debug.LogWarning("packet sequence= " + res.Seq + ", SpawnTime= " + spawnTime + ", TileIdx= " + res.UnitSummon.TileIdx + " CardNo= " + res.UnitSummon.CardNo);
                    }
                    break;
                case PacketType.TileChange:
                    {
                        // The tile number is flipped with ReverseTileNo when the allies play from
                        // the left, undoing the conversion made in RequestTileChange.
                        LineType line = (LineType)(res.TileChange.LineIdx + 1);
                        int tileNo = res.TileChange.TileIdx;

                        TeamDirection direction = GSingleton<StorageBattle>.instance.GetUserData(res.TileChange.OwnerUserNo).inGameUserData.teamDirection;

                        if (GSingleton<StorageBattle>.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT)
                        {
                            tileNo = GSingleton<StageManager>.instance.ReverseTileNo(line, res.TileChange.TileIdx);
                        }

                        // The change is queued with its server time in ticks and applied by
                        // UpdateTileChangeCallbackList when the fixed steps reach that time; the
                        // start callback only shows the change beginning.
                        ChangeTilePack pack = new ChangeTilePack(res.Seq, res.TileChange.OwnerUserNo, line, tileNo, res.TileChange.ChangedTime * 10000L);
                        _tileChangeCallbackList.Add(pack);

                        _startChangeTileCallback(line, tileNo, direction);
                    }
                    break;
                case PacketType.GameResult:
                    {
                        Debug.LogWarning("res.GameResult.Status : " + res.GameResult.Status);
                        // Only a SUCCEED result is stored; UpdateBattle then waits for its end
                        // time before showing it.
                        if (res.GameResult.Status == GameStatus.SUCCEED)
                        {
                            if (res.GameResult.Status != 0)
                            {
                                GSingleton<StorageUser>.instance.SetGoldInfo(GSingleton<StorageUser>.instance.gold + ((ulong)res.GameResult.GoldRewardQty));
                            }
                            Debug.LogWarning(" res.GameResult.LadderPointDelta : " + res.GameResult.LadderPointDelta);
                            
                            _resultRes = res;
                            _isResultComplete = true;
                        }
                    }
                    break;
                case PacketType.PlunderCard:
                    {
                        // The card table number is updated on every PlunderCard reply; quantity,
                        // gold and completion are set only when the server marks the pick as
                        // selected.
                        _plunderSelectData.selectCardTableNo = res.PlunderCard.PlunderCardTableNo;
                        if (res.PlunderCard.Selected)
                        {
                            _plunderSelectData.isSelectComplete = true;
                            _plunderSelectData.cardQty = res.PlunderCard.PlunderCardQty;
                            _plunderSelectData.exchangeGold = res.PlunderCard.ExchangeGold;
                            Debug.Log("[MultiBattleManager] NotificateMessageReceiver, Server plunderCardQty : " + res.PlunderCard.PlunderCardQty + " / gold : " + res.PlunderCard.ExchangeGold);
                        }
                    }
                    break;
                case PacketType.DestroyUnit:
                    {
                        UnitSummonType summonType = (UnitSummonType)res.DestroyUnit.SummonType;
                        // The returned mana value is set as the user's mana, not added to it.
                        if(res.DestroyUnit.ReturnMana > 0)
                        {
                            UserData userData = GSingleton<StorageBattle>.instance.GetUserData(res.DestroyUnit.ReturnUserNo);
                            userData.inGameUserData.SetManaValue(res.DestroyUnit.ReturnMana);
                        }
                        
                        Debug.LogWarning("unitType : " + summonType);
                        switch (summonType)
                        {
                            case UnitSummonType.Camp:
                                // Destroying a camp ends the game at once: the camp of the side
                                // opposite the destroying user runs its destroy effect, that
                                // user's side gets a destroy count of 3, and a COLDGAME result is
                                // requested.
                                bool isSelfAlliesCamp = GSingleton<StorageBattle>.instance.IsAlly(res.DestroyUnit.DestroyUserNo);
                                if (isSelfAlliesCamp)
                                {
                                    if (_fieldUnitList.ContainsKey(_enemiesCampSeqNo))
                                    {
                                        InGameCampData campData = _fieldUnitList[_enemiesCampSeqNo] as InGameCampData;
                                        campData.ExcuteCampDestroy();
                                    }
                                    
                                    _alliesCampDestroyCount = 3;
                                    DestroyLoseFieldUnits(false);
                                }
                                else
                                {
                                    if (_fieldUnitList.ContainsKey(_alliesCampSeqNo))
                                    {
                                        InGameCampData campData = _fieldUnitList[_alliesCampSeqNo] as InGameCampData;
                                        campData.ExcuteCampDestroy();
                                    }
                                    
                                    _enemiesCampDestroyCount = 3;
                                    DestroyLoseFieldUnits(true);
                                }

                                Debug.LogWarning("###################### Game Result ######################## lose user : " + res.DestroyUnit.DestroyUserNo);
                                RequestGameResult(res.DestroyUnit.DestroyUserNo, GameEndType.COLDGAME);
                                break;
                            case UnitSummonType.Guardian:
                                // A destroyed guardian adds one to the destroy count of the
                                // destroying user's side; these counts go into the replay record.
                                if (GSingleton<StorageBattle>.instance.IsAlly(res.DestroyUnit.DestroyUserNo) == true)
                                {
                                    _alliesCampDestroyCount++;
                                }
                                else
                                {
                                    _enemiesCampDestroyCount++;
                                }
                                break;
                        }
                    }
                    break;
                case PacketType.Emoticon:
                    {
                        if(_receiveEmoticonCallback != null)
                        {
                            _receiveEmoticonCallback(res.Emoticon.UserNo, res.Emoticon.EmoticonTableNo, res.Emoticon.EmoticonIdx);
                        }

                        int userIndex = _userIndexList[res.Emoticon.UserNo];
                        if(!_toSaveEmoticonReplayDataList.ContainsKey(userIndex))
                        {
                            _toSaveEmoticonReplayDataList.Add(userIndex, new List<ReplayEmoticonData>());
                        }
                        // The emoticon is stored with the local play time; index and table number
                        // are cast to byte, so only their low 8 bits are kept.
                        _toSaveEmoticonReplayDataList[userIndex].Add(new ReplayEmoticonData(_battleTimer.playTimeTicks, (byte)res.Emoticon.EmoticonIdx, (byte)res.Emoticon.EmoticonTableNo));
                    }
                    break;
                case PacketType.Leave:
                    {
                        // A leaving opponent only produces a toast; the battle keeps running.
                        Debug.LogWarning(TableUIString.GetUIString(737) + "Leave User : " + res.Leave.UserNo);
                        MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(737), 0.75f);
                    }
                    return true;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the error means the packet must not be processed further. Start,
        /// result, plunder and unhandled failures force a return to login; summon failures notify
        /// the summon callback and show a toast; tile and plunder pick failures show a toast;
        /// repeated tile votes and destroy failures are dropped silently.
        /// </summary>
        private bool CheckErrorCode(Response res)
        {
            bool result = false;
            switch(res.Error)
            {
                case ErrorCode.GAMESTART_FAILED:
                case ErrorCode.GAMERESULT_FAILED:
                case ErrorCode.PLUNDERCARD_FAILED:
                case ErrorCode.UNHANDLED:
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TablePvpServerError.GetMessage((int)res.Error), TableUIString.GetUIString(311), delegate ()
                    {
                        SceneChanger.ChangeScene(SceneList.Login);
                    });
                    result = true;
                    break;
                case ErrorCode.SUMMON_FAILED:
                case ErrorCode.SUMMON_NOT_ENOUGH_MANA:
                    {
                        if(_responseSummon != null)
                        {
                            _responseSummon(res);
                        }
                        MonoSingleton<ToastMessage>.instance.SetMessage(TablePvpServerError.GetMessage((int)res.Error), 0.75f);
                    }
                    result = true;
                    break;
                case ErrorCode.TILECHANGE_FAILED:
                case ErrorCode.PLUNDERCARD_WRONG_PICK:
                        MonoSingleton<ToastMessage>.instance.SetMessage(TablePvpServerError.GetMessage((int)res.Error), 0.75f);
                    result = true;
                    break;
                    case ErrorCode.TILECHANGE_ALREADY_VOTING:
                    case ErrorCode.TILECHANGE_ALREADY_CHANGED:
                    case ErrorCode.DESTROYUNIT_FAILED:
                    result = true;
                    break;
                // These errors, like any unlisted one, return false, so the packet is still
                // processed as a normal response.
                case ErrorCode.NETWORK_BAD_CONDITION:
                    break;
                case ErrorCode.ABUSING_DOUBT:
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Only raises the flag; the popup is opened on the next UpdateBattle, not in the network
        /// callback.
        /// </summary>
        private void LeaveServerAction()
        {
            _isLeaveServer = true;
        }
        /// <summary>
        /// The server connection is closed before the base scene change runs.
        /// </summary>
        protected override void ChangeLoginScene()
        {
            NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer(false);
            base.ChangeLoginScene();
        }
    }
}

/*
 * Replays a recorded battle by playing its stored summon and emoticon events against the battle
 * clock instead of live input. SetBattleData copies the recorded per-player event lists sorted by
 * time, starts the timer, and registers users and camp units with StorageBattle. It also builds
 * tile state from the recorded score lines. SetPlacementUnitList then shuffles each deck with the
 * recorded seed and creates the camps. UpdateBattle advances in fixed _frameAsyncTicks steps; each
 * step replays due events, advances spawns and refills mana. The replay ends on time-out or when a
 * camp is destroyed, and both paths call the result callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using QUADABEX;

namespace FENNODEX {
	
	public sealed class ReplayBattleManager : BattleManagerBase {
		/// <summary>
		/// Taken from StorageReplay in SetBattleData; every later method reads from it.
		/// </summary>
		private ReplayData _replayData;


        /// <summary>
        /// Keyed by the recorded player index, and each list is sorted by spawn time. Events are
        /// consumed from the head with RemoveAt(0).
        /// </summary>
        private Dictionary<int, List<ReplayUnitSpawnData>> _playUnitSummonReplayDataList;
		private Dictionary<int, List<ReplayEmoticonData>> _playEmoticonReplayDataList;

		/// <summary>
		/// Maps a recorded player index to its userNo, and is used to turn event keys into users.
		/// It is filled in SetBattleData, so SetPlacementUnitList and UpdateBattleData depend on
		/// that call running first.
		/// </summary>
		private Dictionary<int, ulong> _userIndexList;

		/// <summary>
		/// One counter shared by camp placement and replayed summons, so each SummonUnit gets the
		/// next number. SetBattleData resets it so that camps get the first numbers.
		/// </summary>
		private ulong _unitSeqNo = 0;

		/// <summary>
		/// Called directly when the replay ends, so it must be assigned before play reaches a
		/// result.
		/// </summary>
		private OnReplayGameResult _replayGameResultCallBack = null;

		public Dictionary<int, ulong> userIndexList {
			get { return _userIndexList; }
		}

		public OnReplayGameResult replayGameResultCallBack {
			set { _replayGameResultCallBack = value; }
		}

		protected override void SetBattleData(List<int> dummyUnits = null) {
            _replayData = GSingleton<StorageReplay>.instance.playBattleReplayData;

            _playUnitSummonReplayDataList = new Dictionary<int, List<ReplayUnitSpawnData>>();
			Dictionary<int, List<ReplayUnitSpawnData>>.Enumerator spawnEnumerer = _replayData.battleData.unitSpawnDataList.GetEnumerator();

			while( spawnEnumerer.MoveNext() ) {
                // Each recorded list is sorted in place and then copied, so RemoveAt during
                // playback only empties the copy. The stored replay keeps all its events.
                spawnEnumerer.Current.Value.Sort(
                    delegate(ReplayUnitSpawnData a, ReplayUnitSpawnData b){ return a.spawnTimeTicks.CompareTo(b.spawnTimeTicks); }
                );
                _playUnitSummonReplayDataList.Add( spawnEnumerer.Current.Key, new List<ReplayUnitSpawnData>(spawnEnumerer.Current.Value) );
			}

			_playEmoticonReplayDataList = new Dictionary<int, List<ReplayEmoticonData>>();
			Dictionary<int, List<ReplayEmoticonData>>.Enumerator emoticonEnumerer = _replayData.battleData.emoticonDataList.GetEnumerator();

			while( emoticonEnumerer.MoveNext() ) {
                emoticonEnumerer.Current.Value.Sort(
					delegate(ReplayEmoticonData a, ReplayEmoticonData b){ return a.useTimeTicks.CompareTo(b.useTimeTicks); }
				);
				_playEmoticonReplayDataList.Add( emoticonEnumerer.Current.Key, new List <ReplayEmoticonData>(emoticonEnumerer.Current.Value));
			}

            _playState = PlayState.PLAYING;

            // The timer runs the stage's full battle time; when leftTimeTicks reaches zero,
            // UpdateBattle ends the replay.
            _battleTimer.StartTimerForSingle( GSingleton<StageManager>.instance.curStageData.inGameBattleTime );
            
            Dictionary<int, ReplayUserData>.Enumerator enumerator1 = _replayData.recordData.userList.GetEnumerator();
            _userIndexList = new Dictionary<int, ulong>();
            List<ReplayUserData> replayUserDataList = new List<ReplayUserData>();
            // Each recorded user is registered under its index. replayUserDataList keeps the
            // enumeration order for building the in-game user data.
            while(enumerator1.MoveNext()) {
                _userIndexList.Add(enumerator1.Current.Key, enumerator1.Current.Value.userNo);
                replayUserDataList.Add(enumerator1.Current.Value);
            }
            
            Dictionary<ulong, List<Protocol.Unit>> placementUnitList = new Dictionary<ulong, List<Protocol.Unit>>();            
            Dictionary<int, List<ReplayCampData>>.Enumerator enumerator2 = _replayData.battleData.campDataList.GetEnumerator();
            List<ReplayCampData> replayCampDataList = null;
            List<Protocol.Unit> placementUnit = null;
            Protocol.Unit unit = null;
            // Each camp record becomes a Protocol.Unit and is grouped by userNo. A camp key
            // missing from _userIndexList throws KeyNotFoundException.
            while(enumerator2.MoveNext()) {
                placementUnit = new List<Protocol.Unit>();
                replayCampDataList = enumerator2.Current.Value;
                for(int i=0; i<replayCampDataList.Count; i++) {
                    unit = new Protocol.Unit();
                    unit.TableNo = replayCampDataList[i].tableNo;
                    unit.Level = replayCampDataList[i].level;
                    unit.UnitLinkStat = replayCampDataList[i].unitStatLinkNo;
                    unit.SummonType = replayCampDataList[i].summonType;
                    placementUnit.Add(unit);
                }
                placementUnitList.Add(_userIndexList[enumerator2.Current.Key], placementUnit);
            }
            List<UserData> inGameUserDataList = FENNODEXUtil.MakeInGameUserDataList(replayUserDataList, placementUnitList);
            for(int i=0; i<inGameUserDataList.Count; i++) {
                // Every player starts with the recorded mana. The owner's team direction becomes
                // the viewing side.
                inGameUserDataList[i].inGameUserData.SetManaValue(_replayData.battleData.mana); 
                if(inGameUserDataList[i].userNo == _replayData.recordData.owner) {
                    GSingleton<StorageBattle>.instance.SetTeamDirectionData(inGameUserDataList[i].inGameUserData.teamDirection);
                }
            }
            LadderTier roomTier = GSingleton<StorageReplay>.instance.playBattleReplayData.battleData.roomStageTier;
            GSingleton<StorageBattle>.instance.SetRoomData(_replayData.recordData.owner, 11, Protocol.GameStatus.NONE_GS, inGameUserDataList, roomTier);
            // Tiles are built only when none exist yet. A record key k maps to LineType k+1, so
            // key 0 becomes LineType value 1. The fixed-line data needs an entry for every scored
            // line, or the _fixedTileList lookup below throws.
            if(_tileList.Count <= 0)
            {
                _tileList.Clear();
                _fixedTileList.Clear();
                IDictionaryEnumerator lineDataEnumerator = (IDictionaryEnumerator)_replayData.battleData.lineData.alliesScoreLine.GetEnumerator();
                while(lineDataEnumerator.MoveNext()) {
                    int lineKey = (int)lineDataEnumerator.Key;
                    List<int> replayScoreLineList = lineDataEnumerator.Value as List<int>;
                    LineType lineType = (LineType)(lineKey+1);

                    List<Protocol.TeamDirection> tileStateList = MakeTileState(lineKey, replayScoreLineList, _replayData.battleData.lineData.enemiesScoreLine[lineKey]);
                    _tileList.Add(lineType, tileStateList);
                }
                lineDataEnumerator = (IDictionaryEnumerator)_replayData.battleData.lineData.alliesFixedLine.GetEnumerator();
                while(lineDataEnumerator.MoveNext()) {
                    int lineKey = (int)lineDataEnumerator.Key;
                    List<int> replayScoreLineList = lineDataEnumerator.Value as List<int>;
                    LineType lineType = (LineType)(lineKey+1);

                    List<Protocol.TeamDirection> tileStateList = MakeTileState(lineKey, replayScoreLineList, _replayData.battleData.lineData.enemiesFixedLine[lineKey]);
                    _fixedTileList.Add(lineType, tileStateList);
                }
                // Tile objects are created only after both the score and fixed maps are complete,
                // because each call needs both maps.
                lineDataEnumerator = (IDictionaryEnumerator)_tileList.GetEnumerator();
                while(lineDataEnumerator.MoveNext()) {
                    LineType lineType = (LineType)lineDataEnumerator.Key;
                    List<Protocol.TeamDirection> tileState = lineDataEnumerator.Value as List<Protocol.TeamDirection>;
                    _createTileObjCallback(lineType, tileState, _fixedTileList[lineType]);
                }
            }
			_unitSeqNo = 0;
 		}

        /// <summary>
        /// For each user, the deck is shuffled with the recorded seed so that later card lookups
        /// match the original battle. Placement entry j is put on LineType j+1 and takes the next
        /// sequence number. For example, two users with three entries each get numbers 0 to 5. A
        /// camp entry's number is stored as the ally or enemy camp depending on whether the user is
        /// the local user.
        /// </summary>
        public override void SetPlacementUnitList()
        {
            Dictionary<int, ulong>.Enumerator placementUnitsEnumerator = _userIndexList.GetEnumerator();
            UserData userData = null;
            UnitSummonType summonType = UnitSummonType.NONE;
            while(placementUnitsEnumerator.MoveNext()) {
                userData = GSingleton<StorageBattle>.instance.GetUserData(placementUnitsEnumerator.Current.Value);
                userData.inGameUserData.inGameDeckData.ShuffleCard(_replayData.battleData.seedID);
                for( int j=0; j<userData.inGameUserData.placementUnitList.Count; j++ ) {
                    summonType = (UnitSummonType)userData.inGameUserData.placementUnitList[j].SummonType;
                    if( summonType == UnitSummonType.Camp ) {
                        if(userData.userNo == GSingleton<StorageBattle>.instance.GetMyUserData().userNo) {
                            _alliesCampSeqNo = _unitSeqNo;
                        }
                        else {
                            _enemiesCampSeqNo = _unitSeqNo;
                        }
                    }
                    CreateCamp(
                        userData,
                        (LineType)(j+1),
                        new SummonUnit(
                            _unitSeqNo++,
                            userData.inGameUserData.placementUnitList[j].TableNo,
                            userData.inGameUserData.placementUnitList[j].Level,
                            (UnitSummonType)userData.inGameUserData.placementUnitList[j].SummonType,
                            0.0f,
                            0.0f,
                            userData.inGameUserData.placementUnitList[j].UnitLinkStat
                        ),
                        userData.inGameUserData.placementUnitList[j].Level
                    );
                }
            }
        }

        /// <summary>
        /// Replay summons come only from recorded data, so live requests are accepted and ignored.
        /// </summary>
        public override bool RequestSummon(LineType lineType, int tileNo, IxviLio.ResponseDelegate summonCallback = null) {
            return true;
        }
				
        /// <summary>
        /// Runs only in REPLAY mode while the play state is above zero and not GAME_RESULT.
        /// </summary>
        public override void UpdateBattle() {
			if( GSingleton<StorageBattle>.instance.playMode != PlayMode.REPLAY ) { return; }
			if( _playState <= 0 ||
			    _playState == PlayState.GAME_RESULT ) { return; }
			
			long delta = 0;
			long currentTimeTicks = _battleTimer.UpdateTimer( out delta, isLocal : true );

			_addedDeltaTimeTicks += delta;
			
			// On time-out, the losing side's field units are removed according to the recorded
			// result. Results other than Win or Lose remove none, and then every summon object is
			// destroyed.
			if( _battleTimer.leftTimeTicks <= 0 ) {
				
				_playState = PlayState.GAME_RESULT;
				
				Debug.LogWarning("-------------------------------Time Out---");
				
				switch( _replayData.recordData.result) {
				case GameResult.Win:
					DestroyLoseFieldUnits( false );
					break;
				case GameResult.Lose:
					DestroyLoseFieldUnits( true );
					break;
				}
				
				MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();
				
				_replayGameResultCallBack( _replayData.recordData.result,
                    GetTileCount(GSingleton<StorageBattle>.instance.alliesTeamDirection),
                    GetTileCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection),
				                          _alliesCampDestroyCount,
				                          _enemiesCampDestroyCount );
				GSingleton<StorageBattle>.instance.isEndDirection = true;
				return;
			}
			// Catches up in fixed steps. For example, with _frameAsyncTicks of 1000 and 2500
			// accumulated ticks, two steps run at currentTime-1500 and currentTime-500, and 500
			// ticks carry over. The comparison is strict, so exactly 1000 ticks waits for the next
			// frame. Units are instantiated once after all steps.
			if( _addedDeltaTimeTicks > _frameAsyncTicks ) {
				long battleTimeTicks = 0;
				while( _addedDeltaTimeTicks > _frameAsyncTicks ) {
					_addedDeltaTimeTicks -= _frameAsyncTicks;
					battleTimeTicks = currentTimeTicks - _addedDeltaTimeTicks;
					
					
					UpdateBattleData( _frameAsyncTicks, battleTimeTicks );
                    UpdateTileChangeCallbackList(battleTimeTicks);
				}
				InstantiateUnits();
			}
		}

        /// <summary>
        /// Every tile change is allowed, because the recorded events already passed the original
        /// checks.
        /// </summary>
        protected override bool IsTileChangeAble(InGameObjDataBase data)
        {
            return true;
        }
        /// <summary>
        /// The tile change starts at once, and its completion is queued 10,000,000 ticks ahead of
        /// the current time.
        /// </summary>
        protected override void RequestTileChange(InGameObjDataBase data, long currentTimeTicks)
        {
            _startChangeTileCallback(data.curLine, data.curTileNo, data.teamDirection);
            ChangeTilePack changeTilePack = new ChangeTilePack(0, data.userNo, data.curLine, data.curTileNo, currentTimeTicks+10000000L);
            _tileChangeCallbackList.Add(changeTilePack);
        }

		/// <summary>
		/// Runs in this order: base update, due summons, due emoticons, spawn advance, then mana
		/// refill. UpdateUnitSpawnData therefore sees this step's pushed spawns.
		/// </summary>
		protected override void UpdateBattleData( long deltaTimeTicks, long curTimeTicks, bool onlyData = false) {
			base.UpdateBattleData(deltaTimeTicks, curTimeTicks, onlyData);
			//리플레이 데이터 리스트 돌면서 소환

			IDictionaryEnumerator spawnEnumerator = _playUnitSummonReplayDataList.GetEnumerator();
			int userIndex = 0;
			List<ReplayUnitSpawnData> summonDataList = null;
			while( spawnEnumerator.MoveNext() ) {
				userIndex = (int)spawnEnumerator.Key;
				summonDataList = spawnEnumerator.Value as List<ReplayUnitSpawnData>;
				if( summonDataList == null ) { continue; }
				if( summonDataList.Count <= 0 ) { continue; }
				// At most one summon per player is replayed per step, since only the head of each
				// sorted list is checked. It is pushed a step ahead, as a live summon arrives before its
				// spawn time: UpdateUnitSpawnData refuses a spawn time already past.
				if( summonDataList[0].spawnTimeTicks > curTimeTicks + deltaTimeTicks ) { continue; }
				// The card is looked up in the player's deck by its table number. One SummonUnit
				// is built per entry of unitLinkList, with consecutive sequence numbers. The link,
				// return-mana and stat lists are indexed together, so they must be the same
				// length.
				ulong userNo = _userIndexList[userIndex];
				ReplayUnitSpawnData currentData = summonDataList[0];
				CardData card = GSingleton<StorageBattle>.instance.GetUserData(userNo).inGameUserData.inGameDeckData.GetCard(currentData.cardTableNo);
                List<SummonUnit> summonUnitList = new List<SummonUnit>();
                for(int i=0; i<card.cardTableData.unitLinkList.Count; i++) {
                    summonUnitList.Add(new SummonUnit(
                        _unitSeqNo++,
                        card.cardTableData.unitLinkList[i],
                        card.level,
                        card.cardTableData.unitSummonType,
                        card.cardTableData.summonCoolTime,
                        card.cardTableData.returnManaList[i],
                        card.cardTableData.unitLinkStatList[i]
                    ));
                }

                string startSoundName = string.Empty;
                float startEffectDelayTime = 0.0f;
                // Spells use the effect sound and delay; every other summon type uses the unit
                // sound and delay.
                switch(card.cardTableData.unitSummonType) {
                default:
                    startSoundName = card.cardTableData.startUnitSound;
                    startEffectDelayTime = card.cardTableData.startUnitDelayTime;
                    break;
                case QUADABEX.UnitSummonType.Spell:
                    startSoundName = card.cardTableData.startEffectSound;
                    startEffectDelayTime = card.cardTableData.startEffectDelayTime;
                    break;
                }
                
                UnitSpawnData spawnData = new UnitSpawnData(
					userNo,
					card.cardNo,
					card.tableNo,
					summonUnitList,
					currentData.spawnTimeTicks,
					card.level,
					currentData.lineType,
					0,
                    startSoundName,
                    startEffectDelayTime,
                    currentData.tileNo
                );
				// The same bookkeeping as a live summon: queue the spawn, mark the card used, pay
				// its summon cost, then drop the replayed event.
				PushUnitSpawnData( spawnData );
				GSingleton<StorageBattle>.instance.GetUserData(userNo).inGameUserData.inGameDeckData.UseCard( card );
				float mana = GSingleton<StorageBattle>.instance.GetUserData(userNo).inGameUserData.mana;
				mana -= TableCard.GetSummonCost( card.tableNo );
				GSingleton<StorageBattle>.instance.GetUserData(userNo).inGameUserData.SetManaValue( mana );
				summonDataList.RemoveAt( 0 );
			}

            //이모티콘
            spawnEnumerator = _playEmoticonReplayDataList.GetEnumerator();
            List<ReplayEmoticonData> emoticonDataList = null;
            while( spawnEnumerator.MoveNext() ) {
                userIndex = (int)spawnEnumerator.Key;
                emoticonDataList = spawnEnumerator.Value as List<ReplayEmoticonData>;
                if( emoticonDataList == null ) { continue; }
                if( emoticonDataList.Count <= 0 ) { continue; }
                // Unlike summons, emoticons fire only once their time has been reached. There is
                // at most one emoticon per player per step.
                if( emoticonDataList[0].useTimeTicks > curTimeTicks ) { continue; }
          
                ulong userNo = _userIndexList[userIndex];
                _receiveEmoticonCallback( userNo, emoticonDataList[0].no, emoticonDataList[0].index );
                emoticonDataList.RemoveAt( 0 );
            }


			UpdateUnitSpawnData(deltaTimeTicks, curTimeTicks, onlyData);
			//Mana 처리
			spawnEnumerator = _userIndexList.GetEnumerator();
			while( spawnEnumerator.MoveNext() ) {
				ulong userNo = (ulong)spawnEnumerator.Value;
				float mana = GSingleton<StorageBattle>.instance.GetUserData(userNo).inGameUserData.mana;

				// During the final burning period the faster rate is used. The gain is delta ×
				// rate per tick, capped at 10; for example, 9.8 plus a gain of 0.5 becomes 10.
				if( _battleTimer.leftTimeSecond < GSingleton<StageManager>.instance.curStageData.inGameBattleBurningTime )
				{
					mana += deltaTimeTicks * _increaseManaUnderOneMinRatePerTick;
				}
				else
				{
					mana += deltaTimeTicks * _increaseManaRatePerTick;
				}

				if( mana > 10.0f ) { mana = 10.0f; }
				GSingleton<StorageBattle>.instance.GetUserData(userNo).inGameUserData.SetManaValue( mana );
			}
		}

        /// <summary>
        /// A destroyed camp forces the opponent's destroy count to 3 and clears the losing side's
        /// field units. A destroyed guardian opens the camp to attack and adds one to the
        /// opponent's count. A consumed unit returns its mana, with no cap applied here.
        /// </summary>
        protected override void DestroyUnit(InGameObjDataBase objData, long playTimeTicks)
        {
            switch( objData.summonType ) {
            case UnitSummonType.Camp:
                _consumeCheckList[ objData.teamDirection ][ objData.curLine ] = true;
                if( GSingleton<StorageBattle>.instance.IsAlly( objData.userNo ) ) {
                    _enemiesCampDestroyCount = 3;
                    DestroyLoseFieldUnits( true );
                } else {
                    _alliesCampDestroyCount = 3;
                    DestroyLoseFieldUnits( false );
                }
                break;
            case UnitSummonType.Guardian:
                _consumeCheckList[ objData.teamDirection ][ objData.curLine ] = true;
                if( GSingleton<StorageBattle>.instance.IsAlly( objData.userNo ) ) {
                    _isAlliesCampAttackPossible = true;
                    _enemiesCampDestroyCount++;
                } else {
                    _isEnemiesCampAttackPossible = true;
                    _alliesCampDestroyCount++;
                }
                break;
            case UnitSummonType.Unit:
                if( objData.isConsume ) {
                    //guardian,camp skip because if there aren't camp and guardian, return shouldn't be done
                    float mana = GSingleton<StorageBattle>.instance.GetUserData(objData.userNo).inGameUserData.mana;
                    mana += objData.returnMana;
                    GSingleton<StorageBattle>.instance.GetUserData(objData.userNo).inGameUserData.SetManaValue(mana);
                }
                break;
            }

            // A camp loss ends the replay and reports the recorded result, together with tile
            // counts for each side and the camp destroy counts.
            if( objData.summonType == UnitSummonType.Camp ) {
				_playState = PlayState.GAME_RESULT;
				MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();
				_replayGameResultCallBack( _replayData.recordData.result, 
                                          GetTileCount(GSingleton<StorageBattle>.instance.alliesTeamDirection),
                                          GetTileCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection),
				                          _alliesCampDestroyCount,
				                          _enemiesCampDestroyCount );
			}
        }

		/// <summary>
		/// The scores are each side's tile counts, and the check counts are the camp destroy
		/// counts.
		/// </summary>
		public delegate void OnReplayGameResult(GameResult result,int alliesScore,int enemiesScore,int alliesCampCheckCount,int enemiesCampCheckCount);

	}//ReplayBattleManager
	
} //namespace FENNODEX

/*
 * Waits for the battle to leave its waiting state, then collects the in-game UI panels found under
 * this object and initializes each one. Derived roots can then call the open and skip helpers.
 * Start drives the polling coroutine and Initialize fills _inGameUIList. Both helpers read that
 * table, so they must not run before Initialize.
 */
using QUADABEX;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX {

	public abstract class InGameUIRootBase : MonoBehaviour {
		/// <summary> UI Object List
		/// key : enum InGameUIType
		/// value: InGameUIBase object
		/// </summary>
		protected Dictionary<int, InGameUIBase> _inGameUIList;
		public Dictionary<int, InGameUIBase> inGameUIList{
			get{
				return _inGameUIList;
			}
		}

		private void Start(){
			StartCoroutine(CheckInitialize());
		}

		/// <summary>
		/// Polls every 0.1 s until playState passes WAIT, then runs Initialize once and ends. Once
		/// the accumulated 0.1 s steps reach about two seconds, it spawns a BattleStartWaitChecker
		/// under this object's parent and opens it. The flag limits that to a single instance.
		/// </summary>
		private IEnumerator CheckInitialize(){
			float checkTime = 0.1f;
			float waitTime = 0;
			bool isOpenChecker = false;
			WaitForSeconds wait = new WaitForSeconds(checkTime);
			while(true){
				
				QUADABEX.Debug.LogWarning("BattleManager.instance.playState: " + BattleController.instance.battleManager.playState);
				if(BattleController.instance.battleManager.playState > PlayState.WAIT){
					Initialize();
					break;
				}
				waitTime += checkTime;
				if(isOpenChecker == false && waitTime >= 2.0f){
					BattleStartWaitChecker waitChecker = ResourceLoader.CreatePrefab("InGameUI/BattleStartWaitChecker", this.transform.parent, false).GetComponent<BattleStartWaitChecker>();
					waitChecker.OpenChecker();
					isOpenChecker = true;
				}
				yield return wait;
			}
		}

		/// <summary> 전투 UI Root 초기화 
		/// </summary>
		protected virtual void Initialize() {
			QUADABEX.Debug.LogWarning("InGameUIRoot Initialize");
			// Panels are keyed by the integer value of InGameUIType, and each one found then gets
			// its own Initialize call.
			_inGameUIList = TREE.GetChildList<InGameUIBase>(gameObject);
			var enumType = _inGameUIList.GetEnumerator();

			while (enumType.MoveNext()) {
				var uiType = enumType.Current.Value;
				uiType.Initialize();
			}
		}

		// 배틀 스타트 UI
		protected void OpenBattleStartView(){
			// A missing key just skips that panel. The direct casts below throw if the entry under
			// a key is not of the expected class.
			if(BattleController.instance.battleManager.playState == PlayState.GAME_RESULT){
				return;
			}
			if(_inGameUIList.ContainsKey((int)InGameUIType.BattleStart)){
				InGameUIBattleStart battleStartUI = (InGameUIBattleStart)_inGameUIList[(int)InGameUIType.BattleStart];
				if(battleStartUI != null){
					battleStartUI.OpenView();
				}
			}
			if(_inGameUIList.ContainsKey((int)InGameUIType.BattleTimer)){
				InGameUIBattleTimer battleTimerUI = (InGameUIBattleTimer)_inGameUIList[(int)InGameUIType.BattleTimer];
				if(battleTimerUI != null){
					battleTimerUI.OpenView();
				}
			}
			if(_inGameUIList.ContainsKey((int)InGameUIType.TileScore)){
				InGameUITileScoreBase tileScoreUI = (InGameUITileScoreBase)_inGameUIList[(int)InGameUIType.TileScore];
				if(tileScoreUI != null){
					tileScoreUI.OpenView();
				}
			}
		}

		protected void SkipBattleStartDirection() {
			// 배틀 스타트 UI
			if(_inGameUIList.ContainsKey((int)InGameUIType.BattleStart)){
				InGameUIBattleStart battleStartUI = (InGameUIBattleStart)_inGameUIList[(int)InGameUIType.BattleStart];
				if(battleStartUI != null){
					battleStartUI.SkipOpenDirection();
				}
			}
		}
	}

} // namespace FENNODEX

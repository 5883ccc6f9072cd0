/*
 * Base for normal in-game UI roots. Initialize opens the battle start view, skips its start
 * direction when tutorial progress includes the Section4 start table number, hides the result view
 * and registers OpenResultView as the battle manager's result callback. When a result arrives, the
 * result view opens only after StorageBattle reports the end direction finished.
 */
using UnityEngine;
using System.Collections;
using QUADABEX;

namespace FENNODEX {
	public abstract class NormalInGameUIRoot : InGameUIRootBase {

		/// <summary>
		/// Set when the result callback fires; subclasses read it through isResultOpen.
		/// </summary>
		bool _isResultOpen;

		protected NormalInGameUIRoot() {
		}

		protected bool isResultOpen {
			get {
				return _isResultOpen;
			}
		}

		protected override void Initialize() {
			base.Initialize();

			OpenBattleStartView();
			// 스타팅에서 실행될 UI
			int openStartingView = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section1);
			int battleEnd = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section4);
			// 전투 스킵
			if(MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(battleEnd)) {
				SkipBattleStartDirection();
			}

			// Kept hidden until DelayOpenInResultView opens it.
			NormalInGameUIBattleResult battleResult = _inGameUIList[(int)InGameUIType.BattleResult] as NormalInGameUIBattleResult;
			battleResult.gameObject.SetActive(false);

			// Battle Result 콜백 전달
			QUADABEX.MonoSingleton<BattleController>.instance.battleManager.gameResultCallBack = OpenResultView;
			_isResultOpen = false;
		}

		// Battle Result
		private void OpenResultView(GameResult result, double endTime, int gainLadderPoint,int gainShopItemNo, int gainTilePoint, int gainGold, BattleModeType battleMode) {
			QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.VICTORY);
			StartCoroutine(DelayOpenInResultView(result, endTime, gainLadderPoint,gainShopItemNo, gainTilePoint, gainGold, battleMode));
			_isResultOpen = true;
		}

		/// <summary>
		/// Waits at least 0.1 seconds, then polls every 0.1 seconds until isEndDirection is set. It
		/// passes the first ally and the first enemy to the view and calls OpenView first so the
		/// view's coroutine can start.
		/// </summary>
		IEnumerator DelayOpenInResultView(GameResult result, double endTime, int gainLadderPoint, int gainShopItemNo, int gainTilePoint, int gainGold, BattleModeType battleMode) {
			yield return new WaitForSeconds(0.1f);
			while(true) {
				if(StorageBattle.instance.isEndDirection) break;
				yield return new WaitForSeconds(0.1f);
			}
			NormalInGameUIBattleResult view = _inGameUIList[(int)InGameUIType.BattleResult] as NormalInGameUIBattleResult;
			view.OpenView();
			view.SetResultView(result, endTime, gainLadderPoint,gainShopItemNo, gainTilePoint, gainGold, StorageBattle.instance.GetAlliesUserList()[0], StorageBattle.instance.GetEnemiesList()[0], battleMode);
		}
	}
}

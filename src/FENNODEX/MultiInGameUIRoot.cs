/*
 * Multiplayer battle root that adds a plunder card choice and a ping warning to the normal root.
 * Initialize wires the battle manager's plunder callback to open the PlunderSelect panel, hides
 * that panel and the warning, and starts PingCheck. PingCheck shows the warning while ping exceeds
 * the limit and stops once the result is open.
 */
using QUADABEX;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX {

public class MultiInGameUIRoot : NormalInGameUIRoot {
	private const double PING_LIMIT_TIME = 1800d;

	private enum Parts{
		kPingWarning = 1000,
	}

	private GameObject _pingWarningObject;

	private float _pingUICheckTime = 0f;

	private bool _isPingWarningObjectActive = false;

	/// <summary>
	/// The cast below requires the battle manager to be a MultiBattleManager.
	/// </summary>
	protected override void Initialize() {
		base.Initialize();

		((MultiBattleManager)BattleController.instance.battleManager).plunderSelectCallBack = OpenPlunderSelectView;
		// Throws if no PlunderSelect panel was found among the children.
		_inGameUIList[(int)InGameUIType.PlunderSelect].gameObject.SetActive(false);

		var parts = TREE.GetChildList<GameObject>(this.gameObject);
		_pingWarningObject = parts[(int)Parts.kPingWarning];
		_pingWarningObject.SetActive(false);

		// The table value is scaled by 0.001, so 3000 gives a check every 3 seconds.
		_pingUICheckTime = TableInitTable.GetHeartBeatTime(TableInitTable.HeartBeatIndex.kMatching) * 0.001f;
		StartCoroutine("PingCheck");
	}

	/// <summary>
	/// plunder select 선택 창 오픈
	/// </summary>
	void OpenPlunderSelectView(double endCheckTime, QUADABEX.BattleModeType battleMode, bool isWin, List<CardData> cardList, System.Action endCallback){
		var plunderSelectUI = (InGameUIPlunderSelect)_inGameUIList[(int)InGameUIType.PlunderSelect];

		plunderSelectUI.OpenView();
		plunderSelectUI.SetData(endCheckTime, battleMode, isWin, cardList, endCallback);
	}

	private void OnDisable() {
		// Stopping by string works because the coroutine was started with the same name.
		StopCoroutine("PingCheck");
	}

	IEnumerator PingCheck(){
		double pvpPingTime = 0;
		bool isBlockerActive = false;
		while(true){
			pvpPingTime = QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.GetPingTime();

			isBlockerActive = pvpPingTime > PING_LIMIT_TIME;

			// The object is touched only when the over-limit state changes, not on every check.
			if(_isPingWarningObjectActive != isBlockerActive){
				_pingWarningObject.SetActive(isBlockerActive);
				_isPingWarningObjectActive = isBlockerActive;
			}

			// 결과가 나온 경우 Object 를 끄고 코루틴 종료
			if(isResultOpen){
				_pingWarningObject.SetActive(false);
				break;
			}

			// A zero or negative interval falls back to checking every frame.
			if(_pingUICheckTime > 0){
				yield return new WaitForSeconds(_pingUICheckTime);
			}else{
				yield return null;
			}
		}
	}

}
} // namespace FENNODEX

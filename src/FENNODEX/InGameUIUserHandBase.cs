/*
 * Base for the player hand panel, which shows the mana-double marker and pops up emoticons sent by
 * either side. InitUI reads the stage's max mana, finds the marker and the two emoticon anchors,
 * and registers ReceiveEmoticon as the battle manager's emoticon callback. Update does nothing
 * until the panel is initialized and play has passed WAIT. After that it checks the mana-double
 * time and passes each frame to the derived UpdateUserHand.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX {
public abstract class InGameUIUserHandBase : InGameUIBase {
	protected const float FILTER_GAUGE_DIRECTION_VALUE = 0.005f;
	protected const float FILTER_GAUGE_DIRECTION_TIME = 0.03f;
	
	protected enum DirectingParts {
		DirectingPartsParent = 100,
	}
	protected enum EmoticonTransParts{
		AlliesTrans = 1,
		EnemiesTrans = 2,
	}
	protected enum Parts {
		ManaDouble = 1,
		EmoticonParent = 2,
	}

	/// <summary>
	/// This default is replaced by the stage's maxMana in InitUI.
	/// </summary>
	protected float _maxMana = 10f;

	// 이모티콘 오브젝트를 보관하는 리스트
	private Dictionary<ulong, GameObject> _emoticonObjList = new Dictionary<ulong, GameObject>();
	// 매니코스트 회수 이펙트 오브젝트 리스트
	protected List<GameObject> _alliesReturnManaEffectObjList = new List<GameObject>();
	protected List<GameObject> _enemiesReturnManaEffectObjList = new List<GameObject>();

	private GameObject _manaDouble;

	private Transform _alliesEmoticonTrans;
	private Transform _enemiesEmoticonTrans;

	protected override void OnInitialize() {
		InitUI();
	}
	protected virtual void InitUI() {
		_maxMana = StageManager.instance.curStageData.maxMana;
		// Same layout as the other panels: part 100 holds the parts, and parts 1 and 2 are looked
		// up under it.
		var directingParent = TREE.GetChildList<GameObject>(this.gameObject)[(int)DirectingParts.DirectingPartsParent];
		var parts = TREE.GetChildList<GameObject>(directingParent);
		_manaDouble = parts[(int)Parts.ManaDouble];

		var emoticonTransParts = TREE.GetChildList<Transform>(parts[(int)Parts.EmoticonParent]);
		_alliesEmoticonTrans = emoticonTransParts[(int)EmoticonTransParts.AlliesTrans];
		_enemiesEmoticonTrans = emoticonTransParts[(int)EmoticonTransParts.EnemiesTrans];

		// Emoticon 수신 시 콜백 연결
		BattleController.instance.battleManager.receiveEmoticonCallBack = ReceiveEmoticon;
	}

	// 이모티콘 수신처리
	protected virtual void ReceiveEmoticon(ulong userNo, int emoticonNo, int emoticonIdx){
		QUADABEX.TableEmoticonData emoticonTableData = QUADABEX.TableEmoticon.GetData(emoticonNo);
		if(emoticonTableData == null){
			QUADABEX.Debug.LogErrorWithAdditionalData("[InGameUIUserHandBase] ReceiveEmoticon, emoticonTableData is null.", emoticonNo);
			return;
		}
		bool isAllieds = GSingleton<StorageBattle>.instance.IsAlly(userNo);

		// 최초 수신이면 프리팹을 생성 후 리스트에 등록
		if(_emoticonObjList.ContainsKey(userNo) == false){
			string path = "Emoticons/" + emoticonTableData.baseResourceName;

			var emoticonObj = QUADABEX.ResourceLoader.CreatePrefab(path, isAllieds ? _alliesEmoticonTrans : _enemiesEmoticonTrans, false);
			_emoticonObjList.Add(userNo, emoticonObj);
		}
		
		// emoticonIdx indexes resourceNameList and must be in range. A resource name X gives the
		// prefix X_, so the animation plays X_0 onward and the static sprite is set to X_0.
		string spriteName = emoticonTableData.resourceNameList[emoticonIdx] + "_";
		var spriteAnim = _emoticonObjList[userNo].GetComponent<UISpriteAnimation>();
		spriteAnim.namePrefix = spriteName;
		spriteAnim.Play();
		_emoticonObjList[userNo].GetComponent<UISprite>().spriteName = spriteName+ "0";

		_emoticonObjList[userNo].SetActive(true);

		var tweeners = _emoticonObjList[userNo].GetComponents<UITweener>();
		for(int i = 0; i < tweeners.Length; i++){
			tweeners[i].ResetToBeginning();
			tweeners[i].PlayForward();
		}
	}

	/// <summary>
	/// 유저 핸드 실시간 정보 갱신
	/// </summary>
	protected abstract void UpdateUserHand();

	public void Update() {
		if (_isInitialize == false) {
			return;
		}
		if (BattleController.instance.battleManager == null) {
			return;
		}

		// Covers the whole wait before play starts, so no hand updates happen then.
		if (BattleController.instance.battleManager.playState <= PlayState.WAIT) {
			return;
		}
		
		// 남은 시간이 60초 경과시 매나 2배 활성화 동시에 생산 속도도 2배 증가
		if ((int)BattleController.instance.battleManager.battleTimer.leftTimeSecond == 60
			&& BattleController.instance.battleManager.battleTimer.playTimeSecond != BattleController.instance.battleManager.battleTimer.prevTimeSecond) {
			// Switched on only in a frame where the integer time left is 60 and the play second
			// has just changed. Nothing in this class switches it off again.
			_manaDouble.gameObject.SetActive(true);
		}

		UpdateUserHand();
	}
}
} // namespace FENNODEX

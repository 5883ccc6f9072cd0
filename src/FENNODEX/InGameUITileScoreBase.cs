/*
 * Shows both sides' nicknames, kingdom marks and live tile counts, with up or down arrows and a
 * star effect when a count changes. InitUI looks up child parts by the Parts numbers under the
 * part 100 container, fills the player info from the first allied and first enemy user, and hides
 * the panel. OpenView shows the panel and starts UpdateTileScore, which waits until 181 s or less
 * remain and then calls UpdateUI every half second. UpdateUI runs TileScoreCheck, which compares
 * each count with the value stored in _alliesPrevTile or _enemiesPrevTile.
 */
#pragma warning disable 0414
#pragma warning disable CS0618
#pragma warning disable 0649
using QUADABEX;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol;

namespace FENNODEX {
public abstract class InGameUITileScoreBase : InGameUIBase {
	/// <summary>
	/// Part number of the container that holds every other part and whose tweens play the opening
	/// animation.
	/// </summary>
	protected enum DirectingParentPart{
		kDirectingParent = 100,
	}

	/// <summary>
	/// Keys into the part table built from _directingParent's children.
	/// </summary>
	enum Parts {
		AlliesScore = 3,
		EnemiesScore = 4,
		AlliesArrowParent = 5,
		EnemiesArrowParent = 6,
		AlliesNick = 11,
		AlliesKingdomMark = 12,
		AlliesKingdomName = 13,
		EnemiesNick = 14,
		EnemiesKingdomMark = 15,
		EnemiesKingdomName = 16,
		AlliesScoreFX = 21,
		EnemiesScoreFX = 22,
	}

	/// <summary>
	/// Keys into the arrow tween tables read from each arrow parent.
	/// </summary>
	private enum ArrowParts{
		Up = 1,		// 팀 점수 증가
		Down = 2,		// 팀 점수 감소
	}

	protected GameObject _directingParent;
	private UITweener[] _startDirectionTweeners = null;

	// 팀원 닉네임
	protected UILabel _alliesNick;
	// 적군 닉네임
	protected UILabel _enemiesNick;
	// 팀원 타일 스코어
	protected UILabel _alliesScore;
	// 적군 타일 스코어
	protected UILabel _enemiesScore;
	// 팀원 왕국 마크 이미지
	protected KingdomMarkItem _alliesKingdomMark;
	// 적군 왕국 마크 이미지
	protected KingdomMarkItem _enemiesKingdomMark;
	// 팀원 왕국 명
	protected UILabel _alliesKingdomName;
	// 적군 왕국 명
	protected UILabel _enemiesKingdomName;

	// 아군 점수 UP, Down 화살표 딕셔너리 <part, parts>
	Dictionary<int, TweenAlpha> _alliesArrowAlpha;
	// 적군 점수 UP, Down 화살표 딕셔너리 <part, parts>
	Dictionary<int, TweenAlpha> _enemiesArrowAlpha;
	// 아군 점수 UP, Down 화살표 딕셔너리 <part, parts>
	Dictionary<int, TweenScale> _alliesArrowScale;
	// 적군 점수 UP, Down 화살표 딕셔너리 <part, parts>
	Dictionary<int, TweenScale> _enemiesArrowScale;

	/// <summary>
	/// Each effect object is kept apart from its Animator so it can be switched off and on to
	/// restart.
	/// </summary>
	private GameObject _alliesTileFxTrans;
	private GameObject _enemiesTileFxTrans;

	private Animator _alliesTileFX;
	private Animator _enemiesTileFX;

	// 아군 점수 이전 값을 저장하기 위한 변수
	protected int _alliesPrevTile = 0;
	// 적군 점수 이전 값을 저장하기 위한 변수
	protected int _enemiesPrevTile = 0;

	protected override void OnInitialize() {
		InitUI();
	}

	/// <summary>
	/// UI 초기화
	/// </summary>
	protected virtual void InitUI() {
		// The indexer throws if no child is registered as part 100, and every later lookup depends
		// on it.
		_directingParent = TREE.GetChildList<GameObject>(this.gameObject)[(int)DirectingParentPart.kDirectingParent];
		_startDirectionTweeners = _directingParent.GetComponentsInChildren<UITweener>();

		// part 로 게임 오브젝트 검색을 위한 Dictionary 생성
		Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(_directingParent);

		// 아군 정보
		UserData alliesUserData = GSingleton<StorageBattle>.instance.GetAlliesUserList()[0];
		// 적군 정보
		UserData enemiesUserData = GSingleton<StorageBattle>.instance.GetEnemiesList()[0];

		// The user data read above takes only the first entry of each list, so both lists must be
		// non-empty when this runs.
		_alliesNick = parts[(int)Parts.AlliesNick].GetComponent<UILabel>();
		_enemiesNick = parts[(int)Parts.EnemiesNick].GetComponent<UILabel>();

		_alliesKingdomMark = parts[(int)Parts.AlliesKingdomMark].GetComponentInChildren<KingdomMarkItem>();
		_enemiesKingdomMark = parts[(int)Parts.EnemiesKingdomMark].GetComponentInChildren<KingdomMarkItem>();
			
		_alliesKingdomName = parts[(int)Parts.AlliesKingdomName].GetComponent<UILabel>();
		_enemiesKingdomName = parts[(int)Parts.EnemiesKingdomName].GetComponent<UILabel>();

		_alliesNick.text = alliesUserData.nickName;
		_enemiesNick.text = enemiesUserData.nickName;
		string noKingdom = TableUIString.GetUIString(102);	// [없음] 텍스트 가져오기
		// A kingdom number above zero shows the mark and name from kingdomBaseData. Zero or below
		// shows the no-kingdom mark and the text from UI string 102.
		if(alliesUserData.GetUserKingdomNo() > 0){
			_alliesKingdomMark.SetData(alliesUserData.kingdomBaseData.kingdomMarkTableNoDictionary);
			_alliesKingdomName.text = alliesUserData.kingdomBaseData.kingdomName;
		} else {
			_alliesKingdomMark.SetNoKingdomMarkObjectActive();
			_alliesKingdomName.text = noKingdom;
		}

		if(enemiesUserData.GetUserKingdomNo() > 0){
			_enemiesKingdomMark.SetData(enemiesUserData.kingdomBaseData.kingdomMarkTableNoDictionary);
			_enemiesKingdomName.text = enemiesUserData.kingdomBaseData.kingdomName;
		}else{
			_enemiesKingdomMark.SetNoKingdomMarkObjectActive();
			_enemiesKingdomName.text = noKingdom;
		}

		_alliesScore = (UILabel)parts[(int)Parts.AlliesScore].GetComponent<UILabel>();
		_enemiesScore = (UILabel)parts[(int)Parts.EnemiesScore].GetComponent<UILabel>();

		_alliesArrowAlpha = TREE.GetChildList<TweenAlpha>(parts[(int)Parts.AlliesArrowParent]);
		_enemiesArrowAlpha = TREE.GetChildList<TweenAlpha>(parts[(int)Parts.EnemiesArrowParent]);
		_alliesArrowScale = TREE.GetChildList<TweenScale>(parts[(int)Parts.AlliesArrowParent]);
		_enemiesArrowScale = TREE.GetChildList<TweenScale>(parts[(int)Parts.EnemiesArrowParent]);

		_alliesTileFxTrans = parts[(int)Parts.AlliesScoreFX];
		_alliesTileFX = _alliesTileFxTrans.GetComponentInChildren<Animator>();
		_alliesTileFxTrans.SetActive(false);

		_enemiesTileFxTrans = parts[(int)Parts.EnemiesScoreFX];
		_enemiesTileFX = _enemiesTileFxTrans.GetComponentInChildren<Animator>();
		_enemiesTileFxTrans.SetActive(false);
		// The panel stays hidden until OpenView.
		this.gameObject.SetActive(false);
	}

	// 인게임 시작 시 타일 점수 UI 오픈 및 스코어 체크
	public void OpenView(){
		this.gameObject.SetActive(true);
		// Started by name, so the same string can stop it.
		StartCoroutine("UpdateTileScore");
	}

	/// <summary>
	/// Shortens the opening animation. For example, a group-104 tween with duration 1.0 and delay
	/// 2.5 becomes 0.4 and 0.5, then is disabled and re-enabled so it runs again with those values.
	/// Each call scales again, so a second call leaves a duration of 0.16. Initialize runs first if
	/// needed, since the tweeners are gathered in InitUI.
	/// </summary>
	public void StartDirectionSkip(){
		if(_isInitialize == false){
			Initialize();
		}
		if(_startDirectionTweeners == null){
			return;
		}

		for(int i = 0; i < _startDirectionTweeners.Length; i++){
			if(_startDirectionTweeners[i].tweenGroup == 104){
				_startDirectionTweeners[i].duration *= 0.4f;
				_startDirectionTweeners[i].delay -= 2.0f;
				_startDirectionTweeners[i].enabled = false;
				_startDirectionTweeners[i].enabled = true;
			}
		}
	
	}

	/// <summary>
	/// 타일 스코어 갱신 체크 (전투 시작 후)
	/// </summary>
	/// <returns></returns>
	private IEnumerator UpdateTileScore() {
		while (true) {
			// 게임 시작 지점 돌입
			if (BattleController.instance.battleManager.battleTimer.leftTimeSecond <= 181d) {
				TweenPosition tp = _directingParent.GetComponent<TweenPosition>();
				
				_alliesPrevTile = 0;
				_enemiesPrevTile = 0;
				UpdateUI();

				break;
			}

			yield return null;
		}

		QUADABEX.Debug.LogWarning("--------------------------------------------Start Update Score UI");

		var waitForSecond = new WaitForSeconds(0.5f);
		// From here the loop never ends on its own. It refreshes every 0.5 s while the object
		// stays active and skips a tick when battleManager is null.
		while (true) {
			yield return waitForSecond;

			if (BattleController.instance.battleManager == null){
				continue;
			}

			UpdateUI();
		}		
	}

	// 타일 스코어 체크. (상속을 위한 virtual)
	protected virtual void UpdateUI(){
		TileScoreCheck();
	}

	// Battle manager 의 팀 타일 점수을 체크.
	protected void TileScoreCheck() {
		int alliesTileCount = BattleController.instance.battleManager.GetTileCount(GSingleton<StorageBattle>.instance.alliesTeamDirection);
		int enemiesTileCount = BattleController.instance.battleManager.GetTileCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection);

		if (alliesTileCount != _alliesPrevTile) {
			// Worked case: previous 0 and count 5 shows the Up arrow with no star effect. Count 7
			// then shows Up and plays the star, since the previous value is 5. Count 6 then shows
			// only the Down arrow.
			if (alliesTileCount > _alliesPrevTile) {
				_alliesArrowAlpha[(int)ArrowParts.Up].gameObject.SetActive(true);
				_alliesArrowAlpha[(int)ArrowParts.Down].gameObject.SetActive(false);
				_alliesArrowAlpha[(int)ArrowParts.Up].ResetToBeginning();
				_alliesArrowAlpha[(int)ArrowParts.Up].PlayForward();
				_alliesArrowScale[(int)ArrowParts.Up].ResetToBeginning();
				_alliesArrowScale[(int)ArrowParts.Up].PlayForward();

				// 최초 1회는 이펙트가 없도록
				if(_alliesPrevTile > 0){
					// Switching the object off and on restarts the effect, and Play at normalized
					// time 0 starts the clip from its first frame.
					_alliesTileFxTrans.SetActive(false);
					_alliesTileFxTrans.SetActive(true);
					_alliesTileFX.Play("Fx_InGame_Top_Ui_Star01", 0, 0);
				}
			}
			// A drop shows only the Down arrow and never plays the star effect.
			if (alliesTileCount < _alliesPrevTile) {
				_alliesArrowAlpha[(int)ArrowParts.Up].gameObject.SetActive(false);
				_alliesArrowAlpha[(int)ArrowParts.Down].gameObject.SetActive(true);
				_alliesArrowAlpha[(int)ArrowParts.Down].ResetToBeginning();
				_alliesArrowAlpha[(int)ArrowParts.Down].PlayForward();
				_alliesArrowScale[(int)ArrowParts.Down].ResetToBeginning();
				_alliesArrowScale[(int)ArrowParts.Down].PlayForward();

			}

			_alliesPrevTile = alliesTileCount;
			_alliesScore.text = alliesTileCount.ToString();
		}

		// 적군 점수 체크
		if (enemiesTileCount != _enemiesPrevTile) {
			if (enemiesTileCount > _enemiesPrevTile) {
				_enemiesArrowAlpha[(int)ArrowParts.Up].gameObject.SetActive(true);
				_enemiesArrowAlpha[(int)ArrowParts.Down].gameObject.SetActive(false);
				_enemiesArrowAlpha[(int)ArrowParts.Up].ResetToBeginning();
				_enemiesArrowAlpha[(int)ArrowParts.Up].PlayForward();
				_enemiesArrowScale[(int)ArrowParts.Up].ResetToBeginning();
				_enemiesArrowScale[(int)ArrowParts.Up].PlayForward();

				// 최초 1회는 이펙트가 없도록
				if(_enemiesPrevTile > 0){
					_enemiesTileFxTrans.SetActive(false);
					_enemiesTileFxTrans.SetActive(true);
					_enemiesTileFX.Play("Fx_InGame_Top_Ui_Star02", 0, 0);
				}
			}
			if (enemiesTileCount < _enemiesPrevTile) {
				_enemiesArrowAlpha[(int)ArrowParts.Up].gameObject.SetActive(false);
				_enemiesArrowAlpha[(int)ArrowParts.Down].gameObject.SetActive(true);
				_enemiesArrowAlpha[(int)ArrowParts.Down].ResetToBeginning();
				_enemiesArrowAlpha[(int)ArrowParts.Down].PlayForward();
				_enemiesArrowScale[(int)ArrowParts.Down].ResetToBeginning();
				_enemiesArrowScale[(int)ArrowParts.Down].PlayForward();
			}
			_enemiesPrevTile = enemiesTileCount;
			_enemiesScore.text = enemiesTileCount.ToString();
		}
	}

}
} // namespace FENNODEX

/*
 * Draws a unit's floating bar: a shield bar, an HP bar, a level label and its background, tinted
 * blue for the allied side and red otherwise. InitializeProgressBar finds the five parts once,
 * records each fading element's starting rotation and position, and sizes the bars. UpdateValue
 * resizes the bars when the base class reports a change and starts a shake. DeactiveHpProgress
 * hides the bars and fades the remaining widgets, while ActiveHpProgress and SetActiveProgress
 * stop that fade and restore full alpha.
 */
using QUADABEX;
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX {
public class InGameUnitProgress : InGameUIProgressBase {
	private enum Parts {
		ProgressBG = 0,
		Shield = 1,
		Hp = 2,
		LvLabel = 3,
		LvBG = 4,
	}

	// HP 프로그레스 바의 원래 너비
	private float _originWidth;
	private UIWidget[] _widgetList;
	private TweenAlpha[] _tweenList;
	/// <summary>
	/// Joined with the team colour, this gives hp_blue or hp_red.
	/// </summary>
	private readonly string _progressString = "hp_";

	// 트윈 오브젝트의 원래 회전값, 위치값
	private List<Vector3> _originAngle = new List<Vector3>();
	/// <summary>
	/// Filled once, in _tweenList order, so index i matches _tweenList[i] when restored.
	/// </summary>
	private List<Vector3> _originPos = new List<Vector3>();

	public override void InitializeProgressBar(
		UnitSummonType summonType, Protocol.TeamDirection teamDirection,
		float shieldCurHp, float shieldMaxHp,
		float curHp, float maxHp, int unitLv, bool isStartActive = true
	) {
		base.InitializeProgressBar(summonType, teamDirection, shieldCurHp, shieldMaxHp, curHp, maxHp, unitLv, isStartActive);

		// The part lookup and base width are taken once per component. _originWidth is the HP
		// sprite's width at that moment.
		if (_isInitialize == false) {
			Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(this.gameObject);
			_progressBG = parts[(int)Parts.ProgressBG].GetComponent<UISprite>();
			_shieldUI = parts[(int)Parts.Shield].GetComponent<UISprite>();
			_hpUI = parts[(int)Parts.Hp].GetComponent<UISprite>();
			_lvLabel = parts[(int)Parts.LvLabel].GetComponent<UILabel>();
			_lvBg = parts[(int)Parts.LvBG].GetComponent<UISprite>();
			_widgetList = GetComponentsInChildren<UIWidget>();
			_tweenList = GetComponentsInChildren<TweenAlpha>();
			_originWidth = _hpUI.width;
			_isInitialize = true;
		}

		// 아군은 파랑, 적군은 빨강
		string colorName = teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection ? "blue" : "red";
		_lvBg.spriteName = _lvBGString + colorName;
		_hpUI.spriteName = _progressString + colorName;
		_lvLabel.text = unitLv.ToString();

		// Recorded only on the first call, so later setups restore the pose from the first one.
		if (_originAngle.Count <= 0) {
			for (int i = 0; i < _tweenList.Length; i++) {
				Transform tweenTrans = _tweenList[i].transform;
				_originAngle.Add(tweenTrans.localEulerAngles);
				_originPos.Add(tweenTrans.localPosition);
			}
		}

		// Bars keep at least 15% of the base width. With _originWidth 100, half HP gives 15 + 0.5
		// × 85 = 57.5, cut to 57; full gives 100 and zero gives 15. The ratio is capped at 1 so a
		// value above max never widens a bar.
		_shieldUI.width = (int)(_originWidth * (0.15f + Mathf.Min(1f, _curShieldHP / _maxShieldHP) * 0.85f));
		_hpUI.width = (int)(_originWidth * (0.15f + Mathf.Min(1f, _curHP / _maxHP) * 0.85f));
	}

	protected override void SetActiveProgress(bool isActive) {
		base.SetActiveProgress(isActive);

		_progressBG.enabled = isActive;
		_shieldUI.enabled = isActive;
		_hpUI.enabled = isActive;
		if (_hpText != null) {
			_hpText.enabled = isActive;
		}

		if (isActive == false) {
			return;
		}

		// 사라지는 연출을 멈추고 알파값 복구
		foreach (TweenAlpha tween in _tweenList) {
			tween.enabled = false;
		}
		foreach (UIWidget widget in _widgetList) {
			widget.alpha = 1f;
		}
	}

	public override void ActiveHpProgress() {
		_shieldUI.gameObject.SetActive(true);
		_hpUI.gameObject.SetActive(true);
		_lvLabel.gameObject.SetActive(true);

		foreach (UIWidget widget in _widgetList) {
			widget.alpha = 1f;
		}

		// 연출로 바뀐 위치, 회전 복구
		for (int i = 0; i < _tweenList.Length; i++) {
			_tweenList[i].enabled = false;
			Transform tweenTrans = _tweenList[i].transform;
			tweenTrans.localPosition = _originPos[i];
			tweenTrans.localEulerAngles = _originAngle[i];
		}
	}

	public override void DeactiveHpProgress() {
		base.DeactiveHpProgress();

		_shieldUI.gameObject.SetActive(false);
		_hpUI.gameObject.SetActive(false);
		_lvLabel.gameObject.SetActive(false);

		// 활성화된 오브젝트만 사라지는 연출 재생
		foreach (TweenAlpha tween in _tweenList) {
			// Tweens on objects inactive in the hierarchy, such as any on the parts switched off
			// above, do not fade.
			if (tween.gameObject.activeInHierarchy == false) {
				continue;
			}
			tween.delay = 0.3f;
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	/// <summary>
	/// The base is always called with true, and isDirecting only decides the shake here. When the
	/// base returns false, a bar whose value is zero or below collapses to width 0 instead of the
	/// 15% floor, and the HP text shows 0.
	/// </summary>
	public override bool UpdateValue(float curMaxShieldHP, float curShieldHP, float curHP, bool isDirecting = true) {
		if (base.UpdateValue(curMaxShieldHP, curShieldHP, curHP, true) == false) {
			if (curShieldHP <= 0f) {
				_shieldUI.width = 0;
			}
			if (curHP <= 0f) {
				_hpUI.width = 0;
				if (_hpText != null) {
					_hpText.text = "0";
				}
			}
			return false;
		}

		// 피격 시 흔들림 연출
		if (isDirecting && _isShakeDirecting == false) {
			_isShakeDirecting = true;
			// The flag blocks overlapping shakes. iTween sends ShakeDirectionComplete to this
			// object when the 0.4 s shake ends.
			iTween.ShakeRotation(this.gameObject, iTween.Hash("amount", _vcShake, "time", 0.4f, "oncomplete", "ShakeDirectionComplete"));
		}

		_shieldUI.width = (int)(_originWidth * (0.15f + Mathf.Min(1f, _curShieldHP / _maxShieldHP) * 0.85f));
		_hpUI.width = (int)(_originWidth * (0.15f + Mathf.Min(1f, _curHP / _maxHP) * 0.85f));
		if (_hpText != null) {
			_hpText.text = ((int)_curHP).ToString();
		}
		return true;
	}
}
} // namespace FENNODEX

/*
 * Holds the shield and HP values shared by unit HP bars, leaving ActiveHpProgress to subclasses.
 * UpdateValue takes new values and returns whether the bar should react, and it shows the bar when
 * it is inactive. DeactiveHpProgress hides the bar 2 seconds later through a named Invoke, which
 * SetActiveProgress cancels.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public abstract class InGameUIProgressBase : MonoBehaviour
	{
		protected enum Parts
		{
			Background = 0,
			ShieldHP,
			HP,
			UnitLv,
			LvBg,

			HPValueText = 11,
		}

		protected UISprite _progressBG;
		protected UISprite _shieldUI;
		protected UISprite _hpUI;
		protected UILabel _lvLabel;
		protected UISprite _lvBg;
		protected UILabel _hpText;

		protected float _prevHP;
		protected float _curHP;
		protected float _maxHP;

		protected float _curShieldHP;
		protected float _maxShieldHP;

		protected readonly string _lvBGString = "hp_lv_icon_";

		protected bool _isActiveProgress;

		protected bool _isShakeDirecting;
		protected bool _isInitialize;
		// 흔들리는 연출 시 벡터.
		protected readonly Vector3 _vcShake = new Vector3(0, 0, 10f);

		// 초기화
		public virtual void InitializeProgressBar(UnitSummonType summonType, Protocol.TeamDirection teamDirection, float shieldCurHp, float shieldMaxHp, float curHp, float maxHp, int untiLv, bool isStartActive = true)
		{
			_maxShieldHP = shieldMaxHp;
			_curShieldHP = shieldCurHp;
			_maxHP = maxHp;
			// _prevHP starts at max HP, so the first UpdateValue compares the new HP against full
			// health.
			_prevHP = maxHp;
			_curHP = curHp;

			transform.localEulerAngles = Vector3.zero;
			_isShakeDirecting = false;
			_isActiveProgress = isStartActive;
			gameObject.SetActive(isStartActive);
		}

		// 체력 프로그래스 바를 활성화.
		protected virtual void SetActiveProgress(bool isActive)
		{
			_isActiveProgress = isActive;
			gameObject.SetActive(true);
			// Cancels a pending hide so the bar stays visible.
			CancelInvoke("DeactiveThisBar");
		}

		// 2초 후 체력 바를 비활성화.
		public virtual void DeactiveHpProgress()
		{
			_isActiveProgress = false;
			Invoke("DeactiveThisBar", 2f);
		}

		public abstract void ActiveHpProgress();

		public void DeactiveThisBar()
		{
			gameObject.SetActive(false);
			// Moves the bar far off screen as well as disabling it.
			transform.localPosition = new Vector3(5000, 5000);
		}

		// 쉴드 체력과 HP를 갱신
		public virtual bool UpdateValue(float curMaxShieldHP, float curShieldHP, float curHP, bool isDirecting = true)
		{
			_maxShieldHP = curMaxShieldHP;

			if (curShieldHP <= 0)
			{
				curShieldHP = 0;
				_curShieldHP = 0;
			}
			

			// Zero HP returns true before the shield checks, so the caller still reacts to a
			// death.
			if (curHP <= 0)
			{
				_curHP = 0;
				return true;
			}

			// 쉴드가 남아 있고 변화가 없으면 연출 안함.
			if (_curShieldHP == curShieldHP && _curShieldHP > 0)
			{
				return false;
			}
			else
			{
				_curShieldHP = curShieldHP;
			}

			// 쉴드가 0 하고, HP 갱신값이 없으면 연출 안함.
			if (_prevHP == curHP && _curShieldHP <= 0)
			{
				return false;
			}

			if (_isActiveProgress == false)
			{
				SetActiveProgress(true);
			}

			_prevHP = _curHP;
			_curHP = curHP;

			if (_curHP > _maxHP)
			{
				_curHP = _maxHP;
			}

			return true;
		}

		// 흔들림 연출 Action
		protected void ShakeDirectionComplete()
		{
			_isShakeDirecting = false;
		}
	}
}

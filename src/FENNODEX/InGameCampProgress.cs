/*
 * Drives the HP bar of a camp unit: it finds its sprites and labels by child position, colors them
 * by side, and scales the bar fill by current over max HP. InitializeProgressBar and UpdateValue
 * both defer to the base first and then redraw from the base's _curHP and _maxHP. When directing
 * is requested, UpdateValue also starts a shake, one at a time.
 */
using QUADABEX;
using Protocol;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Castle Progress UI
    /// </summary>
    public class InGameCampProgress : InGameUIProgressBase
    {
        readonly string _progressString = "hp_bar_";
        private float _originProgressValue = default(float);

        public InGameCampProgress() : base() { }

        /// <summary>
        /// 성 UI 초기화
        /// </summary>
        /// <param name="curHp"> CurHP </param>
        /// <param name="maxHp"> MaxHP </param>
        /// <param name="unitLv"> 유닛 외견 레벨 </param>
        public override void InitializeProgressBar(UnitSummonType summonType, TeamDirection teamDirection, float shieldCurHp, float shieldMaxHp, float curHp, float maxHp, int unitLv, bool isStartActive = true)
        {
            base.InitializeProgressBar(summonType, teamDirection, shieldCurHp, shieldMaxHp, curHp, maxHp, unitLv, isStartActive);

            if (!_isInitialize)
            {
                // Children are taken by index, so the prefab's child order must keep the
                // background, bar, level label, level backing and HP text at positions 0, 2, 3, 4
                // and 11.
                var children = gameObject.GetChildList<GameObject>();
                _progressBG = children[0].GetComponent<UISprite>();
                _hpUI = children[2].GetComponent<UISprite>();
                _lvLabel = children[3].GetComponent<UILabel>();
                _lvBg = children[4].GetComponent<UISprite>();
                _hpText = children[11].GetComponent<UILabel>();

                // The bar's authored fill, read once on first setup, is the full-HP width; e.g.
                // 0.8 at 50 of 100 HP gives 0.4.
                _originProgressValue = _hpUI.fillAmount;
            }

            string alliesColor = string.Empty;

            // The allied side uses blue and every other side uses red; the suffix is appended to
            // both sprite-name prefixes.
            if (teamDirection == StorageBattle.instance.alliesTeamDirection)
                alliesColor = "blue";
            else
                alliesColor = "red";

            _lvBg.spriteName = _lvBGString + alliesColor;
            _hpUI.spriteName = _progressString + alliesColor;

            _lvLabel.text = unitLv.ToString();

            // Mathf.Min stops the bar from passing full width when HP exceeds max; format "0.#"
            // shows one optional decimal, so 12.34 becomes 12.3 and 12 stays 12.
            _hpUI.fillAmount = _originProgressValue * Mathf.Min(1, _curHP / _maxHP);
            _hpText.text = _curHP.ToString("0.#");
        }

        protected override void SetActiveProgress(bool isActive)
        {
            base.SetActiveProgress(isActive);
            _hpText.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// HP 갱신
        /// </summary>
        public override bool UpdateValue(float curMaxShieldHP, float curShieldHP, float curHP, bool isDirecting = true)
        {
            // When the base declines the update, the bar is left as is, except that HP at or below
            // 0.1 empties it and shows 0.
            if (!base.UpdateValue(curMaxShieldHP, curShieldHP, curHP))
            {
                if (curHP <= 0.1f)
                {
                    _hpUI.fillAmount = 0.0f;

                    if (_hpText != null)
                        _hpText.text = "0";
                }

                return false;
            }

            if (isDirecting && !_isShakeDirecting)
            {
                // The flag is set before the tween so repeated updates don't stack shakes; iTween
                // invokes ShakeDirectionComplete by name on this object after 0.4 s.
                _isShakeDirecting = true;
                iTween.ShakeRotation(gameObject, iTween.Hash("amount", _vcShake, "time", 0.4f, "oncomplete", "ShakeDirectionComplete"));
            }

            _hpUI.fillAmount = _originProgressValue * Mathf.Min(1, _curHP / _maxHP);
            _hpText.text = _curHP.ToString("0.#");

            return true;
        }

        public override void ActiveHpProgress()
        {
            // Unlike DeactiveHpProgress, this does not call the base and only reactivates the
            // object.
            gameObject.SetActive(true);
        }

        public override void DeactiveHpProgress()
        {
            base.DeactiveHpProgress();

            // The text is zeroed before hiding, so the label reads 0 if the object is shown again
            // before the next update.
            _hpText.text = "0";
            gameObject.SetActive(false);
        }
    }
}

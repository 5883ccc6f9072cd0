/*
 * Shows a trophy score with a normal or max-tier icon. Initialize reads the max ladder point for
 * GameMode.ATTR_TRIAL_MAP once. SetData then compares each score against it and, at or above that
 * limit, shows only the part beyond it with the max sprite.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public class TrophyUIComponent : MonoBehaviour
    {
        private const string NORMAL_TROPHY = "trophy_1";
        private const string MAX_TROPHY = "trophy_2";

        [SerializeField] UILabel _scoreLabel = null;
        [SerializeField] UISprite _trophySprite = null;

        private int _maxTrophyLimitValue = 0;

        private bool _isMaxTrophy = false;
        private bool _isInitialize = false;

        public UILabel scoreLabel { get { return _scoreLabel; } }
        public UISprite trophySprite { get { return _trophySprite; } }
        public bool isMaxTrophy { get { return _isMaxTrophy; } }

        void Awake()
        {
            Initialize();
        }

        public void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            // The object is disabled only when both links are missing, and on that path the flag
            // stays false, so SetData only logs an error; with either one linked, initialization
            // goes on.
            if (_scoreLabel == null && _trophySprite == null)
            {
                QUADABEX.Debug.LogError("[TrophyUIComponent] Initialize, _scoreLabel and _trophySprite is null. Need to link object.", gameObject);
                gameObject.SetActive(false);
                return;
            }

            _maxTrophyLimitValue = TableInitTable.GetMaxLadderPoint((int)GameMode.ATTR_TRIAL_MAP);

            _isInitialize = true;
        }

        public void SetData(int score, string additionalText = "")
        {
            if (!_isInitialize)
            {
                QUADABEX.Debug.LogError("[TrophyUIComponent] SetData, Need to Initialize");
                return;
            }

            // With a limit of, say, 5000, a score of 5300 shows "300" with trophy_2, while 4999
            // shows "4999" with trophy_1.
            _isMaxTrophy = score >= _maxTrophyLimitValue;
            int calcScore = score;
            if (_isMaxTrophy)
            {
                calcScore -= _maxTrophyLimitValue;
            }
            _scoreLabel.text = calcScore.ToString() + additionalText;
            _trophySprite.spriteName = _isMaxTrophy ? MAX_TROPHY : NORMAL_TROPHY;
        }
    }
}

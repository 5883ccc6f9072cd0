/*
 * Shows kingdom battle rewards as a scrolling list of rows, with one tab for season rewards and
 * one for round rewards. OnInitialize binds the parts, hooks the clicks, and builds both row sets
 * once from the season and round reward tables, each row being a rank calculation type paired with
 * its display strings. OpenView resets to the season tab and calls SetUI, which springs the list
 * back to its starting position, fills the pooled rows from the chosen set and toggles the tab
 * buttons. A tab click flips _isSeasonReward and runs SetUI again, and both tabs reuse the same
 * pool of row objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace FENNODEX
{
    public class KingdomBattleRewardInfoView : QUADABEX.ContentsUIBase
    {
        #region setting
        #region inspector
        /// <summary>
        /// Used for the first label of rows whose calculate type is NONE; the _dafault fields below
        /// style every other row.
        /// </summary>
        [SerializeField]
        Color _rankerLabelColor = Color.white;
        [SerializeField]
        Color _rankerOutlineColor = Color.white;
        [SerializeField]
        float _rankerOutlineSize = 1.0f;

        [SerializeField]
        Color _dafaultLabelColor = Color.white;
        [SerializeField]
        Color _dafaultOutlineColor = Color.white;
        [SerializeField]
        float _defaultOutlineSize = 1.0f;
        #endregion inspector
        #region prefab
        const string REWARD_INFO_LIST_ITEM = "ListItem/KingdomBattleRewardInfoListItem";
        /// <summary>
        /// Sprite names chosen per row in SetKingdomBattleRewardInfoListItemList: the first for
        /// NONE rows, the second for all others.
        /// </summary>
        const string REWARD_DETAIL_BACKGROUND = "kingdom_reward_detail_bg_1";
        const string REWARD_DETAIL_PERCENTAGE_BACKGROUND = "kingdom_reward_detail_bg_2";
        #endregion prefab
        #region Enum Parts
        /// <summary>
        /// Values index the base class parts collection in OnInitialize; SetSeasonRoundButtonUI
        /// toggles the On/Off pairs against each other.
        /// </summary>
        enum Parts
        {
            kSeasonRewardButtonOn = 1,
            kSeasonRewardButtonOff = 2,
            kRoundRewardButtonOn = 11,
            kRoundRewardButtonOff = 12,
            kRewardListParent = 30,
            kBackButton = 99
        };
        enum RewardButtonParts
        {
            kLabel = 1
        }
        /// <summary>
        /// kGrid is the key into the scroll view's child dictionary that finds the row grid.
        /// </summary>
        enum RewardListParts
        {
            kColumnName = 1,
            kGrid = 2
        }
        #endregion Enum Parts
        #region field
        UIButton _seasonRewardButtonOn = null;
        UIButton _seasonRewardButtonOff = null;
        UIButton _roundRewardButtonOn = null;
        UIButton _roundRewardButtonOff = null;
        UIScrollView _scrollView = null;
        SpringPanel _scrollViewSpringPanel = null;
        UIGrid _kingdomBattleRewardInfoListItemParentGrid = null;
        /// <summary>
        /// Row pool shared by both tabs; it only grows, and rows beyond the current list are hidden
        /// instead of destroyed.
        /// </summary>
        List<UIMultiPurposeObject> _kingdomBattleRewardInfoListItemList = new List<UIMultiPurposeObject>();
        /// <summary>
        /// One entry per table row: the key picks background and label styling, and the value holds
        /// the ordered texts passed to SetTexts.
        /// </summary>
        List<KeyValuePair<QUADABEX.RankCalculateType, List<string>>> _kingdomBattleSeasonRewardStringList = new List<KeyValuePair<QUADABEX.RankCalculateType, List<string>>>();
        List<KeyValuePair<QUADABEX.RankCalculateType, List<string>>> _kingdomBattleRoundRewardStringList = new List<KeyValuePair<QUADABEX.RankCalculateType, List<string>>>();
        /// <summary>
        /// True while the season tab is shown; OpenView sets it back to true each time.
        /// </summary>
        bool _isSeasonReward = true;
        /// <summary>
        /// Captured before any scrolling so SetUI can spring the list back to the top.
        /// </summary>
        Vector3 _firstScrollViewPosition = Vector3.zero;
        #endregion field
        #endregion setting

        #region Initialize
        protected override void OnInitialize()
        {
            // Parts
            _seasonRewardButtonOn = parts[(int)Parts.kSeasonRewardButtonOn].GetComponent<UIButton>();
            _seasonRewardButtonOff = parts[(int)Parts.kSeasonRewardButtonOff].GetComponent<UIButton>();
            // Only the Off buttons get handlers, and an Off button is visible only for the
            // inactive tab, so clicking it switches tabs.
            EventDelegate.Add(_seasonRewardButtonOff.onClick, SeasonRewardButtonClick);
            _roundRewardButtonOn = parts[(int)Parts.kRoundRewardButtonOn].GetComponent<UIButton>();
            _roundRewardButtonOff = parts[(int)Parts.kRoundRewardButtonOff].GetComponent<UIButton>();
            EventDelegate.Add(_roundRewardButtonOff.onClick, RoundRewardButtonClick);

            _scrollView = parts[(int)Parts.kRewardListParent].GetComponent<UIScrollView>();
            _firstScrollViewPosition = _scrollView.transform.localPosition;
            _scrollViewSpringPanel = _scrollView.GetComponent<SpringPanel>();
            // Added if missing, so SetUI can always drive the spring back to the start position.
            if (_scrollViewSpringPanel == null)
            {
                _scrollViewSpringPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
            }

            var childDic = TREE.GetChildList<GameObject>(_scrollView.gameObject);
            _kingdomBattleRewardInfoListItemParentGrid = childDic[(int)RewardListParts.kGrid].GetComponent<UIGrid>();

            var backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);
            // Parts

            //Table
            SetSeasonRewardStringList();
            SetRoundRewardStringList();
            //Table
        }
        #endregion Initialize

        #region ContentsUIBase
        public override void OpenView()
        {
            base.OpenView();
            // Every open starts on the season tab whatever tab was shown last.
            _isSeasonReward = true;
            SetUI();
        }
        public override void CloseView()
        {
            base.CloseView();
        }
        #endregion ContentsUIBase

        #region Table
        private void SetSeasonRewardStringList()
        {
            // The sheet is copied to a list so entries can be indexed; each entry's Value is read
            // as season reward data.
            var tableSheet = System.Linq.Enumerable.ToList(QUADABEX.TableKingdomSeasonReward.GetSheet());

            for (int i = 0; i < tableSheet.Count; i++)
            {
                var data = tableSheet[i].Value as QUADABEX.TableKingdomSeasonRewardData;

                // Texts are added in a fixed order: rank condition, EXP, point, one per belong
                // reward link, then the combined reward string, so two links give six texts.
                List<string> displayStringData = new List<string>();
                var convertString = FENNODEXUtil.ConvertConditionRankToString(data.rankCalculateType, data.seasonRankMin, data.seasonRankMax);
                displayStringData.Add(convertString);

                convertString = FENNODEXUtil.Convert801TableWealthToString(data.kingdomEXPReward, false);
                displayStringData.Add(convertString);

                convertString = FENNODEXUtil.Convert801TableWealthToString(data.kingdomPointReward, false);
                displayStringData.Add(convertString);

                for (int i2 = 0; i2 < data.kingdomSeasonBelongRewardLinkList.Count; i2++)
                {
                    int firstValue = data.kingdomSeasonBelongRewardLinkList[i2];
                    int secondValue = 0;
                    // A link without a matching value is paired with 0; links [a,b,c] with values
                    // [5,7] give (a,5), (b,7), (c,0).
                    if (i2 < data.kingdomSeasonBelongRewardValueList.Count)
                    {
                        secondValue = data.kingdomSeasonBelongRewardValueList[i2];
                    }
                    convertString = FENNODEXUtil.ConvertItemBoxToString(firstValue, secondValue);
                    displayStringData.Add(convertString);
                }

                // Link and count lists are passed together and become one text for the last
                // column.
                convertString = FENNODEXUtil.ConvertReward806TableToString(data.seasonRewardLinkList, data.seasonRewardCountList);
                displayStringData.Add(convertString);

                _kingdomBattleSeasonRewardStringList.Add(new KeyValuePair<QUADABEX.RankCalculateType, List<string>>(data.rankCalculateType, displayStringData));
            }
        }

        /// <summary>
        /// Builds the round rows with the same column order as the season rows, from the round
        /// reward table's fields.
        /// </summary>
        private void SetRoundRewardStringList()
        {
            var tableSheet = System.Linq.Enumerable.ToList(QUADABEX.TableKingdomRoundReward.GetSheet());

            for (int i = 0; i < tableSheet.Count; i++)
            {
                var data = tableSheet[i].Value as QUADABEX.TableKingdomRoundRewardData;

                List<string> displayStringData = new List<string>();
                var convertString = FENNODEXUtil.ConvertConditionRankToString(data.rankCalculateType, data.roundRankMin, data.roundRankMax);
                displayStringData.Add(convertString);

                convertString = FENNODEXUtil.Convert801TableWealthToString(data.kingdomEXPReward, false);
                displayStringData.Add(convertString);

                convertString = FENNODEXUtil.Convert801TableWealthToString(data.kingdomPointReward, false);
                displayStringData.Add(convertString);

                for (int i2 = 0; i2 < data.kingdomRoundBelongRewardLinkList.Count; i2++)
                {
                    int firstValue = data.kingdomRoundBelongRewardLinkList[i2];
                    int secondValue = 0;
                    if (i2 < data.kingdomRoundBelongRewardValueList.Count)
                    {
                        secondValue = data.kingdomRoundBelongRewardValueList[i2];
                    }
                    convertString = FENNODEXUtil.ConvertItemBoxToString(firstValue, secondValue);
                    displayStringData.Add(convertString);
                }
                // The round link and count lists likewise become one final text.
                convertString = FENNODEXUtil.ConvertReward806TableToString(data.roundRewardLinkList, data.roundRewardCountList);
                displayStringData.Add(convertString);

                _kingdomBattleRoundRewardStringList.Add(new KeyValuePair<QUADABEX.RankCalculateType, List<string>>(data.rankCalculateType, displayStringData));
            }
        }
        #endregion Table

        #region UI
        private void SetUI()
        {
            // Setting the target and enabling the spring returns the list to its first position on
            // every open or tab change.
            _scrollViewSpringPanel.target = _firstScrollViewPosition;
            _scrollViewSpringPanel.enabled = true;

            if (_isSeasonReward)
            {
                SetKingdomBattleRewardInfoListItemList(_kingdomBattleSeasonRewardStringList);
            }
            else
            {
                SetKingdomBattleRewardInfoListItemList(_kingdomBattleRoundRewardStringList);
            }
            SetSeasonRoundButtonUI();
        }

        void SetSeasonRoundButtonUI()
        {
            // On and Off of each tab are opposites, and the season On shows with the round Off, so
            // exactly one button per tab is visible.
            _seasonRewardButtonOn.gameObject.SetActive(_isSeasonReward);
            _seasonRewardButtonOff.gameObject.SetActive(!_isSeasonReward);
            _roundRewardButtonOn.gameObject.SetActive(!_isSeasonReward);
            _roundRewardButtonOff.gameObject.SetActive(_isSeasonReward);
        }

        UIMultiPurposeObject CreateKingdomBattleRewardInfoListItem(Transform parent)
        {
            // Instantiated under the grid; Initialize runs before the row is returned to the pool.
            var obj = QUADABEX.ResourceLoader.CreatePrefab(REWARD_INFO_LIST_ITEM, parent, false);
            var uiMultiPurposeObject = obj.GetComponent<UIMultiPurposeObject>();
            uiMultiPurposeObject.Initialize();

            return uiMultiPurposeObject;
        }

        void SetKingdomBattleRewardInfoListItemList(List<KeyValuePair<QUADABEX.RankCalculateType, List<string>>> displayStringDataList)
        {
            // Pool 5 and list 8 give diff 3: five rows are activated and three are created. Pool 5
            // and list 3 give diff -2: three are activated and indices 3 and 4 are hidden.
            int diff = displayStringDataList.Count - _kingdomBattleRewardInfoListItemList.Count;
            var list_count = diff >= 0 ? _kingdomBattleRewardInfoListItemList.Count : displayStringDataList.Count;

            for (int i = 0; i < list_count; i++)
            {
                _kingdomBattleRewardInfoListItemList[i].gameObject.SetActive(true);
            }

            if (diff > 0)
            {
                for (int i = 0; i < diff; i++)
                {
                    _kingdomBattleRewardInfoListItemList.Add(CreateKingdomBattleRewardInfoListItem(_kingdomBattleRewardInfoListItemParentGrid.transform));
                }
            }
            else if (diff < 0)
            {
                for (int i = displayStringDataList.Count; i < _kingdomBattleRewardInfoListItemList.Count; i++)
                {
                    _kingdomBattleRewardInfoListItemList[i].gameObject.SetActive(false);
                }
            }

            // Re-lays the grid after rows were shown, hidden or added.
            _kingdomBattleRewardInfoListItemParentGrid.Reposition();

            var calculateType = QUADABEX.RankCalculateType.NONE;
            UIMultiPurposeObject data = null;
            // After the steps above the pool holds at least as many rows as the list, so indexing
            // the pool by i stays in range.
            for (int i = 0; i < displayStringDataList.Count; i++)
            {
                data = _kingdomBattleRewardInfoListItemList[i];
                calculateType = displayStringDataList[i].Key;
                // Only exact-rank (NONE) rows get the first background. Every other calculate
                // type falls through to the percentage background.
                var back_ground = calculateType == QUADABEX.RankCalculateType.NONE ? REWARD_DETAIL_BACKGROUND : REWARD_DETAIL_PERCENTAGE_BACKGROUND;
                // Each row gets a single background sprite name.
                data.SetSpriteNames(new string[] { back_ground });
                data.SetTexts(displayStringDataList[i].Value.ToArray());
                // Only the first label is styled, and the check skips rows with no labels.
                if (data.labelList.Count > 0)
                {
                    var label = data.labelList[0];
                    label.color = calculateType == QUADABEX.RankCalculateType.NONE ? _rankerLabelColor : _dafaultLabelColor;
                    label.effectColor = calculateType == QUADABEX.RankCalculateType.NONE ? _rankerOutlineColor : _dafaultOutlineColor;
                    // The outline size is applied to both axes, so 1.5 gives an effect distance of
                    // (1.5, 1.5).
                    label.effectDistance = Vector2.one * (calculateType == QUADABEX.RankCalculateType.NONE ? _rankerOutlineSize : _defaultOutlineSize);
                }
                // Runs after the sprite, texts and label style are set on the row.
                data.SetUI();
            }
        }
        #endregion UI

        void SeasonRewardButtonClick()
        {
            // Clicking the tab already shown returns early, which keeps the scroll position and
            // skips a rebuild.
            if (_isSeasonReward)
            {
                return;
            }
            _isSeasonReward = true;

            SetUI();
        }
        /// <summary>
        /// Mirrors SeasonRewardButtonClick for the round tab.
        /// </summary>
        void RoundRewardButtonClick()
        {
            if (!_isSeasonReward)
            {
                return;
            }
            _isSeasonReward = false;

            SetUI();
        }
        void BackButtonClick()
        {
            // Hands closing to the shared back button handler instead of calling CloseView
            // directly.
            QUADABEX.BackButton.instance.RunBackButton();
        }
    }
}

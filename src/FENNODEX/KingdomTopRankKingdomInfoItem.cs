/*
 * Fills one ranking row from KingdomRankingData: the rank number with a medal sprite for ranks 1
 * to 3, the kingdom mark, level, names, location, member count and score. SetData initializes
 * once, stores the data, and hides the whole row when given null. A tap on the row passes the
 * kingdom number to the callback set by SetItemClickAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FENNODEX
{
    /// <summary>
    /// 왕국 정보에 대한 랭킹정보를 가지는 Item 입니다.
    /// </summary>
    public class KingdomTopRankKingdomInfoItem : MonoBehaviour
    {
        private enum Parts
        {
            kRankLabel = 1,
            kRankMarkSprite = 2,
            kKingdomMarkParent = 3,
            kKingdomLevelLabel = 4,
            kKingdomNameLabel = 5,
            kKingNameLabel = 6,
            kKingdomLocationLabel = 7,
            kKingdomMemberCountLabel = 8,
            kScoreLabel = 9,
        }

        /// <summary>
        /// Maps ranks to medal sprite names; a rank without an entry hides the sprite.
        /// </summary>
        private static readonly Dictionary<int, string> TOP_RANK_COUNT_MARK_IMAGE_NAME = new Dictionary<int, string>
        {
            { 1, "gold_medal_icon" },
            { 2, "silver_icon" },
            { 3, "copper_icon" },
        };

        private UILabel _rankLabel = null;

        private UISprite _rankMarkSprite = null;
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomLevelLabel = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingNameLabel = null;
        private UILabel _kingdomLocationLabel = null;
        private UILabel _kingdomMemberCountLabel = null;
        private UILabel _scoreLabel = null;

        private bool _isInitialize = false;

        private KingdomRankingData _kingdomRankingData = null;
        private Action<ulong> _itemClickAction = null;

        /// <summary>
        /// Public and idempotent; it binds a click on this object's own UIButton and finds each
        /// label by its child key.
        /// </summary>
        public void Initialize()
        {
            if (this._isInitialize == true)
            {
                return;
            }

            UIButton button = base.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, ItemClick);

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(this.gameObject);
            this._rankLabel = childList[(int)Parts.kRankLabel].GetComponent<UILabel>();
            this._rankMarkSprite = childList[(int)Parts.kRankMarkSprite].GetComponent<UISprite>();
            // The mark item is searched for among the kKingdomMarkParent child and its descendants
            // rather than taken by key.
            this._kingdomMarkItem = childList[(int)Parts.kKingdomMarkParent].GetComponentInChildren<KingdomMarkItem>();
            this._kingdomLevelLabel = childList[(int)Parts.kKingdomLevelLabel].GetComponent<UILabel>();
            this._kingdomNameLabel = childList[(int)Parts.kKingdomNameLabel].GetComponent<UILabel>();
            this._kingNameLabel = childList[(int)Parts.kKingNameLabel].GetComponent<UILabel>();
            this._kingdomLocationLabel = childList[(int)Parts.kKingdomLocationLabel].GetComponent<UILabel>();
            this._kingdomMemberCountLabel = childList[(int)Parts.kKingdomMemberCountLabel].GetComponent<UILabel>();
            this._scoreLabel = childList[(int)Parts.kScoreLabel].GetComponent<UILabel>();

            this._isInitialize = true;
        }

        public void SetData(KingdomRankingData kingdomRankingData)
        {
            this.Initialize();

            this._kingdomRankingData = kingdomRankingData;
            // A null entry hides the row and keeps the null, so a stray click passes nothing on.
            this.gameObject.SetActive(this._kingdomRankingData != null);
            if (this._kingdomRankingData == null)
            {
                QUADABEX.Debug.Log("[KingdomTopRankKingdomInfoItem] SetData, _kingdomRankingData is null");
                return;
            }

            this.SetUI();
        }

        private void SetUI()
        {
            int rank = this._kingdomRankingData.rank;

            // Example: rank 2 shows silver_icon and rank 4 hides the medal; the number is shown in
            // both cases.
            if (TOP_RANK_COUNT_MARK_IMAGE_NAME.ContainsKey(rank) == true)
            {
                this._rankMarkSprite.spriteName = TOP_RANK_COUNT_MARK_IMAGE_NAME[rank];
                this._rankMarkSprite.gameObject.SetActive(true);
            }
            else
            {
                this._rankMarkSprite.gameObject.SetActive(false);
            }

            this._rankLabel.text = rank.ToString();
            // KingdomMarkItem handles a null or short dictionary itself by showing its no-mark
            // state.
            this._kingdomMarkItem.SetData(this._kingdomRankingData.kingdomMarkTableNoDictionary);
            this._kingdomLevelLabel.text = string.Format(QUADABEX.TableUIString.GetUIString(432), this._kingdomRankingData.kingdomLevel);
            this._kingdomNameLabel.text = this._kingdomRankingData.kingdomName;
            this._kingNameLabel.text = this._kingdomRankingData.kingNickName;
            this._kingdomLocationLabel.text = this._kingdomRankingData.kingdomLocation;
            // Example: 12 members out of 30 gives "12/30".
            this._kingdomMemberCountLabel.text = this._kingdomRankingData.kingdomMemberCount + "/" + this._kingdomRankingData.kingdomMaxMemberCount;
            this._scoreLabel.text = this._kingdomRankingData.score.ToString();
        }

        public void SetItemClickAction(Action<ulong> action)
        {
            this._itemClickAction = action;
        }

        private void ItemClick()
        {
            // Checks the data as well as the callback, since the item starts with null data and
            // SetData may store null.
            if (this._itemClickAction != null && this._kingdomRankingData != null)
            {
                this._itemClickAction(this._kingdomRankingData.kingdomNo);
            }
        }
    }
}

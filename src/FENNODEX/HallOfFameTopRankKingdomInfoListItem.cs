/*
 * Draws one row of a hall-of-fame list of kingdoms ranked by top-rank counts and reports clicks on
 * it. The first SetData runs Initialize. That step registers the row's click and binds eight
 * widgets by id, all of which the prefab must contain. SetData stores the data and the zero-based
 * index, or logs an error and hides the row if the data is null. SetUI then fills in the rank, an
 * optional medal sprite for the top three, the kingdom mark, name, location and the three count
 * labels. A click passes the kingdom number to the callback set through SetListItemClickAction.
 */
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class HallOfFameTopRankKingdomInfoListItem : MonoBehaviour
    {
        private enum Parts
        {
            kRankMark = 1,
            kRankLabel = 2,
            kKingdomMarkItemParent = 3,
            kKingdomName = 4,
            kKingdomLocation = 5,
            kGoldValue = 6,
            kSilverValue = 7,
            kBronzeValue = 8,
        }

        private UISprite _rankMarkSprite = null;
        private UILabel _rankLabel = null;
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingdomLocationLabel = null;
        private UILabel _goldValueLabel = null;
        private UILabel _silverValueLabel = null;
        private UILabel _bronzeValueLabel = null;

        private KingdomTopRankCountData _kingdomTopRankCountData = null;
        private int _currentIndex = 0;
        private System.Action<ulong> _listItemClickAction = null;

        private bool _isInitialize = false;

        private void Initialize()
        {
            if(_isInitialize)
            {
                return;
            }

            UIButton button_ = GetComponent<UIButton>();

            // The click is registered before any data exists. ListItemClick checks for null data
            // itself.
            EventDelegate.Add(button_.onClick, ListItemClick);

            var parts_ = TREE.GetChildList<GameObject>(gameObject);

            _rankMarkSprite = parts_[(int)Parts.kRankMark].GetComponent<UISprite>();
            _rankLabel = parts_[(int)Parts.kRankLabel].GetComponent<UILabel>();
            // The mark item is searched for on the parent object and below it, so it may sit
            // deeper in the hierarchy.
            _kingdomMarkItem = parts_[(int)Parts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = parts_[(int)Parts.kKingdomName].GetComponent<UILabel>();
            _kingdomLocationLabel = parts_[(int)Parts.kKingdomLocation].GetComponent<UILabel>();
            _goldValueLabel = parts_[(int)Parts.kGoldValue].GetComponent<UILabel>();
            _silverValueLabel = parts_[(int)Parts.kSilverValue].GetComponent<UILabel>();
            _bronzeValueLabel = parts_[(int)Parts.kBronzeValue].GetComponent<UILabel>();

            _isInitialize = true;
        }

        /// <summary>
        /// Keys are one-based ranks. Rank 4 and below have no entry, so no medal is shown for them.
        /// </summary>
        private static readonly Dictionary<int, string> TOP_RANK_COUNT_MARK_IMAGE_NAME = new Dictionary<int, string>()
        {
            {1, "gold_medal_icon"},
            {2, "silver_icon"},
            {3, "copper_icon"},
        };

        public void SetData(KingdomTopRankCountData kingdomTopRankCountData, int currentIndex)
        {
            Initialize();

            _kingdomTopRankCountData = kingdomTopRankCountData;

            // The null is stored before this check, so after a null SetData the row stays hidden
            // and later clicks are dropped.
            if(_kingdomTopRankCountData == null)
            {
                QUADABEX.Debug.LogError("[HallOfFameTopRankKingdomInfoListItem] SetData, _kingdomTopRankCountData is null");
                gameObject.SetActive(false);
                return;
            }

            _currentIndex = currentIndex;

            SetUI();
        }

        private void SetUI()
        {
            // Example: currentIndex 0 gives rank 1, shown as "1" with "gold_medal_icon".
            // currentIndex 5 gives "6" with the medal sprite hidden.
            int index_ = _currentIndex + 1;
            if(TOP_RANK_COUNT_MARK_IMAGE_NAME.ContainsKey(index_))
            {
                _rankMarkSprite.spriteName = TOP_RANK_COUNT_MARK_IMAGE_NAME[index_];
                _rankMarkSprite.gameObject.SetActive(true);
            }
            else
            {
                _rankMarkSprite.gameObject.SetActive(false);
            }

            _rankLabel.text = index_.ToString();

            _kingdomMarkItem.SetData(_kingdomTopRankCountData.kingdomMarkTableNoDictionary);

            _kingdomNameLabel.text = _kingdomTopRankCountData.kingdomName;
            _kingdomLocationLabel.text = _kingdomTopRankCountData.kingdomLocation;

            _goldValueLabel.text = _kingdomTopRankCountData.firstCount.ToString();
            _silverValueLabel.text = _kingdomTopRankCountData.secondCout.ToString();
            _bronzeValueLabel.text = _kingdomTopRankCountData.thirdCount.ToString();

            // Reactivates the row in case an earlier null SetData hid it.
            gameObject.SetActive(true);
        }

        public void SetListItemClickAction(System.Action<ulong> action)
        {
            _listItemClickAction = action;
        }

        private void ListItemClick()
        {
            if(_kingdomTopRankCountData == null)
            {
                return;
            }

            if(_listItemClickAction != null)
            {
                // The callback receives only the kingdom number, not the whole data object.
                _listItemClickAction(_kingdomTopRankCountData.kingdomNo);
            }
        }
    }
}

/*
 * Fills one ranking row from a PlayerRankingSimpleInfoData. OnInitialize looks up the numbered
 * parts once and initializes the trophy component. OnSetSimpleInfo then writes the rank, name,
 * score, level and kingdom into those parts each time data is set. Ranks 1 to 3 get a medal
 * sprite, and a kingdom number of 0 shows a no-kingdom state instead of a mark and name. The data
 * is kept so userNo can read it later.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One row of the player ranking list; its parts follow RankingTopRankPlayerInfoListItem.
    /// </summary>
    public class PlayerRankingSimpleInfo : SimpleInfoBase
    {
        /// <summary>
        /// Each value is the key of a part; the kingdom mark parent is indexed in composition by
        /// the same number.
        /// </summary>
        private enum Parts
        {
            kRankLabel = 1,
            kRankMarkSprite = 2,
            kKingdomMarkItemParent = 3,
            kKingdomName = 4,
            kPlayerName = 5,
            kScore = 6,
            kPlayerLevel = 7,
        }

        /// <summary>
        /// Only ranks present here get a medal sprite; every other rank hides it.
        /// </summary>
        private static readonly Dictionary<int, string> TOP_RANK_COUNT_MARK_IMAGE_NAME = new Dictionary<int, string>()
        {
            {1, "gold_medal_icon" },
            {2, "silver_icon" },
            {3, "copper_icon" },
        };

        private UILabel _rankLabel = null;
        private UISprite _rankMarkSprite = null;
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _playerNameLabel = null;
        private TrophyUIComponent _trophyUIComponent = null;
        private UILabel _playerLevelLabel = null;

        private PlayerRankingSimpleInfoData _playerRankingSimpleInfoData = null;

        /// <summary>
        /// Valid only after OnSetSimpleInfo has stored data, since the field starts null.
        /// </summary>
        public ulong userNo
        {
            get { return _playerRankingSimpleInfoData.userNo; }
        }

        /// <summary>
        /// Hides the base current; the as cast gives null when _current holds another row type.
        /// </summary>
        public static new PlayerRankingSimpleInfo current
        {
            get { return _current as PlayerRankingSimpleInfo; }
        }

        protected override void OnInitialize()
        {
            _rankLabel = GetPart<UILabel>(Parts.kRankLabel);
            _rankMarkSprite = GetPart<UISprite>(Parts.kRankMarkSprite);
            // The kingdom mark item lies somewhere under part 3, so it is searched in that part's
            // children instead of being the part itself.
            _kingdomMarkItem = composition[(int)Parts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = GetPart<UILabel>(Parts.kKingdomName);
            _playerNameLabel = GetPart<UILabel>(Parts.kPlayerName);
            _trophyUIComponent = GetPart<TrophyUIComponent>(Parts.kScore);
            // Initialized once here, before OnSetSimpleInfo first calls SetData on it.
            _trophyUIComponent.Initialize();
            _playerLevelLabel = GetPart<UILabel>(Parts.kPlayerLevel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            // Callers must pass PlayerRankingSimpleInfoData, because the as cast yields null for
            // any other type.
            _playerRankingSimpleInfoData = data as PlayerRankingSimpleInfoData;

            int rank = _playerRankingSimpleInfoData.rank;
            // For example, rank 2 shows the silver sprite, while rank 4 hides the sprite.
            if (TOP_RANK_COUNT_MARK_IMAGE_NAME.ContainsKey(rank))
            {
                _rankMarkSprite.spriteName = TOP_RANK_COUNT_MARK_IMAGE_NAME[rank];
                _rankMarkSprite.gameObject.SetActive(true);
            }
            else
            {
                _rankMarkSprite.gameObject.SetActive(false);
            }

            _rankLabel.text = rank.ToString();
            _playerNameLabel.text = _playerRankingSimpleInfoData.nickName;
            _trophyUIComponent.SetData(_playerRankingSimpleInfoData.score, string.Empty);
            _playerLevelLabel.text = _playerRankingSimpleInfoData.level.ToString();

            // A kingdom number of 0 means no kingdom, so the mark switches to its no-kingdom
            // object and the name label gets a fixed UI string.
            if (_playerRankingSimpleInfoData.kingdomNo == 0UL)
            {
                _kingdomMarkItem.SetNoKingdomMarkObjectActive();
                _kingdomNameLabel.text = TableUIString.GetUIString(102);
            }
            else
            {
                _kingdomMarkItem.SetData(_playerRankingSimpleInfoData.kingdomMarkTableNoDictionary);
                _kingdomNameLabel.text = _playerRankingSimpleInfoData.kingdomName;
            }
        }
    }
}

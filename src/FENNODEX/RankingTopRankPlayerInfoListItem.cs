/*
 * Shows one row of the top-ranking list and reports clicks on it. SetData runs one-time setup,
 * which hooks the button's click to ListItemClick and caches the labels, sprites, mark item and
 * trophy display. It then hides the row for null data or fills it in. Ranks 1 to 3 also get a
 * medal sprite. Players whose kingdom number is 0 show the no-kingdom mark and a fixed UI string
 * in place of a kingdom. A click passes the stored player's user number to the action set through
 * SetListItemClickAction.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using BW;
using Debug = QUADABEX.Debug;

namespace FENNODEX {
    public class RankingTopRankPlayerInfoListItem : MonoBehaviour {
		private enum Parts {
			kBaseImage = 0,
			kRankLabel = 1,
			kRankMarkSprite = 2,
			kKingdomMarkItemParent = 3,
			kKingdomName = 4,
			kPlayerName = 5,
			kScore = 6,
			kPlayerLevel = 7,
		}

		/// <summary>
		/// Maps ranks 1, 2 and 3 to medal sprite names. Any other rank, such as 4, hides the medal
		/// sprite.
		/// </summary>
		private static readonly Dictionary<int, string> TOP_RANK_COUNT_MARK_IMAGE_NAME = new Dictionary<int, string>() {
			{1, "gold_medal_icon" },
			{2, "silver_icon" },
			{3, "copper_icon" },
		};

		private UISprite						_baseImage				= null;
		private UILabel							_rankLabel				= null;
		private UISprite						_rankMarkSprite			= null;

		private KingdomMarkItem					_kingdomMarkItem		= null;
		
		private UILabel							_kingdomNameLabel		= null;
		private UILabel							_playerNameLabel		= null;
		private TrophyUIComponent				_trophyUIComponent		= null;
        private UILabel							_playerLevelLabel       = null;

		private PlayerRankingData				_playerRankingData		= null;

		private	System.Action<ulong>			_listItemClickAction	= null;
		private bool							_isInitialize			= false;

		#region Intialize, SetData
		private void Initialize() {
			if(_isInitialize) {
				return;
			}

			UIButton button = gameObject.GetComponent<UIButton>();
			// Registered inside the one-time setup, so the handler is added only once no matter
			// how often SetData runs.
			EventDelegate.Add(button.onClick, ListItemClick);

			Dictionary<int, GameObject> partsObjectList = this.GetChildList<GameObject>();
			_baseImage = partsObjectList[(int)Parts.kBaseImage].GetComponent<UISprite>();
			_rankLabel = partsObjectList[(int)Parts.kRankLabel].GetComponent<UILabel>();
			_rankMarkSprite = partsObjectList[(int)Parts.kRankMarkSprite].GetComponent<UISprite>();
			_kingdomMarkItem = partsObjectList[(int)Parts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
			_kingdomNameLabel = partsObjectList[(int)Parts.kKingdomName].GetComponent<UILabel>();
			_playerNameLabel = partsObjectList[(int)Parts.kPlayerName].GetComponent<UILabel>();
			_trophyUIComponent = partsObjectList[(int)Parts.kScore].GetComponent<TrophyUIComponent>();
			// The trophy component is initialized here, before SetUI calls its SetData.
			_trophyUIComponent.Initialize();
			_playerLevelLabel = partsObjectList[(int)Parts.kPlayerLevel].GetComponent<UILabel>();


			_isInitialize = true;
		}

		public void SetData(PlayerRankingData playerRankingData) {
			Initialize();

			_playerRankingData = playerRankingData;
			// A null entry hides the row and stays stored as null, so a later click returns early.
			this.gameObject.SetActive(_playerRankingData != null);

			if(_playerRankingData == null) {
				Debug.Log("[RankingTopRankPlayerInfoListItem] SetData, _playerRankingData is null");
				return;
			}

			SetUI();
		}

		private void SetUI() {
			int rank = _playerRankingData.rank;
			if(TOP_RANK_COUNT_MARK_IMAGE_NAME.ContainsKey(rank)) {
				_rankMarkSprite.spriteName = TOP_RANK_COUNT_MARK_IMAGE_NAME[rank];
				_rankMarkSprite.gameObject.SetActive(true);
			}
			else {
				_rankMarkSprite.gameObject.SetActive(false);
			}


			_rankLabel.text = rank.ToString();
			_playerNameLabel.text = _playerRankingData.nickName;
			_trophyUIComponent.SetData(_playerRankingData.score, string.Empty);
            _playerLevelLabel.text = _playerRankingData.level.ToString();

			// A kingdom number of 0 marks a player who has no kingdom. The row then ignores the
			// kingdom mark dictionary and the kingdom name.
			if(_playerRankingData.kingdomNo == 0UL) {
				// 왕국에 가입하지 않음
				_kingdomMarkItem.SetNoKingdomMarkObjectActive();
				_kingdomNameLabel.text = TableUIString.GetUIString(102);
			}
			else {
				// 왕국 가입
				_kingdomMarkItem.SetData(_playerRankingData.kingdomMarkTableNoDictionary);
				_kingdomNameLabel.text = _playerRankingData.kingdomName;
			}
		}

		/// <summary>
		/// Can be set before or after SetData, because ListItemClick reads the action only at click
		/// time. With no action set, clicks do nothing.
		/// </summary>
		public void SetListItemClickAction(System.Action<ulong> action) {
			this._listItemClickAction = action;
		}
		#endregion

		#region UIEvent
		private void ListItemClick() {
			if(_playerRankingData == null) {
				return;
			}
			if(_listItemClickAction != null) {
				_listItemClickAction.Invoke(_playerRankingData.userNo);
			}
		}
		#endregion
	}
}

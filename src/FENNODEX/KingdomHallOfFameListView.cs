/*
 * Shows the kingdom hall of fame: a list with one row per season plus a fixed set of top-ranking
 * slots filled from per-kingdom count data. OpenViewWithSetData requests both lists from the
 * server and opens the view only inside the response callback, then builds the list and the slots.
 * Choosing a season requests that season's detail ranking and hands it to
 * KingdomHallOfFameDetailListView. Tapping a slot opens the kingdom info view for its kingdom.
 */
namespace FENNODEX
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;
	using Debug = QUADABEX.Debug;

	public class KingdomHallOfFameListView : ListViewerBase
	{
		private enum Parts
		{
			// Group PartsInfo.
			kTopRankingParent = 1,
			kNoTopRankingObject = 2,

			// Buttons PartsInfo.
			kBackButton = 99
		}

		private GameObject _topRankingParent;

		private GameObject _noTopRankingObject;
		
		private List<KingdomSeasonTopRankData> _seasonTopKingdomRankDataList;

		private List<KingdomTopRankCountData> _seasonTopKingdomRankCountDataList;

		/// <summary>
		/// Top-ranking slots in ascending child key order; slot i is paired with count entry i in
		/// SetUI.
		/// </summary>
		private List<HallOfFameTopRankKingdomInfoListItem> _hallofFameTopRankKingdomInfoItemList = new List<HallOfFameTopRankKingdomInfoListItem>();

		protected override void OnInitialize()
		{
			base.OnInitialize();
			
			this._topRankingParent = this.parts[(int)Parts.kTopRankingParent];
			Dictionary<int, GameObject> topRankingHallOfFameKingdomInfoDictionary = this._topRankingParent.GetChildList<GameObject>();
			// Copying into a SortedDictionary puts the slots in ascending key order, so child keys
			// 3, 1, 2 become slots for 1, 2, 3 and the slot index follows the key.
			SortedDictionary<int, GameObject> sortedTopRankingHallOfFameKingdomInfoDictionary = new SortedDictionary<int, GameObject>(topRankingHallOfFameKingdomInfoDictionary);
			IDictionaryEnumerator enumerator = sortedTopRankingHallOfFameKingdomInfoDictionary.GetEnumerator();
			GameObject originalObject = null;
			HallOfFameTopRankKingdomInfoListItem hallofFameTopRankKingdomInfoItem = null;
			while (enumerator.MoveNext())
			{
				originalObject = enumerator.Value as GameObject;
				hallofFameTopRankKingdomInfoItem = originalObject.GetComponent<HallOfFameTopRankKingdomInfoListItem>();
				hallofFameTopRankKingdomInfoItem.SetListItemClickAction(this.RequestKingdomInfoView);
				this._hallofFameTopRankKingdomInfoItemList.Add(hallofFameTopRankKingdomInfoItem);
			}
			this._noTopRankingObject = this.parts[(int)Parts.kNoTopRankingObject];

			this.SetSimpleInfoGap(105, ListViewerBase.LineUpType.Vertical);
			this.SetSimpleInfoFunc(new EventDelegate.Callback(this.HallOfFameSimpleInfoSelect));

			UIButton backButton = this.parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(backButton.onClick, new EventDelegate.Callback(this.BackButtonClick));
		}

		public override void OpenView()
		{
			base.OpenView();
		}

		public override void CloseView()
		{
			base.CloseView();
		}

		/// <summary>
		/// The view opens only after the ranking response arrives, and both lists are stored before
		/// SetSimpleInfoList and SetUI read them.
		/// </summary>
		public void OpenViewWithSetData()
		{
			GSingleton<GameInfoNetManager>.instance.RequestKingdomHallOfFameRanking(delegate(List<KingdomSeasonTopRankData> seasonTopKingdomRankDataList, List<KingdomTopRankCountData> seasonTopKingdomRankCountDataList)
			{
				this._seasonTopKingdomRankDataList = seasonTopKingdomRankDataList;
				this._seasonTopKingdomRankCountDataList = seasonTopKingdomRankCountDataList;
				
				base.OpenView();
				
				this.SetSimpleInfoList();
				this.SetUI();
			});
		}


		/// <summary>
		/// One row per season entry, in list order; a null list logs a warning and leaves the list
		/// as it was.
		/// </summary>
		private void SetSimpleInfoList()
		{
			if (this._seasonTopKingdomRankDataList == null)
			{
				Debug.LogWarning("[KingdomHallOfFameListView] SetSimpleInfoList, _seasonTopKingdomRankDataList is null");
				return;
			}

			List<KingdomHallOfFameSimpleInfoData> hallOfFameSimpleInfoDataList = new List<KingdomHallOfFameSimpleInfoData>();

			IEnumerator enumerator = this._seasonTopKingdomRankDataList.GetEnumerator();
			KingdomSeasonTopRankData seasonTopKingdomRankData = null;
			while (enumerator.MoveNext())
			{
				seasonTopKingdomRankData = enumerator.Current as KingdomSeasonTopRankData;

				hallOfFameSimpleInfoDataList.Add(new KingdomHallOfFameSimpleInfoData(seasonTopKingdomRankData));
			}

			this.SetDataListWithRefresh(ResponsePacketType.KingdomHallOfFameSimpleInfo, hallOfFameSimpleInfoDataList, true);
		}

		private void SetUI()
		{
			// Whether the slots or the empty-state object show depends only on the season list,
			// not on the count list.
			bool hasTopRankInfo = (this._seasonTopKingdomRankDataList.Count > 0);
			this._topRankingParent.SetActive(hasTopRankInfo);
			this._noTopRankingObject.SetActive(hasTopRankInfo == false);

			if (hasTopRankInfo)
			{
				KingdomTopRankCountData kingdomTopRankCountData = null;
				for (int indexInfo = 0; indexInfo < this._hallofFameTopRankKingdomInfoItemList.Count; ++indexInfo)
				{
					kingdomTopRankCountData = null;
					// Slots beyond the count list get null with their index: with 3 slots and 2
					// count entries, slot 2 gets null. Count entries beyond the last slot are not
					// shown.
					if (indexInfo < this._seasonTopKingdomRankCountDataList.Count)
					{
						kingdomTopRankCountData = this._seasonTopKingdomRankCountDataList[indexInfo];
					}
					this._hallofFameTopRankKingdomInfoItemList[indexInfo].SetData(kingdomTopRankCountData, indexInfo);
				}
			}
		}

		private void BackButtonClick()
		{
			MonoSingleton<BackButton>.instance.RunBackButton();
		}
		
		private void HallOfFameSimpleInfoSelect()
		{
			KingdomHallOfFameSimpleInfo kingdomHallOfFameSimpleInfo = KingdomHallOfFameSimpleInfo.current;

			ulong seasonNo = kingdomHallOfFameSimpleInfo.seasonNo;
			// The detail view is fetched and filled only in the response, using the season number
			// captured from the tapped row.
			GSingleton<GameInfoNetManager>.instance.RequestKingdomHallOfFameDetailRanking(seasonNo, delegate(List<KingdomSeasonTopRankDetailData> seasonTopRankDetailDataList)
			{
				KingdomHallOfFameDetailListView kingdomHallOfFameDetailListView = ContentsUIBase.GetView<KingdomHallOfFameDetailListView>(UIViewNo.kKingdomHallOfFameDetailView);

				kingdomHallOfFameDetailListView.SetDataWithOpen(seasonNo, seasonTopRankDetailDataList);
			});
		}
		
		private void RequestKingdomInfoView(ulong kingdomNo)
		{
			// Unsigned, so only 0 is ignored; any other number opens the kingdom info view.
			if (kingdomNo <= 0)
			{
				return;
			}
			KingdomInfoListView kingdomInfoListView = ContentsUIBase.GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView);
			kingdomInfoListView.OpenViewWithSetData(kingdomNo);
		}
	}
}

/*
 * Shows one season of the kingdom hall of fame: a list of the season's top kingdoms, a panel for
 * the selected kingdom, and a pooled column of its per-round results. SetDataWithOpen opens the
 * view, indexes the given entries by kingdom number and selects the first entry. It then builds
 * the list and calls SetUI. Selecting a list row only changes the selection and reruns SetUI,
 * which reuses round row objects from the pool. Tapping the selected-kingdom panel opens the
 * kingdom info view for that kingdom.
 */
namespace FENNODEX
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;
	using Debug = QUADABEX.Debug;

	public class KingdomHallOfFameDetailListView : ListViewerBase
	{
		private enum Parts
		{
			// Labels PartsInfo.
			kSeasonLabel = 1,

			// Group PartsInfo.
			kSeasonDetailInfoKingdomParent = 10,
			kSeasonDetailInfoListItemParent = 11,

			// Buttons PartsInfo.
			kBackButton = 99
		}

		/// <summary>
		/// Prefab loaded by GetSeasonRoundInfoListItem when every pooled round row is in use.
		/// </summary>
		private const string SEASON_ROUND_INFO_LIST_ITEM_PATH = "ListItem/KingdomHallOfFameDetailListItem";

		private UILabel _seasonLabel;

		private KingdomHallOfFameDetailSimpleInfo _currentKingdomHallOfFameDetailSimpleInfo;

		private SpringPanel _seasonRoundInfoScrollSpringPanel;

		private UIGrid _seasonRoundInfoListItemGrid;
		
		/// <summary>
		/// Pool of round rows created so far; rows are hidden rather than destroyed, and a row that
		/// is not active in the hierarchy counts as free.
		/// </summary>
		private List<UIMultiPurposeObject> _seasonRoundInfoListItem = new List<UIMultiPurposeObject>();

		/// <summary>
		/// Local position of the round row parent at initialize time, used by SetUI as the spring
		/// target that scrolls the rows back to their start.
		/// </summary>
		private Vector3 _firstLinePos = Vector3.zero;

		private ulong _seasonNo;

		/// <summary>
		/// Season entries keyed by kingdom number; when the input repeats a number, only the first
		/// entry is kept and the repeat is logged.
		/// </summary>
		private Dictionary<ulong, KingdomSeasonTopRankDetailData> _kingdomSeasonTopRankDetailDataDictionary = new Dictionary<ulong, KingdomSeasonTopRankDetailData>();

		private KingdomSeasonTopRankDetailData _currentSelectedKingdomDetailData;


		protected override void OnInitialize()
		{
			base.OnInitialize();
			
			this._seasonLabel = this.GetPart<UILabel>((int)Parts.kSeasonLabel);

			this._currentKingdomHallOfFameDetailSimpleInfo = this.parts[(int)Parts.kSeasonDetailInfoKingdomParent].GetComponentInChildren<KingdomHallOfFameDetailSimpleInfo>();
			this._currentKingdomHallOfFameDetailSimpleInfo.Initialize();
			this._currentKingdomHallOfFameDetailSimpleInfo.SetSimpleInfoFuncUnit(new EventDelegate.Callback(this.KingdomDetailInfoClick));
			
			GameObject seasonRoundInfoListItem = this.parts[(int)Parts.kSeasonDetailInfoListItemParent];
			this._firstLinePos = seasonRoundInfoListItem.transform.localPosition;
			// A SpringPanel is added when the parent lacks one, so SetUI always has one to drive
			// the scroll reset.
			this._seasonRoundInfoScrollSpringPanel = seasonRoundInfoListItem.GetComponent<SpringPanel>();
			if (this._seasonRoundInfoScrollSpringPanel == null)
			{
				this._seasonRoundInfoScrollSpringPanel = seasonRoundInfoListItem.AddComponent<SpringPanel>();
			}
			this._seasonRoundInfoListItemGrid = seasonRoundInfoListItem.GetComponentInChildren<UIGrid>();
			
			this.SetSimpleInfoGap(105, ListViewerBase.LineUpType.Vertical);
			this.SetSimpleInfoFunc(new EventDelegate.Callback(this.HallOfFameDetailSimpleInfoSelect));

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
		/// Returns the first pooled row not active in the hierarchy; otherwise creates one from the
		/// prefab under the grid, initializes it and adds it to the pool. The caller must activate
		/// the returned row before asking again, or the same row comes back.
		/// </summary>
		private UIMultiPurposeObject GetSeasonRoundInfoListItem()
		{
			UIMultiPurposeObject seasonRoundInfoListItem = null;
			UIMultiPurposeObject currentSeasonRoundInfoListItem = null;
			for (int indexItem = 0; indexItem < this._seasonRoundInfoListItem.Count; ++indexItem)
			{
				currentSeasonRoundInfoListItem = this._seasonRoundInfoListItem[indexItem];
				if (currentSeasonRoundInfoListItem.gameObject.activeInHierarchy == false)
				{
					seasonRoundInfoListItem = currentSeasonRoundInfoListItem;
					break;
				}
			}
			if (seasonRoundInfoListItem == null)
			{
				GameObject originalObject = ResourceLoader.CreatePrefab(KingdomHallOfFameDetailListView.SEASON_ROUND_INFO_LIST_ITEM_PATH, this._seasonRoundInfoListItemGrid.transform, false);
				seasonRoundInfoListItem = originalObject.GetComponent<UIMultiPurposeObject>();
				seasonRoundInfoListItem.Initialize();
				this._seasonRoundInfoListItem.Add(seasonRoundInfoListItem);
			}

			return seasonRoundInfoListItem;
		}


		public void SetDataWithOpen(ulong seasonNo, List<KingdomSeasonTopRankDetailData> kingdomSeasonTopRankDetailDataList)
		{
			// The view is opened before any data is applied.
			this.OpenView();

			this._kingdomSeasonTopRankDetailDataDictionary.Clear();
			this._currentSelectedKingdomDetailData = null;

			this._seasonNo = seasonNo;

			KingdomSeasonTopRankDetailData kingdomSeasonTopRankDetailData = null;
			ulong kingdomNo = 0;
			for (int indexData = 0; indexData < kingdomSeasonTopRankDetailDataList.Count; ++indexData)
			{
				kingdomSeasonTopRankDetailData = kingdomSeasonTopRankDetailDataList[indexData];
				kingdomNo = kingdomSeasonTopRankDetailData.kingdomNo;

				if (this._kingdomSeasonTopRankDetailDataDictionary.ContainsKey(kingdomNo) == false)
				{
					this._kingdomSeasonTopRankDetailDataDictionary.Add(kingdomNo, kingdomSeasonTopRankDetailData);
				}
				else
				{
                    Debug.LogErrorWithAdditionalData("[KingdomHallOfFameDetailListView] SetData, _kingdomSeasonTopRankDetailDataDictionary already contain kingdomNo. kingdomNo= ", kingdomNo);
				}

				// The selection becomes the first list entry. With an empty list it stays null, so
				// SetUI logs an error and returns, leaving the label and the rows unchanged.
				if (this._currentSelectedKingdomDetailData == null)
				{
					this._currentSelectedKingdomDetailData = kingdomSeasonTopRankDetailData;
				}
			}

			this.SetSimpleInfoList();
			this.SetUI();
		}

		private void SetSimpleInfoList()
		{
			if (this._kingdomSeasonTopRankDetailDataDictionary == null)
			{
				Debug.LogWarning("[KingdomHallOfFameDetailListView] SetSimpleInfoList, _kingdomSeasonTopRankDetailDataDictionary is null");
				return;
			}

			List<KingdomHallOfFameDetailSimpleInfoData> kingdomHallOfFameDetailSimpleInfoDataList = new List<KingdomHallOfFameDetailSimpleInfoData>();

			// Rows follow the dictionary's enumeration order, one per distinct kingdom number.
			IDictionaryEnumerator enumerator = this._kingdomSeasonTopRankDetailDataDictionary.GetEnumerator();
			KingdomSeasonTopRankDetailData kingdomSeasonTopRankDetailData = null;
			while (enumerator.MoveNext())
			{
				kingdomSeasonTopRankDetailData = enumerator.Value as KingdomSeasonTopRankDetailData;

				kingdomHallOfFameDetailSimpleInfoDataList.Add(new KingdomHallOfFameDetailSimpleInfoData(kingdomSeasonTopRankDetailData));
			}

			this.SetDataListWithRefresh(ResponsePacketType.KingdomHallOfFameDetailSimpleInfo, kingdomHallOfFameDetailSimpleInfoDataList, true);
		}

		private void SetUI()
		{
			if (this._currentSelectedKingdomDetailData == null)
			{
                Debug.LogError("[KingdomHallOfFameDetailListView] SetUI, _currentSelectedKingdomDetailData is null.");
				return;
			}

            this._seasonLabel.text = string.Format(TableUIString.GetUIString(613), this._seasonNo);

			KingdomHallOfFameDetailSimpleInfoData kingdomHallOfFameDetailSimpleInfoData = new KingdomHallOfFameDetailSimpleInfoData(this._currentSelectedKingdomDetailData);
			this._currentKingdomHallOfFameDetailSimpleInfo.SetSimpleInfo(kingdomHallOfFameDetailSimpleInfoData);
			
			// All pooled rows are hidden first, so rows left over from a kingdom with more rounds
			// disappear. For example, with a pool of 5 and 3 rounds, the first 3 free rows are
			// reused and 2 stay hidden.
			int seasonRoundInfoListItemCount = this._seasonRoundInfoListItem.Count;
			for (int indexInfo = 0; indexInfo < seasonRoundInfoListItemCount; ++indexInfo)
			{
				this._seasonRoundInfoListItem[indexInfo].gameObject.SetActive(false);
			}
			
			KingdomRoundRankData kingdomRoundRankData = null;
			UIMultiPurposeObject seasonRoundInfoListItem = null;
			System.DateTime startDate;
			string startDateTimeString = string.Empty;
			System.DateTime endDate;
			string endDateTimeString = string.Empty;
			string dateString = string.Empty;
			for (int indexInfo = 0; indexInfo < this._currentSelectedKingdomDetailData.kingdomRoundRankDataList.Count; ++indexInfo)
			{
				kingdomRoundRankData = this._currentSelectedKingdomDetailData.kingdomRoundRankDataList[indexInfo];
				
				//	라운드 시간.
				startDate = Util.ConvertUnixTimeToDateTime(kingdomRoundRankData.startTime);
                // Both ends use the same UI string, formatted with year, month and day, and are
                // joined with "~" into one range text.
                startDateTimeString = string.Format(TableUIString.GetUIString(869), startDate.Year, startDate.Month, startDate.Day);
				endDate = Util.ConvertUnixTimeToDateTime(kingdomRoundRankData.endTime);
                endDateTimeString = string.Format(TableUIString.GetUIString(869), endDate.Year, endDate.Month, endDate.Day);
				dateString = startDateTimeString + "~" + endDateTimeString;

				seasonRoundInfoListItem = this.GetSeasonRoundInfoListItem();
				// Text order is round index, date range, score; the row's SetUI then applies them.
				seasonRoundInfoListItem.SetTexts(new string[]
				{
					kingdomRoundRankData.roundIndex.ToString(),
					dateString,
					kingdomRoundRankData.score.ToString()
				});
				seasonRoundInfoListItem.SetUI();

				// Activating here marks the row as used, so the next GetSeasonRoundInfoListItem
				// call returns a different one.
				seasonRoundInfoListItem.gameObject.SetActive(true);
			}
			
			// A very stiff spring toward the first line position snaps the scroll back to its
			// start, and Reposition then lays out the grid's rows.
			this._seasonRoundInfoScrollSpringPanel.target = this._firstLinePos;
			this._seasonRoundInfoScrollSpringPanel.strength = 100000;
			this._seasonRoundInfoScrollSpringPanel.enabled = true;
			this._seasonRoundInfoListItemGrid.Reposition();
		}

		private void BackButtonClick()
		{
			MonoSingleton<BackButton>.instance.RunBackButton();
		}

		private void KingdomDetailInfoClick()
		{
			KingdomHallOfFameDetailSimpleInfo kingdomHallOfFameDetailSimpleInfo = KingdomHallOfFameDetailSimpleInfo.current;

			ulong kingdomNo = kingdomHallOfFameDetailSimpleInfo.kingdomSeasonTopRankDetailData.kingdomNo;
			// kingdomNo is unsigned, so this test only matches 0.
			if (kingdomNo <= 0)
			{
				//	0인 경우 킹덤 정보는 없다.
				return;
			}

			//	킹덤 정보 호출.
			KingdomInfoListView kingdomInfoListView = ContentsUIBase.GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView);
			kingdomInfoListView.OpenViewWithSetData(kingdomNo);
		}
		
		private void HallOfFameDetailSimpleInfoSelect()
		{
			KingdomHallOfFameDetailSimpleInfo kingdomHallOfFameDetailSimpleInfo = KingdomHallOfFameDetailSimpleInfo.current;

			// Only the selection changes and the list is not rebuilt; SetUI redraws the panel and
			// the round rows for the new kingdom.
			this._currentSelectedKingdomDetailData = kingdomHallOfFameDetailSimpleInfo.kingdomSeasonTopRankDetailData;

			this.SetUI();
		}
	}
}

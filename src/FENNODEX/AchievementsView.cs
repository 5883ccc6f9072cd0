/*
 * Runs the achievements list screen: it loads the user's achievement quests, sorts them into
 * claimable, in-progress and completed groups, and feeds them to the list base class as
 * simple-info rows. Opening hides the chat UI, rebuilds the list and the completed-step counter,
 * may resume a tutorial section, and resets the scroll; closing resets the scroll and shows the
 * chat again. Claiming a row first checks whether gold, candy or level experience is already over
 * its limit, asks for confirmation if so, then sends the reward request. When that request
 * succeeds, the data is reloaded, the rows are updated in place and the counter is recomputed.
 */
using JsonFx;
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class AchievementsView : ListViewerBase
    {
        /// <summary>
        /// Indices into the base class's parts table, used to look up the child objects this view
        /// needs.
        /// </summary>
        private enum Parts
        {
            CompletedParent = 1,
            HomeButtonParent = 10,
        }

        /// <summary>
        /// Index of the count label among the children of the completed-count parent object.
        /// </summary>
        private enum CompletedParentParts
        {
            CountLabel = 1,
        }

        private UILabel _completedStepCount = null;
        private UIButton _homeButton = null;
        /// <summary>
        /// Current achievement quests, replaced and reordered by UpdateAchievementDataList; stays
        /// null until the first refresh.
        /// </summary>
        private List<AchievementData> _achievementDataList = null;
        private Vector3 _scrollOriginPosition = Vector3.zero;


        /// <summary>
        /// Resolves the counter label and home button, hooks the home button to the back-button
        /// handler, and records the scroll view's starting local position. The layout is then set
        /// with a gap of 200, vertical line-up and a count of 1.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();


            Dictionary<int, GameObject> objDic = null;
            objDic = TREE.GetChildList<GameObject>(parts[(int)Parts.CompletedParent]);
            _completedStepCount = objDic[(int)CompletedParentParts.CountLabel].GetComponent<UILabel>();

            _homeButton = parts[(int)Parts.HomeButtonParent].GetComponentInChildren<UIButton>(true);
            // The button is looked up with inactive children included, so it is switched on
            // explicitly here.
            _homeButton.gameObject.SetActive(true);

            EventDelegate.Add(_homeButton.onClick, HomeButtonClick);

            _scrollOriginPosition = scrollView.transform.localPosition;

            SetSimpleInfoGap(200, LineUpType.Vertical, 1);
        }

        public override void OpenView()
        {
            base.OpenView();

            // Chat stays hidden while the view is open; CloseView turns it back on.
            MonoSingleton<ChattingView>.instance.SetChattingUIActive(false);

            // Refreshing before the tutorial check means the list rows exist when a tutorial step
            // starts.
            RefreshView();

            TableCustomDataManager.TutorialSectionTableNoData tutorialSectionTableNoData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
            int startTableNo = tutorialSectionTableNoData.GetTutorialStartTableNo(TutorialSkipType.Section8);
            int endTableNo = tutorialSectionTableNoData.GetTutorialStartTableNo(TutorialSkipType.Section9);

            // The tutorial resumes at its current table number only when the user's progress falls
            // between the start entries of section 8 and section 9.
            if(MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(endTableNo, startTableNo) == true)
            {
                MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo);
            }

            // The spring panel is turned off before the scroll reset, so a running spring
            // animation does not fight the jump to the start position.
            springPanel.enabled = false;

            SetScrollToStartPosition();
        }

        public override void CloseView()
        {
            base.CloseView();
            
            SetScrollToStartPosition();
            MonoSingleton<ChattingView>.instance.SetChattingUIActive(true);
        }

        /// <summary>
        /// Order matters: the data list must be reloaded and sorted before the rows and the counter
        /// read it.
        /// </summary>
        private void RefreshView()
        {
            UpdateAchievementDataList();
            SetSimpleInfoList();
            SetCompletedStepCount();
        }

        /// <summary>
        /// Writes "completed / total" into the counter label. The total is the length of every
        /// achievement quest's detail chain. The completed value is, for each user achievement, the
        /// number of chain steps before its current detail, plus one if it is complete. Example:
        /// chain 10→11→12 with current detail 12 gives 2, or 3 once complete.
        /// </summary>
        private void SetCompletedStepCount()
        {
            if (_achievementDataList == null)
            {
                return;
            }

            int totalCount = 0;
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableQuest.GetSheet().GetEnumerator();
            TableQuestData tableQuestData = null;

            while(enumerator.MoveNext())
            {
                tableQuestData = enumerator.Value as TableQuestData;

                // Only quests of the achievement type add to the total.
                if(tableQuestData.questType != QuestType.Achievement)
                {
                    continue;
                }

                TableQuestDetailData tableQuestDetailData = null;
                int nextNo = tableQuestData.beginDetailNo;

                // Walks the linked detail rows from the quest's first detail and counts each one
                // until a link leads to no data.
                while ((tableQuestDetailData = TableQuestDetail.GetData(nextNo)) != null)
                {
                    nextNo = tableQuestDetailData.questLinkTableNo;
                    ++totalCount;
                }
            }

            int completedCount = 0;
            AchievementData achievementData = null;

            for (int i = 0; i < _achievementDataList.Count; ++i)
            {
                achievementData = _achievementDataList[i];

                int nextDetailTableNo = TableQuest.GetBeginDetailNo(achievementData.tableNo);
                TableQuestDetailData tableQuestDetailData = null;

                // Counts the steps passed before reaching the current detail. If the chain breaks
                // first, the step that was just counted is kept and the walk stops.
                while (nextDetailTableNo != achievementData.detailTableNo)
                {
                    ++completedCount;

                    tableQuestDetailData = TableQuestDetail.GetData(nextDetailTableNo);

                    if (tableQuestDetailData == null)
                    {
                        break;
                    }

                    nextDetailTableNo = tableQuestDetailData.questLinkTableNo;
                }

                if (achievementData.isComplete == true)
                {
                    ++completedCount;
                }
            }

            _completedStepCount.text = Util.StringFormat(completedCount.ToString(), " / ", totalCount.ToString());
        }

        /// <summary>
        /// Wraps each achievement in a simple-data object in sorted order, hands the list to the
        /// base class to rebuild its rows, then gives every row the claim callback.
        /// </summary>
        private void SetSimpleInfoList()
        {
            if (_achievementDataList == null)
            {
                return;
            }

            List<AchievementSimpleData> achievementSimpleDataList = new List<AchievementSimpleData>();

            for(int i = 0; i < _achievementDataList.Count; ++i)
            {
                achievementSimpleDataList.Add(new AchievementSimpleData(_achievementDataList[i]));
            }

            SetDataListWithRefresh<AchievementSimpleData>(ResponsePacketType.AchievementSimpleInfo, achievementSimpleDataList);

            AchievementSimpleInfo achievementSimpleInfo = null;

            for (int i = 0; i < _simpleInfoList.Count; ++i)
            {
                // Rows come from the base class as its own type, so each is cast before its claim
                // action is set.
                achievementSimpleInfo = _simpleInfoList[i] as AchievementSimpleInfo;
                achievementSimpleInfo.SetAcquireAction(AcquireAction);
            }
        }

        private void UpdateAchievementDataList()
        {
            _achievementDataList = StorageUser.instance.GetAchievementDataListByQuestType(QuestType.Achievement);

            SortAchievement();
        }

        /// <summary>
        /// Rebuilds the list in place in three groups. Claimable (not complete, count at or above
        /// the detail's required count) comes first, then in progress, then completed, each ordered
        /// by ascending table number. Entries whose current detail has no table data are dropped
        /// from the list entirely.
        /// </summary>
        private void SortAchievement()
        {
            List<AchievementData> firstList = new List<AchievementData>();
            List<AchievementData> secondList = new List<AchievementData>();
            List<AchievementData> thirdList = new List<AchievementData>();

            AchievementData achievementData = null;
            TableQuestDetailData tableQuestDetailData = null;

            for (int i = 0; i < _achievementDataList.Count; ++i)
            {
                achievementData = _achievementDataList[i];
                tableQuestDetailData = TableQuestDetail.GetData(achievementData.detailTableNo);

                if(tableQuestDetailData == null)
                {
                    continue;
                }
                
                if(achievementData.isComplete == true)
                {
                    thirdList.Add(achievementData);
                }
                else if(achievementData.count >= tableQuestDetailData.questCount)
                {
                    firstList.Add(achievementData);
                }
                else
                {
                    secondList.Add(achievementData);
                }
            }

            firstList.Sort(SortAchievementByTableNo);
            secondList.Sort(SortAchievementByTableNo);
            thirdList.Sort(SortAchievementByTableNo);

            _achievementDataList.Clear();
            _achievementDataList.AddRange(firstList);
            _achievementDataList.AddRange(secondList);
            _achievementDataList.AddRange(thirdList);
        }

        /// <summary>
        /// Comparer for List.Sort that orders achievements by ascending quest table number.
        /// </summary>
        private int SortAchievementByTableNo(AchievementData achievementDataX, AchievementData achievementDataY)
        {
            if (achievementDataX.tableNo < achievementDataY.tableNo)
            {
                return -1;
            }
            else if (achievementDataX.tableNo > achievementDataY.tableNo)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        #region BUTTON_CLICK_METHOD
        private void HomeButtonClick()
        {
            BackButton.instance.RunBackButton();
        }
        #endregion


        /// <summary>
        /// Checks gold, candy and level experience against their limits with nothing added. Each
        /// over-limit combination picks its own message table number, with the three-way case
        /// checked first so it wins over the pairs. If any is over its limit, a yes/no popup is
        /// shown and the reward is requested only on yes. Otherwise the request is sent at once.
        /// </summary>
        private void AcquireAction(AchievementSimpleInfo achievementSimpleInfo)
        {
            bool isGoldOverLimit = FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, StorageUser.instance.GetUserWealthQuantity(WealthType.Gold), 0);
            bool isCandyOverLimit = FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Candy, StorageUser.instance.GetUserWealthQuantity(WealthType.Candy), 0);
            bool isLevelExpOverLimit = FENNODEXUtil.IsUserMaxLevelExpOverLimit(StorageUser.instance.userData.level, StorageUser.instance.exp);

            int msgTableNo = 0;

            if (isGoldOverLimit == true && isCandyOverLimit == true && isLevelExpOverLimit == true)
            {
                msgTableNo = 759;
            }
            else if(isCandyOverLimit == true && isLevelExpOverLimit == true)
            {
                msgTableNo = 758;
            }
            else if (isGoldOverLimit == true && isLevelExpOverLimit == true)
            {
                msgTableNo = 757;
            }
            else if (isGoldOverLimit == true && isCandyOverLimit == true)
            {
                msgTableNo = 756;
            }
            else if (isLevelExpOverLimit == true)
            {
                msgTableNo = 755;
            }
            else if (isCandyOverLimit == true)
            {
                msgTableNo = 754;
            }
            else if(isGoldOverLimit == true)
            {
                msgTableNo = 753;
            }

            if(msgTableNo != 0)
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), TableUIString.GetUIString(msgTableNo),
                string.Empty, () =>
                {
                    RequestAcquire(achievementSimpleInfo);
                });
            }
            else
            {
                RequestAcquire(achievementSimpleInfo);
            }         
        }

        /// <summary>
        /// Requests the reward for the row's quest. The success callback runs in this order: icon
        /// flights, data reload, in-place row update, sound, counter refresh.
        /// </summary>
        private void RequestAcquire(AchievementSimpleInfo achievementSimpleInfo)
        {
            AchievementSimpleData simpleData = achievementSimpleInfo.questSimpleData;

            GSingleton<GameInfoNetManager>.instance.RequestQuestReward(simpleData.achievementData.tableNo, (TableShopItemData shopItemTableData, List<int> shopItemNoList, List<ProductData> productDataList, List<ProductData> productDataListFromPack) =>
            {
                TableQuestDetailData tableQuestDetailData = TableQuestDetail.GetData(simpleData.achievementData.detailTableNo);
                // The experience fly-out starts from the row's experience icon on every claim.
                MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kUserLevel, achievementSimpleInfo.expIconTransform.position);

                // The first and second reward item codes each fly to the gold or candy display
                // from their own icon position. Other wealth types get no fly-out, and the detail
                // must have at least two item codes.
                switch (TableShopItem.GetWealthType(tableQuestDetailData.itemCodeList[0]))
                {
                    case WealthType.Gold:
                        MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kGold, achievementSimpleInfo.firstIconTransform.position);
                        break;
                    case WealthType.Candy:
                        MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kCandy, achievementSimpleInfo.firstIconTransform.position);
                        break;
                }

                switch (TableShopItem.GetWealthType(tableQuestDetailData.itemCodeList[1]))
                {
                    case WealthType.Gold:
                        MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kGold, achievementSimpleInfo.secondIconTransform.position);
                        break;
                    case WealthType.Candy:
                        MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kCandy, achievementSimpleInfo.secondIconTransform.position);
                        break;
                }

                List<AchievementSimpleData> achievementSimpleDataList = new List<AchievementSimpleData>();

                // Reloads and re-sorts from storage so the claimed quest's new step and completion
                // state are reflected.
                UpdateAchievementDataList();

                for (int i = 0; i < _achievementDataList.Count; ++i)
                {
                    achievementSimpleDataList.Add(new AchievementSimpleData(_achievementDataList[i]));
                }

                // Matcher for the base class's row update: for a new data item, it returns the
                // existing entry with the same quest table number, or null. While scanning, it
                // fires the star effect on the claimed row each time it passes the claimed quest's
                // entry.
                UpdateDataList<AchievementSimpleData>(achievementSimpleDataList, (List<DataStructBase> dataList, DataStructBase simpleInfoData) =>
                {
                    AchievementSimpleData achievementSimpleData = simpleInfoData as AchievementSimpleData;
                    AchievementSimpleData targetAchievementSimpleData = null;

                    for(int i = 0; i < _dataList.Count; ++i)
                    {
                        targetAchievementSimpleData = _dataList[i] as AchievementSimpleData;

                        if(targetAchievementSimpleData.achievementData.tableNo == simpleData.achievementData.tableNo)
                        {
                            achievementSimpleInfo.ActiveStarEffect();
                        }

                        if(targetAchievementSimpleData.achievementData.tableNo == achievementSimpleData.achievementData.tableNo)
                        {
                            return targetAchievementSimpleData;
                        }
                    }

                    return null;
                });

                ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound", false);

                // The counter is recomputed only after the reward is confirmed, so it matches the
                // reloaded data.
                SetCompletedStepCount();
            });
        }
    }
}

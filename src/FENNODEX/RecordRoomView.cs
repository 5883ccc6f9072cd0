/*
 * Shows the current user's locally stored replays as a vertical list and starts a chosen replay.
 * Opening the view reloads the replay list from local storage for the current user, wraps each
 * replay in a RecordSimpleData and hands the list to the ListViewerBase refresh. Once the rows
 * exist, each one gets the watch callback. That callback loads the battle data on demand, asks the
 * server for replay permission and only then switches to the replay scene. Ending a scroll drag
 * closes every row's enemy menu.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	public class RecordRoomView : ListViewerBase
	{	
		enum Parts
		{
            kHomeButtonParent = 99,
		}
		
		public RecordRoomView() : base(){}
		
		protected override void OnInitialize()
		{
			base.OnInitialize();
			
			SetSimpleInfoGap(210, ListViewerBase.LineUpType.Vertical, 1);
			scrollView.onDragFinished = AllCloseEnemyMenu;

            // The parts entry at this index must have a UIButton among its children, or the next
            // line fails.
            UIButton button = parts[(int)Parts.kHomeButtonParent].GetComponentInChildren<UIButton>();
            EventDelegate.Add(button.onClick, HomeButtonClick);
		}

		public override void OpenView()
		{
			base.OpenView();

            // The local list is reloaded before RefreshView, so the rows show replays that were
            // saved since the view was last opened.
            GSingleton<StorageReplay>.instance.LoadLocalDataList(GSingleton<StorageUser>.instance.userNo);

			RefreshView();

			int recordRoomTableNo= TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section21);

			int battleTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section22);


            // The current tutorial step is resumed only when the check over the start numbers of
            // Section22 and Section21 passes.
            if ( MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(battleTableNo,recordRoomTableNo)) 
            {
                MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, null,null);
            }
        }

		public override void CloseView()
		{
			base.CloseView();
		}

		public void RefreshView()
		{
			SetSimpleInfoList();
		}
		
		void SetSimpleInfoList()
		{
			List<RecordSimpleData> recordSimpleDataList = new List<RecordSimpleData>();
			
			List<ReplayData> recordDataList = GSingleton<StorageReplay>.instance.recordDataList;
			
			for (int i = 0; i < recordDataList.Count; i++) 
			{
                recordSimpleDataList.Add(new RecordSimpleData(recordDataList[i]));
			}
			
			SetDataListWithRefresh<RecordSimpleData>(ResponsePacketType.RecordSimpleInfo, recordSimpleDataList, true);

			RecordSimpleInfo recordSimpleInfo = null;
			
			// This runs after the refresh, so the callback reaches the rows that now sit in
			// _simpleInfoList. The cast assumes every row is a RecordSimpleInfo.
			for (int i = 0; i < _simpleInfoList.Count; i++) 
			{
                recordSimpleInfo = (RecordSimpleInfo)_simpleInfoList[i];
                recordSimpleInfo.SetWatchButtonClickAction(RecordSimpleInfoWatchButtonClick);
			}
		}

		public void AllCloseEnemyMenu() 
		{
			RecordSimpleInfo recordSimpleInfo = null;
			
			for (int i = 0; i < _simpleInfoList.Count; i++) 
			{
                recordSimpleInfo = (RecordSimpleInfo)_simpleInfoList[i];
                recordSimpleInfo.DeactiveEnemyMenu();
            }
		}

		void RecordSimpleInfoWatchButtonClick(RecordSimpleData recordSimpleData)
		{
			// A record with no battle data cannot be played, so a toast is shown instead.
			if (recordSimpleData.replayData.hasBattleData == false) 
			{
				QUADABEX.MonoSingleton<FENNODEX.ToastMessage>.instance.SetMessage
				(
					QUADABEX.TableUIString.GetUIString(63), 
					0.75f, 
					0f
				);
				return;
			}
			
			// Battle data is read from disk on the first click only. SetBattleData keeps it on the
			// replay, so later clicks skip this load.
			if (recordSimpleData.replayData.battleData == null) 
			{
				ReplayBattleData battleData = GSingleton<StorageReplay>.instance.LoadReplayBattleDataLocal
				(
					recordSimpleData.replayData.recordData.owner, 
					recordSimpleData.replayData.recordData.dataFileName
				);
				
				recordSimpleData.replayData.SetBattleData(battleData);
			}
			
			// This second check catches a failed local load.
			if (recordSimpleData.replayData.battleData == null) 
			{
				QUADABEX.Debug.LogError("[RecordRoomView] RecordSimpleInfoWatchButtonClick, recordSimpleData.replayData.battleData is null.");
				return;
			}
			
			GSingleton<FENNODEX.GameInfoNetManager>.instance.RequestReplayView
			(
				delegate() 
				{
					// The replay data, play mode and battle manager are all set before the scene
					// change, once the server request calls back.
					GSingleton<FENNODEX.StorageReplay>.instance.SetPlayBattleReplayData
					(
						recordSimpleData.replayData
					);

					GSingleton<FENNODEX.StorageBattle>.instance.playMode = PlayMode.REPLAY;
					QUADABEX.MonoSingleton<FENNODEX.BattleController>.instance.SetBattleManager(PlayMode.REPLAY);

					QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.ReplayInGame, true);
				}
			);			
		}
		
        private void HomeButtonClick()
        {
            // The home button uses the shared back-button handling.
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}

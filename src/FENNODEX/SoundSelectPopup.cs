/*
 * Lists the background music choices from the sound table and lets the player preview one and
 * confirm it. The list is built once in OnInitialize: the table is sorted by activation tier and
 * then number, and entries with soundUseType 0 are dropped. SetSoundPopup, called after OpenPopup,
 * records the current track and the callback. Clicking a row previews it immediately. Confirm
 * reports the choice and closes without restoring the music, while any other close goes back to
 * the original track.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;

using QUADABEX;

namespace FENNODEX
{
	public class SoundSelectPopup : PopupListViewerBase
	{
		private enum Parts
		{
			kConfirm = 1
		}


		private Action<int> 				_soundSelectAction = null;		// 사운드 변경 액션

		private UIButton					_confirm = null;

		private Dictionary<int, TableSoundData>			_soundSheet = null;
		private List<SoundSimpleInfoData>				_soundSimpleInfoDataList = new List<SoundSimpleInfoData>();

		/// <summary>
		/// _oldBgm is what ClosePopup restores, and _curBgm is the track currently being previewed.
		/// </summary>
		private int _oldBgm = 1;			// 취소 시 되돌려줄 Bgm
		private int _curBgm = 1;          // 현재 선택 중인 Bgm

		private Dictionary<LadderTier, List<int>> _unlockListByTier = new Dictionary<LadderTier, List<int>>();


		public SoundSelectPopup() : base() { }
		protected override void OnInitialize()
		{
			base.OnInitialize();

			_confirm = GetPart<UIButton>((int)Parts.kConfirm);	
			EventDelegate.Add(_confirm.onClick, ConfirmAction);

			if(_soundSheet == null)
			{
				_soundSheet = TableSound.GetSheet();
			}
			
			List<TableSoundData> tableSoundDataList = new List<TableSoundData>();
			
			IDictionaryEnumerator iter = _soundSheet.GetEnumerator();

			TableSoundData soundTableData = null;
			while (iter.MoveNext())
			{
				int no = (int)iter.Key;
				soundTableData = iter.Value as TableSoundData;

				tableSoundDataList.Add(soundTableData);
			}

			// Sorting happens before filtering, so the shown order is tier ascending and then
			// table number ascending. For example, entries (tier 1, no 5), (tier 0, no 9) and
			// (tier 1, no 3) show as 9, 3, 5.
			tableSoundDataList.Sort(SortSoundTableDataByTier);

			for(int i = 0 ; i < tableSoundDataList.Count; ++i)
			{
				soundTableData = tableSoundDataList[i];

				if(soundTableData.soundUseType == 0)
				{
					continue;
				}

				SoundSimpleInfoData soundSimpleInfoData = new SoundSimpleInfoData(soundTableData);
				_soundSimpleInfoDataList.Add(soundSimpleInfoData);
			}


			SetSimpleInfoGap(65);
			SetSimpleInfoFunc(SimpleInfoSelectAction);
			
			SetDataListWithRefresh(ResponsePacketType.SoundSimpleInfo, _soundSimpleInfoDataList);
		}

		public int SortSoundTableDataByTier(TableSoundData soundTableDataA, TableSoundData soundTableDataB)
		{
			int result = 0;
			int numberA = 0;
			int numberB = 0;

			bool isOrderBy = false;
		
			numberA = (int)soundTableDataA.bGMActivateTier;
			numberB = (int)soundTableDataB.bGMActivateTier;

			result = Sort(numberA, numberB, isOrderBy);

			if(result == 0)
			{
				numberA = soundTableDataA.no;
				numberB = soundTableDataB.no;

				result = Sort(numberA, numberB);
			}
			return result;
		}

		private int Sort(int x, int y, bool isOrderBy = false)
		{
			if (x < y)
			{
				return isOrderBy? 1 : -1;
			}
			else if (x > y)
			{
				return isOrderBy? -1 : 1;
			}

			return 0;
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			// The callback is cleared on every open, so SetSoundPopup must run after OpenPopup or
			// Confirm reports nothing.
			_soundSelectAction = null;
			Refresh();
		}

		public override void ClosePopup()
		{
			base.ClosePopup();

			// 설정하지 않고 빠져나갈 경우 원래 BGM으로 복귀
			string bgmResourceName = TableSound.GetBGMResourceName(_oldBgm);
			MonoSingleton<BGMController>.instance.SetBGM(bgmResourceName, true, 1f);
		}
		
		public void SetSoundPopup(int curBgm, Action<int> action)
		{
			_soundSelectAction = action;

			_oldBgm = curBgm;
			_curBgm = curBgm;

			RefreshSimpleInfoState();
		}
		
		private void RefreshSimpleInfoState()
		{
			for(int i = 0 ; i < _soundSimpleInfoDataList.Count; i++)
			{
				int soundNo = _soundSimpleInfoDataList[i].soundNo;
				bool isSelected = (_curBgm == soundNo) ? true : false;

				// Assumes _simpleInfoList holds one row per data entry, in the same order as
				// _soundSimpleInfoDataList, because both are indexed by i.
				SoundSimpleInfo soundSimpleInfo = _simpleInfoList[i] as SoundSimpleInfo;
				soundSimpleInfo.SetSelected(isSelected);
			}
		}

		private void SimpleInfoSelectAction()
		{
			SoundSimpleInfo soundSimpleInfo = SoundSimpleInfo.current;

			// A locked row only shows a short toast naming its unlock tier, and leaves the current
			// selection and music unchanged.
			if(soundSimpleInfo.isLock == true)
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(soundSimpleInfo.unlockTier)), 0.75f, 0f);
				return;
			}

			_curBgm = soundSimpleInfo.sound;
			string bgmResourceName = TableSound.GetBGMResourceName(_curBgm);
			MonoSingleton<BGMController>.instance.SetBGM(bgmResourceName, true, 1f);
			RefreshSimpleInfoState();
		}

		private void ConfirmAction()
		{
			if(_soundSelectAction != null)
			{
				_soundSelectAction.Invoke(_curBgm);
			}

			// Calls the base close directly, skipping this class's ClosePopup, so the confirmed
			// track keeps playing instead of being reset to _oldBgm.
			base.ClosePopup();
		}
	}
}

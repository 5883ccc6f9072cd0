/*
 * Lists the users waiting for approval in the current user's kingdom, read from the kingdom record
 * found by the user's kingdom number. Each row gets accept and deny callbacks. Both callbacks drop
 * that user from the record's waiting dictionary, rebuild the rows, update the title count and
 * pass the user number to the caller's callback. Selecting a row fetches that user's profile and
 * opens it in the profile popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	public class ApproveKingdomPopup : PopupListViewerBase
	{
		private enum Parts {
			Title 						= 1,
		}
		
		private UILabel				_title						= null;
		private KingdomData			_kingdomData				= null;

		private List<ApproveSignSimpleInfoData> _approveSimpleInfoDataList = new List<ApproveSignSimpleInfoData>();

		private Action<UInt64>		_actionCallback				= null;

		protected override void OnInitialize()
		{
			base.OnInitialize ();

			_title		= GetPart<UILabel>(Parts.Title );

			// Rows sit 82 units apart in one vertical column.
			SetSimpleInfoGap(82, LineUpType.Vertical, 1);

			SetSimpleInfoFunc(SimpleInfoSelectAction);

			// Fixes ApproveSignSimpleInfo as the row type before any data is built; the list gets
			// its contents in MakeSimpleDataWithRefresh.
			SetDataListWithRefresh<ApproveSignSimpleInfoData>(ResponsePacketType.ApproveSignSimpleInfo, _approveSimpleInfoDataList);
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			// Must run before SetUI, which reads the waiting count from the _kingdomData that this
			// call loads.
			MakeSimpleDataWithRefresh();
			SetUI();
		}
		
		public override void ClosePopup()
		{
			base.ClosePopup ();			
		}

		private void SetUI()
		{
			// For example, three waiting users give the looked-up label followed by (3).
			_title.text = TableUIString.GetUIString((int)TableUIStringIndex.RANKING_WAITING_APPROVE) + " (" + _kingdomData.kingdomWaitApproveUserDictionary.Count + ")";
		}

		public void SetActionCallBack(Action<UInt64> callback)
		{
			_actionCallback = callback;
		}

		private void MakeSimpleDataWithRefresh()
		{
			_approveSimpleInfoDataList.Clear();

			_kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());

			// This is a non-generic enumerator, so the casts below rely on UInt64 keys and
			// UserData values.
			System.Collections.IDictionaryEnumerator enumerator = _kingdomData.kingdomWaitApproveUserDictionary.GetEnumerator();

			while (enumerator.MoveNext())
			{
				UInt64 userNo = (UInt64)enumerator.Key;
				UserData userData = (UserData)enumerator.Value;
				
				ApproveSignSimpleInfoData abilitySimpleInfoData = new ApproveSignSimpleInfoData(userData);
				
				_approveSimpleInfoDataList.Add(abilitySimpleInfoData);
			}

			SetDataListWithRefresh<ApproveSignSimpleInfoData>(ResponsePacketType.ApproveSignSimpleInfo, _approveSimpleInfoDataList);


			// Callbacks go on every pooled row, inactive ones included; scrolling rebinds these
			// same objects, so they keep their callbacks.
			for(int i = 0; i < _simpleInfoList.Count; ++i)
			{
				var item = _simpleInfoList[i] as ApproveSignSimpleInfo;
				item.SetCallback(AcceptAction, DenieAction);
			}
		}

		private void SimpleInfoSelectAction()
		{
			// SimpleInfoBase.current identifies the row that raised the click, because
			// RunSimpleInfoFunc passes no arguments.
			ApproveSignSimpleInfo simpleInfo = SimpleInfoBase.current as ApproveSignSimpleInfo;
			ApproveSignSimpleInfoData simpleData = simpleInfo.infoData as ApproveSignSimpleInfoData;

			// A user number of 0 is ignored and no profile request is sent.
			if(simpleData.userNo == 0)
				return;

			GSingleton<FENNODEX.GameInfoNetManager>.instance.RequestAnotherUserInfo(simpleData.userNo, delegate (ProfileData profileData)
			{
				ProfilePopup profilePopup = GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
				profilePopup.OpenPopup (isIndependent:true);
				profilePopup.SetData(profileData);
			});
		}

		private void AcceptAction (UInt64 userNo)
		{
			_kingdomData.kingdomWaitApproveUserDictionary.Remove(userNo);			

			MakeSimpleDataWithRefresh ();

			SetUI ();

			if(_actionCallback != null)
			{
				_actionCallback(userNo);
			}
		}

		private void DenieAction (UInt64 userNo)
		{
			// Same local steps as AcceptAction; in both cases the callback receives only the user
			// number.
			_kingdomData.kingdomWaitApproveUserDictionary.Remove(userNo);			

			MakeSimpleDataWithRefresh ();

			SetUI ();

			if(_actionCallback != null)
			{
				_actionCallback(userNo);
			}
		}
	}
}

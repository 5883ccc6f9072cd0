/*
 * Shows the member list of the kingdom the local user belongs to, plus a separate panel with the
 * user's own entry. OpenView looks up the kingdom by the user's kingdom number in the kingdom data
 * pool. Then SetData fills the list and SetUI sets the own-entry panel; both read _kingdomData, so
 * they must run after it is set. Tapping a member fetches that user's profile and opens the
 * profile popup. When the local user is king of this kingdom, the popup also gets the set-type and
 * banish actions, whose server responses rebuild the list and the panel.
 */
namespace FENNODEX
{
	using System.Collections.Generic;
	using QUADABEX;

	public class KingdomDetailInfoListView : ListViewerBase
	{
		private enum Parts
		{
			// Group PartsInfo.
			kMyUserDetailInfoParent = 1,

			// Buttons PartsInfo.
			kBackButton = 99
		}
		
		private KingdomUserSimpleInfo _myUserDetailInfo;

		/// <summary>
		/// Kingdom whose members are shown; set on each OpenView (null when the pool has no entry)
		/// and read by the list, the panel and every permission check.
		/// </summary>
		private KingdomData _kingdomData;


		protected override void OnInitialize()
		{
			base.OnInitialize();

			this._myUserDetailInfo = this.parts[(int)Parts.kMyUserDetailInfoParent].GetComponentInChildren<KingdomUserSimpleInfo>();
			
			UIButton backButton = this.parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(backButton.onClick, new EventDelegate.Callback(this.BackButtonClick));
			
			this.SetSimpleInfoGap(120, ListViewerBase.LineUpType.Vertical);
			this.SetSimpleInfoFunc(new EventDelegate.Callback(this.KingdomUserListItemClick));
		}

		public override void OpenView()
		{
			ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
			this._kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);

			// A missing kingdom stops here before base.OpenView, so the view is not opened and
			// SetData and SetUI, which dereference _kingdomData, are never reached.
			if (this._kingdomData == null)
			{
				Debug.LogErrorWithAdditionalData("[KingdomDetailInfoListView] OpenView, _kingdomData is null. kingdomNo= ", kingdomNo);
				return;
			}
			base.OpenView();
			
			this.SetData();
			this.SetUI();
		}

		public override void CloseView()
		{
			base.CloseView();
		}

		private void SetData()
		{
			this.SetSimpleInfoList();
		}

		private void SetSimpleInfoList()
		{
			List<KingdomUserSimpleInfoData> kingdomUserSimpleInfoDataList = new List<KingdomUserSimpleInfoData>();

			// One row per member number, in list order; each row wraps whatever the user data pool
			// returns for that number.
			IEnumerator<ulong> enumerator = this._kingdomData.kingdomMembersUserNoList.GetEnumerator();
			ulong userNo = 0;
			UserData userData = null;
			while (enumerator.MoveNext())
			{
				userNo = enumerator.Current;
				userData = GSingleton<UserDataPoolManager>.instance.GetUserData(userNo);

				kingdomUserSimpleInfoDataList.Add(new KingdomUserSimpleInfoData(userData));
			}

			this.SetDataListWithRefresh(ResponsePacketType.KingdomUserDetailSimpleInfo, kingdomUserSimpleInfoDataList, true);
		}

		private void SetUI()
		{
			// With no member list the own-entry panel is hidden outright; otherwise it is shown
			// only while the local user has kingdom membership data.
			if (this._kingdomData.kingdomMembersUserNoList == null)
			{
				this._myUserDetailInfo.gameObject.SetActive(false);
				return;
			}
			
			ulong myUserNo = GSingleton<StorageUser>.instance.userNo;
			bool isInKingdom = (GSingleton<StorageUser>.instance.userData.kingdomUserData != null);

			this._myUserDetailInfo.gameObject.SetActive(isInKingdom);
			
			if (isInKingdom)
			{
				KingdomUserSimpleInfoData kingdomUserSimpleInfoData = new KingdomUserSimpleInfoData(GSingleton<StorageUser>.instance.userData);
				this._myUserDetailInfo.SetSimpleInfo(kingdomUserSimpleInfoData);
			}
		}

		/// <summary>
		/// True only when the user has a nonzero kingdom number, a kingdom is loaded, and the two
		/// numbers match: user kingdom 7 against loaded kingdom 7 gives true, while 0, or 7 against
		/// 9, gives false. The leader actions check this so they act only on the user's own
		/// kingdom.
		/// </summary>
		private bool IsUserKingdom()
		{
			ulong userKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
			if (userKingdomNo == 0)
			{
				return false;
			}
			if (this._kingdomData == null)
			{
				return false;
			}
			if (userKingdomNo != this._kingdomData.kingdomNo)
			{
				return false;
			}

			return true;
		}

		private void BackButtonClick()
		{
			MonoSingleton<BackButton>.instance.RunBackButton();
		}

		private void KingdomUserListItemClick()
		{
			KingdomUserDetailSimpleInfo kingdomUserDetailSimpleInfo = KingdomUserDetailSimpleInfo.current;
			
			// isKing is worked out before the request and captured by the callback, so the popup
			// uses the rank held at tap time.
			bool isKing = false;
			if (this.IsUserKingdom() == true)
			{
				isKing = (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King);
			}
			
			//  유저 정보 표시.
			ulong userNo = kingdomUserDetailSimpleInfo.kingdomUserSimpleData.userNo;
			GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(userNo, delegate(ProfileData profileData)
			{
				ProfilePopup profilePopup = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
				profilePopup.OpenDefaultPopup();
				profilePopup.SetData(profileData, true, isKing);
				if (isKing)
				{
					profilePopup.SetKingdomLeaderAction(this.KingdomMemberSetTypeAction, this.KingdomMemberBanishAction);
				}
			});
		}
		
		private void KingdomMemberSetTypeAction(ulong userNo, int memberType)
		{
			if (this.IsUserKingdom() == false)
			{
				//  다른 사람의 팝업이다.
				return;
			}
			// The target must be listed by the loaded kingdom; otherwise the request is dropped
			// with a log.
			UserData kingdomUserData = this._kingdomData.GetKingdomUserData(userNo);
			if (kingdomUserData == null)
			{
				Debug.LogErrorWithAdditionalData("[KingdomDetailInfoListView] KingdomMemberElevateButtonClick, kingdomUserData is null. userNo= ", userNo);
				return;
			}
			// Only types from just above None up to King may be set; anything above King (the
			// king's rank) or at None and below is dropped without a request.
			if (memberType > (int)KingdomMemberType.King)
			{
				//  자신이나 왕은 변경 시킬 수 없다.
				return;
			}
			if (memberType <= (int)KingdomMemberType.NONE)
			{
				//  평민은 아직 시스템에서 사용 하지 않는다.
				return;
			}

			//  킹덤 맴버 변경 요청.
			GSingleton<GameInfoNetManager>.instance.RequestKingdomMemberSetType(this._kingdomData.kingdomNo, userNo, memberType, delegate(int changeMemberType)
			{
				//  팝업 state 변경.
				this.SetData();
				this.SetUI();

				// Recomputed after the refresh rather than reused from the tap, so the popup
				// update uses the local user's member type as stored when the response arrives.
				bool isKing = false;
				if (this.IsUserKingdom())
				{
					isKing = (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King);
				}

				PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup).UpdateUserMemberType(userNo, changeMemberType, isKing);
			});
		}
		
		private void KingdomMemberBanishAction(ulong userNo)
		{
			if (this.IsUserKingdom() == false)
			{
				//  다른 사람의 팝업이다.
				return;
			}
			UserData kingdomUserData = this._kingdomData.GetKingdomUserData(userNo);
			if (kingdomUserData == null)
			{
				Debug.LogErrorWithAdditionalData("[KingdomDetailInfoListView] KingdomMemberBanishButtonClick, kingdomUserData is null. userNo= ", userNo);
				return;
			}

			//  킹덤 맴버 변경 요청.
			GSingleton<GameInfoNetManager>.instance.RequestKingdomMemberBanish(this._kingdomData.kingdomNo, userNo, delegate()
			{
				//  팝업 state 변경.
				this.SetData();
				this.SetUI();
			});
		}
	}
}

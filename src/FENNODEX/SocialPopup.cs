/*
 * Shows the player's friend list, gated behind Facebook login, with a sort choice, an online-count
 * label and a small pop-up menu for each friend. Opening the popup either runs the tutorial step
 * or, when already logged in, calls UpdateFriendList. Logging in starts at the age-select popup,
 * whose confirm starts Facebook. Facebook init and login lead either to a server bind request or
 * straight to the friend request. ResponseFriendList appends the entries, sorts them with the
 * current sorting type, redraws the list and stamps the update time. That timestamp lets a reopen
 * within the gap reuse the cached list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;

using Facebook.Unity;

namespace FENNODEX
{
	public class SocialPopup : PopupListViewerBase
	{
		private enum Parts
		{
			kOnlineCountParent = 1,
			kSortingButton = 2,

			kFacebookLogin = 21,

			kPopMenu = 31,
		}

		private enum OnlineCountParts
		{
			kCountLabel = 1,
		}

		private enum PopMenuParts
		{
			kProfile = 1,

			kKingdom = 2,

			kFriendMatching = 3,

			kClose = 99,
		}

		private enum FriendSortingType
		{
			kNone,

			kLoggedIn,
			kLadderPoint,

			kCount
		}


		private GameObject	_onlineCountParent = null;
		private UILabel		_onlineCount = null;
		private ChoiceList	_choiceList = null;

		private UIButton	_facebookLogin = null;

		private UILabel		_connectedState = null;
		private GameObject	_popMenuParent = null;
		private UIButton	_popProfile = null;
		private UIButton	_popMatching = null;
		private UIButton	_popClose = null;

		/// <summary>
		/// The current sorting type drives SortFriendList. It is shared by the choice list, the
		/// sort after a response and a re-sort on click.
		/// </summary>
		private FriendSortingType						_currentDaraSortingType = FriendSortingType.kLoggedIn;
		private List<FriendSimpleInfoData> 				_friendSimpleInfoDataList = new List<FriendSimpleInfoData>();

		private Dictionary<int, string>					_choiceListValueDictionary = new Dictionary<int, string>();

		private FriendSimpleInfoData 					_selectedSimpleInfo = null;

		//Pop Menu Position
		private Vector3 _adjustPosition;
		private float _adjustPixelSize;

		private long _lastFriendUpdateTime = 0;
		/// <summary>
		/// The gap is measured in DateTime ticks of 100 nanoseconds, so 10,000,000 ticks is one
		/// second between server refreshes.
		/// </summary>
		private long FRIEND_UPDATE_TIME_GAP = 10000000L;


		public SocialPopup() : base() { }

		protected override void OnInitialize()
		{
			base.OnInitialize();

			SetSimpleInfoGap(55);
			SetSimpleInfoFunc(SimpleInfoClickAction);

			// Child lookups use the integer values of the part enums as keys, so the enum numbers
			// must match the indices in the prefab hierarchy.
			_onlineCountParent = parts[(int)Parts.kOnlineCountParent];
			_onlineCountParent.SetActive(false);

			Dictionary<int, GameObject> parentLinkDictionary = TREE.GetChildList<GameObject>(_onlineCountParent);
			
			_onlineCount = parentLinkDictionary[(int)OnlineCountParts.kCountLabel].GetComponent<UILabel>();
			_onlineCount.text = "0/0";

			GameObject sortingParent = GetPart<GameObject>(Parts.kSortingButton);
			_choiceList = sortingParent.GetComponentInChildren<ChoiceList>(true);

			_choiceList.Initialize();
			_choiceList.SetItemSelectAction( SortButtonClick );
			
			// The choice list only offers the LoggedIn and LadderPoint entries, and its initial
			// selection is the default LoggedIn type.
			_choiceListValueDictionary.Add((int)FriendSortingType.kLoggedIn, TableUIString.GetUIString(478));
			_choiceListValueDictionary.Add((int)FriendSortingType.kLadderPoint, TableUIString.GetUIString(477));
			_choiceList.SetData(_choiceListValueDictionary, (int)_currentDaraSortingType);


			_facebookLogin = GetPart<UIButton>(Parts.kFacebookLogin);
			EventDelegate.Add(_facebookLogin.onClick, OpenAgeSelectPopup);


			_popMenuParent = GetPart<GameObject>(Parts.kPopMenu);
			Dictionary<int, GameObject> popMenuParts = TREE.GetChildList<GameObject>(_popMenuParent);
			
			_popProfile = popMenuParts[(int)PopMenuParts.kProfile].GetComponent<UIButton>();
			EventDelegate.Add(_popProfile.onClick, OpenProfile);

			_popMatching = popMenuParts[(int)PopMenuParts.kFriendMatching].GetComponent<UIButton>();
			_popMatching.gameObject.SetActive(false);

			_popClose = popMenuParts[(int)PopMenuParts.kClose].GetComponent<UIButton>();
			EventDelegate.Add(_popClose.onClick, DeActivePopMenu);


			// The offset and scale are computed once here from the screen size at initialization.
			// ActivePopMenu uses them to turn a mouse position into a local position for the menu.
			_adjustPosition = new Vector3(-Screen.width * 0.5f, -Screen.height * 0.5f, 0f);
			_adjustPixelSize = UIRoot.GetPixelSizeAdjustment(gameObject);

			SetSimpleInfoGap(84);
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
			
			// Each open clears the previous selection and hides the pop menu before any list work
			// happens.
			_selectedSimpleInfo = null;
			DeActivePopMenu();

			int socialTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section17);
			int friendTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section18);

			// While the tutorial is between the social and friend section starts, the login button
			// is forced visible and the tutorial drives the popup instead of the friend list.
			if(MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue (friendTableNo, socialTableNo) == true)
			{
				_facebookLogin.gameObject.SetActive(true);
				MonoSingleton<TutorialProcessInfo>.instance.StartTutorial (MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, ProcessTutorialAddtionalAction, null);
			}
			else
			{
				// Outside the tutorial, the login button shows only when Facebook is not logged
				// in. Only a logged-in user gets a friend list update.
				bool isLogin = FB.IsLoggedIn;
				_facebookLogin.gameObject.SetActive(!isLogin);

				if(isLogin == true)
				{
					base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
					UpdateFriendList();
				}
			}
		}
		
		/// <summary>
		/// Tutorial step 2002 is finished with false and the popup closes. Every other step is
		/// finished with true.
		/// </summary>
		private void ProcessTutorialAddtionalAction(int tableNo, Action<bool> blockerSettingAction, Action<bool> processFinishAction)
		{
			bool isConnectServerAction = true;

			switch(tableNo)
			{
			case 2002: //마권은 강제로 끝낸다.
			{
				processFinishAction(false);
				ClosePopup();
				return;
			}
			}

			processFinishAction(isConnectServerAction);
		}

		/// <summary>
		/// Only values strictly between kNone and kCount are accepted, that is LoggedIn (1) and
		/// LadderPoint (2). Anything else is logged and ignored. A valid choice re-sorts the cached
		/// list in place and redraws it without a server request.
		/// </summary>
		private void SortButtonClick(int selectedValue)
		{
			if(selectedValue <= (int)FriendSortingType.kNone || selectedValue >= (int)FriendSortingType.kCount)
			{
				QUADABEX.Debug.LogError("[SortCardDataButton] SortButtonClick, selectedValue is not correct value.");
				return;
			}

			_currentDaraSortingType = (FriendSortingType)selectedValue;
			_choiceList.SetData(_choiceListValueDictionary, (int)_currentDaraSortingType);
			
			_friendSimpleInfoDataList.Sort(SortFriendList);
			SetDataListWithRefresh(ResponsePacketType.FriendSimpleInfo, _friendSimpleInfoDataList);
		}

		/// <summary>
		/// isOrderBy stays false, so both keys sort ascending. Under LoggedIn, offline friends (0)
		/// come before online ones (1). Under LadderPoint, a friend with 120 points comes before
		/// one with 300. Ties fall back to orderNo ascending.
		/// </summary>
		public int SortFriendList(FriendSimpleInfoData friendSimpleInfoDataX, FriendSimpleInfoData friendSimpleInfoDataY)
		{
			if(_currentDaraSortingType == FriendSortingType.kNone)
			{
				return 0;
			}

			int result = 0;
			int numberX = 0;
			int numberY = 0;

			bool isOrderBy = false;

			switch(_currentDaraSortingType)
			{
			case FriendSortingType.kLoggedIn:
				numberX = friendSimpleInfoDataX.onlineState? 1 : 0;
				numberY = friendSimpleInfoDataY.onlineState? 1 : 0;
				break;
			case FriendSortingType.kLadderPoint:
				numberX = friendSimpleInfoDataX.ladderPoint;
				numberY = friendSimpleInfoDataY.ladderPoint;
				break;
			}

			result = Sort(numberX, numberY, isOrderBy);

			if(result == 0)
			{
				numberX = friendSimpleInfoDataX.orderNo;
				numberY = friendSimpleInfoDataY.orderNo;

				result = Sort(numberX, numberY);
			}
			
			return result;
		}


		/// <summary>
		/// Returns -1, 0 or 1 for ascending order. Passing isOrderBy as true flips the sign for
		/// descending order. For example, Sort(3, 5) gives -1 and Sort(3, 5, true) gives 1.
		/// </summary>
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

		private void ActivePopMenu()
		{
			_popMenuParent.SetActive(true);

			// Input.mousePosition has its origin at the screen's bottom-left. Adding minus half
			// the screen centres it. For example, on a 1280x720 screen, a click at (640, 360)
			// becomes (0, 0). The result is then scaled by the UI root's pixel size adjustment.
			Vector3 pos = Input.mousePosition;
			pos += _adjustPosition;
			pos *= _adjustPixelSize;

			_popMenuParent.transform.localPosition = pos;
		}

		private void DeActivePopMenu()
		{
			_popMenuParent.SetActive(false);
		}

		private void FriendlyMatching()
		{
			DeActivePopMenu();

			FriendBattleFormPopup popup = PopupBase.GetPopup(UIPopupNo.kFriendBattleFormPopup) as FriendBattleFormPopup;
			popup.OpenPopup(true, false, false);

			string myName = GSingleton<StorageUser>.instance.userData.nickName;
			LadderTier myTier = GSingleton<StorageUser>.instance.userData.tier;

			string friendName = "BELDEVIK";

			if(_selectedSimpleInfo != null)
			{
				friendName = _selectedSimpleInfo.nickName;
			}

			popup.SetPopup(FriendBattleFormPopup.FriendBattlePopupType.kRequestPopup, friendName, myName, myTier, LadderTier.NONE);
		}

		/// <summary>
		/// Does nothing without a selected friend. Otherwise it requests that user's profile and
		/// opens the profile popup from the response callback.
		/// </summary>
		private void OpenProfile()
		{
			DeActivePopMenu();

			if(_selectedSimpleInfo == null)
			{
				return;
			}

			GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo((ulong)_selectedSimpleInfo.userNo, delegate (ProfileData profileData) {
				ProfilePopup popup = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
				popup.OpenPopup(true, true, true);
				popup.SetData(profileData, true, false);
			});
		}

		/// <summary>
		/// Passed to FB.Init as the hide callback, so the game's time scale follows whether
		/// Facebook's UI is covering the game.
		/// </summary>
		private void OnHideUnity(bool isGameShown)
	    {
	        if (!isGameShown)
	        {
	            // pause the game - we will need to hide
	            Time.timeScale = 0;
	        }
	        else
	        {
	            // start the game back up - we're getting focus again
	            Time.timeScale = 1;
	        }
	    }

		/// <summary>
		/// The Facebook login flow starts only when the age-select popup's confirm action runs.
		/// </summary>
		private void OpenAgeSelectPopup()
		{
			AgeSelectPopup popup = PopupBase.GetPopup(UIPopupNo.kAgeSelectPopup) as AgeSelectPopup;
			popup.OpenPopup(true, false, false);
			popup.SetConfirmAction(LoginFacebook);
		}

		private void LoginFacebook()
		{
			// _isInitialize comes from the base class, and login is skipped until the popup has
			// initialized.
			if(!_isInitialize)
			{
				return;
			}

			if(!FB.IsInitialized)
			{
				Debug.LogWarning("Initialize FB");
				FB.Init (InitializeCallback, OnHideUnity, null);
			}
			else
			{
				InitializeCallback ();
			}
		}

		/// <summary>
		/// Reached either right after FB.Init or directly when the SDK is already initialized. A
		/// logged-out user is asked for the profile, email and friends read permissions. A
		/// logged-in user goes to binding or the friend request depending on whether the account is
		/// already bound.
		/// </summary>
		private void InitializeCallback()
		{
			Debug.LogWarning("InitializeCallback FB : " + FB.IsLoggedIn);

			if(!FB.IsLoggedIn)
			{
				FB.ActivateApp ();

				var perms = new List<string>(){ "public_profile" , "email" , "user_friends" };

				FB.LogInWithReadPermissions (perms, AuthCallback);
			}
			else
			{
				if(!GSingleton<StorageUser>.instance.isBindedFacebook)
				{
					BindingFacebookFriend();
				}
				else
				{
					RequestFriendList();
				}
			}
		}
		
		private void AuthCallback(ILoginResult result) {

			// A cancelled login is only logged here. The flow continues only if an access token
			// exists.
			if(!FB.IsLoggedIn)
			{
				Debug.Log("[FacebookLoginPlatform] AythCallback, User cancelled login");
			}

			AccessToken acct = AccessToken.CurrentAccessToken;
			if (acct == null)
			{
				Debug.LogWarning("Not connected Facebook.");
				return;
			}

			if(!GSingleton<StorageUser>.instance.isBindedFacebook)
			{
				BindingFacebookFriend();
			}
			else
			{
				RequestFriendList();
			}
		}
		
		/// <summary>
		/// Sends the user number, key, Facebook id and token with forceBind set to true. The
		/// response handler always goes on to request the friend list.
		/// </summary>
		private void BindingFacebookFriend()
		{
			HTTPRequest req = new HTTPRequest("bind/facebook");

			AccessToken acct = AccessToken.CurrentAccessToken;

			req.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			req.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			req.EncodeStr("id", acct.UserId);
			req.EncodeStr("token", acct.TokenString);
			req.EncodeBool("forceBind", true);

			GameHTTPHandler_Clone.instance.SendRequest (req, ResponseBindingFacebook);
		}

		private void ResponseBindingFacebook(HTTPResponse res, params object[] param)
		{
			bool isDifferentUser = res.DecodeBool("differentUser");
			bool isAlreadySigned = res.DecodeBool("alreadySigned");

			RequestFriendList();
		}

		/// <summary>
		/// Both server requests read the current access token, so they rely on a token existing by
		/// the time they run.
		/// </summary>
		private void RequestFriendList()
		{
			HTTPRequest req = new HTTPRequest("friend");
			
			//			USE FACEBOOK API
			AccessToken acct = AccessToken.CurrentAccessToken;
			
			req.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			req.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			req.EncodeStr("id", acct.UserId);
			req.EncodeStr("token", acct.TokenString);
			GameHTTPHandler_Clone.instance.SendRequest (req, ResponseFriendList);
		}

		/// <summary>
		/// When more than the gap has passed since the last response, the cached list is cleared
		/// and the whole login chain runs again. Otherwise the cached list is redrawn.
		/// </summary>
		private void UpdateFriendList()
		{
			if(DateTime.UtcNow.Ticks > _lastFriendUpdateTime + FRIEND_UPDATE_TIME_GAP)
			{
				_friendSimpleInfoDataList.Clear();
				LoginFacebook();
			}
			else
			{
				SetDataListWithRefresh(ResponsePacketType.FriendSimpleInfo, _friendSimpleInfoDataList);
			}

			// This runs before any pending server response arrives, so after a clear the label
			// reads 0/0 until ResponseFriendList refreshes it.
			SetOnlineFriendLabel();
		}

		/// <summary>
		/// Counts friends whose onlineState is true over the list size. For example, 2 online out
		/// of 5 gives "2/5", and an empty list gives "0/0".
		/// </summary>
		private void SetOnlineFriendLabel()
		{
			int onlineFriendCount = 0;

			FriendSimpleInfoData friendSimpleInfoData = null;
			for(int i = 0; i < _friendSimpleInfoDataList.Count; ++i)
			{
				friendSimpleInfoData = _friendSimpleInfoDataList[i];

				if(friendSimpleInfoData.onlineState == true)
				{
					onlineFriendCount++;
				}
			}

			_onlineCount.text = onlineFriendCount + "/" + _friendSimpleInfoDataList.Count;
		}

		/// <summary>
		/// Hides the login button once logged in. Each friend entry must carry a "facebook"
		/// dictionary with "id" and "picture" keys, because indexing a missing key throws.
		/// </summary>
		private void ResponseFriendList(HTTPResponse res, params object[] param)
		{
			HTTPResponse[] friends = res.DecodeArr("friends");

			if(FB.IsLoggedIn)
			{
				_facebookLogin.gameObject.SetActive(false);
			}
			
			for (int i=0; i<friends.Length; i++)
			{
				ulong userNo = friends[i].DecodeUInt64 ("userNo");
				int level = friends[i].DecodeInt ("level");
				string nickname = friends[i].DecodeStr ("nick");
				int ladderPoint = friends[i].DecodeInt ("ladderPoint");
				
				int kingdomNo = friends[i].DecodeInt ("kingdomNo");
				string kingdomName = friends[i].DecodeStr ("kingdomName");

				int patternValue = friends[i].DecodeInt ("kingdomMarkPattern");
				int patternColorValue = friends[i].DecodeInt ("kingdomMarkPatternColor");
				int symbolValue = friends[i].DecodeInt ("kingdomMarkSymbol");
				int symbolColorValue = friends[i].DecodeInt ("kingdomMarkSymbolColor");
				int borderValue = friends[i].DecodeInt ("kingdomMarkBorder");

				Dictionary<string, HTTPResponse> facebookDictionary = friends[i].DecodeDic("facebook");

				string facebookId = facebookDictionary["id"].DecodeStr();
				string pictureUrl = facebookDictionary["picture"].DecodeStr();

				Dictionary<LogoType, int> logoDictionary = new Dictionary<LogoType, int>();

				logoDictionary.Add(LogoType.Pattern, patternValue);
				logoDictionary.Add(LogoType.PatternColor, patternColorValue);
				logoDictionary.Add(LogoType.Symbol, symbolValue);
				logoDictionary.Add(LogoType.SymbolColor, symbolColorValue);
				logoDictionary.Add(LogoType.Border, borderValue);
				
				// Passes i + 1, the entry's 1-based position in the response, along with the five
				// kingdom mark values gathered into the logo dictionary.
				FriendSimpleInfoData friendSimpleInfoData = new FriendSimpleInfoData(facebookId, pictureUrl, i + 1, false, logoDictionary, userNo, level, nickname, kingdomName, ladderPoint);
				_friendSimpleInfoDataList.Add(friendSimpleInfoData);
			}

			// The response appends entries, then re-sorts the list and redraws it.
			_friendSimpleInfoDataList.Sort(SortFriendList);
			SetDataListWithRefresh(ResponsePacketType.FriendSimpleInfo, _friendSimpleInfoDataList);
			SetOnlineFriendLabel();
			_lastFriendUpdateTime = DateTime.UtcNow.Ticks;
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
		}

		/// <summary>
		/// Selection comes from the static current item of the clicked row, and the pop menu opens
		/// at the pointer for that friend.
		/// </summary>
		private void SimpleInfoClickAction()
		{
			_selectedSimpleInfo = FriendSimpleInfo.current.infoData as FriendSimpleInfoData;
			ActivePopMenu();
		}
	}
}

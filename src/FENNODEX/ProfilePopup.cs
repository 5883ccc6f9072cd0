/*
 * Shows a three-page profile popup for one user: page 0 is identity, kingdom and stat labels, page
 * 1 is the selected battle deck, and page 2 is castle and guardian stats. OnInitialize runs first
 * and caches every widget by the integer keys in the nested enums, creates the deck slot items,
 * and builds the stat widget dictionaries. SetData stores a ProfileData and calls SetUI, which
 * rewrites every page from that data and the game tables. The kingdom elevate, demote and banish
 * buttons open a yes/no popup, and a confirm reports the target user back through callbacks given
 * to SetKingdomLeaderAction. OpenPopup resets to page 0, and the previous and next buttons cycle
 * through the three pages.
 */
using QUADABEX;
using System;
using UnityEngine;
using System.Collections.Generic;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Keeps one ProfileData in _profileData, and every refresh goes through SetUI. UpdateEmoticon
    /// and UpdateUserMemberType change that data and then call SetUI again.
    /// </summary>
    public class ProfilePopup : PopupBase
    {
        /// <summary>
        /// Integer keys into this.parts, which is inherited from PopupBase. The numbers, including
        /// the gaps, must match the popup prefab's parts layout.
        /// </summary>
        private enum Parts
        {
            kUserInfo = 1,
            kBattleDeck = 2,
            kUserCastleInfo = 3,
            kMessagePage = 4,

            kMessageTab = 12,
            kPrevPage = 51,
            kNextPage = 52,
        }

        /// <summary>
        /// Keys into the child list that TREE.GetChildList returns for the user info page.
        /// OnInitialize reads each value once to cache one widget.
        /// </summary>
        private enum ProfileParts
        {
            kUserName = 2,
            kUserID = 3,
            kUserIDCopyBtn = 5,

            kShowName = 11,
            kScore = 12,
            kBuffLabel = 13,
            kEmoticonButton = 14,
            kEmoticonImage = 15,

            kKingdomMemberIcon = 20,
            kKingdomMarkItemParent = 21,
            kKingdomName = 22,
            kKingdomMemberGrade = 23,
            kKingdomLevel = 24,
            kKingdomButton = 25,
            kKingdomElevateButton = 26,
            kKingdomDemotionButton = 27,
            kKingdomBanishButton = 28,

            kWins = 31,
            kBestLadderPoint = 32,
            kLoses = 33,
            kColdGame = 34,
            kWinningPercentage = 35,
            kFavoriteCard = 36,

            kBestRoundScore = 42,
            kTotalWinningCount = 43,
            kPrivateCurrentRoundScore = 44,
            kPrivateTotalDonationCount = 45,
            kBestSeasonScore = 47,
            kWinningCount = 48,
            kPrivateBestRoundScore = 49,
            kKingdomDonationCount = 50,
        }

        /// <summary>
        /// Keys into the child list of the battle deck page.
        /// </summary>
        private enum BattleDeckParts
        {
            kDeckGrid = 1,
            kManaAverageCost = 2,
        }

        /// <summary>
        /// Keys into the child list of the castle info page. The two stat entries are the parents
        /// of the castle rows and the guardian rows.
        /// </summary>
        private enum CastleInfoParts
        {
            kUserLevel = 1,
            kCastleStatInfo = 2,
            kGuardianStatInfo = 3,
        }

        /// <summary>
        /// Row keys for the stat dictionaries. SetUI indexes them with the literals 1 to 4, so
        /// these values must stay 1 to 4 in this order: hp, range, speed, damage.
        /// </summary>
        private enum StatInfoParts
        {
            kHitPoint = 1,
            kRange = 2,
            kHitSpeed = 3,
            kDamage = 4,
        }

        /// <summary>
        /// Keys inside one stat row. Only kStatValue is read in this class.
        /// </summary>
        private enum StatParts
        {
            kIcon = 1,
            kStatName = 2,
            kStatValue = 3,
        }

        /// <summary>
        /// Number of deck slot items created in OnInitialize. SetUI walks exactly this many slots,
        /// so a deck longer than eight shows only its first eight cards.
        /// </summary>
        private const int BATTLE_DECK_SLOT_COUNT = 8;
        /// <summary>
        /// Prefab path loaded once for each deck slot.
        /// </summary>
        private const string DECK_CARD_INFO_FOR_PROFILE_PATH = "ListItem/DeckCardInfoForMatchingPopup";

        private GameObject _userTabParent;
        private GameObject _deckInfoParent;
        private GameObject _castleInfoParent;

        private GameObject _messagePage;

        private UIButton _profileTabButton;
        private UIButton _messageTabButton;
        private UISprite _profileTabSprite;
        private UISprite _messageTabSprite;

        /// <summary>
        /// 유저 닉네임(레벨)
        /// </summary>
        private UILabel _userNickName;

        /// <summary>
        /// 유저 ID
        /// </summary>
        private UILabel _userID;

        /// <summary>
        /// 유저 ID 복사 버튼
        /// </summary>
        private UIButton _userIdCopyBtn;

        /// <summary>
        /// 현재 트로피
        /// </summary>
        private UILabel _showName;

        /// <summary>
        /// 현재 점수
        /// </summary>
        private TrophyUIComponent _currnetTrophyUIComponent;

        private UIButton _emoticonSelectButton;
        private UISprite _emoticonMainImage;
        private UILabel _buffLabel;
        private GameObject _usingBuffParent;

        /// <summary>
        /// 왕국멤버 아이콘
        /// </summary>
        private UISprite _kingdomMemberIconSprite;

        /// <summary>
        /// 킹덤 마크 이미지(백그라운드, 외각 9patch, 심벌 이미지) 
        /// </summary>
        private KingdomMarkItem _kingdomMarkItem;

        /// <summary>
        /// 왕국멤버 이름
        /// </summary>
        private UILabel _kingdomNameLabel;

        /// <summary>
        /// 왕국멤버 등급
        /// </summary>
        private UILabel _kingdomMemberGradeLabel;

        /// <summary>
        /// 왕국레벨
        /// </summary>
        private UILabel _kingdomLevelLabel;

        /// <summary>
        /// 킹덤 버튼
        /// </summary>
        private UIButton _kingdomButton;

        /// <summary>
        /// 승격 버튼
        /// </summary>
        private UIButton _kingdomElevateButton;

        /// <summary>
        /// 강등 버튼
        /// </summary>
        private UIButton _kingdomDemotionButton;

        /// <summary>
        /// 추방 버튼
        /// </summary>
        private UIButton _kingdomBanishButton;

        /// <summary>
        /// 승리
        /// </summary>
        private UILabel _statsLadderWinsLabel;

        /// <summary>
        /// 최고 트로피
        /// </summary>
        private TrophyUIComponent _statsBestTrophyUIComponent;

        /// <summary>
        /// 패배
        /// </summary>
        private UILabel _statsLadderLosesLabel;

        /// <summary>
        /// 냉전승리
        /// </summary>
        private UILabel _coldGameWinsCount;

        /// <summary>
        /// 승률
        /// </summary>
        private UILabel _winningPercentage;

        /// <summary>
        /// 주력 카드
        /// </summary>
        private UILabel _favoriteCard;

        /// <summary>
        /// 왕국 최고 라운드 점수
        /// </summary>
        private UILabel _kingdomBestRoundScore;

        /// <summary>
        /// 왕국 총 왕국 승리 회수
        /// </summary>
        private UILabel _kingdomTotalWinningCount;

        /// <summary>
        /// 정복자 이번 라운드 점수
        /// </summary>
        private UILabel _privateCurrentRoundScore;

        /// <summary>
        /// 개인 총 왕국 기여도
        /// </summary>
        private UILabel _privateDonationCount;

        /// <summary>
        /// 정복자 최고 시즌 점수
        /// </summary>
        private UILabel _bestSeasonScore;

        /// <summary>
        /// 왕국 승리
        /// </summary>
        private UILabel _privateRoundWins;

        /// <summary>
        /// 왕국 최고 라운드 점수
        /// </summary>
        private UILabel _privateRoundBestScore;

        /// <summary>
        /// 왕국 총 기여도
        /// </summary>
        private UILabel _kingdomTotalDonationCount;

        // 배틀 덱 편성카드 리스트
        private List<DeckInfoItem> _battleDeckInfoItemList = new List<DeckInfoItem>();
        private UIGrid _battleDeckGrid;
        private UILabel _battleDeckManaAverageCostLabel;

        private UILabel _userLevelLabel;
        /// <summary>
        /// The outer key is a stat row key (StatInfoParts). The inner dictionary holds that row's
        /// UIWidgets keyed by StatParts. Both dictionaries are filled once in OnInitialize.
        /// </summary>
        private Dictionary<int, Dictionary<int, UIWidget>> _userLevelInfoCastleStatDictionary = new Dictionary<int, Dictionary<int, UIWidget>>();
        private Dictionary<int, Dictionary<int, UIWidget>> _userLevelInfoGuardianStatDictionary = new Dictionary<int, Dictionary<int, UIWidget>>();

        private ProfileData _profileData;

        /// <summary>
        /// When true, the kingdom button stays hidden even for a user who belongs to a kingdom.
        /// </summary>
        private bool _isKingdomButtonHide = false;

        // 왕국 정보 보기에서 들어왔을 시에  해당 2개의 버튼만 활성화
        // 승격, 추방
        private bool _isKingdomLeaderActionButtonActive = false;

        /// <summary>
        /// 0 is the user info page, 1 the deck and 2 the castle stats. OnNextPage and OnPrevPage
        /// keep it within 0 to 2 by wrapping.
        /// </summary>
        private int _currentPage = 0;

        /// <summary>
        /// Called by RequestKingdomElevate and RequestKingdomDemotion with the user number and the
        /// new member type as an int. If it is null, confirming does nothing.
        /// </summary>
        private Action<ulong, int> _kingdomMemberSetTypeAction = null;
        /// <summary>
        /// Called by RequestKingdomBanish with the user number, after this popup has closed.
        /// </summary>
        private Action<ulong> _kingdomMemberBanishAction = null;

        // 페이지 넘기기 버튼
        private UIButton _prevPage;
        private UIButton _nextPage;

        public ProfilePopup() { }

        /// <summary>
        /// Every lookup below assumes the prefab exposes a child at that key. The
        /// TrophyUIComponents are initialized here, before SetUI ever calls their SetData.
        /// </summary>
        protected override void OnInitialize()
        {
            _userTabParent = this.parts[(int)Parts.kUserInfo];
            _deckInfoParent = this.parts[(int)Parts.kBattleDeck];
            _castleInfoParent = this.parts[(int)Parts.kUserCastleInfo];

            _messagePage = this.parts[(int)Parts.kMessagePage];
            _messageTabButton = this.parts[(int)Parts.kMessageTab].GetComponent<UIButton>();
            // Each handler is wired once here, so the buttons keep the same behavior across
            // openings.
            EventDelegate.Add(_messageTabButton.onClick, () => { OpenMessage(); });

            _prevPage = this.parts[(int)Parts.kPrevPage].GetComponent<UIButton>();
            EventDelegate.Add(_prevPage.onClick, () => { OnPrevPage(); });
            _nextPage = this.parts[(int)Parts.kNextPage].GetComponent<UIButton>();
            EventDelegate.Add(_nextPage.onClick, () => { OnNextPage(); });

            // This variable is reused below for the deck page's and stat rows' child lists, so
            // each read depends on which parent was last assigned.
            var userInfoChildList = TREE.GetChildList<GameObject>(_userTabParent);

            _userNickName = userInfoChildList[(int)ProfileParts.kUserName].GetComponent<UILabel>();
            _userID = userInfoChildList[(int)ProfileParts.kUserID].GetComponent<UILabel>();

            _userIdCopyBtn = userInfoChildList[(int)ProfileParts.kUserIDCopyBtn].GetComponent<UIButton>();
            EventDelegate.Add(_userIdCopyBtn.onClick, () => { UserIdCopyButtonClick(); });

            _showName = userInfoChildList[(int)ProfileParts.kShowName].GetComponent<UILabel>();
            _currnetTrophyUIComponent = userInfoChildList[(int)ProfileParts.kScore].GetComponent<TrophyUIComponent>();
            // Initialize is called here, before SetUI passes it a value.
            _currnetTrophyUIComponent.Initialize();
            _emoticonSelectButton = userInfoChildList[(int)ProfileParts.kEmoticonButton].GetComponent<UIButton>();
            // 이모티콘 창으로 이동
            EventDelegate.Add(_emoticonSelectButton.onClick, () => { OpenEmoticonPopup(); });

            _emoticonMainImage = userInfoChildList[(int)ProfileParts.kEmoticonImage].GetComponent<UISprite>();

            _buffLabel = userInfoChildList[(int)ProfileParts.kBuffLabel].GetComponent<UILabel>();
            
            _kingdomMemberIconSprite = userInfoChildList[(int)ProfileParts.kKingdomMemberIcon].GetComponent<UISprite>();
            _kingdomMarkItem = userInfoChildList[(int)ProfileParts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = userInfoChildList[(int)ProfileParts.kKingdomName].GetComponent<UILabel>();
            _kingdomMemberGradeLabel = userInfoChildList[(int)ProfileParts.kKingdomMemberGrade].GetComponent<UILabel>();
            _kingdomLevelLabel = userInfoChildList[(int)ProfileParts.kKingdomLevel].GetComponent<UILabel>();
            _kingdomButton = userInfoChildList[(int)ProfileParts.kKingdomButton].GetComponent<UIButton>();
            EventDelegate.Add(_kingdomButton.onClick, () => { KingdomButtonClick(); });
            _kingdomElevateButton = userInfoChildList[(int)ProfileParts.kKingdomElevateButton].GetComponent<UIButton>();
            EventDelegate.Add(_kingdomElevateButton.onClick, () => { KingdomElevateButtonClick(); });
            _kingdomDemotionButton = userInfoChildList[(int)ProfileParts.kKingdomDemotionButton].GetComponent<UIButton>();
            EventDelegate.Add(_kingdomDemotionButton.onClick, () => { KingdomDemotionButtonClick(); });
            _kingdomBanishButton = userInfoChildList[(int)ProfileParts.kKingdomBanishButton].GetComponent<UIButton>();
            EventDelegate.Add(_kingdomBanishButton.onClick, () => { KingdomBanishButtonClick(); });

            _statsLadderWinsLabel = userInfoChildList[(int)ProfileParts.kWins].GetComponent<UILabel>();
            _statsBestTrophyUIComponent = userInfoChildList[(int)ProfileParts.kBestLadderPoint].GetComponent<TrophyUIComponent>();
            _statsBestTrophyUIComponent.Initialize();
            _statsLadderLosesLabel = userInfoChildList[(int)ProfileParts.kLoses].GetComponent<UILabel>();
            _coldGameWinsCount = userInfoChildList[(int)ProfileParts.kColdGame].GetComponent<UILabel>();
            _winningPercentage = userInfoChildList[(int)ProfileParts.kWinningPercentage].GetComponent<UILabel>();
            _favoriteCard = userInfoChildList[(int)ProfileParts.kFavoriteCard].GetComponent<UILabel>();

            _kingdomBestRoundScore = userInfoChildList[(int)ProfileParts.kBestRoundScore].GetComponent<UILabel>();
            _kingdomTotalWinningCount = userInfoChildList[(int)ProfileParts.kTotalWinningCount].GetComponent<UILabel>();
            _privateCurrentRoundScore = userInfoChildList[(int)ProfileParts.kPrivateCurrentRoundScore].GetComponent<UILabel>();
            _privateDonationCount = userInfoChildList[(int)ProfileParts.kPrivateTotalDonationCount].GetComponent<UILabel>();
            _bestSeasonScore = userInfoChildList[(int)ProfileParts.kBestSeasonScore].GetComponent<UILabel>();
            _privateRoundWins = userInfoChildList[(int)ProfileParts.kWinningCount].GetComponent<UILabel>();
            _privateRoundBestScore = userInfoChildList[(int)ProfileParts.kPrivateBestRoundScore].GetComponent<UILabel>();
            _kingdomTotalDonationCount = userInfoChildList[(int)ProfileParts.kKingdomDonationCount].GetComponent<UILabel>();

            // 덱 정보 기록
            userInfoChildList = TREE.GetChildList<GameObject>(_deckInfoParent);

            // Reused for every created slot prefab and every stat row object below.
            GameObject targetObject = null;

            _battleDeckGrid = userInfoChildList[(int)BattleDeckParts.kDeckGrid].GetComponent<UIGrid>();
            _battleDeckManaAverageCostLabel = userInfoChildList[(int)BattleDeckParts.kManaAverageCost].GetComponent<UILabel>();
            {
                // All eight slots are created up front and left inactive. SetUI later shows only
                // as many as the deck has cards.
                for (int i = 0; i < ProfilePopup.BATTLE_DECK_SLOT_COUNT; i++)
                {
                    // 덱 정보 스펙
                    targetObject = ResourceLoader.CreatePrefab(ProfilePopup.DECK_CARD_INFO_FOR_PROFILE_PATH, _battleDeckGrid.transform, false);
                    targetObject.SetActive(false);

                    DeckInfoItem deckInfoItem = targetObject.GetComponent<DeckInfoItem>();
                    deckInfoItem.Initialize();
                    // Every slot shares one callback. BattleDeckSlotSelectEvent tells which slot
                    // was clicked from DeckInfoItem.current.
                    deckInfoItem.SetSlotEventDelegate(new EventDelegate(new EventDelegate.Callback(BattleDeckSlotSelectEvent)));
                    _battleDeckInfoItemList.Add(deckInfoItem);
                }
                // Lays out the grid once, after all slot children exist.
                _battleDeckGrid.Reposition();
            }

            // 유저 레벨 정보 기록
            var castleInfoChildList = TREE.GetChildList<GameObject>(_castleInfoParent);
            _userLevelLabel = castleInfoChildList[(int)CastleInfoParts.kUserLevel].GetComponent<UILabel>();

            // 냉전 스펙
            userInfoChildList = TREE.GetChildList<GameObject>(castleInfoChildList[(int)CastleInfoParts.kCastleStatInfo]);
            // Each child of the castle stat parent becomes one row, keyed by its integer key.
            // Dictionary.Add throws if that key is already present.
            System.Collections.IDictionaryEnumerator enumerator = userInfoChildList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                targetObject = enumerator.Value as GameObject;
                _userLevelInfoCastleStatDictionary.Add((int)enumerator.Key, TREE.GetChildList<UIWidget>(targetObject));
            }

            // 가디언 스펙
            userInfoChildList = TREE.GetChildList<GameObject>(castleInfoChildList[(int)CastleInfoParts.kGuardianStatInfo]);
            // The guardian rows are built the same way as the castle rows, into their own
            // dictionary.
            enumerator = userInfoChildList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                targetObject = enumerator.Value as GameObject;
                _userLevelInfoGuardianStatDictionary.Add((int)enumerator.Key, TREE.GetChildList<UIWidget>(targetObject));
            }
        }

        /// <summary>
        /// Runs as the end callback of EmoticonSelectPopup. It is applied only when this popup
        /// shows the logged-in user. It refreshes the emoticon list from StorageUser, then redraws
        /// the whole popup.
        /// </summary>
        private void UpdateEmoticon()
        {
            if (null == _profileData)
            {
                Debug.LogError("[ProfilePopup] UpdateEmoticon, _profileData is null");
                return;
            }

            // The owned emoticon list belongs to the local user only, so it must not be copied
            // into another player's profile.
            if (_profileData.userNo != StorageUser.instance.userNo)
            {
                Debug.LogError("[ProdilePopup] UpdateEmoticon, _prodileData.userNo not equal to StorageUser.instance.userNo");
                return;
            }

            _profileData.UpdateEmoticonDataList(StorageUser.instance.ownedEmoticonList);

            this.SetUI();
        }

        /// <summary>
        /// Resets to page 0 and hides the message page. It only toggles visibility, so it can run
        /// before or after SetData.
        /// </summary>
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // 유저 카드 및 스펙 초기화
            _currentPage = 0;

            OpenProfile();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        /// <summary>
        /// Stores both callbacks for the elevate, demote and banish confirmations. Call it before a
        /// leader button can be confirmed.
        /// </summary>
        public void SetKingdomLeaderAction(Action<ulong, int> kingdomMemberSetTypeAction, Action<ulong> kingdomMemberBanishAction)
        {
            _kingdomMemberSetTypeAction = kingdomMemberSetTypeAction;
            _kingdomMemberBanishAction = kingdomMemberBanishAction;
        }

        /// <summary>
        /// _profileData is assigned before the null check, so a null argument clears any previous
        /// data, leaves both flags unchanged and skips SetUI.
        /// </summary>
        public void SetData(ProfileData profileData, bool isKingdomButtonHide = false, bool isKingdomLeaderActionButtonActive = false)
        {
            _profileData = profileData;

            if (null == _profileData)
            {
                Debug.LogError("[ProfilePopup] SetData, _userData is null");
                return;
            }

            _isKingdomButtonHide = isKingdomButtonHide;
            _isKingdomLeaderActionButtonActive = isKingdomLeaderActionButtonActive;

            this.SetUI();
        }

        /// <summary>
        /// Applies a member type change for the user shown. It is ignored when no data is set or
        /// when userNo differs. Types outside 1 to 6 are rejected, so for example 7 or 0 logs an
        /// error and changes nothing.
        /// </summary>
        public void UpdateUserMemberType(ulong userNo, int changeMemberType, bool isKingdomLeaderActionButtonActive)
        {
            if (_profileData == null)
            {
                return;
            }

            if (_profileData.userNo != userNo)
            {
                Debug.LogErrorWithAdditionalData("[ProfilePopup] UpdateUserMemberType, _userData.userNo not equal to userNo. userNo= ", userNo);
                return;
            }

            if (changeMemberType <= 0 || changeMemberType > 6)
            {
                Debug.LogErrorWithAdditionalData("[ProfilePopup] UpdateUserMemberType, changeMemberType is not correct value. changeMemberType= ", changeMemberType);
                return;
            }

            // 현상유지를 위해
            _profileData.SetKingdomMemberType((KingdomMemberType)changeMemberType);

            // The new flag is stored before SetUI, so the leader buttons are re-evaluated against
            // the new member type.
            _isKingdomLeaderActionButtonActive = isKingdomLeaderActionButtonActive;

            this.SetUI();
        }

        /// <summary>
        /// Requires a non-null _profileData. Each caller checks for null before calling. It
        /// rewrites all three pages, whichever one is visible.
        /// </summary>
        private void SetUI()
        {
            // 유저 아이디 표시
            bool isMyData = _profileData.userNo == StorageUser.instance.userNo;

            // 메시지 버튼은 본인 정보에서는 숨김
            _messageTabButton.gameObject.SetActive(isMyData);           
            // 일단 메시지 기능 봉인해놓자... 
            _messageTabButton.gameObject.SetActive(false);

            // The PLAYER_LEVEL UI string is a format with a placeholder for the level, and the
            // nickname is appended after a space.
            string strLevel = string.Format(TableUIString.GetUIString((int)TableUIStringIndex.PLAYER_LEVEL), _profileData.userLevel);
            _userNickName.text = strLevel + " " + _profileData.userNickName;
            _userID.text = _profileData.userID;

            _showName.text = FENNODEXUtil.GetTierName(_profileData.userTier);

            _currnetTrophyUIComponent.SetData(_profileData.userLadderPoint);

            // The applied buff's shop table number is looked up. If the shop table has no row for
            // it, the label shows "-".
            int buffCode = this._profileData.GetAppliedBuffShopItemPackTableNo();

            TableShopItemData temp = TableShopItem.GetData(buffCode);

            string buffName = "-";

            if (null != temp)
            {
                buffName = temp.name;
            }

            _buffLabel.text = buffName;

            // 이모티콘 변경 기능
            // 본인 프로필이 맞는지 체크
            _emoticonSelectButton.gameObject.SetActive(isMyData);

            // 출력할 이모티콘 스프라이트 세팅
            _emoticonMainImage.spriteName = TableEmoticon.GetTitleEmotiocnResourceName(_profileData.GetUsingEmoticonTableNo());

            // Decides the kingdom mark, name, grade, level and kingdom button below. The member
            // icon is set whether or not the user is in a kingdom.
            bool existKingdom = (_profileData.userKingdomNo != 0);

            _kingdomMemberIconSprite.spriteName = FENNODEXUtil.GetKingdomMemberTypeLogoSpriteName(_profileData.userKingdomMemberType);

            if (existKingdom)
            {
                _kingdomMarkItem.SetData(_profileData.kingdomMarkTableNoDictionary);

                _kingdomNameLabel.text = _profileData.userKingdomName;
            }
            else
            {
                _kingdomMarkItem.SetNoKingdomMarkObjectActive();

                _kingdomNameLabel.text = TableUIString.GetUIString((int)TableUIStringIndex.NOT_ATTENDANCE_YET);
            }

            _kingdomMemberGradeLabel.text = FENNODEXUtil.GetKingdomUserMemberTypeName(_profileData.userKingdomMemberType);
            _kingdomMemberGradeLabel.gameObject.SetActive(existKingdom);

            _kingdomLevelLabel.text = string.Format(TableUIString.GetUIString((int)TableUIStringIndex.KINGDOM_LEVEL), _profileData.userKingdomLevel);
            _kingdomLevelLabel.gameObject.SetActive(existKingdom);

            // Shown only when the user is in a kingdom and the caller did not ask to hide it.
            _kingdomButton.gameObject.SetActive(existKingdom && !_isKingdomButtonHide);

            // Leader buttons never appear on the user's own profile. When shown, demote (above
            // ReserveKnight) and banish (ReserveKnight or below) exclude each other, and elevate
            // stops at Commander.
            if (false == _isKingdomLeaderActionButtonActive)
            {
                _kingdomElevateButton.gameObject.SetActive(false);
                _kingdomDemotionButton.gameObject.SetActive(false);
                _kingdomBanishButton.gameObject.SetActive(false);
            }
            else
            {
                // 무임 -> 승격 가능(없음)~ 매니저 승격 가능)
                _kingdomElevateButton.gameObject.SetActive(!isMyData && (_profileData.userKingdomMemberType < KingdomMemberType.Commander));
                // 매니저 -> 무임, 회원 강등 가능	
                _kingdomDemotionButton.gameObject.SetActive(!isMyData && (_profileData.userKingdomMemberType > KingdomMemberType.ReserveKnight));

                // 무임, 회원 -> 추방 가능
                _kingdomBanishButton.gameObject.SetActive(!isMyData && (_profileData.userKingdomMemberType <= KingdomMemberType.ReserveKnight));
            }

            _statsLadderWinsLabel.text = _profileData.userWinCount.ToString();

            _statsBestTrophyUIComponent.SetData(_profileData.userMaxLadderPoint);

            _statsLadderLosesLabel.text = _profileData.userLoseCount.ToString();

            _coldGameWinsCount.text = _profileData.castleWinCount.ToString();

            // The "0" format rounds to a whole number, so a rate of 66.7 displays as "67%".
            _winningPercentage.text = _profileData.winningRate.ToString("0") + "%";

            //cuscomer_csv 에서 카드 번호를 받아서 카드의 Character_id 를 통해 character_name 이름을 서칭하여 가져오도록 처리. 
            TableCardData cardData = TableCard.GetData(_profileData.favotiteCardTableNo);

            // Falls back to "-" when the favorite card number has no card table row.
            _favoriteCard.text = (null != cardData) ? cardData.name : "-";

            // Without a kingdom, all eight kingdom stat labels show "0" instead of stale values
            // from an earlier profile.
            if (0 < _profileData.userKingdomNo)
            {
                // 왕국 정보
                _kingdomBestRoundScore.text = _profileData.kingdomMaxRoundScore.ToString(); // 왕국 최고 왕국 점수
                _kingdomTotalWinningCount.text = _profileData.kingdomTotalWinCount.ToString(); // 왕국 왕국 승리 회수
                _privateCurrentRoundScore.text = _profileData.kingdomMemberRoundScore.ToString(); // 개인 라운드 점수
                _privateDonationCount.text = _profileData.indivisualDonationQuantity.ToString(); // 개인 왕국 기여도
                _bestSeasonScore.text = _profileData.kingdomMaxSeasonScore.ToString(); // 개인 최고 시즌 점수
                _privateRoundWins.text = _profileData.kingdomMemberWinCount.ToString(); // 개인 라운드 승리
                _privateRoundBestScore.text = _profileData.kingdomMemberMaxRoundScore.ToString(); // 개인 최고 라운드 점수
                _kingdomTotalDonationCount.text = _profileData.kingdomDonationQuantity.ToString(); // 왕국 총 기여도
            }
            else
            {
                // 왕국 정보
                _kingdomBestRoundScore.text = "0"; // 왕국 최고 왕국 점수
                _kingdomTotalWinningCount.text = "0";
                _privateCurrentRoundScore.text = "0";
                _privateDonationCount.text = "0";
                _bestSeasonScore.text = "0";
                _privateRoundWins.text = "0";
                _privateRoundBestScore.text = "0";
                _kingdomTotalDonationCount.text = "0";
            }


            int totalManaCost = 0;

            // Each card unit number in the selected deck is resolved to its CardData, so the list
            // keeps the deck's order.
            OutGameDeckData deckData = _profileData.GetDeckData(_profileData.userSelectedDeckIndex);
            List<CardData> userDeckCardDataList = new List<CardData>(deckData.cardUnitNoList.Count);
            CardData cardTemp = null;
            ulong cardUnitNo = 0;

            // 덱에 들어있는 카드를 정리해서 리스트에 보여주기 용도로 만듬.
            for (int i = 0; i < deckData.cardUnitNoList.Count; ++i)
            {
                cardUnitNo = deckData.cardUnitNoList[i];
                cardTemp = _profileData.GetCardData(cardUnitNo);
                userDeckCardDataList.Add(cardTemp);
            }

            for (int i = 0; i < ProfilePopup.BATTLE_DECK_SLOT_COUNT; ++i)
            {
                // Slots past the deck's card count are hidden, and they add nothing to the mana
                // total.
                bool isEmptySlot = (i >= userDeckCardDataList.Count);

                _battleDeckInfoItemList[i].gameObject.SetActive(!isEmptySlot);

                if (isEmptySlot)
                {
                    continue;
                }

                _battleDeckInfoItemList[i].SetData(userDeckCardDataList[i], DeckInfoItem.CardInfoItemType.kBasicInfo, 0);

                // Sums summonCost only over the slots that are shown.
                totalManaCost += userDeckCardDataList[i].cardTableData.summonCost;
            }

            // Example: 7 cards whose costs total 25 give 3.571..., which "#.0" shows as "3.6". A
            // value under 1 shows without a leading zero, for example ".5". With no cards the
            // division is 0/0 in float, which gives NaN.
            _battleDeckManaAverageCostLabel.text = ((float)totalManaCost / (float)userDeckCardDataList.Count).ToString("#.0");

            _userLevelLabel.text = _profileData.userLevel.ToString();

            // 냉전 스펙은 배열 00번 부터
            int index = _profileData.userLevel - 1;

            UILabel tempLabel = null;

            // 냉전
            TableCardData tableCardData = TableCard.GetData(TableLadderTier.GetCastleUnitNo((int)_profileData.userTier));
            // The castle card comes from the user's tier. Only its first unit link and first stat
            // link are used. Range and speed come from the unit data, while hp and attack come
            // from the per-level stat row.
            TableUnitData unitData = TableUnit.GetData(tableCardData.unitLinkList[0]);
            TableUnitStatControlData unitStatControl = TableUnitStatControl.GetData(tableCardData.unitLinkStatList[0]);
            TableUnitStatData unitStatData = TableUnitStat.GetData(unitStatControl.statTableLinkList[index]);
            
            // hit point
            tempLabel = _userLevelInfoCastleStatDictionary[1][(int)StatParts.kStatValue] as UILabel;
            tempLabel.text = unitStatData.baseHp.ToString();

            // range
            tempLabel = _userLevelInfoCastleStatDictionary[2][(int)StatParts.kStatValue] as UILabel;
            tempLabel.text = unitData.attackReach.ToString();

            // hit speed
            tempLabel = _userLevelInfoCastleStatDictionary[3][(int)StatParts.kStatValue] as UILabel;
            tempLabel.text = unitData.attackSpeed.ToString();

            // damage
            tempLabel = _userLevelInfoCastleStatDictionary[4][(int)StatParts.kStatValue] as UILabel;
            tempLabel.text = unitStatData.attack.ToString();

            // 가디언
            tableCardData = TableCard.GetData(TableLadderTier.GetGuardianUnitNo((int)_profileData.userTier));
            unitData = TableUnit.GetData(tableCardData.unitLinkList[0]);
            unitStatControl = TableUnitStatControl.GetData(tableCardData.unitLinkStatList[0]);
            unitStatData = TableUnitStat.GetData(unitStatControl.statTableLinkList[index]);

            // hit point
            tempLabel = _userLevelInfoGuardianStatDictionary[1][(int)StatParts.kStatValue] as UILabel;
            tempLabel.text = unitStatData.baseHp.ToString();

            // range
            tempLabel = _userLevelInfoGuardianStatDictionary[2][(int)StatParts.kStatValue] as UILabel;
            tempLabel.text = unitData.attackReach.ToString();

            // hit speed
            tempLabel = _userLevelInfoGuardianStatDictionary[3][(int)StatParts.kStatValue] as UILabel;
            tempLabel.text = unitData.attackSpeed.ToString();

            // damage
            tempLabel = _userLevelInfoGuardianStatDictionary[4][(int)StatParts.kStatValue] as UILabel;
            tempLabel.text = unitStatData.attack.ToString();
        }

        /// <summary>
        /// Copies the text shown in the ID label, which SetUI sets to the profile's userID.
        /// </summary>
        private void UserIdCopyButtonClick()
        {
            MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString((int)TableUIStringIndex.COPY_COMPLETE)); // 복사 완료되었습니다.

            PlatformBridge.CopyToClipboard(_userID.text);
        }
        /// <summary>
        /// Opens the emoticon popup as independent and without fade or scale effects, then
        /// registers UpdateEmoticon so this profile redraws when selection ends.
        /// </summary>
        public void OpenEmoticonPopup()
        {
            PopupBase popupBase = PopupBase.GetPopup<EmoticonSelectPopup>(UIPopupNo.kEmoticonSelectPopup);
            popupBase.OpenPopup(true, false, false);

            (popupBase as EmoticonSelectPopup).SetEmoticonSettingEndAction(UpdateEmoticon);
        }

        /// <summary>
        /// 왕국 버튼의 클릭 이벤트
        /// </summary>
        private void KingdomButtonClick()
        {
            // The kingdom info view needs a nonzero kingdom number, and SetUI already hides this
            // button in that case.
            if (0 == _profileData.userKingdomNo)
            {
                Debug.LogError("[ProfilePopup] KingdomButtonClick, kingdomNo is 0. Can't Open KingdomInfoView");
                return;
            }

            // This popup closes before the kingdom info view opens for the user's kingdom.
            ClosePopup();

            ContentsUIBase.GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView).OpenViewWithSetData(_profileData.userKingdomNo);
        }

        /// <summary>
        /// 승격버튼 클릭 이벤트
        /// </summary>
        private void KingdomElevateButtonClick()
        {
            if (null == _profileData)
                return;

            string message = string.Empty;

            // 정예멤버 이상인 경우 말을 좀 달리 해줘야함
            if (_profileData.userKingdomMemberType >= KingdomMemberType.EliteKnight)
            {
                message = string.Format(TableUIString.GetUIString((int)TableUIStringIndex.KINGDOM_LEVEL_SET_MANAGER_QUETION_1), _profileData.userNickName);
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString((int)TableUIStringIndex.CONFIRM), message, TableUIString.GetUIString((int)TableUIStringIndex.YES), new Action(this.RequestKingdomElevate), string.Empty, null);
                return;
            }

            message = string.Format(TableUIString.GetUIString((int)TableUIStringIndex.KINGDOM_LEVEL_SET_MANAGER_QUETION_0), _profileData.userNickName);
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString((int)TableUIStringIndex.CONFIRM), message, TableUIString.GetUIString((int)TableUIStringIndex.YES), new Action(this.RequestKingdomElevate), string.Empty, null);
        }

        private void RequestKingdomElevate()
        {
            if (null == _profileData)
                return;

            // Example: member type 2 asks for 3. The upper limit is kept only by SetUI hiding this
            // button from Commander upward.
            int targetMemberType = (int)_profileData.userKingdomMemberType + 1;

            if (null != _kingdomMemberSetTypeAction)
                _kingdomMemberSetTypeAction(_profileData.userNo, targetMemberType);
        }

        /// <summary>
        /// 강등버튼 클릭 이벤트
        /// </summary>
        private void KingdomDemotionButtonClick()
        {
            if (null == _profileData)
                return;

            // 신입보다 강등이 불가능한 계급(막아두는 것이 좋긴 하지만 방어)
            if (_profileData.userKingdomMemberType <= KingdomMemberType.ReserveKnight)
                return;

            string message = string.Format(TableUIString.GetUIString((int)TableUIStringIndex.KINGDOM_LEVEL_SET_MANAGER_QUETION_2), _profileData.userNickName);
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString((int)TableUIStringIndex.CONFIRM), message, TableUIString.GetUIString((int)TableUIStringIndex.YES), new Action(this.RequestKingdomDemotion), string.Empty, null);
        }

        private void RequestKingdomDemotion()
        {
            if (null == _profileData)
                return;

            // 신입보다 강등이 불가능한 계급(막아두는 것이 좋긴 하지만 방어)
            if (_profileData.userKingdomMemberType <= KingdomMemberType.ReserveKnight)
                return;

            // Example: member type 4 asks for 3. Types at or below ReserveKnight have already
            // returned above.
            int targetMemberType = (int)_profileData.userKingdomMemberType - 1;

            if (null != _kingdomMemberSetTypeAction)
                _kingdomMemberSetTypeAction(_profileData.userNo, targetMemberType);
        }

        /// <summary>
        /// 강퇴버튼 클릭 이벤트
        /// </summary>
        private void KingdomBanishButtonClick()
        {
            if (null == _profileData)
                return;

            string message = string.Format(TableUIString.GetUIString((int)TableUIStringIndex.KINGDOM_LEVEL_BANISH_QUETION), _profileData.userNickName);
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString((int)TableUIStringIndex.CONFIRM), message, TableUIString.GetUIString((int)TableUIStringIndex.YES), new Action(this.RequestKingdomBanish), string.Empty, null);
        }

        private void RequestKingdomBanish()
        {
            if (null == _profileData)
                return;

            // The popup closes before the banish callback runs, and the user number is read from
            // the data that is still held.
            ClosePopup();

            if (null != _kingdomMemberBanishAction)
                _kingdomMemberBanishAction(_profileData.userNo);
        }

        /// <summary>
        /// 출전덱 카드 선택 할 시 느낌표 클릭 -> 카드 상세 정보
        /// </summary>
        private void BattleDeckSlotSelectEvent()
        {
            // DeckInfoItem.current is the slot whose event fired. An empty card means there is
            // nothing to show.
            DeckInfoItem deckInfoItem = DeckInfoItem.current;
            CardData cardData = deckInfoItem.cardData;

            if (cardData == null)
            {
                Debug.LogError("[ProfilePopup] BattleDeckSlotSelectEvent, currentCardData is null");
                return;
            }

            // Uses the card info popup variant without buttons, opened before SetData is called on
            // it.
            UserCardInfoPopup popup = PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopupWithoutButton);
            popup.OpenPopup(true, false, true);
            popup.SetData(cardData, DeckInfoItem.CardInfoItemType.kInfo);
        }

        private void OnNextPage()
        {
            // Wraps forward: from page 2, next goes to page 0.
            ++_currentPage;

            if (_currentPage >= 3)
            {
                _currentPage = 0;
            }

            ChangePage(_currentPage);
        }

        private void OnPrevPage()
        {
            // Wraps backward: from page 0, previous goes to page 2.
            --_currentPage;

            if (_currentPage < 0)
            {
                _currentPage = 2;
            }

            ChangePage(_currentPage);
        }

        /// <summary>
        /// Hides the message page and shows whichever page _currentPage selects.
        /// </summary>
        private void OpenProfile()
        {
            HideMessagePage();

            ChangePage(_currentPage);
        }

        private void OpenMessage()
        {
            // Only shows a toast with the NOT_READY_SERVICE string, and no message page is opened.
            MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString((int)TableUIStringIndex.NOT_READY_SERVICE));
        }

        private void HideMessagePage()
        {
            _messagePage.SetActive(false);
        }

        private void ChangePage(int page)
        {
            // Exactly one of the three page parents is active afterwards. A value outside 0 to 2
            // leaves visibility unchanged.
            switch(page)
            {
                case 0:
                    _userTabParent.SetActive(true);
                    _deckInfoParent.SetActive(false);
                    _castleInfoParent.SetActive(false);
                    break;
                case 1:
                    _userTabParent.SetActive(false);
                    _deckInfoParent.SetActive(true);
                    _castleInfoParent.SetActive(false);
                    break;
                case 2:
                    _userTabParent.SetActive(false);
                    _deckInfoParent.SetActive(false);
                    _castleInfoParent.SetActive(true);
                    break;
            }
        }
    }   // end class ProfilePopup
}   // end namespace FENNODEX

/*
 * Runs the player's in-game hand panel: the hand card slots, the next-card preview, the mana gauge
 * and count, the selected card's summon-cost overlay, a unit stat and skill popup shown while a
 * card is pressed, the emoticon menu with its send limit, and the training-mode exit button.
 * InitUI looks up child objects by numeric key under child 100 of this object, creates the card
 * views and wires every button. UpdateUserHand runs as the per-frame step: it reads mana from
 * StorageBattle, redraws the gauges, grays out cards the player cannot afford, and rebuilds the
 * hand when the deck data reports a change. _curSelectedCard and _isChangeCardAble hold the
 * selection state and are read and written by selection, popup, reservation and per-frame code
 * alike.
 */
using QUADABEX;
using Protocol;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /*
     * 완전 수동작업.
     * 인게임 캐릭터 소환 부분.
     * 마나 카운트와 게이지,
     * 패 관리 + @
     */
    public class NormalInGameUIUserHand : InGameUIUserHandBase
    {
        /// <summary>
        /// Keys into the child dictionary of the overall view object; each value must match the key
        /// of the matching child, or the lookup in InitUI fails.
        /// </summary>
        private enum AddParts
        {
            //마나 게이지
            ProgressGauge = 3,

            //캐릭터 소환 가능 게이지
            FilterGauge = 4,

            //선택된 캐릭터 소환 코스트
            SelectedUnitSummonCost = 5,
            MaxManaFX = 11,
            MaxManaLabel = 12,
            ManaReturnParent = 21,
            UnitStatInfo = 31,
            ManaLabel = 1001,
            CardsParent = 1002,
            NextCardPreview = 1003,
            EmoticonMenuImage = 1010,
            EmoticonMenuOpenBtn = 1011,
            EmoticonMenuTrans = 1012,
            EmoticonReceiveOnOffBtn = 1013,
            CardDescription = 1021,
            SingleModeExitButton = 1900,
            CameraWalkBtn = 2000,
        }

        /// <summary>
        /// Keys into the stat popup's child dictionary; StatsParent and SkillInfoParent take 2 and
        /// 3 by implicit increment.
        /// </summary>
        private enum UnitStatInfoParts
        {
            UnitNameLabel = 1,
            StatsParent,
            SkillInfoParent
        }

        /// <summary>
        /// Keys into the skill section's children; Name and Desc take 2 and 3.
        /// </summary>
        private enum UnitSkillInfoParts
        {
            Icon = 1,
            Name,
            Desc
        }

        /// <summary>
        /// Keys into the emoticon menu's children; kGrid is 1, kLimitCountLabel is 2, and kClose is
        /// set to 10 on its own.
        /// </summary>
        private enum EmoticonMenuParts
        {
            kBGCollider = 0,
            kGrid,
            kLimitCountLabel,
            kClose = 10,
        }

        /// <summary>
        /// SelectCard uses the first sprite for summon costs below 10 and the second for costs of
        /// 10 or more.
        /// </summary>
        private const string UNIT_SUMMON_COST_NORMAL_SPRITE = "ingame_summoned_in_gauge_fx";
        private const string UNIT_SUMMON_COST_MAX_SPRITE = "ingame_summoned_in_gauge_fx_2";

        /// <summary>
        /// Sprites swapped onto the receive toggle button as emoticon reception is turned on or
        /// off.
        /// </summary>
        private const string EMOTICON_RECEIVE_ON_IMAGE_NAME = "enable_message_btn";
        private const string EMOTICON_RECEIVE_OFF_IMAGE_NAME = "block_messages_btn";

        /// <summary>
        /// Maps a hand slot index to its card view; InitUI fills keys 0 through handCardCount minus
        /// one, and the other methods index it by those slot numbers.
        /// </summary>
        private Dictionary<int, InGameHandCard> _unitCards = new Dictionary<int, InGameHandCard>();
        private InGameDeckData _deckData;
        private UILabel _manaLabel;
        private Dictionary<int, GameObject> _cardParentList;
        /// <summary>
        /// Slot key of the selected card, or -1 when no card is selected; it is cleared after a
        /// summoned card is replaced.
        /// </summary>
        private int _curSelectedCard = -1;

        private TransformCardAddOn _addOn;
        private Transform _nextCardParent;
        private InGameCard _nextCard;

        //이모티콘 메뉴.
        private UISprite _emoticonMenuImage;
        private UIButton _emoticonMenuOpenBtn;
        private Transform _emoticonMenuObj;
        private UILabel _emoticonLimitCountLabel;
        private UITweener[] _emoticonMenuTweeners;

        private UILabel _cardDescription;
        private TweenPosition _cardDescTween;

        private GameObject _emoticonMenuBgCollider;
        private UIButton _emoticonReceiveOnOffButton;

        private UIButton _singleModeExitButton;

        //기타 기능
        private GameObject _maxManaFX;
        private UILabel _maxManaLabel;

        private Transform _manaReturnParent;
        private UISprite _processGauge;
        private UISprite _filterGauge;
        private UISprite _selectedUnitSummonCost;
        /// <summary>
        /// Full pixel width of the mana gauge sprite, read once in InitUI.
        /// </summary>
        private float _gaugeSize;
        /// <summary>
        /// Pixels per mana point, a tenth of the gauge width; for example, a 400-wide gauge gives
        /// 40 per point.
        /// </summary>
        private float _gaugeUnitSize;
        private UIButton _cameraWalkBtn;

        private bool _isEmoticonMenuOpen = false;
        /// <summary>
        /// Sends left this battle; SelectEmoticon lowers it by one per send and no method here
        /// raises it again.
        /// </summary>
        private int _emoticonSendCount;
        private int _emoticonMaxCount;
        /// <summary>
        /// Integer mana seen last frame; UpdateUserHand compares it with the current value to
        /// detect a change.
        /// </summary>
        private int _preMana;
        private int _curMana;
        /// <summary>
        /// Tracks whether the max-mana effect and label are shown, so they toggle only once per
        /// threshold crossing.
        /// </summary>
        private bool _isMaxManaOn;

        private bool _isEmoticonReceiveOn = true;
        private string _emoticonLimitMessage = string.Empty;

        /// <summary>
        /// Duration of the position, alpha and scale tweens in ReservationCancel.
        /// </summary>
        private const float RESERVATION_CANCEL_DIRECTION_TIME = 0.25f;

        /// <summary>
        /// Cooldown in seconds between emoticon sends; set to 0.5 after a send and lowered by
        /// deltaTime every frame.
        /// </summary>
        private float _emoticonClickDelayTime = 0;
        private UITweener[] _startDirectionTweeners;

        //유닛 정보 팝업 중에 쓰는 값들

        //유닛 스탯 정보
        private GameObject _unitStatInfoParent;
        private UILabel _unitNameLabel;
        private UIGrid _unitStatInfoGrid;
        private Dictionary<int, CardInfoSingleStatItem> _unitStatInfoDic;

        //유닛 스킬 정보
        private GameObject _unitSkillInfoParent;
        private UITexture _skillIcon;
        private UILabel _skillName;
        private UILabel _skillDesc;

        private bool _isZoomMode = false;

        private bool _isUnitStatInfoOpen = false;

        /// <summary>
        /// False after a card is selected and set back to true once UpdateUserHand sees an input
        /// release, so one press selects at most once.
        /// </summary>
        private bool _isChangeCardAble = true;

        public bool isEmoticonMenuOpen { get { return _isEmoticonMenuOpen; } }

        /// <summary>
        /// Order matters: the card views must exist before InitDeckData, because it runs
        /// ReorderHand, and that binds card data into those views.
        /// </summary>
        protected override void InitUI()
        {
            base.InitUI();

            // Child 100 is the root for every AddParts lookup; its tweeners are collected here for
            // StartDirectionSkip.
            var overallView = gameObject.GetChildList<GameObject>()[100];
            //시작 연출
            _startDirectionTweeners = overallView.GetComponentsInChildren<UITweener>();

            var overallList = overallView.GetChildList<GameObject>();

            _manaLabel = overallList[(int)AddParts.ManaLabel].GetComponent<UILabel>();
            var cardsParent = overallList[(int)AddParts.CardsParent];
            _cardParentList = cardsParent.GetChildList<GameObject>();

            _cardDescription = overallList[(int)AddParts.CardDescription].GetComponent<UILabel>();
            _cardDescription.gameObject.SetActive(false);
            _cardDescTween = _cardDescription.GetComponent<TweenPosition>();

            //소환될 수 있는 패를 만들어준다.
            for (int cardCounter = 0; cardCounter < InGameDeckData.handCardCount; cardCounter++)
            {
                // Slots past the number of card parent objects are parented to this transform
                // instead.
                Transform handCardParent = null;
                if (cardCounter < _cardParentList.Count)
                {
                    handCardParent = _cardParentList[cardCounter].transform;
                }
                else
                {
                    handCardParent = this.transform;
                }

                // Each card view is keyed by its loop counter, so slot keys run 0 to handCardCount
                // minus one.
                InGameHandCard hand = ResourceLoader.CreatePrefab(PJConst.HAND_CARD_PREFAB, handCardParent).GetComponent<InGameHandCard>();
                _unitCards.Add(cardCounter, hand);
            }

            //다음 소환될 플레이어 카드
            _nextCardParent = overallList[(int)AddParts.NextCardPreview].transform;
            _nextCard = ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", _nextCardParent).GetComponent<InGameCard>();

            // The hand shows the deck of the first user in the allies list.
            InitDeckData(StorageBattle.instance.GetAlliesUserList()[0].inGameUserData.inGameDeckData);

            //내 유저의 이모티콘
            TableEmoticonData data = TableEmoticon.GetData(StorageBattle.instance.GetUserEmoticonTableNo(StorageBattle.instance.myUserNo));

            _emoticonMenuImage = overallList[(int)AddParts.EmoticonMenuImage].GetComponent<UISprite>();
            _emoticonMenuImage.spriteName = data.titleEmotiocnResourceName;

            _emoticonMenuOpenBtn = overallList[(int)AddParts.EmoticonMenuOpenBtn].GetComponent<UIButton>();
            EventDelegate.Add(_emoticonMenuOpenBtn.onClick, EmoticonMenuOpen);

            _emoticonMenuObj = overallList[(int)AddParts.EmoticonMenuTrans].transform;
            // The emoticon menu starts at zero scale, so it stays hidden until its tweeners are
            // played forward in EmoticonMenuOpen.
            _emoticonMenuObj.localScale = Vector3.zero;
            _emoticonMenuTweeners = _emoticonMenuObj.GetComponents<UITweener>();

            var emoticonChildList = _emoticonMenuObj.gameObject.GetChildList<GameObject>();
            _emoticonLimitCountLabel = emoticonChildList[(int)EmoticonMenuParts.kLimitCountLabel].GetComponent<UILabel>();
            EventDelegate.Add(emoticonChildList[(int)EmoticonMenuParts.kClose].GetComponent<UIButton>().onClick, EmoticonMenuClose);

            EmoticonMenu menu = emoticonChildList[(int)EmoticonMenuParts.kGrid].AddComponent<EmoticonMenu>();
            menu.SetUp(data, false);
            menu.SetEmoticonButtonClickAction(SelectEmoticon);

            _emoticonMenuBgCollider = emoticonChildList[(int)EmoticonMenuParts.kBGCollider];

            _emoticonReceiveOnOffButton = overallList[(int)AddParts.EmoticonReceiveOnOffBtn].GetComponent<UIButton>();
            EventDelegate.Add(_emoticonReceiveOnOffButton.onClick, EmoticonReceiveOnOffBtnClick);

            // The remaining count and the maximum come from the same table call, so the label
            // starts full, showing n of n through UI string 833.
            _emoticonSendCount = TableInitTable.GetInGameEmoticonLimitCount(1);
            _emoticonMaxCount = TableInitTable.GetInGameEmoticonLimitCount(1);
            _emoticonLimitCountLabel.text = string.Format(TableUIString.GetUIString(833), _emoticonSendCount, _emoticonMaxCount);

            _emoticonLimitMessage = TableContentsClientError.GetMessage(7);

            _singleModeExitButton = overallList[(int)AddParts.SingleModeExitButton].GetComponent<UIButton>();
            EventDelegate.Add(_singleModeExitButton.onClick, SingleModeExitButtonClick);

            _processGauge = overallList[(int)AddParts.ProgressGauge].GetComponent<UISprite>();
            _filterGauge = overallList[(int)AddParts.FilterGauge].GetComponent<UISprite>();
            _selectedUnitSummonCost = overallList[(int)AddParts.SelectedUnitSummonCost].GetComponent<UISprite>();
            _selectedUnitSummonCost.gameObject.SetActive(false);

            // The gauge width sets the pixel scale that SelectCard uses to size the summon-cost
            // overlay.
            _gaugeSize = _processGauge.width;
            _gaugeUnitSize = _gaugeSize / 10;

            _cameraWalkBtn = overallList[(int)AddParts.CameraWalkBtn].GetComponent<UIButton>();
            EventDelegate.Add(_cameraWalkBtn.onClick, CameraWalk);

            _manaLabel.text = "0";
            _curSelectedCard = -1;

            _maxManaFX = overallList[(int)AddParts.MaxManaFX];
            _maxManaFX.SetActive(false);
            _maxManaLabel = overallList[(int)AddParts.MaxManaLabel].GetComponent<UILabel>();
            _maxManaLabel.text = TableUIString.GetUIString(648);
            _maxManaLabel.gameObject.SetActive(false);

            _manaReturnParent = overallList[(int)AddParts.ManaReturnParent].transform;

            //유닛 스탯 정보
            _unitStatInfoParent = overallList[(int)AddParts.UnitStatInfo];
            _unitStatInfoParent.SetActive(false);
            var statChildList = _unitStatInfoParent.GetChildList<GameObject>();
            _unitNameLabel = statChildList[(int)UnitStatInfoParts.UnitNameLabel].GetComponent<UILabel>();
            _unitStatInfoGrid = statChildList[(int)UnitStatInfoParts.StatsParent].GetComponent<UIGrid>();
            _unitStatInfoDic = _unitStatInfoGrid.gameObject.GetChildList<CardInfoSingleStatItem>();

            //유닛 스킬 정보
            _unitSkillInfoParent = statChildList[(int)UnitStatInfoParts.SkillInfoParent];
            var skillChildList = _unitSkillInfoParent.GetChildList<GameObject>();
            _skillIcon = skillChildList[(int)UnitSkillInfoParts.Icon].GetComponent<UITexture>();
            _skillName = skillChildList[(int)UnitSkillInfoParts.Name].GetComponent<UILabel>();
            _skillDesc = skillChildList[(int)UnitSkillInfoParts.Desc].GetComponent<UILabel>();

            // The tutorial coroutine starts only in single play mode while the tutorial table
            // number is between 1 and 299.
            if (StorageBattle.instance.playMode == PlayMode.SINGLE && (MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo < 300 && MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo > 0))
            {
                StartCoroutine(WaitTutorial());
            }

            // 싱글모드 "연습모드" Exit 버튼 On/Off
            bool isTrainingMode = StorageBattle.instance.battleMode == BattleModeType.Training;
            // The exit button is shown only when the battle mode is Training.
            _singleModeExitButton.gameObject.SetActive(isTrainingMode);

            _emoticonClickDelayTime = 0;
        }

        /// <summary>
        /// Sets the description text and replays its position tween from the start, so each call
        /// animates in again.
        /// </summary>
        private void VisibleCardDescription(string descString)
        {
            _cardDescription.text = descString;
            _cardDescription.gameObject.SetActive(true);
            _cardDescTween.ResetToBeginning();
            _cardDescTween.PlayForward();
        }

        //튜토리얼 대기
        IEnumerator WaitTutorial()
        {
            yield break;
        }

        /// <summary>
        /// Each press flips the zoom flag and passes it to the main camera's walk component; when
        /// that component is missing, a toast is shown instead.
        /// </summary>
        private void CameraWalk()
        {
            _isZoomMode = !_isZoomMode;

            if (Camera.main.GetComponent<LookAtTargetWithDirenting>() != null)
                Camera.main.GetComponent<LookAtTargetWithDirenting>().StartCameraWalk(_isZoomMode);
            else
                MonoSingleton<ToastMessage>.instance.SetMessage("Can not use the camera in this stage.", 0.75f, 0f);
        }

        /// <summary>
        /// Brings in slots 1, 2 and 3 through EnableDirectionCard; slot 0 is not included.
        /// </summary>
        private void EnableAllCardAndNextCard()
        {
            EnableDirectionCard(1);
            EnableDirectionCard(2);
            EnableDirectionCard(3);
        }

        /// <summary>
        /// Activates the slot, places it 80 units below its rest position and tweens it up to the
        /// local origin over 0.2 seconds.
        /// </summary>
        private void EnableDirectionCard(int slot)
        {
            _unitCards[slot].gameObject.SetActive(true);
            _unitCards[slot].transform.localPosition = Vector3.down * 80;
            TweenPosition.Begin(_unitCards[slot].gameObject, 0.2f, Vector3.zero);
        }

        /// <summary>
        /// Plays every menu tweener forward and moves the background collider onto the layer named
        /// "InGame".
        /// </summary>
        private void EmoticonMenuOpen()
        {
            for (int i = 0; i < _emoticonMenuTweeners.Length; i++)
                _emoticonMenuTweeners[i].PlayForward();

            _isEmoticonMenuOpen = true;
            _emoticonMenuBgCollider.layer = LayerMask.NameToLayer("InGame");
        }

        /// <summary>
        /// Plays the tweeners in reverse to hide the menu again.
        /// </summary>
        private void EmoticonMenuClose()
        {
            for (int i = 0; i < _emoticonMenuTweeners.Length; i++)
                _emoticonMenuTweeners[i].PlayReverse();

            _isEmoticonMenuOpen = false;
        }

        /// <summary>
        /// The checks run in order: a running cooldown drops the click silently, then an empty send
        /// count shows the limit toast. In single play, the emoticon goes straight to
        /// ReceiveEmoticon as the local user; otherwise a packet is sent. The count, cooldown and
        /// label update after either path. For example, with one send left, a send brings it to 0
        /// and the next click shows the limit message.
        /// </summary>
        private void SelectEmoticon(int idx)
        {
            if (_emoticonClickDelayTime > 0)
            {
                return;
            }

            if (_emoticonSendCount <= 0)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(_emoticonLimitMessage, 0.75f, 0);
                return;
            }

            if (StorageBattle.instance.playMode == PlayMode.SINGLE)
            {
                ulong id = StorageBattle.instance.myUserNo;
                ReceiveEmoticon(id, StorageBattle.instance.GetUserEmoticonTableNo(id), idx);
            }
            else
            {
                RequestEmoticon(idx);
            }

            _emoticonSendCount--;
            _emoticonClickDelayTime = 0.5f;
            _emoticonLimitCountLabel.text = string.Format(TableUIString.GetUIString(833), _emoticonSendCount, _emoticonMaxCount);

            EmoticonMenuClose();
        }

        /// <summary>
        /// The packet carries the user number list from StorageBattle, this user's emoticon table
        /// number and the chosen index.
        /// </summary>
        private void RequestEmoticon(int idx)
        {
            Request req = new Request();

            req.Emoticon = new Request.EmoticonReq();
            req.Emoticon.SendUserNo = StorageBattle.instance.GetUserNoList();
            req.Emoticon.EmoticonTableNo = StorageBattle.instance.GetUserEmoticonTableNo(StorageBattle.instance.myUserNo);
            req.Emoticon.EmoticonIdx = idx;

            NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.Emoticon, req);
        }

        /// <summary>
        /// Assigns all three button sprites so the hover and pressed states match the new on or off
        /// state, then shows toast 834 for on or 835 for off.
        /// </summary>
        private void EmoticonReceiveOnOffBtnClick()
        {
            _isEmoticonReceiveOn = !_isEmoticonReceiveOn;

            _emoticonReceiveOnOffButton.normalSprite = _emoticonReceiveOnOffButton.hoverSprite = _emoticonReceiveOnOffButton.pressedSprite = _isEmoticonReceiveOn ? EMOTICON_RECEIVE_ON_IMAGE_NAME : EMOTICON_RECEIVE_OFF_IMAGE_NAME;
            MonoSingleton<ToastMessage>.instance.SetMessage(_isEmoticonReceiveOn ? TableUIString.GetUIString(834) : TableUIString.GetUIString(835), 0.75f, 0);
        }

        /// <summary>
        /// When reception is off, emoticons from other users are dropped; those whose user number
        /// matches StorageUser's userNo always reach the base handler.
        /// </summary>
        protected override void ReceiveEmoticon(ulong userNo, int emoticonNo, int emoticonIdx)
        {
            if (userNo != StorageUser.instance.userNo && _isEmoticonReceiveOn == false)
            {
                return;
            }
            base.ReceiveEmoticon(userNo, emoticonNo, emoticonIdx);
        }

        /// <summary>
        /// Makes sure the UI is initialized, then speeds up only the tweeners in the Direction
        /// group: duration is multiplied by 0.4 and delay is cut by 2 seconds, so a 1.0-second
        /// tween delayed 2.5 seconds becomes 0.4 seconds delayed 0.5. Each is then turned off and
        /// on again.
        /// </summary>
        public void StartDirectionSkip()
        {
            if (!_isInitialize)
            {
                Initialize();
            }

            // Returns early if the start tweeners were never collected.
            if (_startDirectionTweeners == null)
            { return; }

            for (int i = 0; i < _startDirectionTweeners.Length; i++)
            {
                if (_startDirectionTweeners[i].tweenGroup == (int)CardTweenDirectionType.Direction)
                {
                    _startDirectionTweeners[i].duration *= 0.4F;
                    _startDirectionTweeners[i].delay -= 2.0F;
                    _startDirectionTweeners[i].enabled = false;
                    _startDirectionTweeners[i].enabled = true;
                }
            }
        }

        /// <summary>
        /// The select delegate is bound by the method name "SelectCard" with its first parameter
        /// set to the slot, so renaming SelectCard or changing its parameters breaks the card
        /// click. Pressing a card opens the stat popup, and releasing it closes the popup.
        /// </summary>
        private void SetCardData(int slot, CardData cardData)
        {
            EventDelegate selectDelegate = new EventDelegate(this, "SelectCard");
            selectDelegate.parameters[0].value = slot;

            _unitCards[slot].SetData(cardData);
            _unitCards[slot].SetOnSelectSlotEvent(selectDelegate);
            _unitCards[slot].SetOnPressSlotEvent(OnUnitStatInfo);
            _unitCards[slot].SetOnFinishPressSlotEvent(OffUnitStatInfo);
        }

        private void InitDeckData(InGameDeckData deckData)
        {
            _deckData = deckData;
            ReorderHand();
        }

        /// <summary>
        /// 유닛 스탯 정보를 띄운다.
        /// </summary>
        private void OnUnitStatInfo()
        {
            if (!_isUnitStatInfoOpen)
            {
                _isUnitStatInfoOpen = true;
                _unitStatInfoParent.SetActive(true);
                SetUnitStatInfoData();
            }
        }

        /// <summary>
        /// Clears the flag so the next press rebuilds the popup.
        /// </summary>
        private void OffUnitStatInfo()
        {
            _isUnitStatInfoOpen = false;
            _unitStatInfoParent.SetActive(false);
        }

        /// <summary>
        /// Returns without filling anything when no card is selected. The card level is turned into
        /// a zero-based index, so level 1 reads the first stat link; when the level is past the
        /// link list, statData stays null.
        /// </summary>
        private void SetUnitStatInfoData()
        {
            if (_curSelectedCard < 0)
            {
                return;
            }

            CardData cardData = _unitCards[_curSelectedCard].cardData;

            int level = cardData.level - 1;
            TableCardData cardTableData = cardData.cardTableData;
            TableCardInfoControlData infoControlData = TableCardInfoControl.GetData(cardTableData.unitInfo);

            TableUnitData baseUnitData = TableUnit.GetData(infoControlData.baseDataUnit);
            TableUnitStatControlData statControlData = TableUnitStatControl.GetData(infoControlData.baseStat);
            TableUnitStatData statData = null;
            if (level < statControlData.statTableLinkList.Count)
            {
                statData = TableUnitStat.GetData(statControlData.statTableLinkList[level]);
            }

            _unitNameLabel.text = cardTableData.name;

            // Unit Stat Info UI 생성
            for (int i = 0; i < infoControlData.unitInfoList.Count; i++)
            {
                _unitStatInfoDic[i].gameObject.SetActive(true);
                //유닛의 경우 업그레이드는 없으니까 null
                _unitStatInfoDic[i].SetData(level, cardTableData, baseUnitData, statData, null, infoControlData, i);
                _unitStatInfoDic[i].SetInfoButtonActive(false);
            }

            // Hides the rows left over and repositions the grid afterward, so only active rows are
            // laid out.
            for (int i = infoControlData.unitInfoList.Count; i < _unitStatInfoDic.Count; i++)
            {
                _unitStatInfoDic[i].gameObject.SetActive(false);
            }

            _unitStatInfoGrid.Reposition();

            // Unit Skill Info UI 생성
            if (FENNODEXUtil.HasStringValue(cardTableData.skillIconlResourceName) == true)
            {
                _unitSkillInfoParent.SetActive(true);
                _skillIcon.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(cardTableData.skillIconRoute + cardTableData.skillIconlResourceName);
                _skillName.text = cardTableData.skillName;
                _skillDesc.text = cardTableData.skillDescription;
            }
            else
            {
                _unitSkillInfoParent.SetActive(false);
            }
        }

        /// <summary>
        /// Ignored while selection is locked. A newly chosen slot returns the previous card to its
        /// rest position, stores the card in the battle manager as the selected card and raises the
        /// new one 30 units over 0.1 seconds. The cost overlay width is the per-point width times
        /// the cost plus 23.2; with 40 per point and cost 4, that is 183.2, drawn as 183.
        /// </summary>
        public void SelectCard(int orderInDeck)
        {
            if (!_isChangeCardAble) { return; }

            if (_curSelectedCard != orderInDeck)
            {
                if (_curSelectedCard > -1)
                {
                    _unitCards[_curSelectedCard].transform.localPosition = Vector3.zero;
                }

                _curSelectedCard = orderInDeck;
                MonoSingleton<BattleController>.instance.battleManager.selectedCardData = _unitCards[_curSelectedCard].cardData;
                TweenPosition.Begin(_unitCards[_curSelectedCard].gameObject, 0.1f, Vector3.up * 30);
            }

            TableCardData cardTable = _unitCards[_curSelectedCard].cardData.cardTableData;
            float width = (_gaugeUnitSize * cardTable.summonCost);
            width += 23.2f;
            _selectedUnitSummonCost.spriteName = (cardTable.summonCost < 10) ? UNIT_SUMMON_COST_NORMAL_SPRITE : UNIT_SUMMON_COST_MAX_SPRITE;
            _selectedUnitSummonCost.width = (int)width;
            _selectedUnitSummonCost.gameObject.SetActive(true);

            // Locks selection until UpdateUserHand sees the input released.
            _isChangeCardAble = false;
        }

        /// <summary>
        /// Asks the deck for each slot's card, skips slots with none and rebinds a view only when
        /// its card differs under !=. The preview then shows the card at position handCardCount,
        /// the first one past the hand.
        /// </summary>
        private void ReorderHand()
        {
            //새로 뽑은 카드가 먼저 나온다
            for (int i = 0; i < _unitCards.Count; i++)
            {
                CardData card = _deckData.GetCardBySlotInOrderDeck(i);
                if (card == null) { continue; }

                if (_unitCards[i].cardData != _deckData.GetCardBySlotInOrderDeck(i))
                {
                    SetCardData(i, _deckData.GetCardBySlotInOrderDeck(i));
                }
            }

            //0번은 보드 위에 있으므로 다음 카드는 4번을 참조
            _nextCard.SetData(_deckData.GetCardBySlotInOrderDeck(InGameDeckData.handCardCount));
        }

        /// <summary>
        /// Whether a card can be summoned uses the integer mana, but the progress fill uses the
        /// float value. For example, cost 4 with 3.0 mana gives 0.75, shown as 0.25. The bounce
        /// plays only on a frame where mana changed and its integer part equals the cost exactly.
        /// </summary>
        private void CheckActivation(InGameHandCard card, float currentMana, bool isChangedMana)
        {
            int manaAmount = TableCard.GetSummonCost(card.cardData.tableNo);

            bool canSummon = (_curMana >= manaAmount);
            if (canSummon == true)
            {
                card.summonCard.SetColor(Color.white);
            }
            else
            {
                card.summonCard.SetColor(Color.gray);
            }
            card.summonCard.SetProgressParentActive(!canSummon);

            if (canSummon == false)
            {
                float percent = currentMana / manaAmount;
                percent = 1 - percent;
                card.summonCard.SetProgressValue(percent);
            }

            if (isChangedMana == true && (int)currentMana == manaAmount)
            {
                card.summonCard.SetBounceScaleDirection();
            }
        }

        /// <summary>
        /// Animates the filter gauge in three stages: it overshoots the target by 0.01 over 0.06
        /// seconds, dips to the target minus FILTER_GAUGE_DIRECTION_VALUE, then returns to the
        /// target, each stage lerping from the current fill. The last line snaps to the exact
        /// target.
        /// </summary>
        private IEnumerator FilterGuageDirection(float targetRatio)
        {
            float time = 0;
            float overValue = targetRatio + 0.01f;
            time = 0;
            const float overDirectionTime = 0.06F;
            while (time < overDirectionTime)
            {
                time += Time.deltaTime;
                _filterGauge.fillAmount = Mathf.Lerp(_filterGauge.fillAmount, overValue, time / overDirectionTime);
                yield return null;
            }

            float reboundValue = targetRatio - FILTER_GAUGE_DIRECTION_VALUE;
            time = 0;
            while (time < FILTER_GAUGE_DIRECTION_TIME)
            {
                time += Time.deltaTime;
                _filterGauge.fillAmount = Mathf.Lerp(_filterGauge.fillAmount, reboundValue, time / FILTER_GAUGE_DIRECTION_TIME);
                yield return null;
            }

            time = 0;
            while (time < FILTER_GAUGE_DIRECTION_TIME)
            {
                time += Time.deltaTime;
                _filterGauge.fillAmount = Mathf.Lerp(_filterGauge.fillAmount, targetRatio, time / FILTER_GAUGE_DIRECTION_TIME);
                yield return null;
            }

            _filterGauge.fillAmount = targetRatio;
        }

        /// <summary>
        /// After 0.5 seconds, reuses the first inactive object in the return-mana effect list, or
        /// creates and adds one if every object is active. It then shows the effect with its sound
        /// and hides it 0.5 seconds later.
        /// </summary>
        private IEnumerator ReturnManaAction()
        {
            yield return new WaitForSeconds(0.5f);
            GameObject effectObj = null;

            //상대가 소환할 때 사용한 마나를 돌려주는 이펙트
            for (int i = 0; i < _alliesReturnManaEffectObjList.Count; ++i)
            {
                if (_alliesReturnManaEffectObjList[i].activeInHierarchy == false)
                {
                    effectObj = _alliesReturnManaEffectObjList[i];
                    break;
                }
            }

            if (effectObj == null)
            {
                effectObj = ResourceLoader.CreatePrefab(PJConst.UI_RETURN_MANA_RESOURCE_PATH, _manaReturnParent);
                _alliesReturnManaEffectObjList.Add(effectObj);
            }

            effectObj.SetActive(true);
            QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", PJConst.RETURN_MANA_EFFECT_SOUND);

            yield return new WaitForSeconds(0.5f);
            effectObj.SetActive(false);
        }

        /// <summary>
        /// Runs each frame. The cooldown falls first, and the selection lock clears on input
        /// release before any card logic runs.
        /// </summary>
        protected override void UpdateUserHand()
        {
            _emoticonClickDelayTime -= Time.deltaTime;

            if (!_isChangeCardAble && Util.GetInputUp())
            {
                _isChangeCardAble = true;
            }

            // The battle manager's flag is cleared right after the coroutine starts, so each time
            // it is set, only one effect plays.
            if (MonoSingleton<BattleController>.instance.battleManager.IsAlliesManaReturnEffectOn == true)
            {
                StartCoroutine(ReturnManaAction());
                MonoSingleton<BattleController>.instance.battleManager.IsAlliesManaReturnEffectOn = false;
            }

            // The float mana drives the smooth main gauge, and the truncated integer drives the
            // label, change detection and affordability.
            float curMana = StorageBattle.instance.GetMyUserData().inGameUserData.mana;
            _curMana = (int)curMana;
            float manaPercent = curMana / _maxMana;

            _processGauge.fillAmount = manaPercent;

            bool isChangedMana = (_preMana != _curMana);
            if (isChangedMana)
            {
                _manaLabel.text = _curMana.ToString();
                _preMana = _curMana;

                manaPercent = _curMana / _maxMana;
                // Both the start and the stop use the coroutine's name, because Unity's
                // StopCoroutine by string stops only coroutines started by string; this keeps a
                // single animation driving the filter gauge.
                StopCoroutine("FilterGuageDirection");
                StartCoroutine("FilterGuageDirection", manaPercent);

                // The max-mana effect and label show from 10 mana up and hide below 10, toggled
                // only when the state flips.
                if (_curMana >= 10 && _isMaxManaOn == false)
                {
                    _isMaxManaOn = true;
                    _maxManaFX.gameObject.SetActive(true);
                    _maxManaLabel.gameObject.SetActive(true);
                }
                if (_curMana < 10 && _isMaxManaOn == true)
                {
                    _isMaxManaOn = false;
                    _maxManaFX.gameObject.SetActive(false);
                    _maxManaLabel.gameObject.SetActive(false);
                }
            }
            //카드 회색 및 활성화 체크
            var cardEnum = (IDictionaryEnumerator)_unitCards.GetEnumerator();
            while (cardEnum.MoveNext())
            {
                InGameHandCard card = (InGameHandCard)cardEnum.Value;

                CheckActivation(card, curMana, isChangedMana);
            }

            // Consumes the deck-changed flag and rebuilds the hand. If a card was selected, that
            // slot is treated as just summoned: it rises from 300 below, and the preview rises
            // from 250 below, both after a one-second delay. Then the selection, description and
            // cost overlay are cleared.
            if (_deckData.isDeckChanged == true)
            {
                _deckData.isDeckChanged = false;
                ReorderHand();

                //캐릭터 소환 후 뽑고 나서
                if (_curSelectedCard > -1)
                {
                    GameObject selectedCard = _unitCards[_curSelectedCard].gameObject;
                    selectedCard.transform.localPosition = Vector3.down * 300;
                    var tweener = TweenPosition.Begin(selectedCard, 0.2f, Vector3.zero);
                    tweener.delay = 1f;

                    _nextCard.transform.localPosition = Vector3.down * 250;
                    tweener = TweenPosition.Begin(_nextCard.gameObject, 0.3f, Vector3.zero);
                    tweener.delay = 1f;

                    _curSelectedCard = -1;

                    _cardDescription.gameObject.SetActive(false);
                    _selectedUnitSummonCost.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Returns the key of the first slot whose card has the same cardNo, or -1 when none
        /// matches.
        /// </summary>
        private int GetHandCardIndex(CardData cardData)
        {
            var enumerator = (IDictionaryEnumerator)_unitCards.GetEnumerator();
            InGameHandCard card = null;
            while (enumerator.MoveNext())
            {
                card = enumerator.Value as InGameHandCard;
                if (card.cardData.cardNo == cardData.cardNo)
                {
                    return (int)enumerator.Key;
                }
            }
            return -1;
        }

        /// <summary>
        /// Tweens the matching card back to its rest position over 0.2 seconds; it logs an error
        /// and does nothing if the card is not in the hand.
        /// </summary>
        public void SetCardPositionToZero(CardData selectCard)
        {
            int handCardIndex = GetHandCardIndex(selectCard);
            if (handCardIndex < 0)
            {
                QUADABEX.Debug.LogError("[NormalInGameUIUserHand] SetCardPositionToZero, handCardIndex < 0. Can't find card from hand.");
                return;
            }

            GameObject selectedCard = _unitCards[handCardIndex].gameObject;
            TweenPosition tweenPos = TweenPosition.Begin(selectedCard, 0.2f, Vector3.zero);
        }

        /// <summary>
        /// Deactivates the matching slot; ActiveAllCard brings it back.
        /// </summary>
        public void HideReservationCard(CardData reservationCardData)
        {
            int handCardIndex = GetHandCardIndex(reservationCardData);
            if (handCardIndex < 0)
            {
                QUADABEX.Debug.LogError("[NormalInGameUIUserHand] HideReservationCard, handCardIndex < 0. Can't find card from hand.");
                return;
            }
            _unitCards[handCardIndex].gameObject.SetActive(false);
        }

        /// <summary>
        /// Reactivates every slot, including any hidden by HideReservationCard.
        /// </summary>
        private void ActiveAllCard()
        {
            var enumerator = (IDictionaryEnumerator)_unitCards.GetEnumerator();
            InGameHandCard card = null;
            while (enumerator.MoveNext())
            {
                card = enumerator.Value as InGameHandCard;
                card.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Shows all cards again and marks the reserved card as selected, so the next deck change
        /// in UpdateUserHand animates that slot as summoned.
        /// </summary>
        public void ReservationSummon(CardData reservationCardData)
        {
            ActiveAllCard();

            int handCardIndex = GetHandCardIndex(reservationCardData);
            if (handCardIndex < 0)
            {
                QUADABEX.Debug.LogError("[NormalInGameUIUserHand] ReservationCancel, handCardIndex < 0. Can't find card from hand.");
                return;
            }
            _curSelectedCard = handCardIndex;
        }

        /// <summary>
        /// Shows all cards again, then drops the canceled card back into place: it starts 250 units
        /// above, at 0.7 scale and zero opacity, and over 0.25 seconds tweens to its rest position,
        /// full scale and alpha 1.
        /// </summary>
        public void ReservationCancel(CardData reservationCardData)
        {
            ActiveAllCard();

            int handCardIndex = GetHandCardIndex(reservationCardData);
            if (handCardIndex < 0)
            {
                QUADABEX.Debug.LogError("[NormalInGameUIUserHand] ReservationCancel, handCardIndex < 0. Can't find card from hand.");
                return;
            }

            InGameHandCard reservationCardUI = _unitCards[handCardIndex];
            GameObject selectedCard = reservationCardUI.gameObject;
            selectedCard.transform.localPosition = Vector3.up * 250;
            TweenPosition tweenPos = TweenPosition.Begin(selectedCard, RESERVATION_CANCEL_DIRECTION_TIME, Vector3.zero);
            reservationCardUI.summonCard.SetOpacity(0);
            TweenAlpha tweenAlpha = TweenAlpha.Begin(selectedCard, RESERVATION_CANCEL_DIRECTION_TIME, 1, 0);

            selectedCard.transform.localScale = Vector3.one * 0.7f;
            TweenScale tweenScale = TweenScale.Begin(selectedCard, RESERVATION_CANCEL_DIRECTION_TIME, Vector3.one);
        }

        /// <summary>
        /// Outside training mode, the button hides itself and nothing else happens. In training
        /// mode, a yes/no popup built from UI strings 404, 56 and 311 runs ExitBattle on yes.
        /// </summary>
        void SingleModeExitButtonClick()
        {
            if (StorageBattle.instance.battleMode != BattleModeType.Training)
            {
                _singleModeExitButton.gameObject.SetActive(false);
                return;
            }

            var popupMsg = TableUIString.GetUIString(404);
            var posi = TableUIString.GetUIString(56);
            var nega = TableUIString.GetUIString(311);
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, popupMsg, posi, nega, this.ExitBattle);
        }

        /// <summary>
        /// Destroys field summon objects, resets the pooled in-game unit list, clears the play mode
        /// and then loads the Lobby scene.
        /// </summary>
        void ExitBattle()
        {
            MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();
            GSingleton<ObjectPoolingManager>.instance.ResetIngameUnitObjectList();
            StorageBattle.instance.playMode = PlayMode.NONE;
            SceneChanger.ChangeScene(SceneList.Lobby, true);
        }
    }
}

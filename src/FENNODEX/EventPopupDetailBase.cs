/*
 * Shows one event quest's detail panel: a background, title, date range, a row of reward slots for
 * the tiers in the quest's linked detail chain, and a quest target widget with a claim button.
 * Initialize caches the child parts once. SetData looks up the event, quest and progress records,
 * and SetUI then fills the panel, calling Initialize itself if needed. A claim goes GetRewardClick
 * → optional confirmation → RequestRewardReceive, whose server callback plays effects and calls
 * SetData again so the panel redraws from updated progress. Clicks on a reward slot come back
 * through RewardIconClickAction to show a pack tooltip or a card popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 포인트 / 보상 ui
    /// </summary>
    public abstract class EventPopupDetailBase : MonoBehaviour
    {
        #region Define


        /// <summary>
        /// Keys into the child map built by TREE.GetChildList. Initialize indexes every one of
        /// these directly, so the prefab must provide a child for each key or the dictionary lookup
        /// throws.
        /// </summary>
        private enum Parts
        { 
            BGParent					= 0,
			  TitleLabel                = 1,
			  DurationLabel				= 2,
            RewardList                  = 10,
            BoosterPackDetailTooltipParent = 21,

            DefaultBackgroundObj        = 101,

           

            QuestTargetTypeParent       = 1000,
		}

        #endregion


        #region Vars

        
        /// <summary>
        /// Child objects of this popup, keyed by the Parts values; subclasses reach them through
        /// the parts property.
        /// </summary>
        private Dictionary<int, GameObject> _parts;
        private UITexture _bgTexture;
        private UILabel _titleLabel;
        private UILabel _durationLabel;
        private GameObject _rewardListParent;
        /// <summary>
        /// Reward slots in ascending child-key order; slot i shows the i-th usable entry of the
        /// detail chain in SetUI.
        /// </summary>
        private List<EventPopupDetailRewardObject> _eventPopupDetailRewardObjectList = new List<EventPopupDetailRewardObject>();
        private Transform _boosterPackDetailInfoTooltipParent;
        private GameObject _questTargetTypeParent;
        private GameObject _defaultBG;

        /// <summary>
        /// Quest target widgets keyed by the integer value of a QuestTargetType; SetUI shows only
        /// the one that matches the quest's target type.
        /// </summary>
        private Dictionary<int, EventPopupQuestTargetBase> _eventPopupQuestTargetBaseDictionary;
        private EventPopupQuestTargetBase _currentEventQuestTarget;
        private BoosterPackDetailInfoTooltip _boosterPackDetailInfoTooltip;

        /// <summary>
        /// The records SetData looks up: the event entry, its event quest table row, the linked
        /// quest table row and the player's stored progress for that quest.
        /// </summary>
        private EventData _eventQuestData;
        private TableEventQuestData _eventQuestTableData;
        private TableQuestData _questTableData;
        private AchievementData _progressQuestData;

        /// <summary>
        /// Added in Initialize and reused for pack reward presentation after each claim.
        /// </summary>
        private ProductDirectingComponent _productDirectingComponent;

        private string _eventTitle = string.Empty;



        /// <summary>
        /// Slot index of the tier the player is currently on, set in SetUI. While it is -1 or out
        /// of range, GetCurrRewardEffectPosition falls back to this popup's own position.
        /// </summary>
        private int _currEventQuestDetailOrder = -1;

        /// <summary>
        /// Makes Initialize run its setup only once, so repeated calls through SetUI create no
        /// second tooltip and no second ProductDirectingComponent.
        /// </summary>
        private bool _isInitialize;

        #endregion

        protected Dictionary<int, GameObject> parts
        {
            get { return _parts;}
        }

        protected EventPopupQuestTargetBase currentEventQuestTarget
        {
            get { return _currentEventQuestTarget; }
        }


        /// <summary>
        /// One-time setup, virtual so subclasses can extend it. SetUI calls it before every redraw,
        /// so callers do not need to call it first.
        /// </summary>
        public virtual void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }


             _parts = TREE.GetChildList<GameObject>(this.gameObject);

            _bgTexture = _parts[(int)Parts.BGParent].GetComponent<UITexture>();
            _defaultBG = _parts[(int)Parts.DefaultBackgroundObj];
            

            _titleLabel = _parts[(int)Parts.TitleLabel].GetComponent<UILabel>();
            _durationLabel = _parts[(int)Parts.DurationLabel].GetComponent<UILabel>();
            _rewardListParent = _parts[(int)Parts.RewardList];
            _boosterPackDetailInfoTooltipParent = _parts[(int)Parts.BoosterPackDetailTooltipParent].transform;
            // The tooltip parent starts hidden; its own UIButton is wired below to close the
            // tooltip when clicked.
            _boosterPackDetailInfoTooltipParent.gameObject.SetActive(false);
            // The tooltip prefab is created once under that parent and shifted 100 units left of
            // it. RewardIconClickAction later moves the parent, not the tooltip.
            _boosterPackDetailInfoTooltip = ResourceLoader.CreatePrefab("UIPrefab/BoosterPackDetailInfoTooltip", _boosterPackDetailInfoTooltipParent, false).GetComponent<BoosterPackDetailInfoTooltip>();
            _boosterPackDetailInfoTooltip.transform.localPosition = new Vector3(-100f, 0f, 0f);
            EventDelegate.Add(_boosterPackDetailInfoTooltipParent.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.ClosePackDetailTooltip));

            _questTargetTypeParent = _parts[(int)Parts.QuestTargetTypeParent];

			if (_rewardListParent != null)
			{
				Dictionary<int, EventPopupDetailRewardObject> unsortedDic = TREE.GetChildList<EventPopupDetailRewardObject>(_rewardListParent);
				// Copying into a SortedDictionary orders the slots by child key, so keys 3, 1, 2
				// become slots 1, 2, 3. The order set by the keys is therefore the order in which
				// tiers are filled.
				SortedDictionary<int, EventPopupDetailRewardObject> sortedDic = new SortedDictionary<int, EventPopupDetailRewardObject>(unsortedDic);

                IDictionaryEnumerator dicEnumerator = (IDictionaryEnumerator)sortedDic.GetEnumerator();
                EventPopupDetailRewardObject tempEventPopupDetailRewardObject = null;

                while (dicEnumerator.MoveNext())
                {
                    tempEventPopupDetailRewardObject = dicEnumerator.Value as EventPopupDetailRewardObject;
                    // Each slot is initialized here once, before SetUI calls its SetData.
                    tempEventPopupDetailRewardObject.Initialize();
                    _eventPopupDetailRewardObjectList.Add(tempEventPopupDetailRewardObject);
                }

            }


            if (_questTargetTypeParent != null)
            {
                // Every target widget is initialized up front, even though SetUI shows at most one
                // of them.
                _eventPopupQuestTargetBaseDictionary = TREE.GetChildList<EventPopupQuestTargetBase>(_questTargetTypeParent);

                IDictionaryEnumerator dicEnumerator = (IDictionaryEnumerator)_eventPopupQuestTargetBaseDictionary.GetEnumerator();
                EventPopupQuestTargetBase tempEventPopupQuestTargetBase = null;

                while (dicEnumerator.MoveNext())
                {
                    tempEventPopupQuestTargetBase = dicEnumerator.Value as EventPopupQuestTargetBase;
                    tempEventPopupQuestTargetBase.Initialize();
                }


            }

            // The initialize guard ensures this component is added to the popup's GameObject only
            // once.
            _productDirectingComponent = this.gameObject.AddComponent<ProductDirectingComponent>();

            _isInitialize = true;
                
        }


        /// <summary>
        /// Entry point for showing an event, and also called again from the reward callback to
        /// redraw after a claim. A null event is logged and leaves the panel unchanged.
        /// </summary>
        public virtual void SetData(EventData eventQuestData)
        {
            if (eventQuestData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupDetailBase] SetData, eventQuestData is null...");
                return;
            }


            _eventQuestData = eventQuestData;
            // Lookup chain: the event's increase → event quest row → questTableLink → quest row →
            // quest no → player progress. The rows are used without null checks, so each lookup
            // must find a row.
            _eventQuestTableData = TableEventQuest.GetData(eventQuestData.increase);
            _questTableData = TableQuest.GetData(_eventQuestTableData.questTableLink);

            _progressQuestData = GSingleton<StorageUser>.instance.GetQuestData(_questTableData.no);

            _eventTitle = _eventQuestTableData.eventTitleName;

            SetUI();

            // Closing the pack tooltip after the redraw keeps a tooltip opened for the old state
            // from staying on screen.
            ClosePackDetailTooltip();
        }


        protected virtual void SetUI()
        {

            // Runs the one-time setup, so any path that reaches SetUI first still finds the cached
            // parts.
            Initialize();


            if (_bgTexture != null)
            {
                // The background path is the route string followed by the file name. If that
                // texture fails to load, the texture object is hidden and the default background
                // is shown instead.
                string bgImage = _eventQuestTableData.eventImageRoute + _eventQuestTableData.eventBackGround;
                Texture bgTexture = ResourceLoader.LoadResource<Texture>(bgImage);

                if (bgTexture != null)
                {
                    _bgTexture.mainTexture = bgTexture;
                    _bgTexture.gameObject.SetActive(true);
                    
                }
                else
                {
                    _bgTexture.gameObject.SetActive(false);
                }

                if (_defaultBG != null)
                {
                    _defaultBG.SetActive(bgTexture == null);

                }
            }

            if (_titleLabel != null)
            {
                _titleLabel.text = _eventTitle;
            }

            if (_durationLabel != null)
            {
                // Start and end are Unix times, converted to DateTime before being formatted as a
                // range.
                _durationLabel.text = FENNODEXUtil.GetDateTermString(Util.ConvertUnixTimeToDateTime(_eventQuestData.startTime), Util.ConvertUnixTimeToDateTime(_eventQuestData.endTime));
            }
			  


            //Quest 번호는 연결되어 나오는 순서대로 번호가 증가, 디테일은 큰 틀에서 보상의 단을 나눈 것이다.


            int currentQuestDetailTableNo = _progressQuestData.detailTableNo;

            

            // Walks the quest's detail chain from beginDetailNo along questLinkTableNo, giving one
            // reward slot to each usable entry. It stops when the table has no row for the next
            // number or when the slots run out.
            if (_eventPopupDetailRewardObjectList.Count > 0)
            {
                EventPopupDetailRewardObject tempEventPopupDetailRewardObject = null;

                int rewardObjectIndex = 0;

                TableQuestDetailData tempQuestDetailTableData = null;
                int tempQuestDetailTableNo = _questTableData.beginDetailNo;

                //이걸로 while문 돌 때 리스트 중 현재 진행한 스테이지에 액션을 넣는다

                bool isReceived = false;
                bool isProgress = false;

                // The walk ends when TableQuestDetail.GetData returns null; that is how the end of
                // the chain is detected.
                while ((tempQuestDetailTableData = TableQuestDetail.GetData(tempQuestDetailTableNo)) != null)
                {


                    // If the chain has more entries than there are slots, the extra tiers are not
                    // shown.
                    if (rewardObjectIndex >= _eventPopupDetailRewardObjectList.Count)
                    {
                        break;
                    }


                    // An entry with no item code or no reward count is logged and skipped. The
                    // chain advances but rewardObjectIndex does not, so the next entry takes the
                    // same slot.
                    if (tempQuestDetailTableData.itemCodeList.Count <= 0)
                    {
                        QUADABEX.Debug.LogError("[EventPopupDetailBase] SetUI, tempQuestDetailTableData.itemCodeList.Count <= 0");
                        tempQuestDetailTableNo = tempQuestDetailTableData.questLinkTableNo;
                        continue;
                    }

                    if (tempQuestDetailTableData.questRewardCountList.Count <= 0)
                    {
                        QUADABEX.Debug.LogError("[EventPopupDetailBase] SetUI, tempQuestDetailTableData.questRewardCountList.Count <= 0");
                        tempQuestDetailTableNo = tempQuestDetailTableData.questLinkTableNo;
                        continue;
                    }


                    //이전 잠금일 때는 
                    if (tempQuestDetailTableNo < currentQuestDetailTableNo)
                    {
                        // The slot state comes from comparing table numbers, which relies on
                        // detail numbers rising along the chain. Example: chain 101→102→103 with
                        // progress at 102, not yet complete, gives slot 0 received, slot 1 in
                        // progress and unclaimed, and slot 2 locked.
                        isReceived = true;
                        isProgress = false;

                    }
                    else if (tempQuestDetailTableNo == currentQuestDetailTableNo)
                    {
                        // On the current tier, the slot shows as received only once the stored
                        // progress is complete. Its slot index is kept so claim effects start
                        // there.
                        isReceived = _progressQuestData.isComplete;
                        isProgress = true;
                        _currEventQuestDetailOrder = rewardObjectIndex;
                    }
                    else //미래 잠금일 때
                    {
                        isReceived = false;
                        isProgress = false;
                    }
                   


					 

					//디테일 SetData에 디테일테이블번호 / 아이템코드 / 보상개수 / isProgress / isReceived / descriptionimage 를 넣어서 ui 세팅한다.

					
                    tempEventPopupDetailRewardObject = _eventPopupDetailRewardObjectList[rewardObjectIndex];

                    // Only the first image, item code and reward count of the entry are shown,
                    // even if those lists hold more.
                    string questDetailImageFullPath = tempQuestDetailTableData.imageRoute + tempQuestDetailTableData.itemImageNameList[0];
                    tempEventPopupDetailRewardObject.SetData(questDetailImageFullPath, tempQuestDetailTableData.itemCodeList[0], tempQuestDetailTableData.questRewardCountList[0], isProgress, isReceived, _eventQuestTableData.eventDescriptionImage);

                    if (tempQuestDetailTableData.imageStringColorList.Count > 0)
                    {
                        Color textOutLineColor =new Color();
                        // The first color entry is parsed as an HTML color string and used both
                        // for the name outline and for its background. With no color entry, the
                        // item name is hidden instead.
                        ColorUtility.TryParseHtmlString(tempQuestDetailTableData.imageStringColorList[0], out textOutLineColor);
                        tempEventPopupDetailRewardObject.SetItemNameOutLineColor(textOutLineColor, textOutLineColor);
                    }
                    else
                    {
                        tempEventPopupDetailRewardObject.ActivateItemName(false);
                    }

                    // Slot clicks come back to RewardIconClickAction together with the clicked
                    // slot.
                    tempEventPopupDetailRewardObject.SetPrefabAction(RewardIconClickAction);

					   
					   //다음 연산
                        
                    tempQuestDetailTableNo = tempQuestDetailTableData.questLinkTableNo;

                    rewardObjectIndex++;


                }


                //while문으로 돌면서 넘어가지 못한 오브젝트를 꺼버릴 예정
                for (int i = rewardObjectIndex; i < _eventPopupDetailRewardObjectList.Count; ++i)
                {
                    // Slots past the last filled one are hidden. For example, 5 slots with a
                    // 3-entry chain hide slots 3 and 4.
                    tempEventPopupDetailRewardObject = _eventPopupDetailRewardObjectList[i];
                    tempEventPopupDetailRewardObject.gameObject.SetActive(false);
                }

                
                
            }


            // This is only set when the prefab had a quest target parent. All widgets are hidden
            // first, so only the one for this quest's target type ends up visible.
            if (_eventPopupQuestTargetBaseDictionary != null)
            {
                int currentQuestDetailTableNoSrcFromQuest = _progressQuestData.detailTableNo;

                // The widget is driven by the current tier's detail row, while the slots cover the
                // whole chain.
                TableQuestDetailData currentQuestDetailTableData = TableQuestDetail.GetData(currentQuestDetailTableNoSrcFromQuest);

                this.SetActiveAllEventPopupQuestTargetBase(false);

                if (currentQuestDetailTableData != null)
                {
                    _currentEventQuestTarget = this.GetEventPopupQuestTargetBase(_questTableData.questTargetType);

                    if (_currentEventQuestTarget != null)
                    {
                        _currentEventQuestTarget.gameObject.SetActive(true);
                        _currentEventQuestTarget.SetData(currentQuestDetailTableData, _progressQuestData);
                        // The widget's receive button leads into GetRewardClick.
                        _currentEventQuestTarget.SetReceiveClickAction(GetRewardClick);
                    }
                    else
                    {
                        // Logs the current detail number when no widget exists for the quest's
                        // target type.
                        QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupDetailBase] SetUI, currentEventQuestTarget is null. currentQuestDetailTableNo= ", currentQuestDetailTableNo);
                    }
                }
                else
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupDetailBase] SetUI, currentQuestDetailTableData is null. currentQuestDetailTableNo= ", currentQuestDetailTableNo);
                }

            }

        }


        /// <summary>
        /// A pack opens the tooltip next to the clicked button, and a card opens the card info
        /// popup. Any other reward type does nothing.
        /// </summary>
        private void RewardIconClickAction(EventPopupDetailRewardObject eventPopupDetailRewardObject)
        {
            if (FENNODEXUtil.IsPack(eventPopupDetailRewardObject.shopItemTableData.wealthType))
            {
                LadderTier tier = GSingleton<StorageUser>.instance.userData.tier;

                // The tooltip uses the player's ladder tier unless the shop item sets a fixed tier
                // of its own.
                if (eventPopupDetailRewardObject.shopItemTableData.itemFixedTier != LadderTier.NONE)
                {
                    tier = eventPopupDetailRewardObject.shopItemTableData.itemFixedTier;
                }

                _boosterPackDetailInfoTooltip.SetData(eventPopupDetailRewardObject.shopItemTableData.no, tier);
                _boosterPackDetailInfoTooltipParent.gameObject.SetActive(true);

                Vector3 screenPoint = UICamera.mainCamera.WorldToScreenPoint(UIButton.current.transform.position);
                Vector3 toolTipWorldPos = UIButton.current.transform.position;
                // If the button is on the right half of the screen, the tooltip moves left by a
                // third of the screen width in screen space. For example, a width of 1920 and a
                // button at x 1500 put it at x 860. Otherwise it sits on the button.
                if (screenPoint.x > Screen.width / 2)
                {
                    toolTipWorldPos = UICamera.mainCamera.ScreenToWorldPoint(screenPoint + Vector3.left * (Screen.width / 3f));
                }
                _boosterPackDetailInfoTooltipParent.transform.position = toolTipWorldPos;
            }
            else if (eventPopupDetailRewardObject.shopItemTableData.wealthType == WealthType.Card)
            {
                UserCardInfoPopup userCardInfoPopup = QUADABEX.PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopupWithoutButton);
                userCardInfoPopup.OpenPopup(true, false, true);

                // A CardData for display is built from the shop item's wealthValue and fixed
                // values, not looked up from the player's cards.
                CardData cardData = new CardData(0, eventPopupDetailRewardObject.shopItemTableData.wealthValue, 1 ,1,0);
                userCardInfoPopup.SetData(cardData, DeckInfoItem.CardInfoItemType.kInfo);
            }
        }

        private void ClosePackDetailTooltip()
        {
            _boosterPackDetailInfoTooltipParent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Claim effects start from the current tier's slot; if no valid slot was recorded, they
        /// start from this popup.
        /// </summary>
        private Vector3 GetCurrRewardEffectPosition()
        {
            if (_currEventQuestDetailOrder >= 0 && _currEventQuestDetailOrder < _eventPopupDetailRewardObjectList.Count)
            {
                return _eventPopupDetailRewardObjectList[_currEventQuestDetailOrder].transform.position;
            }
            return this.transform.position;
        }


        /// <summary>
        /// Claim handler. It returns silently when there is no progress data, when the reward is
        /// already claimed, or when the stored count is below what the current detail row requires.
        /// </summary>
        private void GetRewardClick()
        {
            if (_progressQuestData == null)
            {
                return;
            }

            if (_progressQuestData.isComplete)
            {
                return;
            }




            // Example: if a detail needs 5 and the count is 4, the handler returns here; a count
            // of 5 or more goes on.
            if (_progressQuestData.count < TableQuestDetail.GetQuestCount(_progressQuestData.detailTableNo))
            {
                return;
            }



            // Flags for a reward the player may not be able to hold: gold already at its limit, or
            // a card already at its maximum count. A non-zero message number makes the player
            // confirm the claim first.
            bool isCandyOverLimit = false;
            bool isCardOverLimit = false;

            int messageUIStringNum = 0;

            TableQuestDetailData tempQuestDetailTableData = TableQuestDetail.GetData(_progressQuestData.detailTableNo);

            TableShopItemData tableShopItemData = TableShopItem.GetData(tempQuestDetailTableData.itemCodeList[0]);
            // Looked up for every reward type but only used for card rewards. It is null when the
            // player does not own the card, and then the card is not treated as over the limit.
            CardData cardData = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(tableShopItemData.wealthValue);

            if (tableShopItemData.wealthType == WealthType.Gold)
            {
                isCandyOverLimit = FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Gold), 0);
            }

            if (tableShopItemData.wealthType == WealthType.Card)
            {
                if (cardData != null)
                {
                    isCardOverLimit = FENNODEXUtil.GetRemainingCardCountToMaximum(cardData) <= 0;
                }
            }

            // Chooses which UI string the confirm popup shows. With neither flag set, the number
            // stays 0 and the request is sent directly.
            if (isCandyOverLimit && isCardOverLimit)
            {
                messageUIStringNum = 996;
            }
            else if (isCandyOverLimit)
            {
                messageUIStringNum = 787;
            }
            else if (isCardOverLimit)
            {
                messageUIStringNum = 995;
            }

            if (messageUIStringNum > 0)
            {
                // The confirm action sends the request; the other button has no action.
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), TableUIString.GetUIString(messageUIStringNum),
                    string.Empty, () => { RequestRewardReceive(); }, string.Empty, null);
            }
            else
            {
                RequestRewardReceive();
            }


        }



        /// <summary>
        /// Asks the server for this quest's reward; everything after the response runs in the
        /// callback.
        /// </summary>
        private void RequestRewardReceive()
        {
            

            GSingleton<GameInfoNetManager>.instance.RequestQuestReward(_progressQuestData.tableNo,
                (shopItemTableData, shopItemNoList, productDataList, productDataListFromPack) =>
                {
                    // Pack rewards go through the directing component, which refreshes the fixed
                    // UI when it finishes.
                    if (FENNODEXUtil.IsPack(shopItemTableData.wealthType))
                    {
                        ProductDirectingComponent.PackDirectingAdditionalData additionalData = new ProductDirectingComponent.PackDirectingAdditionalData(shopItemTableData.imageName, shopItemTableData.soundName, false, true, shopItemNoList, null);

                        _productDirectingComponent.StartDirecting(0, productDataList, productDataListFromPack, Vector3.zero, 
                            () => {
                                MonoSingleton<FixedUI>.instance.UpdateUIData();
                            }, additionalData);
                    }
                    else
                    {




                        switch (shopItemTableData.wealthType)
                        {
                            case QUADABEX.WealthType.Gold:
                                // The currency effect starts from the claimed tier's slot, or from
                                // this popup when that tier has no slot.
                                QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kGold, GetCurrRewardEffectPosition());
                                break;
                            case QUADABEX.WealthType.Candy:
                                QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kCandy, GetCurrRewardEffectPosition());
                                break;
                            case QUADABEX.WealthType.Card:
                                // A card reward gets the card popup, plus a possible gold
                                // follow-up, from the granted product list.
                                GetRewardCardTypeAction(productDataList);
                                break;
                        }


                    }

                    QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound");


                    // Redraws the panel from the updated storage. The effect positions above are
                    // read before this, so they still use the slot of the tier that was just
                    // claimed.
                    SetData(_eventQuestData);
                });
        }



        

        /// <summary>
        /// Scans the granted products; if several share a type, the last one's values win. A card
        /// count above 0 opens the special get popup for that card. Any gold shows a toast naming
        /// the card and plays a gold effect.
        /// </summary>
        private void GetRewardCardTypeAction(List<ProductData> products)
        {
            ProductData tempProductData = null;

            int cardNumber = 0;
            int cardGetCount = 0;
            int candySendCount = 0;

            for (int i = 0; i < products.Count; i++)
            {
                tempProductData = products[i];
                switch ((WealthType)tempProductData.wealthType)
                {
                    case WealthType.Card:
                        cardNumber = (int)tempProductData.subValue;
                        cardGetCount = tempProductData.deltaQuantity;

                        break;
                    case WealthType.Gold:
                        candySendCount = tempProductData.deltaQuantity;
                        break;
                }
            }


            if (cardGetCount > 0)
            {
                ShopGetSpecialPopup shopGetSpecialPopup = QUADABEX.PopupBase.GetPopup<ShopGetSpecialPopup>(UIPopupNo.kShopGetSpecialPopup);
                shopGetSpecialPopup.OpenPopup(true, false);
                shopGetSpecialPopup.SetData(cardNumber, TableUIString.GetUIString(983));
            }
            if (candySendCount > 0)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(997), TableCard.GetName(cardNumber), 1), 0.75f, 0f);

                QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kGold, GetCurrRewardEffectPosition());

            }


        }


        /// <summary>
        /// Shows or hides every quest target widget; it logs and does nothing when there are none.
        /// </summary>
        private void SetActiveAllEventPopupQuestTargetBase(bool isActive)
        {
            if (_eventPopupQuestTargetBaseDictionary == null)
            {
                QUADABEX.Debug.LogError("[EventPopupDetailBase] SetActiveAllEventPopupQuestTargetBase, _eventPopupQuestTargetBaseDictionary is null");
                return;
            }

            IDictionaryEnumerator dicEnumerator = (IDictionaryEnumerator)_eventPopupQuestTargetBaseDictionary.GetEnumerator();
            EventPopupQuestTargetBase tempEventPopupQuestTargetBase = null;

            while (dicEnumerator.MoveNext())
            {
                tempEventPopupQuestTargetBase = dicEnumerator.Value as EventPopupQuestTargetBase;
                tempEventPopupQuestTargetBase.gameObject.SetActive(isActive);
            }
        }



        /// <summary>
        /// Looks up a widget by the target type's integer value. It returns null when no widgets
        /// were found or none uses that key.
        /// </summary>
        private EventPopupQuestTargetBase GetEventPopupQuestTargetBase(QUADABEX.QuestTargetType questTargetType)
        {

            int dicKey = (int)questTargetType;

            if (_eventPopupQuestTargetBaseDictionary == null)
            {
                return null;
            }


            if (!_eventPopupQuestTargetBaseDictionary.ContainsKey(dicKey))
            {
                return null;
            }

            return _eventPopupQuestTargetBaseDictionary[dicKey];

        }

    }
}

/*
 * Runs the after-battle card pick for plunder modes: SetData fills the card slots, starts a
 * countdown driven by Update, and starts a coroutine that reads the battle manager's plunder
 * selection data every 0.2 seconds. A player click only sends a request to the server, and slots
 * are highlighted from the server's data as the coroutine reads it. When the countdown reaches
 * zero, OnSelectComplete sends the final pick with Selected set to true. Once the server data
 * reports completion, the view either closes (table number 0) or opens the result popup, whose
 * coroutine reveals card and gold results in timed stages. OnInitialize must run before SetData,
 * because it caches every part and slot that SetData uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public class InGameUIPlunderSelect : InGameUIBase
	{
		private const string SUMMON_CARD_PREFAB = "UIUnitCard/SummonCard";

		/// <summary>
		/// Values are keys into the dictionary built by TREE.GetChildList in OnInitialize, so
		/// WinView through BlockObj are 1 to 5 and ResultPopup is 11; each key must exist there or
		/// the indexer throws.
		/// </summary>
		enum Parts
		{
			WinView = 1,
			LoseView,
			RemaningTimeLabel,
			CardListTrans,
			BlockObj,

			ResultPopup = 11,
		}
		Dictionary<int, GameObject> _parts;
		GameObject _winView;
		GameObject _loseView;
		UILabel _remaningTime;
		Transform _cardListTrans;
		GameObject _block;

		List<CardData> _plunderCardDataList;         // 약탈결과
		List<PlunderInfoItem> _plunderCardList;      // 카드 정보들
		/// <summary>
		/// Maps each card's originTableNo to the capped count worked out in SetCardListItem;
		/// SetResultData reads it back when the result popup opens.
		/// </summary>
		Dictionary<int, int> _plunderCardQtyList;    // 카드 약탈 가능 수량
		BattleTimer _selectTimer = new BattleTimer();

		BattleModeType _battleMode;
		bool _isWin;
		bool _isSelectComplete;
		System.Action _endCallBack;

		/// <summary>
		/// Zero means no card is highlighted; set from server data in SettingSelectCardItem and
		/// reset to zero by OnSelectComplete.
		/// </summary>
		private int _selectCardTableNo;
		private bool _isTimerOn;
		/// <summary>
		/// Last value returned by UpdateTimer, so the label is rebuilt only when that value
		/// changes, not on every frame.
		/// </summary>
		private long _prevTime;

		void Update()
		{
			if (_isTimerOn == false) return;

			long totalLeftTimeMilliseconds;
			long currentTime = _selectTimer.UpdateTimer(out totalLeftTimeMilliseconds, true);
			if (_prevTime != currentTime)
			{
				double leftTime = _selectTimer.leftTimeSecond;
				_prevTime = currentTime;

				// Clamps negative time to zero so the label never shows a negative count.
				if (leftTime < 0)
				{
					leftTime = 0;
				}

				_remaningTime.text = string.Format(TableUIString.GetUIString((int)TableUIStringIndex.HMS_Left_Time_Prefix), (int)leftTime);

				// Turns the timer off before calling OnSelectComplete so this branch fires once;
				// OnSelectComplete also guards itself with _isSelectComplete.
				if ((int)leftTime <= 0)
				{
					_isTimerOn = false;
					OnSelectComplete();
				}
			}
		}        

		/// <summary>
		/// 0.2초 마다 서버에서 받은 카드 선택 데이터를 확인
		/// </summary>
		/// <returns></returns>
		IEnumerator UpdateSelectData()
		{
            while (true)
            {		
				// Applies the server's current pick on every poll; SettingSelectCardItem ignores
				// zero and unchanged values, so repeated polls cost little.
				SettingSelectCardItem(((MultiBattleManager)QUADABEX.MonoSingleton<BattleController>.instance.battleManager).plunderSelectData.selectCardTableNo);
				if (((MultiBattleManager)QUADABEX.MonoSingleton<BattleController>.instance.battleManager).plunderSelectData.isSelectComplete)
				{
					_isSelectComplete = true;
					int qty = ((MultiBattleManager)QUADABEX.MonoSingleton<BattleController>.instance.battleManager).plunderSelectData.cardQty;
					int exchangeGold = ((MultiBattleManager)QUADABEX.MonoSingleton<BattleController>.instance.battleManager).plunderSelectData.exchangeGold;

					// With nothing selected, marks card data for refresh and closes the view
					// without showing a result popup.
					if (_selectCardTableNo == 0)
					{
						GSingleton<StorageUser>.instance.isUpdateCardData = true;
						CloseView();
						break;
					}
					CardData currentCardData = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(_selectCardTableNo);
					// If the user has no CardData for this origin table number, one is built from
					// the selected table number and the server quantity so the popup has a card to
					// show.
					if(currentCardData == null)
					{
						currentCardData = new CardData(0, _selectCardTableNo, 1, qty);
					}

					GSingleton<StorageUser>.instance.isUpdateCardData = true;

					OpenResultPopup(currentCardData, qty, exchangeGold, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Gold));
					break;
				}

				// Poll interval; the loop ends only through the two breaks above or when CloseView
				// stops all coroutines.
				yield return new WaitForSeconds(0.2f);
			}
		}
 
		protected override void OnInitialize()
		{
			_parts = TREE.GetChildList<GameObject>(gameObject);
			_winView = _parts[(int)Parts.WinView];
			_loseView = _parts[(int)Parts.LoseView];
			_remaningTime = _parts[(int)Parts.RemaningTimeLabel].GetComponent<UILabel>();
			_cardListTrans = _parts[(int)Parts.CardListTrans].transform;
			_block = _parts[(int)Parts.BlockObj];

			_plunderCardDataList = null;
			_plunderCardList = new List<PlunderInfoItem>();

			// One PlunderInfoItem per child of the card list, in child order; SetCardListItem
			// pairs slot i with _plunderCardDataList[i].
			for (int i = 0; i < _cardListTrans.childCount; i++)
			{
				_plunderCardList.Add(_cardListTrans.GetChild(i).GetComponent<PlunderInfoItem>());
			}

			_resultPopup = _parts[(int)Parts.ResultPopup];
            _resultPopup.SetActive(false);
			_resultParts = TREE.GetChildList<GameObject>(_resultPopup);
			_resultWinView = _resultParts[(int)ResultParts.WinView];
			_resultLoseView = _resultParts[(int)ResultParts.LoseView];
			_resultCardInfoParent = _resultParts[(int)ResultParts.CardInfoParent].transform;
			_resultGoldInfoParent = _resultParts[(int)ResultParts.GoldInfoParent].transform;
			_resultCardInfoGauge = _resultCardInfoParent.GetComponentInChildren<CardInfoGauge>();
			_resultGoldInfoBar = _resultGoldInfoParent.GetComponentInChildren<WealthInfoBar>();
			_resultCardInfoWidget = _resultCardInfoGauge.GetComponent<UIWidget>();
			_resultGoldInfoWidget = _resultGoldInfoBar.GetComponent<UIWidget>();
			_resultUnitName = _resultParts[(int)ResultParts.UnitName].GetComponent<UILabel>();
			_resultCardTier = _resultParts[(int)ResultParts.CardTier].GetComponent<UILabel>();
			_resultPlunderDataInfo = _resultParts[(int)ResultParts.PlunderDataInfo].GetComponent<UILabel>();
			_resultMaxLabel = _resultParts[(int)ResultParts.MaxLabel].GetComponent<UILabel>();
			_resultOkBtn = _resultParts[(int)ResultParts.OK].GetComponent<UIButton>();
			// The OK button ends the whole screen, not just the popup.
			EventDelegate.Add(_resultOkBtn.onClick, CloseView);
			_summonCardParent = _resultParts[(int)ResultParts.SummonCardParent];
			_quantityLabel = _summonCardParent.GetComponentInChildren<UILabel>();
			
			// The summon card is created once here and reused by every result shown.
			GameObject cardPrefab = ResourceLoader.CreatePrefab(SUMMON_CARD_PREFAB, _summonCardParent.transform, false);
			_inGameCard = cardPrefab.GetComponent<InGameCard>();
		}

        #region Public Methods. _________________________________________________________________________________

        public void OpenView()
		{
			gameObject.SetActive(true);
		}

		public void SetData(double endCheckTime, BattleModeType battleMode, bool isWin, List<CardData> cardList, System.Action endCallBack)
		{
			_battleMode = battleMode;
			_isWin = isWin;
			_plunderCardDataList = cardList;
			_endCallBack = endCallBack;

			_winView.SetActive(_isWin);
			_loseView.SetActive(!_isWin);

			SetCardListItem();

			// 질 경우 선택 자체를 막음.
			_block.SetActive(!isWin);


			System.DateTime tick1970 = new System.DateTime(1970, 1, 1);
			// DateTime ticks are 100-nanosecond units, so subtracting the 1970 tick count and
			// dividing by 10000 gives milliseconds since 1970, shifted by the server tick gap; for
			// example 10,000,000 ticks become 1000 ms.
			long myTick = (long)((System.DateTime.UtcNow.Ticks + QUADABEX.MonoSingleton<BattleController>.instance.battleManager.battleTimer.serverTickGap) - tick1970.Ticks) / 10000;
			_selectTimer.MakeServerGapTime(myTick);
			// Adds 2000 to the end time and 2 to the select time from the table before the
			// countdown starts.
			_selectTimer.StartTimer((long)endCheckTime + 2000, TableInitTable.GetPlunderModeCardSelectTime(1) + 2f);
			_isTimerOn = true;

			// Started by name and stopped by StopAllCoroutines in CloseView.
			StartCoroutine("UpdateSelectData");
		}

		/// <summary>
		/// 카드리스트
		/// </summary>
		private void SetCardListItem()
		{
			// Chooses the stage control row by plunder mode and user tier; for any other mode, or
			// for a null card list, it returns and leaves every slot unset.
			TableStageControlData tableStageControlData = null;
			switch (_battleMode)
			{
				case BattleModeType.PlunderNormal:
					tableStageControlData = TableStageControl.GetData(TableStage.GetPlunderNormalSetting((int)GSingleton<StorageUser>.instance.userData.tier));
					break;
				case BattleModeType.PlunderHard:
					tableStageControlData = TableStageControl.GetData(TableStage.GetPlunderHardSetting((int)GSingleton<StorageUser>.instance.userData.tier));
					break;
				case BattleModeType.PlunderHell:
					tableStageControlData = TableStageControl.GetData(TableStage.GetPlunderHellSetting((int)GSingleton<StorageUser>.instance.userData.tier));
					break;
			}

			if (tableStageControlData == null)
			{
				return;
			}

			if (_plunderCardDataList == null)
			{
				return;
			}

			_plunderCardQtyList = new Dictionary<int, int>();
			CardData cardData = null;
			// Loops over slots, not over data, so slots past the end of the data list are logged
			// and skipped.
			for (int i = 0; i < _plunderCardList.Count; i++)
			{
				if (_plunderCardDataList.Count <= i)
				{
					QUADABEX.Debug.LogError("[InGameUIPlunderSelect] _plunderCardDataList.Count < i");
					continue;
				}
				cardData = _plunderCardDataList[i];
				if(cardData == null)
				{
					QUADABEX.Debug.LogError("[InGameUIPlunderSelect] 'SetCardListItem' CardData is null...");
					continue;
				}
				// For cards with slots, looks up the origin table number from the special card
				// table number and passes it to SetSpecialData.
				if (cardData.slotCount > 0)
				{
					int tableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData).GetOriginCardTableNoBySpecialCardTableNo(cardData.tableNo);
					cardData.SetSpecialData(tableNo, 1);
				}

				// The cap is the smaller of the card's quantity and the plunder limit for its
				// rarity; for example, quantity 7 with a limit of 5 gives 5, quantity 3 gives 3,
				// and a rarity not in the list gives 0.
				int index = tableStageControlData.cardRarityList.FindIndex(rarity => {
					return rarity == cardData.cardTableData.rarity;
				});

				int maxQty = 0;
				if (index != -1)
				{
					if(cardData.quantity < tableStageControlData.plunderMaxCountList[index])
					{
						maxQty = cardData.quantity;
					}
					else
					{
						maxQty = tableStageControlData.plunderMaxCountList[index];
					}					
				}
				_plunderCardList[i].SetData(_plunderCardDataList[i], maxQty, _isWin, OnSelectComplete);
				_plunderCardList[i].SetSlotEventDelegate(null);
				_plunderCardList[i].SetSlotEventDelegate(new EventDelegate(OnSelectCardItem));

				// 약탈성공 개수
				_plunderCardQtyList.Add(_plunderCardDataList[i].originTableNo, maxQty);
			}
		}

		/// <summary>
		/// 선택완료 시간이 되었을 경우
		/// 확정 하지 않은 아이템일 경우, 선택 변경
		/// </summary>
		private void OnSelectComplete()
		{
			// Runs at most once per SetData, whether reached from the countdown or from the slot
			// callback passed in SetData.
			if (_isSelectComplete)
			{
				return;
			}

			_isSelectComplete = true;
			// A highlighted card that can no longer be plundered is cleared, so the final request
			// carries 0.
			if (_selectCardTableNo != 0)
			{
				int index = _plunderCardDataList.FindIndex(card => {
					return card.tableNo == _selectCardTableNo;
				});
				if(_plunderCardList[index].isPlunderPossible == false)
				{
					_plunderCardList[index].SelectSlot(false);

					_selectCardTableNo = 0;
				}
			}
			// Because _isSelectComplete was set above, this request goes out with Selected true.
			RequestSelectCard(_selectCardTableNo);
		}

		private void CloseView()
		{
			// The callback is cleared after it runs, so it fires at most once even if CloseView is
			// called again.
			if(_endCallBack != null)
			{
				_endCallBack();
				_endCallBack = null;
			}
			
			QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.RESULT, true);
			// Stops both the polling coroutine and any running result animation before the objects
			// are hidden.
			StopAllCoroutines();
            _resultPopup.SetActive(false);
			gameObject.SetActive(false);
        }

        #endregion ______________________________________________________________________________________________


        #region UI Event. _______________________________________________________________________________________

		private void OnCloseBtnClick()
		{
		}

		// 카드 선택
		private void OnSelectCardItem()
		{
			// 패배했을 경우 선택못함
			if (_isWin == false)
			{
				return;
			}

			// PlunderInfoItem.current identifies the slot that raised the click.
			PlunderInfoItem selectItem = PlunderInfoItem.current;
			if (selectItem.isPlunderPossible == false)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString((int)TableUIStringIndex.Plunder_CantSelectCard), "Sound/Se/", "failure_sound");
				return;
			}

			// Clicking the card that is already highlighted sends nothing.
			if (_selectCardTableNo == selectItem.cardData.tableNo)
			{
				return;
			}			

			// 변경된 데이터를 서버로 보냄.
			RequestSelectCard(selectItem.cardData.tableNo);
		}

		/// <summary>
		/// Moves the highlight to the server's pick, turning off the old slot first; local clicks
		/// never change the highlight directly.
		/// </summary>
		private void SettingSelectCardItem(int tableNo)
		{
			if (tableNo == 0)
			{
				return;
			}

			if (_selectCardTableNo == tableNo)
			{
				return;
			}

			int index = -1;
			// 기존선택 위치 FALSE로
			if (_selectCardTableNo != 0)
			{
				// Slot index equals the data index, because SetCardListItem paired them in the
				// same order.
				index = _plunderCardDataList.FindIndex(card => {
					return card.tableNo == _selectCardTableNo;
				});
				_plunderCardList[index].SelectSlot(false);
			}			
			_selectCardTableNo = tableNo;

			// 새로 선택된 곳을 TRUE로
			index = _plunderCardDataList.FindIndex(card => {
				return card.tableNo == _selectCardTableNo;
			});
			_plunderCardList[index].SelectSlot(true);
		}

		/// <summary>
		/// Selected is false for picks made during the countdown and true for the final pick from
		/// OnSelectComplete.
		/// </summary>
		private void RequestSelectCard(int tableNo)
		{
			Protocol.Request request = new Protocol.Request();
			request.PlunderCard = new Protocol.Request.PlunderCardReq();
			request.PlunderCard.PlunderCardTableNo = tableNo;
			request.PlunderCard.Selected = _isSelectComplete;

			QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.Send(Protocol.PacketType.PlunderCard, request, null, IxviLio.EncryptionMode.kNone);
		}
#endregion _______________________________________________________________________________________________
		#region Result Popup ____________________________________________________________________________________

		/// <summary>
		/// Keys into the result popup's child dictionary; OK is 10 and SummonCardParent is 100.
		/// </summary>
		enum ResultParts
		{
			WinView = 1,
			LoseView,
			CardInfoParent,
			GoldInfoParent,
			UnitName,
			CardTier,
			PlunderDataInfo,
			MaxLabel,
			OK = 10,

			SummonCardParent = 100,
		}

		/// <summary>
		/// Stages of PlunderDirection in play order; CardInfo jumps to Finish unless isCardMax, and
		/// GoldInfoOnChange skips GoldInfo when isGoldMax.
		/// </summary>
		enum PlunderCardDirectionSequence
		{
			Ready,
			CardInfo,
			CardInfoOffChange,
			GoldInfoOnChange,
			GoldInfo,
			Finish,
		}

		Dictionary<int, GameObject> _resultParts;
		GameObject _resultPopup;
		GameObject _resultWinView;
		GameObject _resultLoseView;
		Transform _resultCardInfoParent;
		Transform _resultGoldInfoParent;
		
		CardInfoGauge _resultCardInfoGauge;
		WealthInfoBar _resultGoldInfoBar;
		UIWidget _resultCardInfoWidget;
		UIWidget _resultGoldInfoWidget;
		UILabel _resultUnitName;
		UILabel _resultCardTier;
		UILabel _resultPlunderDataInfo;
		UILabel _resultMaxLabel;
		UIButton _resultOkBtn;
		GameObject _summonCardParent;
		InGameCard _inGameCard;
		UILabel _quantityLabel;
		

		private void OpenResultPopup(CardData plunderCardData, int deltaQty, int exchangeGold, ulong currentGold)
		{
			// Hides OK, card info, gold info and the max label so that PlunderDirection can reveal
			// them one at a time.
			_resultPopup.SetActive(true);
            _resultOkBtn.gameObject.SetActive(false);
			_resultCardInfoParent.gameObject.SetActive(false);
            _resultGoldInfoParent.gameObject.SetActive(false);
            _resultMaxLabel.gameObject.SetActive(false);
            
			SetResultData(plunderCardData, deltaQty, exchangeGold, currentGold);			
		}

		private void SetResultData(CardData plunderCardData, int deltaQty, int exchangeGold, ulong currentGold)
		{
			_resultWinView.SetActive(_isWin);
			_resultLoseView.SetActive(!_isWin);

			// On a loss the quantity is negated, so the label counts down; for example 4 becomes
			// -4 and the label goes from 0 to -4.
			deltaQty = _isWin ? deltaQty : -deltaQty;

			// Switches the music 0.8 seconds later through OnCardEffect, called by name.
			Invoke("OnCardEffect", 0.8f);
			_inGameCard.SetData(plunderCardData, null);			

			// Passes the capped count saved for this card's originTableNo.
			StartCoroutine(PlunderDirection(plunderCardData, _plunderCardQtyList[plunderCardData.originTableNo], deltaQty, exchangeGold, currentGold));
		}

		/// <summary>
		/// Each stage lasts about directionTime (0.8 seconds of scaled frame time), and the loop
		/// advances one step per frame.
		/// </summary>
		private IEnumerator PlunderDirection(CardData plunderCardData, int plunderCardQty, int deltaCardQty, int deltaGold, ulong currentGold)
        {			
			QUADABEX.Debug.Log("[InGameUIPlunderSelect] PlunderDirection, [Plunder Data] plunderCardQty : " + plunderCardQty + " / deltaCardQty : " + deltaCardQty + " / deltaGold : " + deltaGold + " =====");
            _resultUnitName.text = plunderCardData.cardTableData.name;
            _resultCardTier.text = FENNODEXUtil.GetCardRarityName(plunderCardData.cardTableData.rarity);
            _resultPlunderDataInfo.text = string.Format(TableUIString.GetUIString((int)TableUIStringIndex.Plunder_Label_CardLv), plunderCardData.level);

			// 약탈할 카드가 없을 경우
			bool isCardMax = false;
			bool isGoldMax = false;
			if (_isWin)
			{
				_quantityLabel.text = "x0";
				// isCardMax is true when fewer cards arrived than the cap; for example, cap 5 and
				// delta 3 gives true, so the card panel fades out and gold is shown. isGoldMax can
				// be true only then, and only when deltaGold is 0 or less.
				isCardMax = deltaCardQty < plunderCardQty;
				isGoldMax = isCardMax ? deltaGold <= 0 : false;
			}
			else
			{
				_quantityLabel.text = "0";
			}

            PlunderCardDirectionSequence sequence = PlunderCardDirectionSequence.Ready;
			bool directionPlaying = true;
            float timer = 0;
            float lerpValue = 0;
			float directionTime = 0.8f;

			while (directionPlaying)
            {				
				timer += Time.deltaTime;

				switch (sequence)
				{
					case PlunderCardDirectionSequence.Ready:
						// After the first 0.8 seconds the card gauge appears and animates from the
						// owned quantity to quantity plus delta.
						if (timer > directionTime)
                        {
                            timer = 0;
                            lerpValue = 0;
							
							sequence = PlunderCardDirectionSequence.CardInfo;

							_resultCardInfoParent.gameObject.SetActive(true);
							_resultCardInfoGauge.SetPlunderData(plunderCardData.quantity, FENNODEXUtil.GetCardGaugeMaxValue(plunderCardData), _isWin);
							_resultCardInfoGauge.PlunderUpdateDataWithDirection(plunderCardData.quantity + deltaCardQty, _isWin, 0);
							if (isCardMax)
							{
								_resultMaxLabel.gameObject.SetActive(true);
								_resultMaxLabel.text = TableUIString.GetUIString((int)TableUIStringIndex.Plunder_Max);
							}
                        }
						break;

					case PlunderCardDirectionSequence.CardInfo:
						// Progress grows by deltaTime / 0.8 and is clamped to 1, so at 60 frames
						// per second the count reaches its end after about 48 frames.
						lerpValue = Mathf.Clamp01(lerpValue + Time.deltaTime / directionTime);
						if (_isWin)
						{
							_quantityLabel.text = "x" + (int)Mathf.Lerp(0, deltaCardQty, lerpValue);
						}
						else
						{
							_quantityLabel.text = "" + (int)Mathf.Lerp(0, deltaCardQty, lerpValue);
						}
                        // At the end of the stage the timer and progress reset, and isCardMax
                        // decides between fading to gold and finishing.
                        if (timer > directionTime)
                        {
                            timer = 0;
                            lerpValue = 0;

							// 더 이상 카드가 없을 경우 카드영역를 OFF 하고, 골드로 이동
							if (isCardMax)
							{
								sequence = PlunderCardDirectionSequence.CardInfoOffChange;
							}
							else
							{
								sequence = PlunderCardDirectionSequence.Finish;
							}
						}
						break;

					case PlunderCardDirectionSequence.CardInfoOffChange:
						lerpValue = Mathf.Clamp01(lerpValue + Time.deltaTime / directionTime);
						// The card panel fades out; the max label and info text fade with it only
						// when gold is also maxed.
						_resultCardInfoWidget.alpha = 1 - lerpValue;
						if (isGoldMax)
						{
							_resultMaxLabel.alpha = 1 - lerpValue;
							_resultPlunderDataInfo.alpha = 1 - lerpValue;
                        }
						if (timer > directionTime)
                        {
                            timer = 0;
                            lerpValue = 0;

							sequence = PlunderCardDirectionSequence.GoldInfoOnChange;

							// 골드로 변경
							_resultCardInfoParent.gameObject.SetActive(false);
							_resultGoldInfoParent.gameObject.SetActive(true);
							// The gold text starts at +0 so the GoldInfo stage can count up from
							// zero.
							_resultPlunderDataInfo.text = TableUIString.GetUIString((int)TableUIStringIndex.Plunder_Get) + "+" + Util.GetPriceStringFromValue(0);
							if (isGoldMax)
							{
								_resultMaxLabel.text = TableUIString.GetUIString((int)TableUIStringIndex.Plunder_Label_GoldMax);
							}
						}
						break;

					case PlunderCardDirectionSequence.GoldInfoOnChange:
						lerpValue = Mathf.Clamp01(lerpValue + Time.deltaTime / directionTime);
						_resultGoldInfoWidget.alpha = lerpValue;
						if (isGoldMax)
						{
							_resultMaxLabel.alpha = lerpValue;
							_resultPlunderDataInfo.alpha = lerpValue;
						}
						if (timer > directionTime)
                        {
                            timer = 0;
                            lerpValue = 0;

							// The gold bar is set to the current gold and then animated toward
							// current gold plus deltaGold.
							_resultGoldInfoBar.SetData(currentGold, 0);
							_resultGoldInfoBar.UpdateDataWithDirection(currentGold + (ulong)deltaGold, 0);
							if (isGoldMax)
							{
								sequence = PlunderCardDirectionSequence.Finish;
							}
							else
							{
								sequence = PlunderCardDirectionSequence.GoldInfo;
							}
						}
						break;

					case PlunderCardDirectionSequence.GoldInfo:
						lerpValue = Mathf.Clamp01(lerpValue + Time.deltaTime / directionTime);
						// Counts the gold text from 0 to deltaGold over the stage.
						_resultPlunderDataInfo.text = TableUIString.GetUIString((int)TableUIStringIndex.Plunder_Get) + "+" + Util.GetPriceStringFromValue((int)Mathf.Lerp(0, deltaGold, lerpValue));
						if (timer > directionTime)
						{
							timer = 0;
							lerpValue = 0;

							sequence = PlunderCardDirectionSequence.Finish;
						}
						break;

					case PlunderCardDirectionSequence.Finish:
						// Finish waits one more stage length, then shows OK, whose click calls
						// CloseView.
						if (timer > directionTime)
                        {
							_resultOkBtn.gameObject.SetActive(true);
							directionPlaying = false;
                        }
						break;
				}

				yield return null;
            }
        }

		private void SetCardQtyLabel( int value)
		{
			// Positive values get an "x" prefix, while zero and negatives are shown bare; for
			// example 3 gives "x3" and -2 gives "-2".
			_quantityLabel.text = (value > 0) ? ("x" + value) : ("" + value);
		}

		private void OnCardEffect()
		{
			// Plays the win or lose track without looping, chosen by _isWin.
			QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(_isWin ? QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.WIN_GAME_WIN : QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.WIN_GAME_LOSE, false);
		}

		#endregion
	}
}

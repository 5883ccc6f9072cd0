/*
 * Runs one hand-card slot. It builds a summon-card view under a child parent and passes pointer
 * press and release to callbacks set by the caller. It also lets the player swap the card to its
 * alternate form, with a cooldown. SetData loads the card and starts the cooldown coroutine, so a
 * swap is refused until the progress sprite drains. A press fires the select callback at once and
 * the long-press callback after 0.5 seconds, unless the press ends or a drag starts first.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

namespace FENNODEX
{
    public class InGameHandCard : MonoBehaviour
    {
        private readonly float SLOT_PRESS_TRIGGER_TIME = 0.5f;
        
        private enum Parts
        {
            SummonCardParent = 1,
            SwapBtn
        }

        public InGameCard summonCard { get { return _summonCard; } }
        public CardData cardData { get { return _cardData; } }

        private Transform _summonCardParent;
        private InGameCard _summonCard;
        private UIButton _swapBtn;
        private UISprite _swapProgress;

        private bool _isInitialize;
        private bool _isSwapCoolTime;
        private float _swapResetTime;

        private CardData _cardData;
        private EventDelegate _onClickCallback;
        private Action _onPressCallback;
        private Action _onFinishPressCallback;

        private void Awake()
        {
            OnInitialize();
        }

        private void OnInitialize()
        {
            // Awake and SetData both call this, and the flag stops the summon card prefab from
            // being created twice.
            if (_isInitialize)
                return;

            // Children are keyed by the int values of Parts, so SwapBtn is child 2 because it
            // follows SummonCardParent = 1.
            Dictionary<int, GameObject> obj = TREE.GetChildList<GameObject>(gameObject);
            _summonCardParent = obj[(int) Parts.SummonCardParent].transform;
            _summonCard = ResourceLoader.CreatePrefab(PJConst.SUMMON_CARD_PREFAB, _summonCardParent).
                GetComponent<InGameCard>();
            _swapBtn = obj[(int) Parts.SwapBtn].GetComponent<UIButton>();
            // The swap button's child named "Dissemble" is the sprite whose fill shows the
            // remaining cooldown.
            _swapProgress = _swapBtn.transform.Find("Dissemble").GetComponent<UISprite>();
            EventDelegate.Add(_swapBtn.onClick, SwapButtonClick);

            _isInitialize = true;
        }

        public void SetData(CardData cardData, Action action = null)
        {
            OnInitialize();
            _cardData = cardData;
            _summonCard.SetData(_cardData,action);
            _swapProgress.fillAmount = 0;
            _swapResetTime = cardData.cardTableData.cardChangeTime;
            _isSwapCoolTime = false;
            // The swap button is shown only when the card has an alternate form to change into.
            _swapBtn.gameObject.SetActive(_cardData.transformationData != null);
            // The cooldown starts on every SetData, so a newly set card cannot swap until
            // cardChangeTime has passed.
            StartCoroutine("CheckSwapResetTimer");
        }

        public void SetOnSelectSlotEvent(EventDelegate callBack)
        {
            _onClickCallback = callBack;
        }

        public void SetOnPressSlotEvent(Action callBack)
        {
            _onPressCallback = callBack;
        }

        public void SetOnFinishPressSlotEvent(Action callBack)
        {
            _onFinishPressCallback = callBack;
        }

        /// <summary>
        /// NGUI sends OnPress and OnDragStart as messages to this component, so these methods have
        /// no callers in this code.
        /// </summary>
        private void OnPress(bool isDown)
        {
            if (isDown)
            {
                if (_onClickCallback != null)
                    _onClickCallback.Execute();

                StartCoroutine("OnPressEventSequence");
            }
            else
            {
                if (_onFinishPressCallback != null)
                    _onFinishPressCallback.Invoke();
                // Releasing before SLOT_PRESS_TRIGGER_TIME cancels the pending long-press
                // callback, so a short tap only selects.
                StopCoroutine("OnPressEventSequence");
            }
        }

        /// <summary>
        /// Starting a drag ends the press in the same way as a release: the finish callback runs
        /// and the long press is cancelled.
        /// </summary>
        private void OnDragStart()
        {
            if (_onFinishPressCallback != null)
                _onFinishPressCallback.Invoke();
            StopCoroutine("OnPressEventSequence");
        }

        private IEnumerator OnPressEventSequence()
        {
            yield return new WaitForSeconds(SLOT_PRESS_TRIGGER_TIME);

            if (_onPressCallback != null)
                _onPressCallback.Invoke();
        }

        private void SwapButtonClick()
        {
            // Both refusal paths play the failure sound and leave the card unchanged.
            if (_isSwapCoolTime == true)
            {
                ResourceLoader.PlayEffectSound("Sound/Se/","failure_sound");
                return;
            }

            if (_cardData.transformationData == null)
            {
                ResourceLoader.PlayEffectSound("Sound/Se/","failure_sound");
                return;
            }
            
            // The data changes form first and the view then reads it back, and the cooldown
            // restarts after each successful swap.
            _cardData.ChangeCard();
            _summonCard.SetChangeData(_cardData);
            
            ResourceLoader.PlayEffectSound("Sound/Se/","shop_item_refresh_sound");
            StartCoroutine("CheckSwapResetTimer");
        }

        /// <summary>
        /// Fill is the remaining fraction of the time. With cardChangeTime 3, fill is 0.5 after 1.5
        /// seconds. With a time of 0 the loop is skipped and the cooldown ends at once.
        /// </summary>
        private IEnumerator CheckSwapResetTimer()
        {
            float timer = _swapResetTime;
            _isSwapCoolTime = true;
            while (timer > 0)
            {
                yield return null;
                timer -= Time.deltaTime;
                _swapProgress.fillAmount = timer / _swapResetTime;
            }
            _isSwapCoolTime = false;
        }
    }
}

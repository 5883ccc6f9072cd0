/*
 * Replay hand display for both sides, with every allies step mirrored for the enemies. InitUI
 * creates one summon card per hand slot and one next-card per side, then InitDeckData binds each
 * side's first user's InGameDeckData and fills the cards. UpdateUserHand then handles the
 * mana-return effect flags, redraws and animates the mana gauge when mana changes, and refreshes
 * the hand when a deck reports a change. The deck change flag and hand order are reset only after
 * the played card's slot has been animated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    //====================================================================
    // 리플레이인게임 유저 손패
    //====================================================================
    public class ReplayInGameUIUserHand : InGameUIUserHandBase
    {
        /// <summary>
        /// Keys 21 and 22 and the 1001-based keys all index the children of the directing parts
        /// parent.
        /// </summary>
        enum AddParts
        {
            AlliesReturnManaParent = 21,
            EnemiesReturnManaParent,
            AlliesManaLabel = 1001,
            EnemiesManaLabel,
            AlliesManaGauge,
            EnemiesManaGauge,
            AlliesCardsParent,
            EnemiesCardsParent,
            AlliesNextCardParent,
            EnemiesNextCardParent
        };

        Transform _alliesReturnManaParent;
        Transform _enemiesReturnManaParent;

        UILabel _alliesMana;
        UILabel _enemiesMana;

        UISprite _alliesManaGauge;
        UISprite _enemiesManaGauge;

        InGameDeckData _alliesDeckData;
        InGameDeckData _enemiesDeckData;

        Dictionary<int, GameObject> _alliesCardParentList;
        Dictionary<int, GameObject> _enemiesCardParentList;

        Dictionary<int, InGameCard> _alliesUnitCards;
        Dictionary<int, InGameCard> _enemiesUnitCards;

        Transform _alliesNextCardParent;
        Transform _enemiesNextCardParent;
        InGameCard _alliesNextCard;
        InGameCard _enemiesNextCard;

        /// <summary>
        /// Previous mana starts at 0, so a starting mana of 0 triggers no gauge animation; InitUI
        /// already writes "0" to the labels.
        /// </summary>
        int _alliesPrevMana;
        int _alliesCurMana;
        int _enemiesPrevMana;
        int _enemiesCurMana;

        protected override void InitUI()
        {
            base.InitUI();

            GameObject userHandObj = TREE.GetChildList(base.gameObject)[(int)DirectingParts.DirectingPartsParent];
            Dictionary<int, GameObject> parts = TREE.GetChildList(userHandObj);

            _alliesReturnManaParent = parts[(int)AddParts.AlliesReturnManaParent].transform;
            _enemiesReturnManaParent = parts[(int)AddParts.EnemiesReturnManaParent].transform;

            _alliesMana = parts[(int)AddParts.AlliesManaLabel].GetComponent<UILabel>();
            _enemiesMana = parts[(int)AddParts.EnemiesManaLabel].GetComponent<UILabel>();

            _alliesManaGauge = parts[(int)AddParts.AlliesManaGauge].GetComponent<UISprite>();
            _enemiesManaGauge = parts[(int)AddParts.EnemiesManaGauge].GetComponent<UISprite>();

            _alliesCardParentList = TREE.GetChildList(parts[(int)AddParts.AlliesCardsParent]);
            _enemiesCardParentList = TREE.GetChildList(parts[(int)AddParts.EnemiesCardsParent]);

            _alliesUnitCards = new Dictionary<int, InGameCard>();
            _enemiesUnitCards = new Dictionary<int, InGameCard>();

            Transform ingameCardParent = null;
            InGameCard newInGameCard = null;
            // Cards are stored under keys 0 to handCardCount-1. Slots beyond the available parent
            // objects are placed under this transform so that every key still exists.
            for (int i = 0; i < InGameDeckData.handCardCount; i++)
            {
                if (i < _alliesCardParentList.Count)
                {
                    ingameCardParent = _alliesCardParentList[i].transform;
                }
                else
                {
                    ingameCardParent = transform;
                }

                newInGameCard = QUADABEX.ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", ingameCardParent, false).GetComponent<InGameCard>();
                newInGameCard.SetCostActive(false);
                _alliesUnitCards.Add(i, newInGameCard);
            }

            _alliesNextCardParent = parts[(int)AddParts.AlliesNextCardParent].transform;
            _alliesNextCard = QUADABEX.ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", _alliesNextCardParent, false).GetComponent<InGameCard>();
            _alliesNextCard.SetCostActive(false);

            for (int i = 0; i < InGameDeckData.handCardCount; i++)
            {
                ingameCardParent = null;

                if (i < _enemiesCardParentList.Count)
                {
                    ingameCardParent = _enemiesCardParentList[i].transform;
                }
                else
                {
                    ingameCardParent = transform;
                }

                newInGameCard = QUADABEX.ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", ingameCardParent, false).GetComponent<InGameCard>();
                newInGameCard.SetCostActive(false);
                _enemiesUnitCards.Add(i, newInGameCard);
            }

            _enemiesNextCardParent = parts[(int)AddParts.EnemiesNextCardParent].transform;
            _enemiesNextCard = QUADABEX.ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", _enemiesNextCardParent, false).GetComponent<InGameCard>();
            _enemiesNextCard.SetCostActive(false);

            // Must run after the cards exist, because the reorder methods write into them.
            InitDeckData();

            _alliesMana.text = "0";
            _enemiesMana.text = "0";
        }

        void InitDeckData()
        {
            // Keeps references to the live deck objects, so later isDeckChanged and curHandOrder
            // reads see updates made by the battle.
            _alliesDeckData = GSingleton<StorageBattle>.instance.GetAlliesUserList()[0].inGameUserData.inGameDeckData;
            _enemiesDeckData = GSingleton<StorageBattle>.instance.GetEnemiesList()[0].inGameUserData.inGameDeckData;

            AlliesDeckReorderHand();
            EnemiesDeckReorderHand();
        }

        /// <summary>
        /// Slot i shows the deck's card at slot i. A null card leaves the slot's earlier card in
        /// place, and SetData runs only when the reference differs. The next card reads slot
        /// handCardCount, one past the hand: with handCardCount 4, slots 0 to 3 fill the hand and
        /// slot 4 is the next card.
        /// </summary>
        void AlliesDeckReorderHand()
        {
            CardData cardData;
            for (int i = 0; i < _alliesUnitCards.Count; i++)
            {
                cardData = _alliesDeckData.GetCardBySlotInOrderDeck(i);
                if (cardData == null)
                    continue;

                if (_alliesUnitCards[i].cardData != cardData)
                {
                    _alliesUnitCards[i].SetData(cardData);
                }
            }
            _alliesNextCard.SetData(_alliesDeckData.GetCardBySlotInOrderDeck(InGameDeckData.handCardCount));
        }

        void EnemiesDeckReorderHand()
        {
            CardData cardData;
            for (int i = 0; i < _enemiesUnitCards.Count; i++)
            {
                cardData = _enemiesDeckData.GetCardBySlotInOrderDeck(i);
                if (cardData == null)
                    continue;

                if (_enemiesUnitCards[i].cardData != cardData)
                {
                    _enemiesUnitCards[i].SetData(cardData);
                }
            }
            _enemiesNextCard.SetData(_enemiesDeckData.GetCardBySlotInOrderDeck(InGameDeckData.handCardCount));
        }

        /// <summary>
        /// Three phases follow. The gauge overshoots to target + 0.01 over 0.06 s, drops to target
        /// - FILTER_GAUGE_DIRECTION_VALUE, then settles on the target, with the last two phases
        /// taking FILTER_GAUGE_DIRECTION_TIME each. Each frame lerps from the current fill with a t
        /// that grows toward 1 (Mathf.Lerp clamps it), so a target of 0.5 first heads to 0.51.
        /// </summary>
        IEnumerator AlliesManaGuageDirection(float targetRatio)
        {
            float time = 0.0f;

            float overValue = targetRatio + 0.01f;
            float overDirectionTime = 0.06f;
            time = 0;
            while (time < overDirectionTime)
            {
                time += Time.deltaTime;
                _alliesManaGauge.fillAmount = Mathf.Lerp(_alliesManaGauge.fillAmount, overValue, time / overDirectionTime);
                yield return null;
            }

            float reboundValue = targetRatio - FILTER_GAUGE_DIRECTION_VALUE;
            time = 0;
            while (time < FILTER_GAUGE_DIRECTION_TIME)
            {
                time += Time.deltaTime;
                _alliesManaGauge.fillAmount = Mathf.Lerp(_alliesManaGauge.fillAmount, reboundValue, time / FILTER_GAUGE_DIRECTION_TIME);
                yield return null;
            }

            time = 0;
            while (time < FILTER_GAUGE_DIRECTION_TIME)
            {
                time += Time.deltaTime;
                _alliesManaGauge.fillAmount = Mathf.Lerp(_alliesManaGauge.fillAmount, targetRatio, time / FILTER_GAUGE_DIRECTION_TIME);
                yield return null;
            }

            // Snaps to the exact target, because frame timing can end the last phase slightly
            // short.
            _alliesManaGauge.fillAmount = targetRatio;
            yield break;
        }

        IEnumerator EnemiesManaGuageDirection(float targetRatio)
        {
            float time = 0.0f;

            float overValue = targetRatio + 0.01f;
            float overDirectionTime = 0.06f;
            time = 0;
            while (time < overDirectionTime)
            {
                time += Time.deltaTime;
                _enemiesManaGauge.fillAmount = Mathf.Lerp(_enemiesManaGauge.fillAmount, overValue, time / overDirectionTime);
                yield return null;
            }

            float reboundValue = targetRatio - FILTER_GAUGE_DIRECTION_VALUE;
            time = 0;
            while (time < FILTER_GAUGE_DIRECTION_TIME)
            {
                time += Time.deltaTime;
                _enemiesManaGauge.fillAmount = Mathf.Lerp(_enemiesManaGauge.fillAmount, reboundValue, time / FILTER_GAUGE_DIRECTION_TIME);
                yield return null;
            }

            time = 0;
            while (time < FILTER_GAUGE_DIRECTION_TIME)
            {
                time += Time.deltaTime;
                _enemiesManaGauge.fillAmount = Mathf.Lerp(_enemiesManaGauge.fillAmount, targetRatio, time / FILTER_GAUGE_DIRECTION_TIME);
                yield return null;
            }

            _enemiesManaGauge.fillAmount = targetRatio;
            yield break;
        }

        /// <summary>
        /// After 0.5 s it reuses an inactive effect from the base's pool, here the last inactive
        /// one the loop finds, or creates and pools a new one. It then shows the effect with its
        /// sound for 0.5 s.
        /// </summary>
        IEnumerator AlliesReturnManaAction()
        {
            yield return new WaitForSeconds(0.5f);

            GameObject effectObj = null;
            for (int i = 0; i < _alliesReturnManaEffectObjList.Count; i++)
            {
                if (_alliesReturnManaEffectObjList[i].activeInHierarchy == false)
                {
                    effectObj = _alliesReturnManaEffectObjList[i];
                }
            }

            if (effectObj == null)
            {
                effectObj = QUADABEX.ResourceLoader.CreatePrefab(QUADABEX.PJConst.UI_RETURN_MANA_RESOURCE_PATH, _alliesReturnManaParent, false);
                _alliesReturnManaEffectObjList.Add(effectObj);
            }

            effectObj.SetActive(true);
            QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", QUADABEX.PJConst.RETURN_MANA_EFFECT_SOUND, false);
            yield return new WaitForSeconds(0.5f);
            effectObj.SetActive(false);
        }

        /// <summary>
        /// Same as the allies version, except the loop takes the first inactive pooled effect.
        /// </summary>
        IEnumerator EnemiesReturnManaAction()
        {
            yield return new WaitForSeconds(0.5f);

            GameObject effectObj = null;
            for (int i = 0; i < _enemiesReturnManaEffectObjList.Count; i++)
            {
                if (_enemiesReturnManaEffectObjList[i].activeInHierarchy == false)
                {
                    effectObj = _enemiesReturnManaEffectObjList[i];
                    break;
                }
            }

            if (effectObj == null)
            {
                effectObj = QUADABEX.ResourceLoader.CreatePrefab(QUADABEX.PJConst.UI_RETURN_MANA_RESOURCE_PATH, _enemiesReturnManaParent, false);
                _enemiesReturnManaEffectObjList.Add(effectObj);
            }

            effectObj.SetActive(true);
            QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", QUADABEX.PJConst.RETURN_MANA_EFFECT_SOUND, false);
            yield return new WaitForSeconds(0.5f);
            effectObj.SetActive(false);
        }

        /// <summary>
        /// Each mana-return flag is cleared right after its coroutine starts, so each request plays
        /// once.
        /// </summary>
        protected override void UpdateUserHand()
        {
            if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsAlliesManaReturnEffectOn)
            {
                StartCoroutine(AlliesReturnManaAction());
                QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsAlliesManaReturnEffectOn = false;
            }

            if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsEnemiesManaReturnEffectOn)
            {
                StartCoroutine(EnemiesReturnManaAction());
                QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsEnemiesManaReturnEffectOn = false;
            }

            // Mana is truncated to int, so fractional gains change the label only when the whole
            // number changes.
            _alliesCurMana = (int)GSingleton<StorageBattle>.instance.GetAlliesUserList()[0].inGameUserData.mana;
            _enemiesCurMana = (int)GSingleton<StorageBattle>.instance.GetEnemiesList()[0].inGameUserData.mana;

            // ally mana
            if (_alliesPrevMana != _alliesCurMana)
            {
                _alliesMana.text = _alliesCurMana.ToString();
                _alliesPrevMana = _alliesCurMana;

                // For example, mana 7 with _maxMana 10 gives 0.7. Stopping by name halts the
                // running gauge animation, which was started by the same name, so only one
                // animation per side runs at a time.
                float targetRatio = (float)_alliesCurMana / (float)_maxMana;
                StopCoroutine("AlliesManaGuageDirection");
                StartCoroutine("AlliesManaGuageDirection", targetRatio);
            }

            // enemy mana
            if (_enemiesPrevMana != _enemiesCurMana)
            {
                _enemiesMana.text = _enemiesCurMana.ToString();
                _enemiesPrevMana = _enemiesCurMana;

                float targetRatio = (float)_enemiesCurMana / (float)_maxMana;
                StopCoroutine("EnemiesManaGuageDirection");
                StartCoroutine("EnemiesManaGuageDirection", targetRatio);
            }

            // allies deck action
            if (_alliesDeckData.isDeckChanged)
            {
                AlliesDeckReorderHand();

                // 이전값을 위치시킨다
                GameObject cardObj = _alliesUnitCards[_alliesDeckData.curHandOrder].gameObject;
                cardObj.transform.localPosition = Vector3.down * 300;
                TweenPosition tp = TweenPosition.Begin(cardObj, 0.2f, Vector3.zero);
                tp.delay = 1.0f;

                // 다음 카드값을 위치시킨다
                _alliesNextCard.transform.localPosition = Vector3.left * 800;
                tp = TweenPosition.Begin(_alliesNextCard.gameObject, 0.3f, Vector3.zero);
                tp.delay = 1.0f;

                // curHandOrder is read above, before ResetCurHandOrder runs here, so these two
                // lines must stay after the tweens.
                _alliesDeckData.isDeckChanged = false;
                _alliesDeckData.ResetCurHandOrder();
            }

            // enemies deck action
            if (_enemiesDeckData.isDeckChanged)
            {
                EnemiesDeckReorderHand();

                // 이전값을 위치시킨다
                GameObject cardObj = _enemiesUnitCards[_enemiesDeckData.curHandOrder].gameObject;
                cardObj.transform.localPosition = Vector3.down * 300;
                TweenPosition tp = TweenPosition.Begin(cardObj, 0.2f, Vector3.zero);
                tp.delay = 1.0f;

                // 다음 카드값을 위치시킨다
                _enemiesNextCard.transform.localPosition = Vector3.right * 800;
                tp = TweenPosition.Begin(_enemiesNextCard.gameObject, 0.3f, Vector3.zero);
                tp.delay = 1.0f;

                _enemiesDeckData.isDeckChanged = false;
                _enemiesDeckData.ResetCurHandOrder();
            }
        }
    }
}

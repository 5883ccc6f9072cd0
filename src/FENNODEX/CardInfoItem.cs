/*
 * Base for a slot that shows one card: a summon-card view, a level badge, a CardInfoGauge, a set
 * of buttons, and overlay objects for the disabled and locked states. OnInitialize finds the
 * parts, creates the card and gauge prefabs, and records the original scale and gauge position.
 * Subclasses then call SetData to bind a CardData and SetUI to reset the visuals before drawing
 * their own state. Drop and press events are passed to callbacks set with SetDropAction and
 * SetPressAction, and UpdatePressed finds another item under the pointer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EnumTypes;

namespace FENNODEX
{
    public abstract class CardInfoItem : SlotItemBase
    {
        /// <summary>
        /// Keys into the base class's parts collection. The values jump to 10 and to 20, and
        /// kNotFound follows kUnlockSeasonLabel as 22.
        /// </summary>
        private enum Parts
        {
            kSummonCardParent = 1,
            kCardLevelBackground,
            kCardLevelLabel,
            kCardInfoGaugeParent,
            kButtons = 10,
            kDisable = 20,
            kUnlockSeasonLabel = 21,
            kNotFound
        }

        /// <summary>
        /// Tag that UpdatePressed uses to recognise colliders belonging to card items.
        /// </summary>
        private const string DRAG_LAYER_TAG = "DeckCardInfo";

        UIWidget _deckInfoItemWidget = null;
        UITweener[] _deckInfoItemSettingTweener = null;

        UnityEngine.Transform _summonCardParent = null;
        InGameCard _summonCard = null;

        UISprite _cardLevelBackgroud = null;
        UILabel _cardLevelLabel = null;

        GameObject _cardInfoGaugeParent = null;
        /// <summary>
        /// Saved in OnInitialize so SetUI can put the gauge back after
        /// SetCardInfoGaugeParentPosition has moved it.
        /// </summary>
        Vector3 _cardInfoGaugeParentOriginPosition = Vector3.zero;

        GameObject _buttonsParent = null;

        GameObject _disableObject = null;

        UILabel _unlockConditionLabel = null;
        GameObject _notFoundObject = null;

        CardInfoGauge _cardInfoGauge = null;

        Dictionary<int, GameObject> _buttons = null;

        Vector3 _cardOriginScale = Vector3.one;
        CardData _cardData = null;
        int _slotIndex = 0;

        /// <summary>
        /// Reset to zero and false in SetData; subclasses fill them in after calling it.
        /// </summary>
        protected int _nextLevelUpgradeCost = 0;
        protected int _nextLevelExp = 0;
        protected bool _isUnlockConfitionSatified = false;

        System.Action<GameObject, GameObject> _dropAction;
        System.Action<bool> _pressAction;

        /// <summary>
        /// The base class's _current converted with as, so this is null when _current holds an
        /// object of another type.
        /// </summary>
        public static CardInfoItem current
        {
            get
            {
                return _current as CardInfoItem;
            }
        }

        protected UnityEngine.Transform summonCardParent
        {
            get
            {
                return _summonCardParent;
            }
        }

        protected InGameCard summonCard
        {
            get
            {
                return _summonCard;
            }
        }

        protected GameObject buttonsParent
        {
            get
            {
                return _buttonsParent;
            }
        }

        protected CardInfoGauge cardInfoGauge
        {
            get
            {
                return _cardInfoGauge;
            }
        }

        protected Dictionary<int, GameObject> buttons
        {
            get
            {
                return _buttons;
            }
        }

        protected UnityEngine.Vector3 cardOriginScale
        {
            get
            {
                return _cardOriginScale;
            }
        }

        public CardData cardData
        {
            get
            {
                return _cardData;
            }
        }

        public int slotIndex
        {
            get
            {
                return _slotIndex;
            }
        }

        protected override void OnInitialize()
        {
            _deckInfoItemWidget = GetComponent<UIWidget>();
            _deckInfoItemSettingTweener = GetComponents<UITweener>();

            _slotButton.defaultColor = Color.white;

            _summonCardParent = parts[(int)Parts.kSummonCardParent].transform;
            _cardLevelBackgroud = parts[(int)Parts.kCardLevelBackground].GetComponent<UISprite>();
            _cardLevelLabel = parts[(int)Parts.kCardLevelLabel].GetComponent<UILabel>();
            _cardInfoGaugeParent = parts[(int)Parts.kCardInfoGaugeParent];
            _buttonsParent = parts[(int)Parts.kButtons];
            _buttons = TREE.GetChildList<GameObject>(_buttonsParent);

            _disableObject = parts[(int)Parts.kDisable];
            _unlockConditionLabel = parts[(int)Parts.kUnlockSeasonLabel].GetComponent<UILabel>();
            _notFoundObject = parts[(int)Parts.kNotFound];

            // Read before the card prefab is created under this parent, so it records the parent's
            // own scale.
            _cardOriginScale = _summonCardParent.localScale;
            _summonCard = QUADABEX.ResourceLoader.CreatePrefab(QUADABEX.PJConst.SUMMON_CARD_PREFAB, _summonCardParent, false).GetComponent<InGameCard>();

            Dictionary<int, GameObject> foundObjectDic = TREE.GetChildList<GameObject>(_cardInfoGaugeParent);
            _cardInfoGaugeParentOriginPosition = _cardInfoGaugeParent.transform.localPosition;
            GameObject cardInfoGaugeObject = QUADABEX.ResourceLoader.CreatePrefab(QUADABEX.PJConst.CARD_INFO_GAUGE_PREFAB, _cardInfoGaugeParent.transform, false);
            _cardInfoGauge = cardInfoGaugeObject.GetComponent<CardInfoGauge>();
            // Initialized here so the gauge's parts exist before any SetData or SetPlunderData
            // call from a subclass.
            _cardInfoGauge.Initialize();
        }

        public void SetDropAction(System.Action<GameObject, GameObject> dropAction)
        {
            _dropAction = dropAction;
        }

        public void SetPressAction(System.Action<bool> pressAction)
        {
            _pressAction = pressAction;
        }

        public void SetDisplayLevel(bool display)
        {
            _cardLevelBackgroud.gameObject.SetActive(display);
            _cardLevelLabel.gameObject.SetActive(display);
        }

        public void SetCardInfoGaugeParentPosition(Vector3 position)
        {
            _cardInfoGaugeParent.transform.localPosition = position;
        }

        public void SetCardInfoGaugeParentActive(bool isActive)
        {
            _cardInfoGaugeParent.SetActive(isActive);
        }

        protected void SetDisableObjectActive(bool isActive)
        {
            _disableObject.SetActive(isActive);
        }

        protected void SetButtonsParentActive(bool isActive)
        {
            _buttonsParent.SetActive(isActive);
        }

        protected void SetAllButtonsActive(bool isActive)
        {
            // The dictionary's struct enumerator is boxed as IDictionaryEnumerator. Only Value is
            // read, so every child under the buttons parent is toggled and the keys are ignored.
            IDictionaryEnumerator myEnu = (IDictionaryEnumerator)_buttons.GetEnumerator();
            GameObject targetObject = null;

            while(myEnu.MoveNext())
            {
                targetObject = myEnu.Value as GameObject;
                targetObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// Exactly one of the two objects is shown: the condition label when the card is not
        /// unlockable, the not-found object when it is.
        /// </summary>
        protected void SetUnlockCardInfo(string labelText, bool isUnlockable)
        {
            _unlockConditionLabel.text = labelText;
            _unlockConditionLabel.gameObject.SetActive(!isUnlockable);
            _notFoundObject.SetActive(isUnlockable);
        }

        protected void SetUnlockLabelAndNotFoundObjectActive(bool isActive)
        {
            _unlockConditionLabel.gameObject.SetActive(isActive);
            _notFoundObject.SetActive(isActive);
        }

        /// <summary>
        /// Binds the card and slot and clears the derived upgrade fields. Overrides are expected to
        /// call this first and then compute those fields.
        /// </summary>
        protected virtual void SetData(CardData cardData, int slotIndex)
        {
            _cardData = cardData;
            _slotIndex = slotIndex;
            _summonCard.SetData(cardData, null);

            _nextLevelExp = 0;
            _nextLevelUpgradeCost = 0;
            _isUnlockConfitionSatified = false;
        }

        /// <summary>
        /// Must come after SetData, because it reads _cardData. It undoes scale, rotation and alpha
        /// changes left by the appear, deck-setting and fade effects, and hides the disabled,
        /// locked and button objects.
        /// </summary>
        protected virtual void SetUI()
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localRotation = Quaternion.identity;
            _deckInfoItemWidget.alpha = 1f;

            _cardLevelBackgroud.gameObject.SetActive(true);
            _cardLevelLabel.gameObject.SetActive(true);

            // The sprite name comes from the format constant filled with the rarity name in lower
            // case.
            _cardLevelBackgroud.spriteName = string.Format(QUADABEX.PJConst.CARD_LEVEL_BACKGROUND_FRAME, _cardData.cardTableData.rarity.ToString().ToLower());

            string levelText = string.Empty;

            // Below max level, UI string 399 is formatted with the level. At or above max level,
            // string 766 is used without formatting.
            if (_cardData.level < _cardData.maxLevel)
            {
                levelText = string.Format(QUADABEX.TableUIString.GetUIString(399), _cardData.level);
            }
            else
            {
                levelText = QUADABEX.TableUIString.GetUIString(766);
            }

            _cardLevelLabel.text = levelText;

            _cardInfoGaugeParent.transform.localPosition = _cardInfoGaugeParentOriginPosition;
            SetCardInfoGaugeParentActive(true);

            SetDisableObjectActive(false);
            SetUnlockLabelAndNotFoundObjectActive(false);
            SetButtonsParentActive(false);
            SetAllButtonsActive(false);
        }

        /// <summary>
        /// Fades the widget from 0 to 1 over 0.75 s, then sets it to exactly 1 once t reaches 1.
        /// </summary>
        IEnumerator AlphaEffect()
        {
            _deckInfoItemWidget.alpha = 0f;

            float t = 0f;

            while (t < 1f)
            {
                t = Mathf.Clamp01(t + Time.deltaTime / 0.75f);

                _deckInfoItemWidget.alpha = t;

                yield return null;
            }

            _deckInfoItemWidget.alpha = 1f;
        }

        /// <summary>
        /// Starts the item at zero scale and grows it to full size over 0.4 s with iTween.
        /// </summary>
        public void SetAppearDirectionActive(bool isTweenersActive)
        {
            transform.localScale = Vector3.zero;
            iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), 0.4f);
        }

        /// <summary>
        /// Rewinds every UITweener on this object and turns them on or off; turning them off also
        /// resets the rotation to identity.
        /// </summary>
        public void SetDeckSettingDirection(bool isActive)
        {
            SetTweenersEnable(_deckInfoItemSettingTweener, isActive);

            if(!isActive)
            {
                transform.localRotation = Quaternion.identity;
            }
        }

        void SetTweenersEnable(UITweener[] tweeners, bool isEnable)
        {
            if (tweeners == null)
            {
                return;
            }

            if (tweeners.Length <= 0)
            {
                return;
            }

            for (int i = 0; i < tweeners.Length; ++i)
            {
                tweeners[i].PlayForward();
                tweeners[i].ResetToBeginning();
                tweeners[i].enabled = isEnable;
            }
        }

        #region EVENT FUCTION

        /// <summary>
        /// Casts a ray from the UI camera through the input position and returns the first hit
        /// tagged as a card item other than this one, or null. RaycastAll does not sort hits by
        /// distance, so the item returned is not always the nearest.
        /// </summary>
        public CardInfoItem UpdatePressed()
        {
            GameObject targetObject = null;

            Ray ray = UICamera.mainCamera.ScreenPointToRay(Util.GetInputPosition());
            RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction * 10f);

            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; ++i)
                {
                    targetObject = hits[i].collider.gameObject;
                    if (targetObject.CompareTag(DRAG_LAYER_TAG))
                    {
                        // Each object with this tag is assumed to carry a CardInfoItem; this item
                        // is skipped so a card is never reported as lying under itself.
                        CardInfoItem item = targetObject.GetComponent<CardInfoItem>();
                        if (item.Equals(this))
                        {
                            continue;
                        }

                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// NGUI sends OnDrop to the object a drag is released on. A drop is ignored when the
        /// current item is this one; otherwise the dragged object and this object go to the
        /// callback.
        /// </summary>
        private void OnDrop(GameObject dragObject)
        {
            if (current == this)
            {
                return;
            }

            if (_dropAction != null)
            {
                _dropAction(dragObject, gameObject);
            }
        }

        /// <summary>
        /// Passes NGUI's press and release straight to the callback, if one is set.
        /// </summary>
        private void OnPress(bool isPress)
        {
            if (_pressAction != null)
            {
                _pressAction(isPress);
            }
        }

        #endregion
    }
}

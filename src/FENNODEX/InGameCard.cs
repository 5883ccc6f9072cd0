/*
 * Displays one in-game card: its illustration, cost, name, unit type icon, rarity-based background
 * and frame, and optional sub-slot, disabled overlay and progress fill. OnInitialize runs from
 * Awake or from the first setter that needs it. It binds the child widgets by id and registers the
 * click, then hides the legend effect, the disabled overlay and the progress parent. SetData and
 * SetDataForTableNo store the CardData and an optional click callback, then redraw through SetUI.
 * SetChangeData redraws with new data but keeps the callback. Other public methods toggle parts,
 * tint or fade every part widget, set the progress fill or play a bounce.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    public class InGameCard : MonoBehaviour
    {
        /// <summary>
        /// Background through SubSlotLock and UnitName are read with the dictionary indexer, so the
        /// prefab must contain them. CantTouch and ProgressParent are checked with ContainsKey and
        /// may be absent.
        /// </summary>
        private enum Parts
        {
            Background = 0,
            CardFrame = 1,
            Illust = 2,
            CostBG = 3,
            Cost = 4,
            UnitType = 5,
            LegendEffect = 6,
            SubIllust = 7,
            SubSlotLock = 8,
            UnitName = 11,
            CantTouch = 12,
            ProgressParent = 100,
        }

        /// <summary>
        /// Key inside the progress parent's own child map, not the card's map.
        /// </summary>
        private enum ProgressParts
        {
            kSprite = 1,
        }

        public CardData cardData
        {
            get { return _cardData; }
        }
        public UISprite background
        {
            get { return _background; }
        }
        public UISprite cardFrame
        {
            get { return _cardFrame; }
        }
        public UITexture illustImage
        {
            get { return _illustImage; }
        }
        public UISprite costBG
        {
            get { return _costBG; }
        }
        public UILabel costLabel
        {
            get { return _costLabel; }
        }
        public UISprite unitType
        {
            get { return _unitType; }
        }

        private CardData _cardData;
        private UIButton _button;
        private System.Action _buttonAction;
        private Collider _collider;

        private UIWidget _parentUIWidget;

        private UISprite _background;
        private UISprite _cardFrame;
        private UITexture _illustImage;
        private UITexture _subIllustImage;
        private GameObject _subSlotLock;
        private UISprite _costBG;
        private UILabel _costLabel;
        private UISprite _unitType;
        private UILabel _unitName;
        private GameObject _cantTouch;
        private GameObject _legendEffect;
        private GameObject _progressParent;
        private UISprite _progressSprite;
        private bool _isInitialize = false;

        private Dictionary<int, GameObject> _parts;
        private List<UIWidget> _widgetList;
        /// <summary>
        /// Starts null so the first SetColor always applies. Later calls with the same color return
        /// early.
        /// </summary>
        private Color? _currentSettingColor;

        private bool _isPressed = false;

        #region Unity Method

        private void Awake()
        {
            // Awake does not run while the object is inactive. SetColor, SetOpacity and SetData
            // therefore call OnInitialize themselves.
            OnInitialize();
        }

        #endregion

        private void OnInitialize()
        {
            if(_isInitialize)
            {
                return;
            }

            // The flag is set before the lookups. If a required child is missing and a lookup
            // throws, later calls will not retry the binding.
            _isInitialize = true;

            _parentUIWidget = GetComponent<UIWidget>();

            _button = GetComponent<UIButton>();
            EventDelegate.Add(_button.onClick, ButtonClick);

            _collider = GetComponent<Collider>();

            _parts = TREE.GetChildList<GameObject>(gameObject);
            _background = _parts[(int)Parts.Background].GetComponent<UISprite>();
            _cardFrame = _parts[(int)Parts.CardFrame].GetComponent<UISprite>();
            _illustImage = _parts[(int)Parts.Illust].GetComponent<UITexture>();
            _subIllustImage = _parts[(int)Parts.SubIllust].GetComponent<UITexture>();
            _subSlotLock = _parts[(int)Parts.SubSlotLock];
            _costBG = _parts[(int)Parts.CostBG].GetComponent<UISprite>();
            _costLabel = _parts[(int)Parts.Cost].GetComponent<UILabel>();
            _unitName = _parts[(int)Parts.UnitName].GetComponent<UILabel>();
            _unitType = _parts[(int)Parts.UnitType].GetComponent<UISprite>();
            _legendEffect = _parts[(int)Parts.LegendEffect];

            // Hidden here and again in SetUI for non-Legend cards. SetUI turns it on only for
            // Legend rarity.
            _legendEffect.SetActive(false);

            if(_parts.ContainsKey((int)Parts.CantTouch))
            {
                _cantTouch = _parts[(int)Parts.CantTouch];
                _cantTouch.SetActive(false);
            }

            if(_parts.ContainsKey((int)Parts.ProgressParent))
            {
                _progressParent = _parts[(int)Parts.ProgressParent];
                var progressParts_ = TREE.GetChildList<GameObject>(_progressParent);
                _progressSprite = progressParts_[(int)ProgressParts.kSprite].GetComponent<UISprite>();

                _progressParent.SetActive(false);
            }
        }

        /// <summary>
        /// Toggles only the background sprite. The frame sprite is left as it is.
        /// </summary>
        public void SetActiveFrame(bool isActive)
        {
            _background.gameObject.SetActive(isActive);
        }

        public void SetCostActive(bool isActive)
        {
            _costBG.gameObject.SetActive(isActive);
            _costLabel.gameObject.SetActive(isActive);
        }

        public void SetUnitTypeActive(bool isActive)
        {
            _unitType.gameObject.SetActive(isActive);
        }

        public void ActivateCantTouchObject(bool isActive)
        {
            // Null when the prefab has no CantTouch child, so the call then does nothing.
            if(_cantTouch != null)
            {
                _cantTouch.SetActive(isActive);
            }
        }

        public void SetColor(Color color)
        {
            if (!_isInitialize)
            {
                OnInitialize();
            }

            // The nullable compares by value with the new color. Calling with the same color twice
            // applies it only once.
            if(_currentSettingColor != null && _currentSettingColor == color)
            {
                return;
            }

            _currentSettingColor = color;

            // On the first call, the list collects each part's own UIWidget, not widgets further
            // down, and tints them. It is then cached, so later calls recolor only the widgets
            // found on that first call.
            if(_widgetList == null)
            {
                _widgetList = new List<UIWidget>();

                var iter_ = _parts.GetEnumerator();
                while (iter_.MoveNext())
                {
                    GameObject parentObject_ = iter_.Current.Value;

                    UIWidget widget_ = parentObject_.GetComponent<UIWidget>();
                    if (widget_ != null)
                    {
                        _widgetList.Add(widget_);
                        widget_.color = color;
                    }
                }
            }
            else
            {
                for (int i = 0; i < _widgetList.Count; ++i)
                {
                    _widgetList[i].color = color;
                }
            }
        }

        public void SetProgressParentActive(bool isActive)
        {
            // This compares activeInHierarchy, not activeSelf. If the card itself is inactive, a
            // call with true still runs SetActive(true).
            if (_progressParent.activeInHierarchy != isActive)
            {
                _progressParent.SetActive(isActive);
            }
        }

        public void SetProgressValue(float value)
        {
            // Sets the fill of the progress sprite from ProgressParent's child 1. NGUI fill
            // amounts run from 0 to 1.
            _progressSprite.fillAmount = value;
        }

        public void SetBounceScaleDirection()
        {
            // Punches the scale by 0.15 on each axis for 0.3 s. The iTween punch returns the
            // object to its starting scale.
            iTween.PunchScale(gameObject, iTween.Hash("amount", Vector3.one * 0.15f, "islocal", true, "time", 0.3f));
        }

        public void SetOpacity(float opacity)
        {
            OnInitialize();
            _parentUIWidget.alpha = opacity;
        }

        public void SetDataForTableNo(ulong unitNo_, int tableNo_, int level_, System.Action action = null)
        {
            // Builds a CardData from the unit number, table number and level, with both trailing
            // arguments 0. It then follows the same path as SetData.
            var data_ = new CardData(unitNo_, tableNo_, level_, 0, 0);
            SetData(data_, action);
        }

        private void SetUI()
        {
            // SetUI requires _cardData to be set. The unit data is taken from the first entry of
            // unitLinkList.
            QUADABEX.TableCardData cardData_ = _cardData.cardTableData;
            var unitData_ = QUADABEX.TableUnit.GetData(cardData_.unitLinkList[0]);
            _illustImage.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(cardData_.thumbnailResourceRoute + cardData_.thumbnailResourceName, true);
            _costLabel.text = cardData_.summonCost.ToString();
            _unitName.text = cardData_.name;

            // The lowercased rarity name goes into the sprite names. For Legend the background is
            // CARD_FRAME_PREFIX + "legend_bg" and the plain frame is CARD_FRAME_PREFIX + "legend".
            var rarityColor = cardData_.rarity.ToString().ToLower();

            _background.spriteName    = QUADABEX.PJConst.CARD_FRAME_PREFIX + rarityColor + "_bg";

            // Both sub-slot widgets are hidden on every redraw, so switching from a Ben10 card to
            // a plain one leaves neither visible. Only SetSubData shows them again.
            _subIllustImage.gameObject.SetActive(false);
            _subSlotLock.SetActive(false);

            // Frame types other than NONE and Ben10 leave the frame sprite name from the previous
            // redraw unchanged.
            switch(cardData_.cardFrame)
            {
                case QUADABEX.CardFrameType.NONE:
                    _cardFrame.spriteName = QUADABEX.PJConst.CARD_FRAME_PREFIX + rarityColor;
                    break;

                case QUADABEX.CardFrameType.Ben10:
                    _cardFrame.spriteName = QUADABEX.PJConst.CARD_FRAME_PREFIX + rarityColor + QUADABEX.PJConst.FRAME_BEN10;
                    SetSubData();
                    break;
            }

            var cardSpecialData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData);
            // The special-card table maps this card's table number to its origin card. The unit
            // type icon is told only whether that origin's Table115 link is greater than 0.
            int originCardTableNo = cardSpecialData.GetOriginCardTableNoBySpecialCardTableNo(cardData.tableNo);
            int table115LinkId = QUADABEX.TableCard.GetTable115Link(originCardTableNo);
            _unitType.spriteName = FENNODEXUtil.GetUnitTypeIconSpriteName(cardData_.unitSummonType, unitData_.flyingType, table115LinkId > 0);

            if (cardData_.rarity == QUADABEX.CardRarity.Legend)
            {
                _legendEffect.SetActive(true);
            }
            else
            {
                _legendEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Example: slotCount 0 or 1 shows the lock. slotCount 2 shows the sub illustration, but
        /// only when transformationData exists, using the sub card's subThumbnailResourceName. Any
        /// other count is logged, and both widgets stay hidden from SetUI.
        /// </summary>
        private void SetSubData()
        {
            switch (_cardData.slotCount)
            {
                case 0:
                case 1:
                    _subSlotLock.SetActive(true);
                    break;

                case 2:
                    if (_cardData.transformationData != null)
                    {
                        _subIllustImage.gameObject.SetActive(true);
                        QUADABEX.TableCardData subCardData_ = QUADABEX.TableCard.GetData(_cardData.transformationData.subTableNo);
                        _subIllustImage.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(subCardData_.thumbnailResourceRoute + subCardData_.subThumbnailResourceName, true);
                    }
                    break;
                default:
                    QUADABEX.Debug.LogErrorWithAdditionalData("[InGameCard] SetSubData, CardData SlotCount Data Error... SlotCount= ", _cardData.slotCount);
                    break;
            }
        }

        public void SetData(CardData data, System.Action action = null)
        {
            OnInitialize ();
            _buttonAction = action;
            // The collider is enabled only when a callback is given, so cards without one take no
            // touches.
            _collider.enabled = action != null;
            _cardData = data;

            SetUI();
        }

        /// <summary>
        /// Keeps the current callback and collider state. It does not call OnInitialize, so it must
        /// follow Awake or SetData.
        /// </summary>
        public void SetChangeData(CardData data)
        {
            _cardData = data;

            SetUI();
        }

        private void ButtonClick()
        {
            if(_buttonAction != null)
            {
                _buttonAction();
            }
        }

        private void OnPress(bool isDown)
        {
            // _isPressed becomes true on press-down and false on release. Repeated down events
            // leave it true.
            if (!_isPressed && isDown)
            {
                _isPressed = true;
            }
            else if(!isDown)
            {
                _isPressed = false;
            }
        }
    }
}

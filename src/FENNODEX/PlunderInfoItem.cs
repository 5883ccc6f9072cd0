/*
 * Card slot that shows how many of a card the player owns and how many can be plundered, and lets
 * the player pick it. OnInitialize runs first: it finds the labels, overlay, select mark and
 * button among the child parts, then creates the summon card under the card parent. SetData must
 * come after that, because it writes into those objects. SetData sets _isPlunderPossible, which
 * then decides whether selecting the slot shows the button and plays the tween, and whether a
 * click runs the stored callback.
 */
using UnityEngine;

namespace FENNODEX
{
    //====================================================================
    // 아이템 슬롯
    //====================================================================
    public class PlunderInfoItem : SlotItemBase
    {
        public static PlunderInfoItem current
        {
            get
            {
                // The explicit cast throws InvalidCastException if the base's current slot is of
                // another slot type.
                return (PlunderInfoItem)_current;
            }
        }

        public CardData cardData
        {
            get
            {
                return _cardData;
            }
        }

        /// <summary>
        /// True only when the latest SetData call had isWin set and a nonzero plunderQty.
        /// </summary>
        public bool isPlunderPossible
        {
            get
            {
                return _isPlunderPossible;
            }
        }

        /// <summary>
        /// Keys into the base's parts dictionary, so each value must match a child key in the
        /// slot's hierarchy.
        /// </summary>
        private enum Parts
        {
            SummonCardParent = 1,
            OwnCardLabel = 2,
            PlunderCardLabel = 3,
            SelectButton = 10,
        };

        /// <summary>
        /// Keys into the child list of the summon card parent, not into parts.
        /// </summary>
        private enum SelectPart
        {
            DisableObj = 20,

            SelectMark = 30,
        };

        Transform _summonCardParent;
        InGameCard _summonCard;
        UILabel _ownCardQty;
        UILabel _plunderCardQty;
        UIButton _selectBtn;

        GameObject _disable;
        GameObject _selectMark;

        CardData _cardData;
        System.Action _selectCompleteCallback;

        UIPlayTween _tweenPlayer;

        bool _isPlunderPossible;

        public PlunderInfoItem() { }

        protected override void OnInitialize()
        {
            _tweenPlayer = GetComponent<UIPlayTween>();

            _summonCardParent = parts[(int)Parts.SummonCardParent].transform;
            _ownCardQty = parts[(int)Parts.OwnCardLabel].GetComponent<UILabel>();
            _plunderCardQty = parts[(int)Parts.PlunderCardLabel].GetComponent<UILabel>();

            // This child list is built before the summon card prefab is created under the same
            // parent.
            var selectPart = TREE.GetChildList(_summonCardParent.gameObject);
            _selectMark = selectPart[(int)SelectPart.SelectMark];
            _disable = selectPart[(int)SelectPart.DisableObj];

            _selectBtn = parts[(int)Parts.SelectButton].GetComponent<UIButton>();
            EventDelegate.Add(_selectBtn.onClick, OnSelectOKBtnClick);

            _summonCard = QUADABEX.ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", _summonCardParent, false).GetComponent<InGameCard>();
        }

        /// <summary>
        /// A click is ignored unless plunder is possible, and the callback is optional, so a slot
        /// set up without one does nothing.
        /// </summary>
        void OnSelectOKBtnClick()
        {
            if (_isPlunderPossible == false)
                return;

            if (_selectCompleteCallback != null)
            {
                _selectCompleteCallback();
            }
        }

        protected override void OnSelectSlot(bool isSelect)
        {
            _selectMark.SetActive(isSelect);
            // The select mark always follows the selection, but the button and tween only react
            // when plunder is possible.
            _selectBtn.gameObject.SetActive(_isPlunderPossible ? isSelect : false);

            if (_isPlunderPossible)
            {
                _tweenPlayer.Play(isSelect);
            }
        }

        /// <summary>
        /// For example, quantity 0 with plunderQty 3 and isWin true gives a red owned count, a
        /// white plunder count and a plunderable slot; the same call with isWin false shows the
        /// disable overlay.
        /// </summary>
        public void SetData(CardData cardData, int plunderQty, bool isWin, System.Action callback = null)
        {
            // Reset first so that a slot reused for a lost battle or a zero quantity never keeps
            // an earlier true value.
            _isPlunderPossible = false;

            _cardData = cardData;
            _summonCard.SetData(_cardData);
            _ownCardQty.text = _cardData.quantity.ToString();

            _ownCardQty.color = (_cardData.quantity != 0) ? Color.white : Color.red;
            _plunderCardQty.text = plunderQty.ToString();
            _plunderCardQty.color = (plunderQty != 0) ? Color.white : Color.red;

            if (isWin)
            {
                _isPlunderPossible = plunderQty == 0 ? false : true;
            }

            _selectMark.SetActive(false);
            _disable.SetActive(_isPlunderPossible == false ? true : false);
            // The button stays hidden until the slot is selected; see OnSelectSlot.
            _selectBtn.gameObject.SetActive(false);

            // Replaces any earlier callback, so a null argument clears it.
            _selectCompleteCallback = callback;            
        }
    }
}

/*
 * Shows the cards the user can donate for their current tier, sorted by rarity, and hands the
 * chosen card to a callback set through SetDonationAction. OnInitialize caches the scroll view,
 * panel and grid and makes sure a SpringPanel exists. OpenPopup then calls RefreshPopup, which
 * fills the tier labels and rebuilds the pooled card slots, and snaps the scroll back to the first
 * line. Each slot reports taps back to this popup: a slot tap selects it and springs the scroll so
 * it stays visible, the info button opens a card detail popup, and the donation button closes this
 * popup before the callback runs.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX {
    public class DonationSelectPopup : PopupBase {
        /// <summary>
        /// Resource path of the slot prefab that CreateDeckInfoItem instantiates under the grid.
        /// </summary>
        private const string DECK_INFO_PREFAB_PATH = "ListItem/DeckCardInfo";

        /// <summary>
        /// Child index of the grid under the card list parent, read with TREE.GetChildList.
        /// </summary>
        private enum CardListParts {
			Grid = 1
		}
        /// <summary>
        /// Indices into the base class parts array that OnInitialize reads.
        /// </summary>
        private enum Parts {
            CardListParent = 1,
            RequestTierLabel,
            RequestTierCardQtyLabel
        }

        UnityEngine.Transform _cardListParent;
        UILabel _requestTier;
        UILabel _requestTierCardQty;

        UIGrid _deckParentGrid;
        SpringPanel _springPanel;
        /// <summary>
        /// Slot that is currently highlighted, or null when none is; only SelectCardItem and
        /// DeselectCurrentItem change it.
        /// </summary>
        DeckInfoItem _currentSelectItem;
        UIScrollView _scrollView;
        UIPanel _scrollPanel;
        /// <summary>
        /// Local Y of the card list parent at initialize time; the scroll math measures every
        /// offset from this value.
        /// </summary>
        float _firstLinePosY;
        float _scrollHeight;
        int _gridCount;
        /// <summary>
        /// Extra margin subtracted when scrolling down to a slot, so the slot sits a little above
        /// the bottom edge of the view.
        /// </summary>
        const float CARD_BUTTON_SIZE = 100.0f;

        List<CardData> _deckCardDataList = new List<CardData>( );
        /// <summary>
        /// Pool of slot objects, parallel by index to the card list last passed to SetCards.
        /// </summary>
        List<DeckInfoItem> _cardPrefabList = new List<DeckInfoItem>( );
        Action<CardData> _donationAction;

        SortCardData _sortCardData;

        protected override void OnInitialize() {
            _cardListParent = parts[(int)Parts.CardListParent].transform;
            _requestTier = parts[(int)Parts.RequestTierLabel].GetComponent<UILabel>( );
            _requestTierCardQty = parts[(int)Parts.RequestTierCardQtyLabel].GetComponent<UILabel>( );

            var childList = TREE.GetChildList<GameObject>( _cardListParent.gameObject );
            _deckParentGrid = childList[(int)CardListParts.Grid].GetComponent<UIGrid>( );

            _scrollView = _cardListParent.GetComponent<UIScrollView>( );
            _scrollPanel = _cardListParent.GetComponent<UIPanel>( );
            _firstLinePosY = _cardListParent.transform.localPosition.y;
            _scrollHeight = _firstLinePosY + _scrollPanel.GetViewSize( ).y;

            // The spring is added at runtime if the scroll view has none, because OpenPopup and
            // SelectCardItem move the scroll only through it.
            _springPanel = _scrollView.GetComponent<SpringPanel>( );
            if(_springPanel == null) {
                _springPanel = _scrollView.gameObject.AddComponent<SpringPanel>( );
            }

            _sortCardData = new SortCardData( );
            _sortCardData.SetCardSortingType( CardSortingType.kSortByRarity );
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true) {
            base.OpenPopup( isIndependent, isFadeDirecting, isScaleDirecitng );
            RefreshPopup( );

            // A very large strength makes the spring reach the first line almost at once, so the
            // list opens at its top.
            _springPanel.target = Vector3.up * _firstLinePosY;
            _springPanel.strength = 1000000;
            _springPanel.enabled = true;
        }

        public void SetDonationAction(Action<CardData> action) {
            _donationAction = action;
        }

        public void RefreshPopup() {
            // The tier name is placed into UI string 322.
            _requestTier.text = string.Format( TableUIString.GetUIString( 322 ), FENNODEXUtil.GetTierName( GSingleton<StorageUser>.instance.userData.tier ) );
            SetRequestTierCardQtyText( );

            // The fixed CardRarity.Unique argument and the user's data decide which cards fill
            // _deckCardDataList; sorting before SetCards makes slot order follow the rarity sort
            // set in OnInitialize.
            FENNODEXUtil.GetRequestDonationAbleCardList( CardRarity.Unique, _deckCardDataList );
            _deckCardDataList.Sort( _sortCardData );

            SetCards( _deckCardDataList );
        }

        // 신청 단계에 따른 필요한 기부물 수량.
        private void SetRequestTierCardQtyText() {
            // The user's tier picks the Individual donation table row; its request lists give the
            // count and rarity of each required card.
            var donationTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>( TableCustomDataManager.TableCustomDataType.kKingdomDonationData ).GetDonationTableNo( DonationType.Individual, GSingleton<StorageUser>.instance.userData.tier );
            var donationData = TableDonation.GetData( donationTableNo );
            var text = string.Empty;
            // requestCountList is read with the same index as requestRarityList, so both lists
            // must have the same length.
            for(var i = 0; i < donationData.requestRarityList.Count; ++i) {
                if(i == 0) {
                    // The first pair is written as count, space, rarity name, for example "3 "
                    // plus the rarity name.
                    text = donationData.requestCountList[i] + " " + FENNODEXUtil.GetCardRarityName( donationData.requestRarityList[i] );
                } else {
                    // Each later pair is passed to Util.StringFormat together with the text so
                    // far, UI string 727 and the spaces.
                    text = Util.StringFormat( text, " ",
                        TableUIString.GetUIString( 727 ), " ", donationData.requestCountList[i].ToString( ), " ", FENNODEXUtil.GetCardRarityName( donationData.requestRarityList[i] ) );
                }
            }
            _requestTierCardQty.text = text;
        }

        /// <summary>
        /// Slot objects are reused and only created when the list is longer than before; slots
        /// beyond the list are deactivated.
        /// </summary>
        private void SetCards(List<CardData> cardList) {
            // With 5 pooled slots and 3 cards, slots 0 to 2 are filled and shown and slots 3 and 4
            // are hidden below; with 7 cards, two new slots are created first.
            for(int i = 0; i < cardList.Count; ++i) {
                if(i >= _cardPrefabList.Count) {
                    var deckCardInfoItem = CreateDeckInfoItem( _deckParentGrid.transform );
                    _cardPrefabList.Add( deckCardInfoItem );
                }

                _cardPrefabList[i].gameObject.SetActive( true );
                _cardPrefabList[i].SetData( cardList[i], DeckInfoItem.CardInfoItemType.kPersonalDonation );
            }

            for(int i = cardList.Count; i < _cardPrefabList.Count; ++i) {
                _cardPrefabList[i].gameObject.SetActive( false );
            }

            // Reposition lays out only the active slots again after the counts changed.
            _deckParentGrid.Reposition( );
        }

        DeckInfoItem CreateDeckInfoItem(Transform parent) {
            var deckCardObject = ResourceLoader.CreatePrefab( DECK_INFO_PREFAB_PATH, parent );
            var deckCardInfoItem = deckCardObject.GetComponent<DeckInfoItem>( );
            // Every new slot gets this popup's info, donation and tap handlers, so pooled slots
            // never need rewiring.
            deckCardInfoItem.Initialize( );
            deckCardInfoItem.SetInfoButtonClickAction( CardInfoPopupOpenAction );
            deckCardInfoItem.SetDonationButtonClickAction( DonationButtonClickAction );
            deckCardInfoItem.SetSlotEventDelegate( new EventDelegate( SelectCardItem ) );
            return deckCardInfoItem;
        }

        void ScrollFinish() {
            DeselectCurrentItem( );
        }

        void DeselectCurrentItem() {
            if(_currentSelectItem == null)
                return;

            _currentSelectItem.SelectSlot( false );
            _currentSelectItem = null;
        }

        // 콜백. DeckCardInfoItem이 임시 저장한 DeckInfoItem을 받아온다.
        void SelectCardItem() {
            // DeckInfoItem.current holds the slot that raised the tap event; it is read first
            // because the handler gets no arguments.
            DeckInfoItem selectItem = DeckInfoItem.current;

            if(_currentSelectItem == null) {
                _currentSelectItem = selectItem;
                _currentSelectItem.SelectSlot( true );
            } else {
                DeselectCurrentItem( );
                if(_currentSelectItem != selectItem) {
                    _currentSelectItem = selectItem;
                    _currentSelectItem.SelectSlot( true );
                }
            }

            // differ is how far the panel has scrolled past the first line; the visible band runs
            // from differ to differ plus the view height, measured downward.
            float differ = (_scrollPanel.transform.localPosition.y - _firstLinePosY);
            if(differ + _scrollPanel.GetViewSize( ).y - _deckParentGrid.cellHeight < -_currentSelectItem.transform.localPosition.y) {
                _springPanel.target = Vector3.down * (_currentSelectItem.transform.localPosition.y - _firstLinePosY + _scrollPanel.GetViewSize( ).y - _deckParentGrid.cellHeight - CARD_BUTTON_SIZE);
                _springPanel.enabled = true;
            } else if(differ > -_currentSelectItem.transform.localPosition.y) {
                _springPanel.target = Vector3.down * (_currentSelectItem.transform.localPosition.y - _firstLinePosY);
                _springPanel.enabled = true;
            }
        }

        void CardInfoPopupOpenAction(CardData cardData, DeckInfoItem.CardInfoItemType deckInfoItemType, bool isSpecialOpen) {
            // The special-open mode is not supported here; it logs an error and opens nothing.
            if(isSpecialOpen) {
                QUADABEX.Debug.LogError( "[DonationSelectPopup] CardInfoPopupOpenAction, Can't process isSpecialOpen flag" );
                return;
            }

            OpenCardInfoPopup( cardData, deckInfoItemType );
        }

        void OpenCardInfoPopup(CardData cardData, DeckInfoItem.CardInfoItemType deckInfoItemType) {
            var cardInfoPopup = GetPopup<UserCardInfoPopup>( UIPopupNo.kUserCardInfoPopupWithoutButton );
            cardInfoPopup.OpenPopup( true, false );
            cardInfoPopup.SetData( cardData, deckInfoItemType );
        }

        void DonationButtonClickAction(CardData cardData) {
            // The popup closes before the callback runs, so the callback sees it already closed.
            ClosePopup( );
            if(_donationAction != null) {
                _donationAction.Invoke( cardData );
            }
        }
    }
}

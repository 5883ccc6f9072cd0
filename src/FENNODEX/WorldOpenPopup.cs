/*
 * Popup shown when a new world opens for the user's current ladder tier. Two part objects show the
 * world: a normal part with its name and a grid of cards, and a league part with only the shared
 * diorama and logo. SetUI shows exactly one of them. League mode is chosen when the user's ladder
 * points reach the maximum from TableInitTable. OpenPopup also saves the tier and the tier's first
 * sound table number in PJPlayerPrefs, then plays the world-open track. Clicking a card opens the
 * user card info popup in info mode.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 신규 월드 오픈 팝업
    /// </summary>
    public class WorldOpenPopup : PopupBase
    {
        private const string WORLD_OPEN_BGM = "up_bgm";

        enum Parts
        {
            kNormalWorld = 1,
            kLeagueWorld = 2
        }

        /// <summary>
        /// Holds a world part's root object and its children keyed by number. Fills the diorama,
        /// its shadow and the logo from a ladder tier row. Subclasses read extra children from the
        /// same dictionary.
        /// </summary>
        abstract class BaseWorldOpenPart
        {
            enum Parts
            {
                kDioramaTexture = 1,
                kDioramaShadowTexture = 2,
                kLogoSprite = 3,
            }

            GameObject _rootGameObject;
            Dictionary<int, GameObject> _parts;

            UITexture _dioramaTexture;
            UITexture _dioramaShawdowTexture;
            UISprite _logoSprite;

            public BaseWorldOpenPart(GameObject rootGameObject_)
            {
                _rootGameObject = rootGameObject_;
                // The root must have children keyed 1, 2 and 3. Subclasses add their own keys.
                _parts = _rootGameObject.GetChildList<GameObject>();

                _dioramaTexture = _parts[(int)Parts.kDioramaTexture].GetComponent<UITexture>();
                _dioramaShawdowTexture = _parts[(int)Parts.kDioramaShadowTexture].GetComponent<UITexture>();
                _logoSprite = _parts[(int)Parts.kLogoSprite].GetComponent<UISprite>();
            }

            public GameObject rootGameObject
            {
                get
                {
                    return _rootGameObject;
                }
            }

            protected Dictionary<int, GameObject> parts
            {
                get
                {
                    return _parts;
                }
            }

            public virtual void SetData(TableLadderTierData ladderTierTableData)
            {
                string resourcePath = ladderTierTableData.dioramaMapResourceRoute + ladderTierTableData.dioramaMapResourceName;
                _dioramaTexture.mainTexture = ResourceLoader.LoadResource<UnityEngine.Texture>(resourcePath, true);
                // The shadow shows the same texture that was just loaded for the diorama.
                _dioramaShawdowTexture.mainTexture = _dioramaTexture.mainTexture;

                _logoSprite.spriteName = ladderTierTableData.lobbyResourceIPIcon;
            }
        }

        class NormalWorldOpenPart : BaseWorldOpenPart
        {
            enum NormalWorldOpenParts
            {
                kWorldNameLabel  = 10,
                kOpenCardListParent = 11
            }

            UILabel                     _worldNameLabel;
            UIGrid                      _openCardListGrid;

            /// <summary>
            /// One hidden card for each child slot of the grid, keyed like the grid's children.
            /// </summary>
            Dictionary<int, InGameCard> _openCardDictionary = new Dictionary<int, InGameCard>();

            /// <summary>
            /// Passed to each card in SetData, so SetCardButtonAction must run before SetData.
            /// </summary>
            System.Action _cardButtonAction;

            public NormalWorldOpenPart(GameObject rootGameObject_) : base(rootGameObject_)
            {
                _worldNameLabel = this.parts[(int)NormalWorldOpenParts.kWorldNameLabel].GetComponent<UILabel>();
                _openCardListGrid = this.parts[(int)NormalWorldOpenParts.kOpenCardListParent].GetComponent<UIGrid>();

                Dictionary<int, GameObject> openCardParentDictionary = _openCardListGrid.gameObject.GetChildList<GameObject>();
                var e = openCardParentDictionary.GetEnumerator();
                int index = 0;
                GameObject parent = null;
                while (e.MoveNext())
                {
                    index = e.Current.Key;
                    parent = e.Current.Value;
                    // Creates one SummonCard under each grid slot, hidden until SetData fills it.
                    InGameCard card = ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", parent.transform, false).GetComponent<InGameCard>();
                    card.gameObject.SetActive(false);
                    _openCardDictionary.Add(index, card);
                }
            }

            public void SetCardButtonAction(System.Action action)
            {
                _cardButtonAction = action;
            }

            public override void SetData(TableLadderTierData ladderTierTableData)
            {
                base.SetData(ladderTierTableData);

                // Shows the tier number minus one, so tier row 5 shows 4.
                _worldNameLabel.text = (ladderTierTableData.no - 1).ToString();

                var dioramaCardNoList = ladderTierTableData.dioramaCardListList;
                int dioramaCardNoListIndex = 0;
                var e = _openCardDictionary.GetEnumerator();
                InGameCard card = null;
                int cardTableNo = 0;
                TableCardData cardTableData = null;
                // Cards take entries from the tier's card list in order. A missing table row or a
                // Close card uses up its entry but leaves its slot hidden. Slots left over after
                // the list runs out stay hidden.
                while (e.MoveNext())
                {
                    card = e.Current.Value;
                    card.gameObject.SetActive(false);
                    if (dioramaCardNoListIndex >= dioramaCardNoList.Count)
                    {
                        continue;
                    }

                    cardTableNo = dioramaCardNoList[dioramaCardNoListIndex];
                    cardTableData = TableCard.GetData(cardTableNo);
                    ++dioramaCardNoListIndex;

                    if (cardTableData == null)
                    {
                        continue;
                    }

                    if (cardTableData.cardPublicType == CardPublicType.Close)
                    {
                        continue;
                    }

                    // The index has already been increased, so the first card gets 1.
                    card.SetDataForTableNo((ulong)dioramaCardNoListIndex, cardTableNo, 1, _cardButtonAction);
                    card.SetCostActive(true);
                    // The progress display is shown only for Prearranged cards.
                    card.SetProgressParentActive(cardTableData.cardPublicType == CardPublicType.Prearranged);

                    card.gameObject.SetActive(true);
                }

                // Lays the grid out again after cards were shown or hidden.
                _openCardListGrid.Reposition();
            }
        }

        /// <summary>
        /// Uses only the shared diorama and logo.
        /// </summary>
        class LeagueWorldOpenPart : BaseWorldOpenPart
        {
            public LeagueWorldOpenPart(GameObject rootGameObject_) : base(rootGameObject_)
            {
            }
        }

        NormalWorldOpenPart _normalWorldOpenPart;
        LeagueWorldOpenPart _leagueWorldOpenPart;

        LadderTier _currentTier;
        TableLadderTierData _ladderTierTableData;

        /// <summary>
        /// The league threshold, read once in OnInitialize.
        /// </summary>
        int _maxTrophyLimitValue;

        public WorldOpenPopup()
        {
        }

        protected override void OnInitialize()
        {
            _normalWorldOpenPart = new NormalWorldOpenPart(this.parts[(int)Parts.kNormalWorld]);
            // Set right after construction, before any SetData.
            _normalWorldOpenPart.SetCardButtonAction(OpenCardInfoPopup);

            _leagueWorldOpenPart = new LeagueWorldOpenPart(this.parts[(int)Parts.kLeagueWorld]);

            _maxTrophyLimitValue = TableInitTable.GetMaxLadderPoint(1);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            _currentTier = StorageUser.instance.userData.tier;
            _ladderTierTableData = TableLadderTier.GetData((int)_currentTier);
            // When the tier has no table row, an error is logged and the popup is not opened.
            if (_ladderTierTableData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[WorldOpenPopup] OpenPopup, _ladderTierTableData is null. tier= ", _currentTier);
                return;
            }

            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            
            SetUI();

            // The first sound table number of the tier is saved per user when one exists.
            if (_ladderTierTableData.soundTableLinkList.Count > 0)
            {
                int musicTableNo = _ladderTierTableData.soundTableLinkList[0];

                PJPlayerPrefs.SetInt(PJConst.BGM_SAVE + StorageUser.instance.userNo.ToString(), musicTableNo);
            }

            // The key is made of SAVE_MAP_TIER plus the user number.
            PJPlayerPrefs.SetInt(PJConst.SAVE_MAP_TIER + StorageUser.instance.userNo, (int)_currentTier);

            MonoSingleton<BGMController>.instance.SetBGM(WORLD_OPEN_BGM, false, 1f);
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        void SetUI()
        {
            // League mode starts once the user's ladder points reach the threshold. For example,
            // with a threshold of 4000, 4000 points show the league part.
            bool isLeagueMode = StorageUser.instance.userData.ladderPoint >= _maxTrophyLimitValue;
            _normalWorldOpenPart.rootGameObject.SetActive(!isLeagueMode);
            _leagueWorldOpenPart.rootGameObject.SetActive(isLeagueMode);

            BaseWorldOpenPart _worldOpenPart = null;
            if (!isLeagueMode)
            {
                _worldOpenPart = _normalWorldOpenPart;
            }
            else
            {
                _worldOpenPart = _leagueWorldOpenPart;
            }

            _worldOpenPart.SetData(_ladderTierTableData);
        }

        void OpenCardInfoPopup()
        {
            // UIButton.current tells which card was pressed, because all cards share one handler.
            InGameCard card = UIButton.current.GetComponent<InGameCard>();
            // Prearranged cards show a failure toast instead of the info popup.
            if (card.cardData.cardTableData.cardPublicType == CardPublicType.Prearranged)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(401), "Sound/Se/", "failure_sound");
                return;
            }

            UserCardInfoPopup cardInfoPopup = PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopupWithoutButton);
            cardInfoPopup.OpenPopup(true, false, true);
            // The kInfo type makes UserCardInfoPopup skip its upgrade calculations and hide the
            // gauge.
            cardInfoPopup.SetData(card.cardData, DeckInfoItem.CardInfoItemType.kInfo);
        }
    }
}

/*
 * Shows a tutorial card panel for the player's battle deck. A row of thumbnails selects a card,
 * and three tabs show its attack targets, its features and skill, or its stats and story. Awake
 * runs Initialize, which resolves every child by the integer values of the Parts enums and wires
 * the click handlers. It then runs SetData, which checks the deck against the thumbnail count and
 * draws the first card on the attack tab. _currentSelectedCardIndex and _currentContentsType are
 * the shared state. Each click changes one of them and calls SetUI, which moves both selection
 * markers and fills only the active tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    public class TutorialCardInfo : MonoBehaviour
    {
        /// <summary>
        /// Each enum's values are the keys of the child set it indexes; UnitInfoParts jumps to 10
        /// and 100 and ButtonParts to 10 because those children carry those keys.
        /// </summary>
        enum Parts
        {
            kCardList = 1,
            kUnitInfo,
        }

        enum CardListParts
        {
            kGrid = 1,
            kSelected,
        }

        enum UnitInfoParts
        {
            kUnitNameLabel = 1,
            kButtons = 10,
            kContents = 100,
        }

        enum ButtonParts
        {
            kAttackTypeButton = 1,
            kFeatureButton,
            kStatButton,
            kSelected = 10,
        }

        enum AttackTypeContentsParts
        {
            kImage = 1,
            kLabel,
        }

        enum FeatureContentsParts
        {
            kFlyingTypeImage = 1,
            kFlyingTypeLabel,

            kFeatureTitleLabel = 11,
            kFeatureLabel,

            kSkillInfoParent = 21,
        }

        enum SkillInfoParts
        {
            kIconTexture = 1,
            kNameLabel,
            kDescriptionLabel,
        }

        enum StatContentsParts
        {
            kStatInfo = 1,
            kMinionStatInfoParent,

            kStoryTitleLabel = 11,
            kStoryLabel,
        }

        /// <summary>
        /// Values double as the keys of the contents children, so SetContentsUI compares the type
        /// with each key directly.
        /// </summary>
        enum ContentsType
        {
            kAttackType = 1,
            kFeature,
            kStat,
        }

        /// <summary>
        /// Tutorial textures are found under this prefix combined with the card's thumbnail
        /// resource name and one of the keys below.
        /// </summary>
        const string TUTORIAL_TEXTURE_PATH_PREFIX = "texturetutorial/";
        const string ATTACK_TYPE_TEXTURE_KEY = "_attacktype_";
        const string FLYING_TYPE_TEXTURE_KEY = "_flyingtype";

        #region Field

        /// <summary>
        /// Thumbnails in grid enumeration order; index i shows the deck card at index i.
        /// </summary>
        List<UITexture> _cardImageList = null;
        GameObject _cardSelectedObject = null;

        UILabel _unitNameLabel = null;

        /// <summary>
        /// Holds the three tab buttons and the selection marker, which SetButtonsUI moves onto the
        /// active tab.
        /// </summary>
        Dictionary<int, GameObject> _buttonsDictionary;

        GameObject _buttonSelectedObject = null;

        Dictionary<int, GameObject> _contentsDictionary = null;
        List<UITexture> _attackTypeTexutreList = null;
        List<UILabel> _attackTypeLabelList = null;

        UITexture _flyingTypeTexture = null;
        UILabel _flyingTypeLabel = null;
        UILabel _featureLabel = null;

        GameObject _skillInfoParent = null;
        UITexture _skillIconTexture = null;
        UILabel _skillNameLabel = null;
        UILabel _skillDescriptionLabel = null;

        /// <summary>
        /// Stat rows keyed from 0; SetStatUI fills as many as the card info control data lists.
        /// </summary>
        Dictionary<int, CardInfoSingleStatItem> _unitStatInfoDictionary = null;
        MinionStatInfo _unitMinionStatInfo = null;

        UILabel _unitStoryLabel = null;

        ContentsType _currentContentsType = ContentsType.kAttackType;
        List<CardData> _userCardDataList = null;
        /// <summary>
        /// Indexes both _cardImageList and _userCardDataList, so the two must stay the same length.
        /// </summary>
        int _currentSelectedCardIndex = 0;
        #endregion

        bool _isInitialize = false;

        private CardData _currentCardData
        {
            get
            {
                // An empty deck gives null; otherwise the index is used without a range check.
                if(_userCardDataList.Count <= 0)
                {
                    return null;
                }
                return _userCardDataList[_currentSelectedCardIndex];
            }
        }

        void Awake()
        {
            Initialize();
            SetData();
        }

        void Initialize()
        {
            if (_isInitialize == true)
            {
                return;
            }

            Dictionary<int, GameObject> _childList = new Dictionary<int, GameObject>(TREE.GetChildList<GameObject>(gameObject));

            Dictionary<int, GameObject> children = null;
            System.Collections.IDictionaryEnumerator childrenEnumerator = null;

            GameObject child = null;
            UIButton button = null;

            children = TREE.GetChildList<GameObject>( _childList[(int)Parts.kCardList] );
            child = children[(int)CardListParts.kGrid];

            Dictionary<int, GameObject> gridChildrenSetData = TREE.GetChildList<GameObject>(child);

            _cardImageList = new List<UITexture>();
            childrenEnumerator = gridChildrenSetData.GetEnumerator();
            while (childrenEnumerator.MoveNext() )
            {
                child = (GameObject)childrenEnumerator.Value;

                button = child.GetComponent<UIButton>();

                // CardClick is bound with the child's key, and CardClick uses that value as the
                // card index, so grid keys must match the order of _cardImageList.
                EventDelegate clickEvent = UI.MakeEventDelegate(this, "CardClick", (int)childrenEnumerator.Key);
                EventDelegate.Add(button.onClick, clickEvent);

                _cardImageList.Add(child.GetComponent<UITexture>());
            }

            _cardSelectedObject = children[(int)CardListParts.kSelected];

            children = TREE.GetChildList<GameObject>( _childList[(int)Parts.kUnitInfo] );

            _unitNameLabel = children[(int)UnitInfoParts.kUnitNameLabel].GetComponent<UILabel>();

            child = children[(int)UnitInfoParts.kButtons];
            _buttonsDictionary = TREE.GetChildList<GameObject>(child);

            button = _buttonsDictionary[(int)ButtonParts.kAttackTypeButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, AttackTypeButtonClick);

            button = _buttonsDictionary[(int)ButtonParts.kFeatureButton].GetComponent<UIButton>();
            EventDelegate.Add( button.onClick, FeatureButtonClick );

            button = _buttonsDictionary[(int)ButtonParts.kStatButton].GetComponent<UIButton>();
            EventDelegate.Add( button.onClick, StatButtonClick );

            // The selection marker is one of the button children, keyed 10.
            _buttonSelectedObject = _buttonsDictionary[(int)ButtonParts.kSelected];

            Dictionary<int, GameObject> contentsChildren = TREE.GetChildList<GameObject>(children[(int)UnitInfoParts.kContents]);
            _contentsDictionary = contentsChildren;

            // The attack tab holds two groups, an image group and a label group, each gathered
            // into its own list in enumeration order.
            Dictionary<int, GameObject> attackTypeChildren = TREE.GetChildList<GameObject>( contentsChildren[(int)ContentsType.kAttackType] );

            child = attackTypeChildren[(int)AttackTypeContentsParts.kImage];
            _attackTypeTexutreList = new List<UITexture>();

            gridChildrenSetData = TREE.GetChildList<GameObject>(child);
            childrenEnumerator = gridChildrenSetData.GetEnumerator();
            while (childrenEnumerator.MoveNext())
            {
                child = (GameObject)childrenEnumerator.Value;
                _attackTypeTexutreList.Add( child.GetComponent<UITexture>() );
            }

            child = attackTypeChildren[(int)AttackTypeContentsParts.kLabel];
            _attackTypeLabelList = new List<UILabel>();

            gridChildrenSetData = TREE.GetChildList<GameObject>( child );
            childrenEnumerator = gridChildrenSetData.GetEnumerator();
            while (childrenEnumerator.MoveNext())
            {
                child = (GameObject)childrenEnumerator.Value;
                _attackTypeLabelList.Add( child.GetComponent<UILabel>() );
            }

            Dictionary<int, GameObject> featureTypeChildren = TREE.GetChildList<GameObject>( contentsChildren[(int)ContentsType.kFeature] );

            _flyingTypeTexture = featureTypeChildren[(int)FeatureContentsParts.kFlyingTypeImage].GetComponent<UITexture>();
            _flyingTypeLabel = featureTypeChildren[(int)FeatureContentsParts.kFlyingTypeLabel].GetComponent<UILabel>();

            _featureLabel = featureTypeChildren[(int)FeatureContentsParts.kFeatureLabel].GetComponent<UILabel>();

            _skillInfoParent = featureTypeChildren[(int)FeatureContentsParts.kSkillInfoParent];
            child = _skillInfoParent;
            Dictionary<int, GameObject> skillInfoChildren = TREE.GetChildList<GameObject>(child);
            
            _skillIconTexture = skillInfoChildren[(int)SkillInfoParts.kIconTexture].GetComponent<UITexture>();
            _skillNameLabel = skillInfoChildren[(int)SkillInfoParts.kNameLabel].GetComponent<UILabel>();
            _skillDescriptionLabel = skillInfoChildren[(int)SkillInfoParts.kDescriptionLabel].GetComponent<UILabel>();

            Dictionary<int, GameObject> statTypeChildren = TREE.GetChildList<GameObject>( contentsChildren[(int)ContentsType.kStat] );

            child = statTypeChildren[(int)StatContentsParts.kStatInfo];
            // Stat rows are read from the stat info child; they are activated or hidden per card
            // in SetStatUI.
            _unitStatInfoDictionary = TREE.GetChildList<CardInfoSingleStatItem>(child);

            // The minion stat info is initialized here, and each stat row's info button is pointed
            // at its DisplayInfo.
            _unitMinionStatInfo = statTypeChildren[(int)StatContentsParts.kMinionStatInfoParent].GetComponentInChildren<MinionStatInfo>();
            _unitMinionStatInfo.Initialize();

            System.Collections.IDictionaryEnumerator enumerator = _unitStatInfoDictionary.GetEnumerator();
            CardInfoSingleStatItem curItem = null;
            while(enumerator.MoveNext())
            {
                curItem = enumerator.Value as CardInfoSingleStatItem;
                curItem.SetInfoButtonClickAction(_unitMinionStatInfo.DisplayInfo); 
            }

            _unitStoryLabel = statTypeChildren[(int)StatContentsParts.kStoryLabel].GetComponent<UILabel>();

            _isInitialize = true;
        }

        void SetData()
        {
            // Each failed check logs an error and hides the panel instead of drawing it.
            if ( StorageBattle.instance.GetAlliesUserList().Count <= 0 )
            {
                QUADABEX.Debug.LogError( "[TutorialCardInfo] SetData, StorageBattle.instance.GetAlliesUserList().Count <= 0." );
                this.gameObject.SetActive( false );
                return;
            }            

            _userCardDataList = StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData.cardListInDeck;
            if(_userCardDataList == null)
            {
                QUADABEX.Debug.LogError( "[TutorialCardInfo] SetData, _userCardDataList is null." );
                this.gameObject.SetActive(false);
                return;
            }

            // The counts must match because SetCardListUI indexes the deck list by thumbnail
            // position.
            if (_cardImageList.Count != _userCardDataList.Count)
            {
                QUADABEX.Debug.LogError( "[TutorialcardInfo] SetData, _userCardDataList count not equal to _cardSpriteList count." );
                this.gameObject.SetActive(false);
                return;
            }

            // Every SetData starts on the first card and the attack tab.
            _currentSelectedCardIndex = 0;
            _currentContentsType = ContentsType.kAttackType;

            SetCardListUI();
            SetUI();
        }

        void SetCardListUI()
        {
            QUADABEX.TableCardData tableCardData = null;
            for(int i = 0; i < _cardImageList.Count; ++i)
            {
                tableCardData = _userCardDataList[i].cardTableData;
                // Each thumbnail loads from the card table's thumbnail route plus its resource
                // name.
                _cardImageList[i].mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>( tableCardData.thumbnailResourceRoute + tableCardData.thumbnailResourceName, true );
            }
        }

        void SetUI()
        {
            // The markers follow world positions, so they land on the selected thumbnail and tab
            // wherever the layout puts them.
            _cardSelectedObject.transform.position = _cardImageList[_currentSelectedCardIndex].transform.position;
            _unitNameLabel.text = _currentCardData.cardTableData.name;

            SetButtonsUI();
            SetContentsUI();
        }

        void SetButtonsUI()
        {
            Vector3 selectedButtonPos = Vector3.zero;
            switch (_currentContentsType)
            {
                case ContentsType.kAttackType:
                    selectedButtonPos = _buttonsDictionary[(int)ButtonParts.kAttackTypeButton].transform.position;
                    break;

                case ContentsType.kFeature:
                    selectedButtonPos = _buttonsDictionary[(int)ButtonParts.kFeatureButton].transform.position;
                    break;

                case ContentsType.kStat:
                    selectedButtonPos = _buttonsDictionary[(int)ButtonParts.kStatButton].transform.position;
                    break;
            }

            _buttonSelectedObject.transform.position = selectedButtonPos;
        }

        void SetContentsUI()
        {
            // Shows only the contents child whose key equals the current tab's value.
            System.Collections.IDictionaryEnumerator contentsEnumerator = _contentsDictionary.GetEnumerator();
            int contentsKey = 0;
            GameObject content = null;
            while (contentsEnumerator.MoveNext())
            {
                contentsKey = (int)contentsEnumerator.Key;
                content = contentsEnumerator.Value as GameObject;

                content.SetActive((int)_currentContentsType == contentsKey);
            }

            CardData currentCardData = _currentCardData;
            // Card table data leads to card info control data, which leads to unit data; the stat
            // tab also needs the control data for its stat links.
            QUADABEX.TableCardInfoControlData cardInfoControlTableData = QUADABEX.TableCardInfoControl.GetData(currentCardData.cardTableData.unitInfo);
            QUADABEX.TableUnitData unitTableData = QUADABEX.TableUnit.GetData(cardInfoControlTableData.baseDataUnit);

            switch (_currentContentsType)
            {
                case ContentsType.kAttackType:
                    SetAttackTypeUI( currentCardData, unitTableData );
                    break;

                case ContentsType.kFeature:
                    SetFeatureUI( currentCardData, unitTableData );
                    break;

                case ContentsType.kStat:
                    SetStatUI( currentCardData, cardInfoControlTableData, unitTableData );
                    break;
            }
        }

        void SetAttackTypeUI(CardData cardData, QUADABEX.TableUnitData unitTableData)
        {
            string path = string.Empty;
            // One texture per image slot, with the slot index in its path, so slot i shows the
            // card's i-th attack type image.
            for (int i = 0; i < _attackTypeTexutreList.Count; ++i)
            {
                path = Util.StringFormat(TUTORIAL_TEXTURE_PATH_PREFIX, cardData.cardTableData.thumbnailResourceName, ATTACK_TYPE_TEXTURE_KEY, i.ToString());
                _attackTypeTexutreList[i].mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(path, true);
            }

            List<string> attackTypeStringList = new List<string>();

            bool isCanAttackBuilding = false;
            bool isCanAttackCharacter = false;
            string infoString = string.Empty;

            QUADABEX.UnitSummonType summonType = QUADABEX.UnitSummonType.NONE;

            // Scans the summon types the unit can attack: All sets both flags and stops, Building
            // and Unit each set one flag, and other values are ignored.
            for(int i = 0; i < unitTableData.attackPossibleSummonTypeList.Count; ++i)
            {
                summonType = unitTableData.attackPossibleSummonTypeList[i];

                if(summonType == QUADABEX.UnitSummonType.All)
                {
                    isCanAttackBuilding = true;
                    isCanAttackCharacter = true;
                    break;
                }

                if(summonType == QUADABEX.UnitSummonType.Building)
                {
                    isCanAttackBuilding = true;
                }
                else if(summonType == QUADABEX.UnitSummonType.Unit)
                {
                    isCanAttackCharacter = true;
                }
            }

            // Three lines follow, ground characters, flying characters and buildings, each picking
            // one of two UI strings. Example: attack flying type Ground with the list [Unit] picks
            // 672, then 675, then 677. NONE counts as both ground and flying.
            infoString = ((unitTableData.attackPossibleFlyingType == QUADABEX.FlyingType.Ground || unitTableData.attackPossibleFlyingType == QUADABEX.FlyingType.NONE) && isCanAttackCharacter) ? QUADABEX.TableUIString.GetUIString(672) : QUADABEX.TableUIString.GetUIString(673);
            attackTypeStringList.Add(infoString);

            infoString = ((unitTableData.attackPossibleFlyingType == QUADABEX.FlyingType.Flying || unitTableData.attackPossibleFlyingType == QUADABEX.FlyingType.NONE) && isCanAttackCharacter) ? QUADABEX.TableUIString.GetUIString(674) : QUADABEX.TableUIString.GetUIString(675);
            attackTypeStringList.Add(infoString);

            infoString = isCanAttackBuilding ? QUADABEX.TableUIString.GetUIString(676) : QUADABEX.TableUIString.GetUIString(677);
            attackTypeStringList.Add(infoString);

            // Labels are filled by index from the three strings, so the label group must not have
            // more than three entries.
            for (int i = 0; i < _attackTypeLabelList.Count; i++)
            {
                _attackTypeLabelList[i].text = attackTypeStringList[i];
            }
        }

        void SetFeatureUI( CardData cardData, QUADABEX.TableUnitData unitTableData )
        {
            string path = TUTORIAL_TEXTURE_PATH_PREFIX + cardData.cardTableData.thumbnailResourceName + FLYING_TYPE_TEXTURE_KEY;
            _flyingTypeTexture.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(path, true);

            string flyingTypeString = string.Empty;
            // Flying types other than Ground and Flying leave the label empty.
            switch (unitTableData.flyingType)
            {
                case QUADABEX.FlyingType.Ground:
                    flyingTypeString = QUADABEX.TableUIString.GetUIString(678);
                    break;

                case QUADABEX.FlyingType.Flying:
                    flyingTypeString = QUADABEX.TableUIString.GetUIString(679);
                    break;
            }
            _flyingTypeLabel.text = flyingTypeString;
            
            _featureLabel.text = cardData.cardTableData.unitFeature;

            // The skill section is shown and filled only when the card names a skill icon
            // resource; otherwise it is hidden.
            if(FENNODEXUtil.HasStringValue(cardData.cardTableData.skillIconlResourceName) == true)
            {
                _skillInfoParent.SetActive( true );
                _skillIconTexture.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(cardData.cardTableData.skillIconRoute + cardData.cardTableData.skillIconlResourceName, true);
                _skillNameLabel.text = cardData.cardTableData.skillName;
                _skillDescriptionLabel.text = cardData.cardTableData.skillDescription;
            }
            else
            {
                _skillInfoParent.SetActive(false);
            }
        }

        void SetStatUI(CardData cardData, QUADABEX.TableCardInfoControlData cardInfoControlTableData, QUADABEX.TableUnitData unitTableData)
        {
            // Card level is one-based; level 3 gives index 2, which selects the third stat table
            // link. A level of 0 or above the link count throws.
            int selectedLevelIndex = cardData.level - 1;

            QUADABEX.TableUnitStatControlData unitStatControlTableData = QUADABEX.TableUnitStatControl.GetData(cardInfoControlTableData.baseStat);
            QUADABEX.TableUnitStatData unitStatTableData = QUADABEX.TableUnitStat.GetData( unitStatControlTableData.statTableLinkList[ selectedLevelIndex ] );

            // Stat rows 0 up to the unit info count minus 1 are shown and filled, with the row
            // index passed along.
            for (int i = 0; i < cardInfoControlTableData.unitInfoList.Count; ++i)
            {
                _unitStatInfoDictionary[i].gameObject.SetActive(true);
                _unitStatInfoDictionary[i].SetData(selectedLevelIndex, cardData.cardTableData, unitTableData, unitStatTableData, null, cardInfoControlTableData, i, false);
            }

            // Remaining rows are hidden so a card with fewer stats leaves no rows from the
            // previous card.
            for(int i = cardInfoControlTableData.unitInfoList.Count; i < _unitStatInfoDictionary.Count; ++i)
            {
                _unitStatInfoDictionary[i].gameObject.SetActive( false );
            }

            _unitStoryLabel.text = cardData.cardTableData.simpleDescription;
        }

        #region itemClick
        /// <summary>
        /// Selecting any card, even the current one, returns to the attack tab and redraws.
        /// </summary>
        void CardClick( int index )
        {
            _currentSelectedCardIndex = index;

            _currentContentsType = ContentsType.kAttackType;
            SetUI();
        }

        void AttackTypeButtonClick()
        {
            // Clicking the active tab does nothing, so its textures are not loaded again.
            if ( _currentContentsType == ContentsType.kAttackType )
            {
                return;
            }

            _currentContentsType = ContentsType.kAttackType;
            SetUI();
        }

        void FeatureButtonClick()
        {
            if ( _currentContentsType == ContentsType.kFeature )
            {
                return;
            }

            _currentContentsType = ContentsType.kFeature;
            SetUI();
        }

        void StatButtonClick()
        {
            if ( _currentContentsType == ContentsType.kStat )
            {
                return;
            }

            _currentContentsType = ContentsType.kStat;
            SetUI();
        }
        #endregion
    }
}

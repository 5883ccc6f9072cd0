/*
 * Drives the reveal of one reward in a pack-opening popup: gold, candy, kingdom points or a card,
 * shown with an icon, a frame, text labels and an info bar that counts from the old amount to the
 * new one. The caller sets the item type, then calls SetDataWithDirection. That builds the UI
 * references and info bars once, hides every bar and starts the ItemDirection coroutine.
 * ItemDirection plays the shared entry animation and then one reward-specific setup method. When a
 * card's reward is paid out as gold or kingdom points, SetDirectionWealth starts a separate
 * frame-by-frame step machine, WealthFromCardDirection. StopAppearDirection jumps straight to the
 * finished state, and PlayDisappearDirection fades the item out and deactivates it shortly after.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    //============================================================
    /*!
        @brief	Script Class	PackOpenItem : MonoBehaviour ;
    */
    public class PackOpenItem : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Resource paths handed to ResourceLoader.CreatePrefab in Initialize. Each one is
        /// instantiated once, under its own slot in the info bar parent.
        /// </summary>
        private const string CARD_INFO_GAUGE_PREFAB = "UIComponentPrefab/CardInfoGauge";
        private const string GOLD_INFO_BAR = "UIComponentPrefab/GoldInfoBar";
        private const string CANDY_INFO_BAR = "UIComponentPrefab/CandyInfoBar";
        private const string KINGDOM_POINT_INFO_BAR = "UIComponentPrefab/KingdomPointInfoBar";

        /// <summary>
        /// Clip names looked up on the Animation component. Initialize picks one of the two from
        /// _openItemType, and only on the first call.
        /// </summary>
        private const string ANIMATION_NAME = "PackOpenpopup";
        private const string ANIMATION_LEGEND_NAME = "PackOpenpopupLegend";

        /// <summary>
        /// Fallback sprite names. SetBaseUI uses them when it is given an empty frame name. For
        /// example, a gold reward passes string.Empty and gets these plain frames instead of a
        /// rarity frame.
        /// </summary>
        private const string CARD_FRAME_BASE = "ingame_Card_Frame_normal";
        private const string CARD_BACK_BASE_FRAME = "ingame_Card_Frame_normal_bg";
        /// <summary>
        /// Prefix for the card-back sprite. SetBaseUI appends the lower-cased rarity, so
        /// CardRarity.Normal gives "ingame_Card_Back_normal".
        /// </summary>
        private const string CARD_QUESTION_MARK = "ingame_Card_Back_";

        private readonly int LEGEND_FX_NO = 11;

        /// <summary>
        /// Keys into the dictionary TREE.GetChildList returns for this object. The values must
        /// match the child keys of the prefab, or the Dictionary indexer in Initialize throws
        /// KeyNotFoundException.
        /// </summary>
        private enum Parts
        {
            kRewardFrame = 3,
            kRewardName = 10,
            kRewardSubLabel = 11,
            kRewardCurrentLevel = 12,
            kInfoLabel = 13,
            kBigInfoLabel = 14,
            kInfoBarParent = 100,
        }

        /// <summary>
        /// Keys into the child dictionary of the reward frame object, read the same way as Parts
        /// but one level down.
        /// </summary>
        private enum RewardFrameParts
        {
            kIcon = 1,
            kValue = 2,
            kFrame = 3,
            kFrameBack = 4,
            kUnitTypeIcon = 5,
            kCardQuestionMark = 10,
            kPackOpenItemEffect = 20,
        }

        private enum PackParts
        {
            kPackHead = 2,
        }

        /// <summary>
        /// Keys of _infoBarObjectDictionary. kNone is never added, so the dictionary holds four
        /// entries once Initialize has run.
        /// </summary>
        private enum InfoBarType
        {
            kNone = 0,
            kGold,
            kCandy,
            kKingdomPoint,
            kCard,
        }

        /// <summary>
        /// Steps of WealthFromCardDirection. The code moves to the next step by adding 1 to the
        /// current value, so reordering or inserting members changes the sequence that plays.
        /// </summary>
        private enum WealthFromCardDirectionSequence
        {
            kNone = 0,

            kCardInfoGaugeAppear,
            kCardInfoGaugeDisappear,
            kWealthInfoGaugeAppear,
            kWealthDirection,

            kDirectionEnd,
        }

        /// <summary>
        /// Chooses the entry animation clip. It must be set before the first SetDataWithDirection,
        /// because Initialize reads it only once.
        /// </summary>
        public enum OpenItemType
        {
            kNormal = 0,
            kLegend,
        }

        /// <summary>
        /// The AnimationState resolved from the chosen clip. PlayAppearDirection,
        /// PlayDisappearDirection and StopAppearDirection drive it through normalizedTime.
        /// </summary>
        OpenItemType     _openItemType;
        Animation        _animation;
        AnimationState   _animationState;

        GameObject       _rewardFrameParent;
        UILabel          _rewardName;
        UILabel          _rewardSubLabel;
        UILabel          _rewardCurrentLevel;
        UILabel          _infoLabel;
        UILabel          _bigInfoLabel;
        GameObject       _infoBarParent;
        UIPanel          _infoBarParentPanel;

        /// <summary>
        /// Widgets found inside the reward frame. SetBaseUI fills them, and WealthFromCardDirection
        /// later counts _rewardFrameValueLabel down.
        /// </summary>
        UITexture        _rewardFrameIcon;
        UILabel          _rewardFrameValueLabel;
        UISprite         _rewardFrameFrame;
        UISprite         _rewardFrameBackground;
        UISprite         _rewardUnitTypeIcon;
        UISprite         _rewardCardQuestionMarkSprite;

        /// <summary>
        /// Effect objects under the reward frame's effect node, keyed by integer. SetBaseUI turns
        /// on only the one whose key equals the rarity's enum value.
        /// </summary>
        Dictionary<int, GameObject> _rewardPackOpenItemEffect;

        /// <summary>
        /// Rest positions captured in Initialize. The appear and disappear slides are measured from
        /// these, and StopAppearDirection snaps back to them.
        /// </summary>
        Vector3          _infoBarParentOriginPosition = Vector3.zero;

        Vector3          _rewardNameOriginPosition = Vector3.zero;
        Vector3          _rewardSubLabelOriginPosition = Vector3.zero;
        Vector3          _rewardCurrentLevelOriginPosition = Vector3.zero;

        /// <summary>
        /// TweenAlpha components created lazily by SetTweenAlpha and reused afterwards. They stay
        /// null until PlayAppearDirection first runs, and StopAppearDirection needs them to be
        /// non-null.
        /// </summary>
        TweenAlpha       _rewardNameTweenAlpha;
        TweenAlpha       _rewardSubLabelTweenAlpha;
        TweenAlpha       _rewardCurrentLevelTweenAlpha;
        TweenAlpha       _infoLabelAlpha;
        TweenAlpha       _bigInfoLabelAlpha;
        TweenAlpha       _infoBarParentTweenAlpha;

        /// <summary>
        /// One bar per reward kind. Each one lives permanently under its slot, and
        /// SetDataWithDirection hides all of them before a new item is shown.
        /// </summary>
        WealthInfoBar    _goldInfoBar;
        WealthInfoBar    _candyInfoBar;
        WealthInfoBar    _kingdomPointInfoBar;
        CardInfoGauge    _cardInfoGauge;

        Dictionary<InfoBarType, GameObject> _infoBarObjectDictionary = new Dictionary<InfoBarType, GameObject>();

        /// <summary>
        /// While true, the WealthFromCardDirection loop keeps stepping. StopAppearDirection clears
        /// it, so the loop exits on its next frame and applies the final values.
        /// </summary>
        bool             _isPlayCoroutineDirection;
        /// <summary>
        /// Guards Initialize so the prefabs are created and the dictionary keys are added only
        /// once. A second Add of the same key would throw.
        /// </summary>
        bool             _isInitialize;

        public OpenItemType openItemType { get { return _openItemType; } }

        /// <summary>
        /// Resolves every child widget through the Parts and RewardFrameParts keys and records the
        /// rest positions. It then creates the four info bars in slots 1 to 4 of the info bar
        /// parent. The wealth bars get their plus button hidden, and the card gauge is initialized
        /// before use.
        /// </summary>
        void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            Dictionary<int, GameObject> partsList = TREE.GetChildList<GameObject>(gameObject);
            Dictionary<int, GameObject> childList = null;

            _animation = GetComponent<Animation>();

            // The clip is chosen only here. Calling SetOpenItemType after the first initialization
            // has no effect on the animation that plays.
            if (_openItemType == OpenItemType.kLegend)
            {
              _animationState = _animation[ANIMATION_LEGEND_NAME];
            }
            else
            {
              _animationState = _animation[ANIMATION_NAME];
            }

            _rewardFrameParent = partsList[(int)Parts.kRewardFrame];
            _rewardName = partsList[(int)Parts.kRewardName].GetComponent<UILabel>();
            _rewardSubLabel = partsList[(int)Parts.kRewardSubLabel].GetComponent<UILabel>();
            _rewardCurrentLevel = partsList[(int)Parts.kRewardCurrentLevel].GetComponent<UILabel>();
            _infoLabel = partsList[(int)Parts.kInfoLabel].GetComponent<UILabel>();
            _bigInfoLabel = partsList[(int)Parts.kBigInfoLabel].GetComponent<UILabel>();
            _infoBarParent = partsList[(int)Parts.kInfoBarParent];
            // Rest positions must be read before any slide moves these objects, which is why they
            // are captured here on the first call.
            _infoBarParentOriginPosition = _infoBarParent.transform.localPosition;
            
            _rewardNameOriginPosition = _rewardName.transform.localPosition;
            _rewardSubLabelOriginPosition = _rewardSubLabel.transform.localPosition;
            _rewardCurrentLevelOriginPosition = _rewardCurrentLevel.transform.localPosition;

            childList = TREE.GetChildList<GameObject>(_rewardFrameParent);

            _rewardFrameIcon = childList[(int)RewardFrameParts.kIcon].GetComponent<UITexture>();
            _rewardFrameValueLabel = childList[(int)RewardFrameParts.kValue].GetComponent<UILabel>();
            _rewardFrameFrame = childList[(int)RewardFrameParts.kFrame].GetComponent<UISprite>();
            _rewardFrameBackground = childList[(int)RewardFrameParts.kFrameBack].GetComponent<UISprite>();
            // The unit type icon is the first UISprite found at or under that child, not
            // necessarily on the child itself.
            _rewardUnitTypeIcon = childList[(int)RewardFrameParts.kUnitTypeIcon].transform.GetComponentInChildren<UISprite>();
            _rewardCardQuestionMarkSprite = childList[(int)RewardFrameParts.kCardQuestionMark].GetComponent<UISprite>();
            _rewardPackOpenItemEffect = TREE.GetChildList<GameObject>(childList[(int)RewardFrameParts.kPackOpenItemEffect]);

            GameObject infoBarObject = null;

            childList = TREE.GetChildList<GameObject>(_infoBarParent);
            _infoBarParentPanel = _infoBarParent.GetComponent<UIPanel>();

            infoBarObject = QUADABEX.ResourceLoader.CreatePrefab(GOLD_INFO_BAR, childList[1].transform, false);
            _goldInfoBar = infoBarObject.GetComponent<WealthInfoBar>();
            _goldInfoBar.SetPlusButtonActive(false);
            _infoBarObjectDictionary.Add(InfoBarType.kGold, infoBarObject);

            infoBarObject = QUADABEX.ResourceLoader.CreatePrefab(CANDY_INFO_BAR, childList[2].transform, false);
            _candyInfoBar = infoBarObject.GetComponent<WealthInfoBar>();
            _candyInfoBar.SetPlusButtonActive(false);
            _infoBarObjectDictionary.Add(InfoBarType.kCandy, infoBarObject);

            infoBarObject = QUADABEX.ResourceLoader.CreatePrefab(KINGDOM_POINT_INFO_BAR, childList[3].transform, false);
            _kingdomPointInfoBar = infoBarObject.GetComponent<WealthInfoBar>();
            _kingdomPointInfoBar.SetPlusButtonActive(false);
            _infoBarObjectDictionary.Add(InfoBarType.kKingdomPoint, infoBarObject);

            infoBarObject = QUADABEX.ResourceLoader.CreatePrefab(CARD_INFO_GAUGE_PREFAB, childList[4].transform, false);
            _cardInfoGauge = infoBarObject.GetComponent<CardInfoGauge>();
            _cardInfoGauge.Initialize();
            _infoBarObjectDictionary.Add(InfoBarType.kCard, infoBarObject);

            _isInitialize = true;
        }

        public void SetOpenItemType(OpenItemType openItemType)
        {
            _openItemType = openItemType;
        }

        /// <summary>
        /// Entry point for showing one reward. It initializes on the first call, then deactivates
        /// every info bar so that only the one the chosen branch activates is visible. The
        /// coroutine is started by name so that PlayDisappearDirection can stop it with
        /// StopCoroutine("ItemDirection").
        /// </summary>
        public void SetDataWithDirection(PackDirectionData packDirectionData)
        {
            if (!_isInitialize)
            {
                Initialize();
            }

            IDictionaryEnumerator infoBarObjectEnumerator = _infoBarObjectDictionary.GetEnumerator();
            GameObject infoBarObject = null;

            while (infoBarObjectEnumerator.MoveNext())
            {
                infoBarObject = infoBarObjectEnumerator.Value as GameObject;
                infoBarObject.SetActive(false);
            }

            StartCoroutine("ItemDirection", packDirectionData);
        }

        /// <summary>
        /// Plays the entry animation and then dispatches on the wealth type. Gold paired with
        /// DirectionType.Card, and KingdomPoint paired with DirectionType.KingdomCard, go to
        /// SetDirectionWealth, which shows a card converted into that currency. Other gold and
        /// kingdom point rewards use the plain currency setters. Both card types go to SetCard.
        /// Yielding the returned IEnumerator makes Unity run it as a nested coroutine before this
        /// one ends. Any other wealth type is logged as an error and nothing further is set up.
        /// </summary>
        IEnumerator ItemDirection(PackDirectionData packDirectionData)
        {
            PlayAppearDirection();

            switch (packDirectionData.wealthType)
            {
                case QUADABEX.WealthType.Gold:
                    yield return (packDirectionData.directionType == QUADABEX.DirectionType.Card) ? SetDirectionWealth(packDirectionData) : SetGold(packDirectionData);
                    break;

                case QUADABEX.WealthType.Candy:
                    yield return SetCandy(packDirectionData);
                    break;

                case QUADABEX.WealthType.KingdomPoint:
                    yield return (packDirectionData.directionType == QUADABEX.DirectionType.KingdomCard) ? SetDirectionWealth(packDirectionData) : SetKingdomPoint(packDirectionData);
                    break;

                case QUADABEX.WealthType.Card:
                case QUADABEX.WealthType.KingdomCard:
                    yield return SetCard(packDirectionData);
                    break;

                default:
                    QUADABEX.Debug.LogErrorWithAdditionalData("[PackOpenItem] SetData, No Action Wealth Type= ", packDirectionData.wealthType.ToString());
                    yield break;
            }
            yield break;
        }

        /// <summary>
        /// Returns the texture path mapped to the wealth type, or an empty string when the mapping
        /// has no entry.
        /// </summary>
        string GetWealthTextureImageName(QUADABEX.WealthType wealthType)
        {
            if (!QUADABEX.PJConst.WEALTH_TYPE_TEXTURE_PATH.ContainsKey(wealthType)) {
                return string.Empty;
            }

            return QUADABEX.PJConst.WEALTH_TYPE_TEXTURE_PATH[wealthType];
        }

        /// <summary>
        /// Shows a gold reward: icon, "+delta" label, texts from the UI string table, and an extra
        /// label when the new total is over the storage limit. The gold bar is set to the previous
        /// amount and then animated to the current one over 0.8. SetCandy and SetKingdomPoint
        /// follow the same steps with their own strings and bar.
        /// </summary>
        IEnumerator SetGold(PackDirectionData packDirectionData)
        {
            ulong currentValue = packDirectionData.displayValue;
            int deltaValue = packDirectionData.deltaValue;

            bool isOverStoreLimit = FENNODEXUtil.IsCurrentWealthOverLimit(QUADABEX.WealthType.Gold, currentValue, 0);
            string overStoreLimitText = isOverStoreLimit ? QUADABEX.TableUIString.GetUIString(761) : string.Empty;

            SetBaseUI(deltaValue, GetWealthTextureImageName(QUADABEX.WealthType.Gold), string.Empty, string.Empty);
            SetRewardInfoLabel(
                QUADABEX.TableUIString.GetUIString(143),
                string.Empty,
                QUADABEX.TableUIString.GetUIString(169),
                overStoreLimitText);

            // Works back from the displayed total to the amount before the change. For example,
            // displayValue 1200 with delta 200 gives 1000, and displayValue 950 with delta -50
            // gives 1000.
            ulong prevValue = 0;

            if (deltaValue < 0) {
                prevValue = currentValue + (ulong)System.Math.Abs(deltaValue);
            } else {
                prevValue = currentValue - (ulong)deltaValue;
            }

            // The bar must be active before SetData and the animated update, because
            // SetDataWithDirection deactivated it.
            _goldInfoBar.gameObject.SetActive(true);
            _goldInfoBar.SetData(prevValue, 0);
            _goldInfoBar.UpdateDataWithDirection(currentValue, 0.8f);

            yield break;
        }

        /// <summary>
        /// Candy version of SetGold. It uses different UI string ids and the candy bar, with the
        /// same previous-value calculation and a 0.8 animation.
        /// </summary>
        IEnumerator SetCandy(PackDirectionData packDirectionData)
        {
            ulong currentValue = packDirectionData.displayValue;
            int deltaValue = packDirectionData.deltaValue;

            bool isOverStoreLimit = FENNODEXUtil.IsCurrentWealthOverLimit(QUADABEX.WealthType.Candy, currentValue, 0);
            string overStoreLimitText = isOverStoreLimit ? QUADABEX.TableUIString.GetUIString(762) : string.Empty;

            SetBaseUI(deltaValue, GetWealthTextureImageName(QUADABEX.WealthType.Candy), string.Empty, string.Empty);
            SetRewardInfoLabel(
                QUADABEX.TableUIString.GetUIString(144),
                string.Empty,
                QUADABEX.TableUIString.GetUIString(170),
                overStoreLimitText);

            ulong prevValue = 0;

            if (deltaValue < 0) {
                prevValue = currentValue + (ulong)System.Math.Abs(deltaValue);
            } else {
                prevValue = currentValue - (ulong)deltaValue;
            }

            _candyInfoBar.gameObject.SetActive(true);
            _candyInfoBar.SetData(prevValue, 0);
            _candyInfoBar.UpdateDataWithDirection(currentValue, 0.8f);

            yield break;
        }

        /// <summary>
        /// Kingdom point version of SetGold, with its own UI string ids and bar.
        /// </summary>
        IEnumerator SetKingdomPoint(PackDirectionData packDirectionData)
        {
            ulong currentValue = packDirectionData.displayValue;
            int deltaValue = packDirectionData.deltaValue;

            bool isOverStoreLimit = FENNODEXUtil.IsCurrentWealthOverLimit(QUADABEX.WealthType.KingdomPoint, currentValue, 0);
            string overStoreLimitText = isOverStoreLimit ? QUADABEX.TableUIString.GetUIString(763) : string.Empty;

            SetBaseUI(deltaValue, GetWealthTextureImageName(QUADABEX.WealthType.KingdomPoint), string.Empty, string.Empty);
            SetRewardInfoLabel(
                QUADABEX.TableUIString.GetUIString(290),
                string.Empty,
                QUADABEX.TableUIString.GetUIString(703),
                overStoreLimitText);

            ulong prevValue = 0;

            if (deltaValue < 0) {
                prevValue = currentValue + (ulong)System.Math.Abs(deltaValue);
            } else {
                prevValue = currentValue - (ulong)deltaValue;
            }

            _kingdomPointInfoBar.gameObject.SetActive(true);
            _kingdomPointInfoBar.SetData(prevValue, 0);
            _kingdomPointInfoBar.UpdateDataWithDirection(currentValue, 0.8f);

            yield break;
        }

        /// <summary>
        /// Shows a card reward. The frame, back and effect come from the rarity of the origin card.
        /// The unit type icon comes from the summon type, the flying type of the first linked unit,
        /// and whether the card's origin table number has a positive 115 link. The labels show the
        /// name, rarity and formatted level. The card gauge animates from the previous count to the
        /// current one, and a rarity sound plays.
        /// </summary>
        IEnumerator SetCard(PackDirectionData packDirectionData)
        {
            ulong currentValue = packDirectionData.displayValue;
            int deltaValue = packDirectionData.deltaValue;
            CardData cardData = packDirectionData.cardData;
            ulong cardNo = cardData.cardNo;

            QUADABEX.TableCardData originCardTable = QUADABEX.TableCard.GetData(cardData.originTableNo);
            QUADABEX.TableUnitData originUnitTable = QUADABEX.TableUnit.GetData(originCardTable.unitLinkList[0]);

            // The rarity enum is lower-cased and combined with the project's frame prefix and
            // back-name format string. The card frame, back frame and question mark sprite all
            // follow the same rarity naming.
            string rarity = originCardTable.rarity.ToString().ToLower();
            string cardFrame = QUADABEX.PJConst.CARD_FRAME_PREFIX + rarity;
            string cardBackFrame = string.Format(QUADABEX.PJConst.CARD_BACK_NAME_FRAME, rarity);
            string cardLevel = string.Format(QUADABEX.TableUIString.GetUIString(408), cardData.level);

            SetBaseUI(
                deltaValue,
                originCardTable.thumbnailResourceRoute + originCardTable.thumbnailResourceName,
                cardFrame,
                cardBackFrame,
                originCardTable.rarity,
                true);
            
            string cardRarityName = FENNODEXUtil.GetCardRarityName(originCardTable.rarity);

            // The origin table number here comes from the special-card lookup on cardData.tableNo,
            // not from cardData.originTableNo. Only the 115 link check uses it.
            int originCardTableNo = TableCustomDataManager
                .GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData)
                .GetOriginCardTableNoBySpecialCardTableNo(cardData.tableNo);

            int link115 = QUADABEX.TableCard.GetTable115Link(originCardTableNo);
            bool isLink115 = (link115 > 0);

            _rewardUnitTypeIcon.spriteName = FENNODEXUtil.GetUnitTypeIconSpriteName(originCardTable.unitSummonType, originUnitTable.flyingType, isLink115);

            SetRewardInfoLabel(
                originCardTable.name,
                cardRarityName,
                cardLevel,
                string.Empty);

            int cardMaxLevel = TableCustomDataManager
                .GetTableCustomData<TableCustomDataManager.CardMaxLevelData>(TableCustomDataManager.TableCustomDataType.kCardMaxLevelData)
                .GetCardMaxLevel(originCardTable.rarity);

            // Exact equality: the gauge gets the max-level flag only when the level equals the
            // table maximum for this rarity.
            bool isMaxLevel = cardMaxLevel == cardData.level;

            int cardGaugeMaxValue = FENNODEXUtil.GetCardGaugeMaxValue(cardData);

            ulong prevValue = 0;

            if (deltaValue < 0) {
                prevValue = currentValue + (ulong)System.Math.Abs(deltaValue);
            } else {
                prevValue = currentValue - (ulong)deltaValue;
            }

            _cardInfoGauge.gameObject.SetActive(true);
            // Gauge values are cast from ulong to int, as CardInfoGauge takes int counts.
            _cardInfoGauge.SetData((int)prevValue, cardGaugeMaxValue, isMaxLevel, false, false);
            _cardInfoGauge.UpdateDataWithDirection((int)currentValue, true, false, 0.8f);

            QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", QUADABEX.PJConst.CARD_RARITY_EFFECT_SOUND[originCardTable.rarity], false, 0.5f, 0, 1f);

            yield break;
        }

        /// <summary>
        /// Sets up a card whose gain is converted into gold or kingdom points. The frame label
        /// shows "x" plus the gained card quantity, and the gauge shows the card's held quantity
        /// without animation. The step-by-step conversion is then handed to
        /// WealthFromCardDirection, started as its own coroutine. This method ends at once, so
        /// ItemDirection finishes while the conversion keeps running. The conversion is not stopped
        /// by StopCoroutine("ItemDirection"), only by clearing _isPlayCoroutineDirection.
        /// </summary>
        IEnumerator SetDirectionWealth(PackDirectionData packDirectionData)
        {
            ulong currentValue = packDirectionData.displayValue;
            int deltaValue = packDirectionData.deltaValue;
            CardData cardData = packDirectionData.cardData;
            ulong cardNo = cardData.cardNo;

            QUADABEX.TableCardData originCardTable = QUADABEX.TableCard.GetData(cardData.originTableNo);
            QUADABEX.TableUnitData originUnitTable = QUADABEX.TableUnit.GetData(originCardTable.unitLinkList[0]);

            string rarity = originCardTable.rarity.ToString().ToLower();
            string cardFrame = QUADABEX.PJConst.CARD_FRAME_PREFIX + rarity;
            string cardBackFrame = string.Format(QUADABEX.PJConst.CARD_BACK_NAME_FRAME, rarity);
            string cardLevel = string.Format(QUADABEX.TableUIString.GetUIString(408), cardData.level);
            int cardGainQuantity = packDirectionData.gainCardQuantity;

            QUADABEX.Debug.Log("[PackOpenItem] SetDirectionWealth, CardGainQuantity= " + cardGainQuantity);

            SetBaseUI(
                cardGainQuantity,
                originCardTable.thumbnailResourceRoute + originCardTable.thumbnailResourceName,
                cardFrame,
                cardBackFrame,
                originCardTable.rarity,
                true);

            string cardRarityName = FENNODEXUtil.GetCardRarityName(originCardTable.rarity);

            int originCardTableNo = TableCustomDataManager
                .GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData)
                .GetOriginCardTableNoBySpecialCardTableNo(cardData.tableNo);
            
            int link115 = QUADABEX.TableCard.GetTable115Link(originCardTableNo);
            bool isLink115 = (link115 > 0);

            _rewardUnitTypeIcon.spriteName = FENNODEXUtil.GetUnitTypeIconSpriteName(originCardTable.unitSummonType, originUnitTable.flyingType, isLink115);

            SetRewardInfoLabel(
                originCardTable.name,
                cardRarityName,
                cardLevel,
                string.Empty);

            int cardMaxLevel = TableCustomDataManager
                .GetTableCustomData<TableCustomDataManager.CardMaxLevelData>(TableCustomDataManager.TableCustomDataType.kCardMaxLevelData)
                .GetCardMaxLevel(originCardTable.rarity);

            bool isMaxLevel = cardMaxLevel == cardData.level;

            int cardGaugeMaxValue = FENNODEXUtil.GetCardGaugeMaxValue(cardData);

            _cardInfoGauge.gameObject.SetActive(true);
            _cardInfoGauge.SetData((int)cardData.quantity, cardGaugeMaxValue, isMaxLevel, false, false);

            QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", QUADABEX.PJConst.CARD_RARITY_EFFECT_SOUND[originCardTable.rarity], false, 0f, 0, 1f);

            StartCoroutine(WealthFromCardDirection(packDirectionData, originCardTable, cardGainQuantity));

            yield break;
        }

        /// <summary>
        /// Step machine run once per frame. It fades the card gauge in, fades it out, hides it,
        /// fades the panel back in, then counts the currency bar and labels up while the card count
        /// label falls to 0. Each step starts with timer = 0 when sequenceChange shows it has just
        /// been entered, and it advances when its own time threshold passes. When the loop ends,
        /// either normally or through StopAppearDirection, the block after the loop writes the
        /// final values.
        /// </summary>
        IEnumerator WealthFromCardDirection(PackDirectionData packDirectionData, QUADABEX.TableCardData originCardTable, int cardGainQuantity)
        {
            _isPlayCoroutineDirection = true;

            WealthFromCardDirectionSequence previousSequence = WealthFromCardDirectionSequence.kNone;
            WealthFromCardDirectionSequence currentSequence = WealthFromCardDirectionSequence.kNone;

            // For a non-negative delta this is the amount before the change. For example,
            // displayValue 1600 with delta 600 gives 1000.
            ulong prevValue = 0;

            if (packDirectionData.deltaValue < 0) {
                prevValue = packDirectionData.displayValue + (ulong)packDirectionData.deltaValue;
            } else {
                prevValue = packDirectionData.displayValue - (ulong)packDirectionData.deltaValue;
            }

            ulong wealthPreviousDisplayValue = 0;
            ulong wealthCurrentDisplayValue = 0;
            int cardPreviousDisplayValue = 0;

            float timer = 0.0f;
            float lerpValue = 0.0f;
            float directionTime = 0.75f;

            while (_isPlayCoroutineDirection)
            {
                timer += UnityEngine.Time.deltaTime;

                // True only on the first frame after a step change. Each step uses it to run its
                // one-time setup once.
                bool sequenceChange = (previousSequence != currentSequence);
                previousSequence = currentSequence;

                switch (currentSequence)
                {
                    // Takes one frame to move into the first real step, so that step sees
                    // sequenceChange as true.
                    case WealthFromCardDirectionSequence.kNone:
                        currentSequence = WealthFromCardDirectionSequence.kCardInfoGaugeAppear;
                        break;

                    case WealthFromCardDirectionSequence.kCardInfoGaugeAppear:
                        if (sequenceChange)
                        {
                            timer = 0;

                            // The running fade is disabled before SetTweenAlpha restarts it with
                            // new values, so the old from and to values do not keep playing.
                            _infoBarParentTweenAlpha.enabled = false;
                            _infoBarParentTweenAlpha = SetTweenAlpha(_infoBarParentPanel, _infoBarParentTweenAlpha, 0.0f, 1.0f, 0.3f, 0.5f);
                        }
                       
                        // Fade in lasts 0.3 after a 0.5 delay, so 0.8 lets it complete before the
                        // next step.
                        if (timer > 0.8f)
                        {
                            currentSequence = (WealthFromCardDirectionSequence)currentSequence + 1;
                        }
                        break;

                    case WealthFromCardDirectionSequence.kCardInfoGaugeDisappear:
                        if (sequenceChange)
                        {
                            timer = 0;

                            _infoBarParentTweenAlpha.enabled = false;
                            _infoBarParentTweenAlpha = SetTweenAlpha(_infoBarParentPanel, _infoBarParentTweenAlpha, 1.0f, 0.0f, 0.3f, 0.0f);
                        }

                        if (timer > 0.25f)
                        {
                            currentSequence = (WealthFromCardDirectionSequence)currentSequence + 1;
                        }
                        break;

                    case WealthFromCardDirectionSequence.kWealthInfoGaugeAppear:
                        if (sequenceChange)
                        {
                            timer = 0;

                            // The card gauge is hidden while the panel is invisible, so the
                            // following fade in reveals only the currency bar.
                            _cardInfoGauge.gameObject.SetActive(false);

                            _infoBarParentTweenAlpha.enabled = false;
                            _infoBarParentTweenAlpha = SetTweenAlpha(_infoBarParentPanel, _infoBarParentTweenAlpha, 0.0f, 1.0f, 0.4f, 0.0f);
                        }

                        if (timer > 0.3f)
                        {
                            currentSequence = (WealthFromCardDirectionSequence)currentSequence + 1;
                        }
                        break;

                    case WealthFromCardDirectionSequence.kWealthDirection:
                        if (sequenceChange)
                        {
                            timer = 0;

                            WealthInfoBar wealthInfoBar = null;

                            // Only Gold and KingdomPoint are handled. SetDirectionWealth is
                            // reached from ItemDirection only for those two wealth types, so a bar
                            // is always selected here.
                            switch (packDirectionData.wealthType)
                            {
                                case QUADABEX.WealthType.Gold:
                                    wealthInfoBar = _goldInfoBar;
                                    break;

                                case QUADABEX.WealthType.KingdomPoint:
                                    wealthInfoBar = _kingdomPointInfoBar;
                                    break;
                            }

                            wealthInfoBar.gameObject.SetActive(true);
                            wealthInfoBar.SetData(prevValue, 0);
                            // The bar gets the same 0.75 direction time that this loop uses for
                            // lerpValue, so the bar and the labels below finish together.
                            wealthInfoBar.SetDirectionTime(directionTime);
                            wealthInfoBar.UpdateDataWithDirection(packDirectionData.displayValue, 0.0f);
                        }

                        // After a 0.25 pause, lerpValue grows by deltaTime/0.75 each frame and is
                        // clamped to 1. For example, with prevValue 1000 and displayValue 1600,
                        // diff is 600. At lerpValue 0.5, lerpValueDiff is 300 and the shown value
                        // is 1300.
                        if (timer > 0.25f)
                        {
                            lerpValue = UnityEngine.Mathf.Clamp01(lerpValue + (UnityEngine.Time.deltaTime / directionTime));

                            bool isMinus = (prevValue > packDirectionData.displayValue);
                            int diff = isMinus ? 
                                (int)(prevValue - packDirectionData.displayValue) : 
                                (int)(packDirectionData.displayValue - prevValue);

                            int lerpValueDiff = (int)UnityEngine.Mathf.Lerp(0, diff, lerpValue);

                            wealthCurrentDisplayValue = (ulong)(isMinus ?
                                (long)prevValue - lerpValueDiff :
                                (long)prevValue + lerpValueDiff);

                            // Labels are rebuilt only when the counted value changes.
                            // wealthPreviousDisplayValue starts at 0, so the first counted frame
                            // updates unless the value is 0.
                            if (wealthPreviousDisplayValue != wealthCurrentDisplayValue)
                            {
                                wealthPreviousDisplayValue = wealthCurrentDisplayValue;

                                QUADABEX.WealthType wealthType = QUADABEX.WealthType.NONE;
                                string overStockImpossibleText = string.Empty;
                                string notBuyText = string.Empty;

                                WealthInfoBar wealthInfoBar = null;

                                string infoLabelText = string.Empty;

                                switch (packDirectionData.wealthType)
                                {
                                    case QUADABEX.WealthType.Gold:
                                        wealthType = QUADABEX.WealthType.Gold;
                                        overStockImpossibleText = QUADABEX.TableUIString.GetUIString(761);
                                        notBuyText = QUADABEX.TableUIString.GetUIString(776);
                                        wealthInfoBar = _goldInfoBar;
                                        infoLabelText = QUADABEX.TableUIString.GetUIString(777) + "+" + Util.GetPriceStringFromValue(lerpValueDiff);
                                        break;

                                    case QUADABEX.WealthType.KingdomPoint:
                                        wealthType = QUADABEX.WealthType.KingdomPoint;
                                        overStockImpossibleText = QUADABEX.TableUIString.GetUIString(763);
                                        notBuyText = QUADABEX.TableUIString.GetUIString(782);
                                        wealthInfoBar = _kingdomPointInfoBar;
                                        infoLabelText = QUADABEX.TableUIString.GetUIString(783) + "+" + Util.GetPriceStringFromValue(lerpValueDiff);
                                        break;
                                }

                                // The over-limit text and the card note are exclusive: the note is
                                // shown only when the counted value is within the limit.
                                bool isOverStoreLimit = FENNODEXUtil.IsCurrentWealthOverLimit(wealthType, wealthCurrentDisplayValue, 0);
                                string overStoreLimitText = isOverStoreLimit ? overStockImpossibleText : string.Empty;
                                string notBuyCardText = isOverStoreLimit ? string.Empty : notBuyText;

                                string originCardRarityName = FENNODEXUtil.GetCardRarityName(originCardTable.rarity);

                                SetRewardInfoLabel(
                                    originCardTable.name,
                                    originCardRarityName,
                                    infoLabelText,
                                    overStoreLimitText,
                                    notBuyCardText);
                            }

                            // The card count runs the other way, from the gained quantity to 0 on
                            // the same lerpValue. For example, 10 cards at lerpValue 0.5 show
                            // "x5".
                            int cardLerpValueDiff = (int)UnityEngine.Mathf.Lerp(cardGainQuantity, 0.0f, lerpValue);
                            if (cardLerpValueDiff != cardPreviousDisplayValue)
                            {
                                cardPreviousDisplayValue = cardLerpValueDiff;
                                _rewardFrameValueLabel.text = "x" + cardLerpValueDiff;
                            }

                            // Step ends only when lerpValue reaches 1, that is after about 0.75 of
                            // counting.
                            if (lerpValue >= 1.0f) {
                                currentSequence = (WealthFromCardDirectionSequence)currentSequence + 1;
                            }
                        }
                        break;

                    // Clearing the flag ends the while loop on the next check, and control falls
                    // into the final-state block below.
                    case WealthFromCardDirectionSequence.kDirectionEnd:
                        _isPlayCoroutineDirection = false;
                        break;
                }

                yield return null;
            }

            // Runs after a normal finish and also after StopAppearDirection clears the flag
            // mid-sequence. Either way the gauge is hidden, the bar is set directly to
            // displayValue, and the labels show the full difference. The card count label ends at
            // "x0".
            if (!_isPlayCoroutineDirection)
            {
                _cardInfoGauge.gameObject.SetActive(false);

                QUADABEX.WealthType wealthType = QUADABEX.WealthType.NONE;
                string overStockImpossibleText = string.Empty;
                string notBuyText = string.Empty;

                bool isMinus = (prevValue > packDirectionData.displayValue);
                int diff = isMinus ?
                    (int)(prevValue - packDirectionData.displayValue) :
                    (int)(packDirectionData.displayValue - prevValue);

                WealthInfoBar wealthInfoBar = null;

                string infoLabelText = string.Empty;

                switch (packDirectionData.wealthType)
                {
                    case QUADABEX.WealthType.Gold:
                        wealthType = QUADABEX.WealthType.Gold;
                        overStockImpossibleText = QUADABEX.TableUIString.GetUIString(761);
                        notBuyText = QUADABEX.TableUIString.GetUIString(776);
                        wealthInfoBar = _goldInfoBar;
                        infoLabelText = QUADABEX.TableUIString.GetUIString(777) + "+" + Util.GetPriceStringFromValue(diff);
                        break;

                    case QUADABEX.WealthType.KingdomPoint:
                        wealthType = QUADABEX.WealthType.KingdomPoint;
                        overStockImpossibleText = QUADABEX.TableUIString.GetUIString(763);
                        notBuyText = QUADABEX.TableUIString.GetUIString(782);
                        wealthInfoBar = _kingdomPointInfoBar;
                        infoLabelText = QUADABEX.TableUIString.GetUIString(783) + "+" + Util.GetPriceStringFromValue(diff);
                        break;
                }

                wealthInfoBar.gameObject.SetActive(true);
                wealthInfoBar.SetData(packDirectionData.displayValue, 0);

                bool isOverStoreLimit = FENNODEXUtil.IsCurrentWealthOverLimit(wealthType, packDirectionData.displayValue, 0);
                string overStoreLimitText = isOverStoreLimit ? overStockImpossibleText : string.Empty;
                string notBuyCardText = isOverStoreLimit ? string.Empty : notBuyText;

                string originCardRarityName = FENNODEXUtil.GetCardRarityName(originCardTable.rarity);

                SetRewardInfoLabel(
                    originCardTable.name,
                    originCardRarityName,
                    infoLabelText,
                    overStoreLimitText,
                    notBuyCardText);

                _rewardFrameValueLabel.text = "x0";
            }

            yield break;
        }

        /// <summary>
        /// Reports whether the Animation component is playing a clip.
        /// </summary>
        public bool IsPlayAnimation()
        {
            return _animation.isPlaying;
        }

        /// <summary>
        /// Restarts the entry clip from its start and fades the labels and info bar panel in with
        /// staggered delays. Each label is first placed 50 units to the left of its rest position
        /// and then slides back. The object is activated, and any EndDirection still pending from
        /// an earlier PlayDisappearDirection is cancelled, so the reopened item is not switched
        /// off.
        /// </summary>
        void PlayAppearDirection()
        {
            _animationState.normalizedTime = 0;
            _animation.Play();

            _rewardFrameParent.SetActive(true);

            //  Tween Effect
            _rewardNameTweenAlpha = SetTweenAlpha(_rewardName, _rewardNameTweenAlpha, 0.0f, 1.0f, 0.5f, 0.3f);
            // Delays 0.3, 0.45 and 0.4 stagger the name, sub label and level fade-ins, and the
            // info labels start at 0.45.
            _rewardSubLabelTweenAlpha = SetTweenAlpha(_rewardSubLabel, _rewardSubLabelTweenAlpha, 0.0f, 1.0f, 0.5f, 0.45f);
            _rewardCurrentLevelTweenAlpha = SetTweenAlpha(_rewardCurrentLevel, _rewardCurrentLevelTweenAlpha, 0.0f, 1.0f, 0.5f, 0.4f);
            _infoLabelAlpha = SetTweenAlpha(_infoLabel, _infoLabelAlpha, 0.0f, 1.0f, 0.4f, 0.45f);
            _bigInfoLabelAlpha = SetTweenAlpha(_bigInfoLabel, _bigInfoLabelAlpha, 0.0f, 1.0f, 0.4f, 0.45f);

            Vector3 baseOriginPosition = Vector3.zero;

            baseOriginPosition = _rewardNameOriginPosition;
            baseOriginPosition.x += -50;
            _rewardName.transform.localPosition = baseOriginPosition;
            SetiTweenMoveTo(_rewardName.gameObject, _rewardNameOriginPosition, 0.5f, 0.3f);

            baseOriginPosition = _rewardSubLabelOriginPosition;
            baseOriginPosition.x += -50;
            _rewardSubLabel.transform.localPosition = baseOriginPosition;
            SetiTweenMoveTo(_rewardSubLabel.gameObject, _rewardSubLabelOriginPosition, 0.5f, 0.45f);

            baseOriginPosition = _rewardCurrentLevelOriginPosition;
            baseOriginPosition.x += -50;
            _rewardCurrentLevel.transform.localPosition = baseOriginPosition;
            SetiTweenMoveTo(_rewardCurrentLevel.gameObject, _rewardCurrentLevelOriginPosition, 0.5f, 0.4f);

            _infoBarParentTweenAlpha = SetTweenAlpha(_infoBarParentPanel, _infoBarParentTweenAlpha, 0.0f, 1.0f, 0.5f, 0.0f);

            baseOriginPosition = _infoBarParentOriginPosition;
            baseOriginPosition.x += -50;
            _infoBarParent.transform.localPosition = baseOriginPosition;
            SetiTweenMoveTo(_infoBarParent, _infoBarParentOriginPosition, 0.5f, 0.0f);

            gameObject.SetActive(true);
            CancelInvoke("EndDirection");
        }

        /// <summary>
        /// Stops the ItemDirection coroutine by name, sets the clip to its end and stops it. The
        /// labels and info bar then fade out over 0.3 while sliding 300 units right. EndDirection
        /// deactivates the object after 0.4.
        /// </summary>
        public void PlayDisappearDirection()
        {
            StopCoroutine("ItemDirection");

            _animationState.normalizedTime = 1;
            _animation.Stop();

            _rewardFrameParent.SetActive(false);

            //  Tween Effect
            _rewardNameTweenAlpha = SetTweenAlpha(_rewardName, _rewardNameTweenAlpha, 1.0f, 0.0f, 0.3f, 0.15f);
            _rewardSubLabelTweenAlpha = SetTweenAlpha(_rewardSubLabel, _rewardSubLabelTweenAlpha, 1.0f, 0.0f, 0.3f, 0.0f);
            _rewardCurrentLevelTweenAlpha = SetTweenAlpha(_rewardCurrentLevel, _rewardCurrentLevelTweenAlpha, 1.0f, 0.0f, 0.3f, 0.1f);
            _infoLabelAlpha = SetTweenAlpha(_infoLabel, _infoLabelAlpha, 1.0f, 0.0f, 0.3f, 0.0f);
            _bigInfoLabelAlpha = SetTweenAlpha(_bigInfoLabel, _bigInfoLabelAlpha, 1.0f, 0.0f, 0.3f, 0.0f);

            Vector3 baseOriginPosition = Vector3.zero;

            baseOriginPosition = _rewardNameOriginPosition;
            baseOriginPosition.x += 300;
            SetiTweenMoveTo(_rewardName.gameObject, baseOriginPosition, 0.3f, 0.15f);

            baseOriginPosition = _rewardSubLabelOriginPosition;
            baseOriginPosition.x += 300;
            SetiTweenMoveTo(_rewardSubLabel.gameObject, baseOriginPosition, 0.3f, 0.0f);

            baseOriginPosition = _rewardCurrentLevelOriginPosition;
            baseOriginPosition.x += 300;
            SetiTweenMoveTo(_rewardCurrentLevel.gameObject, baseOriginPosition, 0.3f, 0.1f);

            _infoBarParentTweenAlpha = SetTweenAlpha(_infoBarParentPanel, _infoBarParentTweenAlpha, 1.0f, 0.0f, 0.3f, 0.05f);

            baseOriginPosition = _infoBarParentOriginPosition;
            baseOriginPosition.x += 300;
            // The info bar parent is snapped to its rest position before sliding, unlike the
            // labels, which slide from wherever they currently are.
            _infoBarParent.transform.localPosition = _infoBarParentOriginPosition;
            SetiTweenMoveTo(_infoBarParent, baseOriginPosition, 0.3f, 0.05f);

            Invoke("EndDirection", 0.4f);
        }

        public void StopAppearDirection()
        {
            // Skips to the finished look of the entry. Clearing the flag makes
            // WealthFromCardDirection apply its final values on its next frame. Every fade is
            // disabled with alpha forced to 1, every slide is stopped with its rest position
            // restored, and each bar's own direction is stopped. The TweenAlpha fields must
            // already exist, so PlayAppearDirection must have run first.
            _isPlayCoroutineDirection = false;

            _animationState.normalizedTime = 1;

            //  Tween Effect
            _rewardNameTweenAlpha.enabled = false;
            _rewardName.alpha = 1.0f;
            _rewardSubLabelTweenAlpha.enabled = false;
            _rewardSubLabel.alpha = 1.0f;
            _rewardCurrentLevelTweenAlpha.enabled = false;
            _rewardCurrentLevel.alpha = 1.0f;
            _infoLabelAlpha.enabled = false;
            _infoLabel.alpha = 1.0f;
            _bigInfoLabelAlpha.enabled = false;
            _bigInfoLabel.alpha = 1.0f;

            iTween.Stop(_rewardName.gameObject);
            _rewardName.transform.localPosition = _rewardNameOriginPosition;

            iTween.Stop(_rewardSubLabel.gameObject);
            _rewardSubLabel.transform.localPosition = _rewardSubLabelOriginPosition;

            iTween.Stop(_rewardCurrentLevel.gameObject);
            _rewardCurrentLevel.transform.localPosition = _rewardCurrentLevelOriginPosition;

            _infoBarParentTweenAlpha.enabled = false;
            _infoBarParentPanel.alpha = 1.0f;
            _infoBarParent.transform.localPosition = _infoBarParentOriginPosition;

            _goldInfoBar.StopDirection();
            _candyInfoBar.StopDirection();
            _kingdomPointInfoBar.StopDirection();
            _cardInfoGauge.StopDirection();
        }

        /// <summary>
        /// Reuses the panel's TweenAlpha, or adds one the first time, and restarts it from the
        /// beginning. Alpha is set to the start value immediately, so the panel does not show its
        /// old alpha during the delay. The result is returned so the caller can keep it for reuse.
        /// </summary>
        TweenAlpha SetTweenAlpha(UIPanel uiPanel, TweenAlpha targetTween, float from, float to, float duration, float delay)
        {
            TweenAlpha tween = targetTween;

            if (tween == null)
            {
                tween = uiPanel.gameObject.AddComponent<TweenAlpha>();
            }

            tween.ResetToBeginning();

            uiPanel.alpha = from;
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.delay = delay;

            tween.PlayForward();

            return tween;
        }

        /// <summary>
        /// Same as the UIPanel overload, for widgets, which carry their own alpha.
        /// </summary>
        TweenAlpha SetTweenAlpha(UIWidget uiWidget, TweenAlpha targetTween, float from, float to, float duration, float delay)
        {
            TweenAlpha tween = targetTween;

            if (tween == null)
            {
                tween = uiWidget.gameObject.AddComponent<TweenAlpha>();
            }

            tween.ResetToBeginning();

            uiWidget.alpha = from;
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.delay = delay;
            
            tween.PlayForward();

            return tween;
        }

        /// <summary>
        /// Stops any iTween already running on the object so that moves do not stack. It then moves
        /// in local space, matching the local rest positions stored in Initialize.
        /// </summary>
        void SetiTweenMoveTo(GameObject targetObject, Vector3 targetPosition, float duration, float delay, iTween.EaseType easeType = iTween.EaseType.easeInOutCubic) {
            iTween.Stop(targetObject);

            iTween.MoveTo(
                targetObject.gameObject,
                iTween.Hash(
                    "position", targetPosition,
                    "islocal", true,
                    "time", duration, 
                    "delay", delay,
                    "easetype", easeType));
        }

        /// <summary>
        /// Called through Invoke by PlayDisappearDirection once the fade-out has had 0.4 to play.
        /// </summary>
        void EndDirection()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the reward frame shared by every reward kind. Zero gain leaves the value label
        /// empty, cards show "x3", and currencies show "+200". An empty frame or background name
        /// falls back to the base sprites. The unit type icon is shown only for cards. The question
        /// mark sprite and the effect object follow cardBackRarity, which defaults to Normal for
        /// currencies.
        /// </summary>
        void SetBaseUI(int gainQuantity, string iconName, string frameName, string frameBackgroundName, QUADABEX.CardRarity cardBackRarity = QUADABEX.CardRarity.Normal, bool isCard = false)
        {
            _rewardFrameIcon.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(iconName, true);

            if (gainQuantity == 0)
            {
                _rewardFrameValueLabel.text = string.Empty;
            }
            else
            {
                _rewardFrameValueLabel.text = (isCard ? "x" : "+") + gainQuantity.ToString();
            }

            string spriteName = !string.IsNullOrEmpty(frameName) ? frameName : CARD_FRAME_BASE;
            _rewardFrameFrame.spriteName = spriteName;

            spriteName = !string.IsNullOrEmpty(frameBackgroundName) ? frameBackgroundName : CARD_BACK_BASE_FRAME;
            _rewardFrameBackground.spriteName = spriteName;

            if (isCard)
            {
                _rewardUnitTypeIcon.gameObject.SetActive(true);
            }
            else
            {
                _rewardUnitTypeIcon.gameObject.SetActive(false);
            }

            _rewardCardQuestionMarkSprite.spriteName = CARD_QUESTION_MARK + cardBackRarity.ToString().ToLower();

            IDictionaryEnumerator enumerator = _rewardPackOpenItemEffect.GetEnumerator();
            int rarity = 0;
            GameObject effectObject = null;

            // Exactly one effect is active when a key equals the rarity's enum value; otherwise
            // every effect is turned off.
            while (enumerator.MoveNext())
            {
                rarity = (int)enumerator.Key;
                effectObject = enumerator.Value as GameObject;

                effectObject.SetActive(rarity == (int)cardBackRarity);
            }
        }

        /// <summary>
        /// Writes all five labels at once. The two optional ones default to empty, so a caller that
        /// omits them clears the text left by the previous reward.
        /// </summary>
        void SetRewardInfoLabel(string rewardName, string rewardSubLabelText, string rewardCurrentLevelText, string infoLabelText = "", string bigInfoLabelText = "")
        {
            _rewardName.text = rewardName;
            _rewardSubLabel.text = rewardSubLabelText;
            _rewardCurrentLevel.text = rewardCurrentLevelText;
            _infoLabel.text = infoLabelText;
            _bigInfoLabel.text = bigInfoLabelText;
        }
    }
}

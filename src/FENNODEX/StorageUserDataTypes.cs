/*
 * Defines the user data records built from server responses: booster slots, free boosters, decks
 * and owned cards. Each ConvertToData reads named fields from an HTTPResponse and passes them to a
 * constructor, returning null for a null response. CardData resolves its table data, maximum level
 * and appearance tier from table lookups when built. It can switch its table number for costume
 * cards, or swap back and forth with a TransformationData for transforming cards; those switches
 * change which table entry the card reads without changing its cardNo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Snapshot of one booster slot; every field is set by the constructor and exposed read-only.
    /// </summary>
    public class BoosterData
    {
        ulong _boosterNo;
        int _slotNo;
        int _tableNo;
        QUADABEX.LadderTier _tier;
        bool _isUnlocked;
        bool _isOpenTimeReduced;
        string _openTime = string.Empty;
        bool _isAdsSlot;

        /// <summary>
        /// tier_ is cast straight to LadderTier, and C# enum casts accept any int, so an unknown
        /// server value becomes an unnamed enum value rather than an error.
        /// </summary>
        public BoosterData(ulong boosterNo_, int slotNo_, int tableNo_, int tier_, bool isUnlocked_, bool isOpenTimeReduced_, string openTime_, bool isAdsSlot_)
        {
            _boosterNo = boosterNo_;
            _slotNo = slotNo_;
            _tableNo = tableNo_;
            _tier = (QUADABEX.LadderTier)tier_;
            _isUnlocked = isUnlocked_;
            _isOpenTimeReduced = isOpenTimeReduced_;
            _openTime = openTime_;
            _isAdsSlot = isAdsSlot_;
        }

        public ulong boosterNo { get { return _boosterNo; } }
        public int slotNo { get { return _slotNo; } }
        public int tableNo { get { return _tableNo; } }
        public QUADABEX.LadderTier tier { get { return _tier; } }
        public bool isUnlocked { get { return _isUnlocked; } }
        public bool isOpenTimeReduced { get { return _isOpenTimeReduced; } }
        public string openTime { get { return _openTime; } }
        public bool isAdsSlot { get { return _isAdsSlot; } } //광고 슬롯

        /// <summary>
        /// isAdsSlot is not read from the response but comes from the caller; every other field
        /// comes from a named response field.
        /// </summary>
        public static BoosterData ConvertToData(HTTPResponse res, bool isAdsSlot)
        {
            if (res == null) { return null; }
            ulong no = res.DecodeUInt64("no");
            // The server's idx field becomes slotNo.
            int idx = res.DecodeInt("idx");
            int tableNo = res.DecodeInt("tableNo");
            int tier = res.DecodeInt("tier");
            bool unlocked = res.DecodeBool("unlocked");
            bool openTimeReduced = res.DecodeBool("openTimeReduced");
            string openTime = res.DecodeStr("openTime");

            BoosterData data = new BoosterData(no, idx, tableNo, tier, unlocked, openTimeReduced, openTime, isAdsSlot);

            return data;
        }
    }

    //-----------------------------------------------------------------------------
    public class FreeBoosterData
    {
        ulong _boosterNo;
        int _tableNo;
        bool _isUnlocked;
        bool _isOpenTimeReduced;
        string _activateTime = string.Empty;
        string _openTime = string.Empty;

        public FreeBoosterData(ulong boosterNo_, int tableNo_, bool isUnlocked_, bool isOpenTimeReduced_, string activateTime_, string opentime_)
        {
            _boosterNo = boosterNo_;
            _tableNo = tableNo_;
            _isUnlocked = isUnlocked_;
            _isOpenTimeReduced = isOpenTimeReduced_;
            _activateTime = activateTime_;
            _openTime = opentime_;
        }

        public ulong boosterNo { get { return _boosterNo; } }
        public int tableNo { get { return _tableNo; } }
        public bool isUnlocked { get { return _isUnlocked; } }
        public bool isOpenTimeReduced { get { return _isOpenTimeReduced; } }
        public string activateTime { get { return _activateTime; } }
        public string openTime { get { return _openTime; } }

        /// <summary>
        /// Follows the same pattern as BoosterData.ConvertToData, without a slot index, tier or ads
        /// flag; activateTime and openTime are kept as raw strings.
        /// </summary>
        public static FreeBoosterData ConvertToData(HTTPResponse res)
        {
            if (res == null) { return null; }

            ulong no = res.DecodeUInt64("no");
            int tableNo = res.DecodeInt("tableNo");
            bool unlocked = res.DecodeBool("unlocked");
            bool openTimeReduced = res.DecodeBool("openTimeReduced");
            string activateTime = res.DecodeStr("activateTime");
            string openTime = res.DecodeStr("openTime");

            FreeBoosterData data = new FreeBoosterData(no, tableNo, unlocked, openTimeReduced, activateTime, openTime);

            return data;
        }
    }
    //-----------------------------------------------------------------------------
    public class TransformationData
    {
        int _subTableNo;          //변수에서 교체할 테이블 No

        public TransformationData(int subTableNo_) { _subTableNo = subTableNo_; }

        public int subTableNo { get { return _subTableNo; } }

        /// <summary>
        /// ChangeCard overwrites this with the card's previous table number, which is what lets the
        /// swap run in both directions.
        /// </summary>
        public void SetTransformation(int changeTableNo)
        {
            _subTableNo = changeTableNo;
        }
    }
    //-----------------------------------------------------------------------------
    public class CardData
    {
        QUADABEX.TableCardData _cardTableData;    //카드 테이블 데이터
        ulong _cardNo;          //카드 번호
        int _originTableNo;     //카드의 원래 번호(특별카드 발급을 위한 저장값, 특별카드는 카드의 테이블 번호를 바꾸는 형식)
        int _tableNo;           //카드 테이블 번호
        int _level;             //카드 레벨
        int _quantity;          //카드 수량
        int _maxLevel;          //테이블상 최대 레벨
        /// <summary>
        /// The -1 initializer is always overwritten, since the constructor assigns slotCount_,
        /// whose default is 0.
        /// </summary>
        int _slotCount = -1;    //슬롯자리 확장 수치(코스튬, 변신 등을 위한 예약상태)

        QUADABEX.LadderTier _ladderTier;  //출현 단계

        TransformationData _transformationData;

        //서버 데이터 세팅
        public CardData(ulong cardNo_, int tableNo_, int level_, int quantity_, int slotCount_ = 0)
        {
            _cardNo = cardNo_;
            _originTableNo = tableNo_;
            _tableNo = _originTableNo;
            _level = level_;
            _quantity = quantity_;
            _slotCount = slotCount_;

            // Table data, maximum level by rarity and appearance ladder tier are all resolved here
            // from tableNo_; maxLevel is not recomputed by the later table switches.
            _cardTableData = QUADABEX.TableCard.GetData(_tableNo);

            TableCustomDataManager.CardMaxLevelData cardMaxLevelData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardMaxLevelData>(TableCustomDataManager.TableCustomDataType.kCardMaxLevelData);
            _maxLevel = cardMaxLevelData.GetCardMaxLevel(_cardTableData.rarity);

            TableCustomDataManager.UnitLadderTierData ladderTierData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.UnitLadderTierData>(TableCustomDataManager.TableCustomDataType.kUnitLadderTier);
            _ladderTier = ladderTierData.GetUnitAppearLadderTier(_tableNo);
        }
        /// <summary>
        /// The copy constructor passes the source's current tableNo to this(...), which makes it
        /// both the origin and the current number; a nonzero originTableNo on the source then
        /// replaces the origin. Transformation data is not copied.
        /// </summary>
        public CardData(CardData cardData)
            :this(cardData.cardNo, cardData.tableNo, cardData.level, cardData.quantity, cardData.slotCount)
        {
            if (cardData.originTableNo != 0) { _originTableNo = cardData.originTableNo; }
        }

        //Get Property
        public QUADABEX.TableCardData cardTableData { get { return _cardTableData; } }
        public ulong cardNo { get { return _cardNo; } }
        public int originTableNo { get { return _originTableNo; } }
        public int tableNo { get { return _tableNo; } }
        public int level { get { return _level; } }
        public int quantity { get { return _quantity; } }
        public int slotCount { get { return _slotCount; } }
        public int maxLevel { get { return _maxLevel; } }  // MAX Level INDEX
        public QUADABEX.LadderTier ladderTier { get { return _ladderTier; } }
        public TransformationData transformationData { get { return _transformationData; } }

        /// <summary>
        /// Index 1 switches the card to the costume table entry but keeps maxLevel and ladderTier
        /// from the original; index 2 attaches transformation data, which also sets slotCount to 2.
        /// </summary>
        public void SetSpecialData(int costumeUnitTableData, int specialSlotIndex)  //코스튬과 변신카드 체크용 SpecialID 값 세팅
        {
            switch (specialSlotIndex)
            {
                case 1:  //코스튬 체크
                    _tableNo = costumeUnitTableData;
                    _cardTableData = QUADABEX.TableCard.GetData(_tableNo);
                    break;
                case 2:  //변신 체크
                    SetTransformationData(new TransformationData(costumeUnitTableData));
                    break;
                default:
                    QUADABEX.Debug.LogErrorWithAdditionalData("[CardData] SetSpecialData, Can't process specialSlotIndex. specialSlotIndex= ", specialSlotIndex);
                    break;
            }

            // After index 2 slotCount is always 2, so this error can only follow index 1 or an
            // unknown index when the server gave slotCount 0 or less.
            if (_slotCount <= 0) { QUADABEX.Debug.LogErrorWithAdditionalData("[CarData] SetSpecialData, _slotCount <= 0. CardNo= ", _cardNo); }
            
        }

        /// <summary>
        /// Attaching transformation data always forces slotCount to 2, overriding the server value.
        /// </summary>
        public void SetTransformationData(TransformationData data)
        {
            _transformationData = data;
            //변신 카드는 슬롯 확보해야해서 2로 세팅
            _slotCount = 2;
        }

        /// <summary>
        /// Swaps the current and stored table numbers: with tableNo 100 and subTableNo 200, a call
        /// leaves tableNo 200 and subTableNo 100, and a second call restores the original.
        /// ladderTier and table data follow the new number, but maxLevel does not.
        /// </summary>
        public void ChangeCard()
        {
            // Does nothing unless SetTransformationData has run.
            if (_transformationData == null) { return; }

            int storeSubNo = _tableNo;
            _tableNo = _transformationData.subTableNo;
            _transformationData.SetTransformation(storeSubNo);
            TableCustomDataManager.UnitLadderTierData ladderTierData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.UnitLadderTierData>(TableCustomDataManager.TableCustomDataType.kUnitLadderTier);
            _ladderTier = ladderTierData.GetUnitAppearLadderTier(_tableNo);

            _cardTableData = QUADABEX.TableCard.GetData(_tableNo);
        }

        //카드 수량 갱신
        public void UpdateDeltaQtyCardData(int quantity_) {  _quantity += quantity_;}
        //카드 레벨, 수량 갱신
        public void UpdateCardData(CardData cardData) { UpdateCardData(cardData.level, cardData.quantity, cardData.slotCount); }
        //카드 레벨, 수량 갱신
        public void UpdateCardData(int level_, int quantity_, int slotCount_) { _level = level_; _quantity = quantity_; _slotCount = slotCount_; }
        //카드의 수량 차감하여 현재 수량을 반환
        public int DecreaseCardQty(int amount = 1) { _quantity -= amount; return _quantity; }

        //서버에서 받은 데이터를 카드 데이터로 변환하기
        public static CardData ConvertToData(HTTPResponse res)
        {
            if (res == null) { return null; }
            ulong no = res.DecodeUInt64("no");
            int tableNo = res.DecodeInt("tableNo");
            int level = res.DecodeInt("level");
            int quantity = res.DecodeInt("quantity");
            // slotCount comes from the server here, unlike the local constructor default of 0.
            int slotCount = res.DecodeInt("slotCount");

            CardData data = new CardData(no, tableNo, level, quantity, slotCount);

            return data;
        }
    }
    //-----------------------------------------------------------------------------
    //출정 덱 정보
    public class OutGameDeckData
    {
        int _deckIndex;                 //덱 번호 1, 2, 3 . . . . . 
        List<ulong> _cardUnitNoList = new List<ulong>();  //카드 고유 번호(1 ~ 5)

        /// <summary>
        /// Stores the passed list itself, so later changes through either reference are shared, and
        /// the initializer's empty list is discarded.
        /// </summary>
        public OutGameDeckData(int deckNo, List<ulong> unitNoList)
        {
            _deckIndex = deckNo;
            _cardUnitNoList = unitNoList;
        }

        public int deckIndex { get { return _deckIndex; } }
        public List<ulong> cardUnitNoList { get { return _cardUnitNoList; } }

        /// <summary>
        /// Linear scan that returns true on the first slot holding unitNo.
        /// </summary>
        public bool IsContainUnitNo(ulong unitNo)
        {
            for (int i = 0; i < _cardUnitNoList.Count; i++)
            {
                if (_cardUnitNoList[i] == unitNo) { return true; }
            }

            return false;
        }

        public void SetCardUnitNoInDeck(int slotIndex, ulong unitNo)
        {
            // slotIndex must already exist in the list; List indexing throws
            // ArgumentOutOfRangeException otherwise, and this method never grows the deck.
            _cardUnitNoList[slotIndex] = unitNo;
        }
    }
}

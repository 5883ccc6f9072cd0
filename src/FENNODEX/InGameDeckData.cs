using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    /// <summary>
    /// currInGameDeckData.cardListInDeck 로 1~12번 까지 카드 정보를 가지고 있다.
    /// 실제 손에 들린 카드는 "0~3 번" UI/InGame_Prefabs/Prefabs_Child/BottomPanel/Card-handX 로 보여진다.
    /// 이 카드들과 cardListInDeck[x] 는 cardOrderList 로 매칭되어진다. cardOrderList[x] 로 매칭를 구함.
    ///
    /// 손에 뽑아서 들고 있는 카드 정보 얻는 방법
    /// var ingameDeckData = inGameUserData.inGameDeckData;
    /// for (int i = 0; i < InGameDeckData.handCardCount; ++i)
    /// {
    ///     Card handCard = ingameDeckData.GetCardBySlotInOrderDeck(i);
    /// }
    ///
    /// 현재 카드 사용 방법 (안바뀜)
    /// inGameUserData.inGameDeckData.UseCard(handCard.cardNo)
    ///
    /// 덱에서 특정 카드 얻어내는 방법
    /// unitNo 를 아는 경우 GetCard(unitNo)로 얻어 낸다.
    /// tableNo 로 조회하는 적은 거의 없을 것이며 unitNo 로 일단 찾는다.
    /// 스킬로 강화 또는 변경되는 것에 대해서는 unitNo 로 변경 후 사후 데이터로 얻기 때문에 unitNo 로 조회해야 한다.
    ///
    /// 내 덱인지 적군덱인지 구분하는 방법은
    /// UI_InGameUser.currInGameDeckData.cardListInDeck.Find(c => c.cardNo == msg.cardNo) 
    /// or
    /// UI_InGameUser2.currInGameDeckData.cardListInDeck.Find(c => c.cardNo == msg.cardNo) 
    ///
    /// 유저가 카드를 드로우 할때에는 아래 이벤트들이 쓰인다.
    /// [덱 순서대로 드로우] UserUIManager.OnDrawUnit = new UnityEvent();
    /// [덱 무관하게 랜덤 드로우] UserUIManager.OnDrawRandomUnit = new UnityEvent();
    /// </summary>
    public class InGameDeckData
    {
        /// <summary>
        /// Card entries keep the order they were built in; only _cardOrderList is shuffled and
        /// rotated, so indices into this list stay stable for the whole match.
        /// </summary>
        private readonly List<CardData> _cardListInDeck = new List<CardData>(); //현재 덱에 카드 목록(원래 순서 그대로)
        /// <summary>
        /// Each entry is an index into _cardListInDeck. The first handCardCount entries are the
        /// hand, and the rest form the draw queue in draw order.
        /// </summary>
        private readonly List<int>      _cardOrderList  = new List<int>();      //현재 카드로 나와있는 카드 순서리스트
        private bool                    _deckChanged;
        /// <summary>
        /// Stays -1 until a card is played. After that it holds the hand slot of the last UseCard,
        /// until ResetCurHandOrder.
        /// </summary>
        private int                     _curHandOrder = -1;
        public static readonly int      handCardCount = 4;

        public PvpSpecialCardData specialCardData;

        public InGameDeckData(List<Protocol.Card> cardList)
        {
            var baseCardList = new List<Protocol.Card>();
            var subCardList = new List<Protocol.Card>();
            CardData tmpCardData = null;
            Protocol.Card subCard = null;

            // Any card with a nonzero BaseTableNo is a transformation target and gets no slot of
            // its own. It is attached to the base card whose tableNo it names.
            for (int i = 0; i < cardList.Count; i++)
            {
                if (cardList[i].BaseTableNo != 0)
                {
                    subCardList.Add(cardList[i]);
                }
                else
                {
                    baseCardList.Add(cardList[i]);
                }
            }

            for (int i = 0; i < baseCardList.Count; i++)
            {
                tmpCardData = new CardData(baseCardList[i].CardNo, baseCardList[i].TableNo, baseCardList[i].Level, baseCardList[i].Qty);
                // Only the first matching sub card is attached, so a second sub card with the same
                // BaseTableNo is dropped.
                subCard = subCardList.Find(sub => sub.BaseTableNo == tmpCardData.tableNo);
                if (subCard != null)
                    tmpCardData.SetTransformationData(new TransformationData(subCard.TableNo));
                _cardListInDeck.Add(tmpCardData);
                // The order list starts as the identity over base cards only. For example, 8 base
                // cards give 0..7.
                _cardOrderList.Add(i);
            }
        }

        public InGameDeckData(List<ReplayCardData> cardList)
        {
            var baseCardList = new List<ReplayCardData>();
            var subCardList = new List<ReplayCardData>();
            CardData tmpCardData = null;
            ReplayCardData subCard = null;

            for (int i = 0; i < cardList.Count; i++)
            {
                if (cardList[i].baseTableNo != 0)
                {
                    subCardList.Add(cardList[i]);
                }
                else
                {
                    baseCardList.Add(cardList[i]);
                }
            }

            for (int i = 0; i < baseCardList.Count; i++)
            {
                // Replay cards carry no quantity, so -1 is stored in its place.
                tmpCardData = new CardData(baseCardList[i].cardNo, baseCardList[i].tableNo, baseCardList[i].level, -1);
                subCard = subCardList.Find(sub => sub.baseTableNo == tmpCardData.tableNo);
                if (subCard != null)
                    tmpCardData.SetTransformationData(new TransformationData(subCard.tableNo));
                _cardListInDeck.Add(tmpCardData);
                _cardOrderList.Add(i);
            }
        }

        public List<CardData> cardListInDeck => _cardListInDeck;

        public bool isDeckChanged
        {
            get => _deckChanged;
            set => _deckChanged = value;
        }

        public List<int> cardOrderList => _cardOrderList;

        public int curHandOrder => _curHandOrder;

        public void ResetCurHandOrder()
        {
            _curHandOrder = -1;
        }

        public CardData GetCard(ulong unitNo)
        {
            for (var i = 0; i < _cardListInDeck.Count; i++)
            {
                if (_cardListInDeck[i].cardNo == unitNo)
                {
                    return _cardListInDeck[i];
                }
            }

            return null;
        }

        public CardData GetCard(int tableNo)
        {
            for (var i = 0; i < _cardListInDeck.Count; i++)
            {
                if (_cardListInDeck[i].tableNo == tableNo)
                {
                    return _cardListInDeck[i];
                }

                // If a match is found through the transformation's subTableNo, the card is
                // switched with ChangeCard before it is returned, so this lookup changes state.
                if (_cardListInDeck[i].transformationData != null &&
                    _cardListInDeck[i].transformationData.subTableNo == tableNo)
                {
                    _cardListInDeck[i].ChangeCard();
                    return _cardListInDeck[i];
                }
            }

            return null;
        } //GetCard.

        public void ShuffleCard(ulong seedId) //seedId : userNo
        {
            // Seeding from the cast value means the same seedId always gives the same order. The
            // cast keeps only the low 32 bits of the ulong.
            var random = new System.Random((int) seedId);
            // Each position is swapped with a random index anywhere in the list. This keeps every
            // index exactly once, but the orders are not uniform the way a Fisher-Yates shuffle's
            // are.
            for (var i = 0; i < _cardOrderList.Count; i++)
            {
                var tmp = _cardOrderList[i];
                var index = random.Next(0, _cardOrderList.Count);
                _cardOrderList[i] = _cardOrderList[index];
                _cardOrderList[index] = tmp;
            }
        }
        /// <summary>
        /// 카드 사용후 처리할 로직
        /// 손에 들려진 카드인 경우 그 손 순서를 반환하며 아닌 경우는 -1 을 반환한다.
        /// </summary>
        public int UseCard(CardData cardData)
        {
            var handOrder = -1; //handOrder = Padding 상 손에 들린 카드 순서
            // Only the first handCardCount slots are searched, so a card that is not in hand
            // returns -1 and the order is left unchanged. The method assumes the order list holds
            // at least 4 entries.
            for (var i = 0; i < handCardCount; ++i)
            {
                if (cardData.cardNo == _cardListInDeck[_cardOrderList[i]].cardNo)
                {
                    UseCard(i);
                    handOrder = i;
                    break;
                }
            }

            return handOrder;
        }

        /// <summary>
        /// 카드 사용후 처리할 로직
        /// </summary>
        /// <param name="handOrder">Padding 상 손에 들린 카드 순서</param>
        public void UseCard(int handOrder)
        {
            // This rotation moves the used card to the back of the queue and puts the next queued
            // card into the slot. For example, with [3,1,4,0,2] and slot 1, Add gives
            // [3,1,4,0,2,1], the slot takes index 2, and RemoveAt(4) leaves [3,2,4,0,1].
            var cardUsedIndex = _cardOrderList[handOrder];
            _cardOrderList.Add(cardUsedIndex);
            // The Add must come before this line. With exactly handCardCount entries, index
            // handCardCount would otherwise not exist.
            _cardOrderList[handOrder] = _cardOrderList[handCardCount];
            _cardOrderList.RemoveAt(handCardCount);
            _deckChanged = true;
            _curHandOrder = handOrder;
        }

        public CardData GetCardBySlotInOrderDeck(int slot)
        {
            // Slot is a position in the order list, not in the deck. Slots 0 to 3 are the hand.
            return _cardListInDeck[_cardOrderList[slot]];
        }
    }
}

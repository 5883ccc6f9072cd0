/*
 * Compares two cards for List.Sort by the criterion last passed to SetCardSortingType. Compare
 * reads one integer per card for that criterion and orders it ascending, or descending for level
 * and likes. When the two values are equal it falls back to a second key: flying type for the type
 * sort, table number for every other sort. With kNone, the default, every pair compares equal.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    // 카드를 왼쪽에서 오름차순 정렬시켜줍니다.
    public class SortCardData : IComparer<CardData>
    {
        private CardSortingType _cardSortingType = CardSortingType.kNone;

        public void SetCardSortingType(CardSortingType cardSortingType)
        {
            _cardSortingType = cardSortingType;
        }

        public int Compare(CardData cardX, CardData cardY)
        {
            // kNone returns before any card field is read, so in that mode the cards' table data
            // is never touched.
            if(_cardSortingType == CardSortingType.kNone)
            {
                return 0;
            }

            int isSmall = 0;  
            int valueX = 0;  
            int valueY = 0;
            bool isOrderBy = false;

            switch (_cardSortingType)
            {
                case CardSortingType.kSortByShow:
                    valueX = (int)cardX.ladderTier;
                    valueY = (int)cardY.ladderTier;
                    break;
                case CardSortingType.kSortByMana:
                    valueX = cardX.cardTableData.summonCost;
                    valueY = cardY.cardTableData.summonCost;
                    break;
                case CardSortingType.kSortByRarity:
                    valueX = (int)cardX.cardTableData.rarity;
                    valueY = (int)cardY.cardTableData.rarity;
                    break;
                case CardSortingType.kSortByType:
                    valueX = (int)cardX.cardTableData.unitSummonType;
                    valueY = (int)cardY.cardTableData.unitSummonType;
                    break;
                // 높은값이 먼저 나오도록 처리
                case CardSortingType.kSortByLevel:
                    valueX = cardX.level;
                    valueY = cardY.level;
                    isOrderBy = true;
                    break;
                case CardSortingType.kSortByIP:
                    valueX = (int)cardX.cardTableData.iPType;
                    valueY = (int)cardY.cardTableData.iPType;
                    break;
                // 높은값이 먼저 나오도록 처리
                case CardSortingType.kSortByKingdomCardLike:
                    {
                        // Cards that are not KingdomCardData keep the value 0, so under this
                        // descending sort they land after any Kingdom card with positive likes.
                        KingdomCardData kingdomCardDataX = cardX as KingdomCardData;
                        if (kingdomCardDataX != null)
                        {
                            valueX = kingdomCardDataX.like;
                        }

                        KingdomCardData kingdomCardDataY = cardY as KingdomCardData;
                        if (kingdomCardDataY != null)
                        {
                            valueY = kingdomCardDataY.like;
                        }
                        isOrderBy = true;
                        break;
                    }
            }

            // Example: levels 3 and 7 with isOrderBy true give Sort(3, 7, true) = 1, so the
            // level-7 card is placed first.
            isSmall = Sort(valueX, valueY, isOrderBy);

            // 만약 위 정렬에서 같을 경우에 종류 및 TableNo로 오름차순 정렬
            if (isSmall == 0)
            {
                switch(_cardSortingType)
                {
                    case CardSortingType.kSortByType:
                        // 비행유닛인지 체크
                        valueX = (int)TableUnit.GetFlyingType(cardX.cardTableData.unitLinkList[0]);
                        valueY = (int)TableUnit.GetFlyingType(cardY.cardTableData.unitLinkList[0]);
                        break;

                    default:
                        valueX = cardX.tableNo;
                        valueY = cardY.tableNo;
                        break;
                }

                // The tie-break is always ascending, even for the level and like sorts; two cards
                // equal on both keys return 0, and since List.Sort is unstable their relative
                // order is not kept.
                isSmall = Sort(valueX, valueY);
            }

            return isSmall;
        }

        /// <summary>
        /// Returns -1, 1 or 0 by plain comparison, with the signs swapped when isOrderBy is set;
        /// for example Sort(2, 5) is -1 but Sort(2, 5, true) is 1.
        /// </summary>
        private int Sort(int x, int y, bool isOrderBy = false)
        {
            if (x < y)
            {
                return (isOrderBy == true) ? 1 : -1;
            }
            else if (x > y)
            {
                return (isOrderBy == true) ? -1 : 1;
            }
            return 0;
        }
    }
}

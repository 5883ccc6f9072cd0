/*
 * Holds one side's in-match data: team direction, user type, placed units and a deck. Both
 * constructors share SetBaseData for the first three and differ only in the card list they pass
 * on, one taking protocol cards and the other replay cards, each building its own deck object from
 * it. Mana starts at zero and changes only through SetManaValue.
 */
using System.Collections.Generic;
using Protocol;

namespace FENNODEX
{
    public class InGameUserData
    {
        private TeamDirection _teamDirection;
        /// <summary>
        /// This default is overwritten by SetBaseData in both constructors, so it never survives
        /// construction.
        /// </summary>
        private UserType _userType = UserType.PLAYER;
        private List<Protocol.Unit> _placementUnitList;
        private InGameDeckData _inGameDeckData;
        private float _mana;
        
        public InGameUserData(TeamDirection teamDirection_, UserType userType_, List<Protocol.Unit> placementUnitList_, List<Protocol.Card> cardList)
        {
            SetBaseData(teamDirection_, userType_, placementUnitList_);
            _inGameDeckData = new InGameDeckData(cardList);
        }

        public InGameUserData(TeamDirection teamDirection_, UserType userType_, List<Protocol.Unit> placementUnitList_, List<ReplayCardData> cardList)
        {
            SetBaseData(teamDirection_, userType_, placementUnitList_);
            _inGameDeckData = new InGameDeckData(cardList);
        }

        public TeamDirection teamDirection => _teamDirection;
        public UserType userType => _userType;
        public List<Protocol.Unit> placementUnitList => _placementUnitList;
        public InGameDeckData inGameDeckData => _inGameDeckData;
        public float mana => _mana;

        private void  SetBaseData(TeamDirection teamDirection_, UserType userType_, List<Protocol.Unit> placementUnitList_)
        {
            _teamDirection = teamDirection_;
            _userType = userType_;
            _placementUnitList = placementUnitList_;
        }

        public void SetManaValue(float mana_)
        {
            _mana = mana_;
        }
    }
}

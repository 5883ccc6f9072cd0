/*
 * Builds a battle-result record from a server response: ConvertToData reads three integer fields,
 * and the constructor casts the first two into the battle mode and game result enums while keeping
 * the count as is.
 */
using QUADABEX;

namespace FENNODEX
{
    public class BattleResultData
    {
        private BattleModeType _battleModeType;
        private GameResult _resultType;
        private int _count;

        public BattleResultData(int battleModeType_, int resultType_, int count_)
        {
            // Casting an int to an enum never fails in C#, so a number outside the defined values
            // is stored unchanged.
            _battleModeType = (BattleModeType)battleModeType_;
            _resultType = (GameResult)resultType_;
            _count = count_;
        }

        public BattleModeType battleModeType => _battleModeType;
        public GameResult resultType => _resultType;
        public int count => _count;

        public static BattleResultData ConvertToData(HTTPResponse res)
        {
            if (res == null)
                return null;

            var battleModeType = res.DecodeInt("battleType");
            var resultType = res.DecodeInt("resultType");
            var count = res.DecodeInt("count");

            BattleResultData resultData = new BattleResultData(battleModeType, resultType, count);
            return resultData;
        }
    }
}

using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 업적 데이터 init 순수 데이터 Struct class
    /// 원리는 CardData가 기준.
    /// </summary>
    public class AchievementSimpleData : DataStructBase
    {
        AchievementData _achievementData;

        public AchievementSimpleData(AchievementData data_)
        {
            _achievementData = data_;
        }

        public AchievementData achievementData
        {
            get
            {
                return _achievementData;
            }
        }
    }
}

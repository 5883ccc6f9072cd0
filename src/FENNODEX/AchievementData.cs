/*
 * Holds one achievement's progress values, fixed at construction: the constructor copies its five
 * arguments into private fields, and expression-bodied properties expose them without setters, so
 * nothing in this class changes them afterwards.
 */
namespace FENNODEX
{
    public class AchievementData
    {
        private int _tableNo;
        private int _detailTableNo;
        private int _count;
        private bool _isComplete;
        private double _nextRefreshTime;

        public AchievementData(int tableNo_, int detailTableNo_, int count_, bool isComplete_, double nextRefreshTime_)
        {
            _tableNo = tableNo_;
            _detailTableNo = detailTableNo_;
            _count = count_;
            _isComplete = isComplete_;
            _nextRefreshTime = nextRefreshTime_;
        }

        public int tableNo => _tableNo;
        public int detailTableNo => _detailTableNo;
        public int count => _count;
        public bool isComplete => _isComplete;
        public double nextRefreshTime => _nextRefreshTime;
    }
}

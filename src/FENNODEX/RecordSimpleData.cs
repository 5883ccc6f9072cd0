using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Wraps a saved replay so it can be passed to its row as DataStructBase.
    /// </summary>
    public class RecordSimpleData : DataStructBase
    {
        public ReplayData replayData { get; private set; }

        public RecordSimpleData(ReplayData replayData_)
        {
            replayData = replayData_;
        }
    }
}

/*
 * Holds one sound table row's number, title and the ladder tier needed to unlock it, read once in
 * the constructor and read-only afterwards.
 */
using QUADABEX;

namespace FENNODEX
{
	public class SoundSimpleInfoData : DataStructBase
	{
		public SoundSimpleInfoData(TableSoundData soundTableData)
		{
			soundNo = soundTableData.no;
			displayText = soundTableData.bGMTitle;
			unlockTier = soundTableData.bGMActivateTier;
		}

		public int soundNo { get; private set; }
		public string displayText { get; private set; }
		public LadderTier unlockTier { get; private set; }
	}
}

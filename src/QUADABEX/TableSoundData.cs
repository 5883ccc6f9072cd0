using System.Collections.Generic;



/*
 * The data class for TableSound
 */
namespace QUADABEX
{
    public class TableSoundData
    {
        // AUTO : DO NOT EDIT BELOW
        protected int _no;
        protected int _soundUseType;
        protected LadderTier _bGMActivateTier;
        protected string _bGMResourceName;
        protected string _bGMTitle;

        /* Set value */
        public TableSoundData(string[] splitData)
        {
            _no = System.Convert.ToInt32(splitData[0]);
            _soundUseType = System.Convert.ToInt32(splitData[1]);
            _bGMActivateTier = (LadderTier)System.Convert.ToInt32(splitData[2]);
            _bGMResourceName = splitData[3];
            _bGMTitle = splitData[4];
        }

        /* Get value by properties */
        public int no
        {
            get { return _no; }
        }
        public int soundUseType
        {
            get { return _soundUseType; }
        }
        public LadderTier bGMActivateTier
        {
            get { return _bGMActivateTier; }
        }
        public string bGMResourceName
        {
            get { return _bGMResourceName; }
        }
        public string bGMTitle
        {
            get { return _bGMTitle; }
        }

        /* Set value after setting value. */
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _bGMTitle = localizeString[0];
        }
    }
}

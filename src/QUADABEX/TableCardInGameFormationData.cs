namespace QUADABEX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// One formation row: a number followed by twelve X/Z offset pairs for units placed in battle.
    /// </summary>
    public class TableCardInGameFormationData
    {
        protected int _no;
        protected List<float> _unitFormationXList = new List<float>();
        protected List<float> _unitFormationZList = new List<float>();

        /// <summary>
        /// Needs at least 25 fields. Odd columns go to the X list and even columns to the Z list.
        /// </summary>
        public TableCardInGameFormationData(string[] splitData)
        {
            this._no = Convert.ToInt32(splitData[0]);
            // Each column is checked against "-1" on its own. A pair must be either fully present
            // or fully "-1"; otherwise the two lists drift apart and index i no longer pairs X
            // with Z. For example, X=-1 with Z=2 shifts every later Z by one.
            if (splitData[1] != "-1")
            {
                // Convert.ToSingle parses with the current culture, so the decimal separator in
                // the sheet must match it.
                this._unitFormationXList.Add(Convert.ToSingle(splitData[1]));
            }
            if (splitData[2] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[2]));
            }
            if (splitData[3] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[3]));
            }
            if (splitData[4] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[4]));
            }
            if (splitData[5] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[5]));
            }
            if (splitData[6] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[6]));
            }
            if (splitData[7] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[7]));
            }
            if (splitData[8] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[8]));
            }
            if (splitData[9] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[9]));
            }
            if (splitData[10] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[10]));
            }
            if (splitData[11] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[11]));
            }
            if (splitData[12] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[12]));
            }
            if (splitData[13] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[13]));
            }
            if (splitData[14] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[14]));
            }
            if (splitData[15] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[15]));
            }
            if (splitData[16] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[16]));
            }
            if (splitData[17] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[17]));
            }
            if (splitData[18] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[18]));
            }
            if (splitData[19] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[19]));
            }
            if (splitData[20] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[20]));
            }
            if (splitData[21] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[21]));
            }
            if (splitData[22] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[22]));
            }
            if (splitData[23] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[23]));
            }
            if (splitData[24] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[24]));
            }
        }

        public int no
        {
            get
            {
                return this._no;
            }
        }

        public List<float> unitFormationXList
        {
            get
            {
                return this._unitFormationXList;
            }
        }

        public List<float> unitFormationZList
        {
            get
            {
                return this._unitFormationZList;
            }
        }
    }
}

/*
 * Parses one formation row: column 0 is the row number, and columns 1 through 24 are read as
 * twelve alternating X and Z values, with odd columns going to the X list and even columns to the
 * Z list. Cells equal to -1 are dropped, so each list holds only the coordinates present, in
 * column order.
 */
namespace QUADABEX
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;

    public class TableCardInGameFormationData
    {
        protected int _no;
        protected List<float> _unitFormationXList = new List<float>();
        protected List<float> _unitFormationZList = new List<float>();

        /// <summary>
        /// The row needs at least 25 columns or indexing throws IndexOutOfRangeException. A cell
        /// that is neither -1 nor a number makes Convert.ToSingle throw FormatException, which is
        /// not caught here and reaches the table loader.
        /// </summary>
        public TableCardInGameFormationData(string[] splitData)
        {
            this._no = Convert.ToInt32(splitData[0]);
            // The -1 test compares strings exactly, so a cell written as -1.0 or with surrounding
            // spaces is parsed and stored as a real coordinate instead of being skipped.
            if (splitData[1] != "-1")
            {
                // Convert.ToSingle parses with the invariant culture, so the sheet must use a
                // period as the decimal separator.
                this._unitFormationXList.Add(Convert.ToSingle(splitData[1], CultureInfo.InvariantCulture));
            }
            // Z cells are skipped independently of X. With columns 1 to 4 holding 0.5, 1, -1 and
            // 2, the lists become X = [0.5] and Z = [1, 2], so Z index 1 has no X value at the
            // same index.
            if (splitData[2] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[2], CultureInfo.InvariantCulture));
            }
            // Columns 3 and 4 form the second pair; the pattern repeats up to columns 23 and 24,
            // which gives at most twelve entries per list.
            if (splitData[3] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[3], CultureInfo.InvariantCulture));
            }
            if (splitData[4] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[4], CultureInfo.InvariantCulture));
            }
            if (splitData[5] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[5], CultureInfo.InvariantCulture));
            }
            if (splitData[6] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[6], CultureInfo.InvariantCulture));
            }
            if (splitData[7] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[7], CultureInfo.InvariantCulture));
            }
            if (splitData[8] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[8], CultureInfo.InvariantCulture));
            }
            if (splitData[9] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[9], CultureInfo.InvariantCulture));
            }
            if (splitData[10] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[10], CultureInfo.InvariantCulture));
            }
            if (splitData[11] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[11], CultureInfo.InvariantCulture));
            }
            if (splitData[12] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[12], CultureInfo.InvariantCulture));
            }
            if (splitData[13] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[13], CultureInfo.InvariantCulture));
            }
            if (splitData[14] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[14], CultureInfo.InvariantCulture));
            }
            if (splitData[15] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[15], CultureInfo.InvariantCulture));
            }
            if (splitData[16] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[16], CultureInfo.InvariantCulture));
            }
            if (splitData[17] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[17], CultureInfo.InvariantCulture));
            }
            if (splitData[18] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[18], CultureInfo.InvariantCulture));
            }
            if (splitData[19] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[19], CultureInfo.InvariantCulture));
            }
            if (splitData[20] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[20], CultureInfo.InvariantCulture));
            }
            if (splitData[21] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[21], CultureInfo.InvariantCulture));
            }
            if (splitData[22] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[22], CultureInfo.InvariantCulture));
            }
            if (splitData[23] != "-1")
            {
                this._unitFormationXList.Add(Convert.ToSingle(splitData[23], CultureInfo.InvariantCulture));
            }
            if (splitData[24] != "-1")
            {
                this._unitFormationZList.Add(Convert.ToSingle(splitData[24], CultureInfo.InvariantCulture));
            }
        }

        public int no
        {
            get
            {
                return this._no;
            }
        }

        /// <summary>
        /// Returns the backing list directly, so a caller that modifies it alters the cached row.
        /// </summary>
        public List<float> unitFormationXList
        {
            get
            {
                return this._unitFormationXList;
            }
        }

        /// <summary>
        /// This list has the same length as unitFormationXList only when, in every pair, both cells
        /// were kept or both were -1.
        /// </summary>
        public List<float> unitFormationZList
        {
            get
            {
                return this._unitFormationZList;
            }
        }
    }
}

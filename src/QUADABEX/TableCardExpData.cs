/*
 * Parses one experience row: column 0 becomes the row number and columns 1 through 15 become a
 * list of up to fifteen integers, kept in column order.
 */
namespace QUADABEX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class TableCardExpData
    {
        protected int _no;
        protected List<int> _nextLevelExpList = new List<int>();

        /// <summary>
        /// The row must have at least 16 columns, or indexing throws IndexOutOfRangeException. A
        /// non-numeric cell makes Convert.ToInt32 throw FormatException, which is not caught here
        /// and reaches the table loader.
        /// </summary>
        public TableCardExpData(string[] splitData)
        {
            this._no = Convert.ToInt32(splitData[0]);
            // Only the exact string -1 marks an empty cell. Such cells are left out rather than
            // stored, so later values shift down: for cells 100, 250, -1 and 400 in columns 1 to 4
            // the list starts 100, 250, 400, and index 2 holds column 4's value.
            if (splitData[1] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[1]));
            }
            if (splitData[2] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[2]));
            }
            if (splitData[3] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[3]));
            }
            if (splitData[4] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[4]));
            }
            if (splitData[5] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[5]));
            }
            if (splitData[6] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[6]));
            }
            if (splitData[7] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[7]));
            }
            if (splitData[8] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[8]));
            }
            if (splitData[9] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[9]));
            }
            if (splitData[10] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[10]));
            }
            if (splitData[11] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[11]));
            }
            if (splitData[12] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[12]));
            }
            if (splitData[13] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[13]));
            }
            if (splitData[14] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[14]));
            }
            if (splitData[15] != "-1")
            {
                this._nextLevelExpList.Add(Convert.ToInt32(splitData[15]));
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
        /// Returns the backing list itself, so a caller that modifies it changes the cached row.
        /// </summary>
        public List<int> nextLevelExpList
        {
            get
            {
                return this._nextLevelExpList;
            }
        }
    }
}

/*
 * Holds one row of a tutorial control table: a row number, a skip type cast from column 1 without
 * a range check, and an integer from column 2, all set once by the constructor and exposed
 * read-only.
 */
using UnityEngine;

namespace QUADABEX
{
    public class TableTutorialControlData
    {

        protected int _no;
        protected TutorialSkipType _tutorialSkipType;
        protected int _table702StartNo;



        public TableTutorialControlData( string[] splitData )
        {

            _no = System.Convert.ToInt32(  splitData[0] );
            _tutorialSkipType = (TutorialSkipType)System.Convert.ToInt32(  splitData[1] );
            _table702StartNo = System.Convert.ToInt32(  splitData[2] );

        }

        public int no
        {
            get { return _no; }
        }


        public TutorialSkipType tutorialSkipType
        {
            get { return _tutorialSkipType; }
        }


        public int table702StartNo
        {
            get { return _table702StartNo; }
        }

    }
}

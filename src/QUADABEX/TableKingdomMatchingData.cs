/*
 * Holds one row of kingdom matching settings, a point gap plus ranking points for a win, loss and
 * draw, parsed from an already tab-split row.
 */
using UnityEngine;
using System;

namespace QUADABEX
{
	public class TableKingdomMatchingData
	{
		protected int _no;
		protected int _matchingPointGap;
		protected int _winKingdomRankigPoint;
		protected int _loseKingdomRankigPoint;
		protected int _drawKingdomRankigPoint;

		/// <summary>
		/// Needs at least five fields, each an integer; otherwise indexing or Convert.ToInt32
		/// throws.
		/// </summary>
		public TableKingdomMatchingData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_matchingPointGap = Convert.ToInt32(splitData[1]);
			_winKingdomRankigPoint = Convert.ToInt32(splitData[2]);
			_loseKingdomRankigPoint = Convert.ToInt32(splitData[3]);
			_drawKingdomRankigPoint = Convert.ToInt32(splitData[4]);
		}

		public int no { get { return _no; } }
		public int matchingPointGap { get { return _matchingPointGap; } }
		public int winKingdomRankigPoint { get { return _winKingdomRankigPoint; } }
		public int loseKingdomRankigPoint { get { return _loseKingdomRankigPoint; } }
		public int drawKingdomRankigPoint { get { return _drawKingdomRankigPoint; } }
	}
}

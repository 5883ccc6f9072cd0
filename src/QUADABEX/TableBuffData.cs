/*
 * Holds one parsed row of a buff table, and read-only properties expose the parsed values. The
 * constructor reads 23 tab-separated columns by fixed position and converts integer and enum
 * columns with Convert.ToInt32 and one float column. A row with fewer columns makes indexing
 * throw, and a non-numeric value in a numeric column makes the conversion throw. Columns 21 and 22
 * supply the tooltip and pack-open text until ChangeLocalizeData replaces them with a language's
 * strings.
 */
using UnityEngine;
using System.Collections.Generic;

using QUADABEX;

namespace QUADABEX
{
	public class TableBuffData
	{
		// reference to table, declaration only
		protected int 												_no;
		protected string											_buffUIRoute;
		protected string											_buffIconName;
		protected string											_subBuffIconName;
		protected int 												_immediatelyEffect;
		protected int 												_immediatelyEffectValue;
		protected int 												_buffContinueTime;
		protected int 												_buffCoolDownTime;
		protected ShopBuffType 										_buffContinueImmediately;
		protected RankCalculateType 								_calculateType;
		protected float												_buffContinueImmediatelyValue;
		/// <summary>
		/// Columns 11 to 20 add up to 10 wealth types in sheet order. A column with exactly the
		/// text -1 is skipped, so the list can be empty.
		/// </summary>
		protected List<WealthType> 									_buffApplyTypeList = new List<WealthType>();
		protected string 											_buffApplyTooltipString;
		protected string 											_packOpenString;

		public TableBuffData( string[] splitData )
		{
			_no = System.Convert.ToInt32( splitData[ 0 ] );

			_buffUIRoute = splitData[ 1 ];
			_buffIconName = splitData[ 2 ];
			_subBuffIconName = splitData[ 3 ];
			_immediatelyEffect = System.Convert.ToInt32( splitData[ 4 ] );
			_immediatelyEffectValue = System.Convert.ToInt32( splitData[ 5 ] );
			_buffContinueTime = System.Convert.ToInt32( splitData[ 6 ] );
			_buffCoolDownTime = System.Convert.ToInt32( splitData[ 7 ] );
			// Integer columns are cast to enums without a range check, so a number outside the
			// enum's members is stored as it is.
			_buffContinueImmediately = (ShopBuffType)System.Convert.ToInt32( splitData[ 8 ] );
			_calculateType = (RankCalculateType)System.Convert.ToInt32( splitData[ 9 ] );
			// Read with Convert.ToSingle using the invariant culture, so the sheet uses a dot
			// as the decimal separator on every device.
			_buffContinueImmediatelyValue = System.Convert.ToSingle( splitData[ 10 ], System.Globalization.CultureInfo.InvariantCulture );
			if ( splitData[ 11 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 11 ] ) );
			}
			if ( splitData[ 12 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 12 ] ) );
			}
			if ( splitData[ 13 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 13 ] ) );
			}
			if ( splitData[ 14 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 14 ] ) );
			}
			if ( splitData[ 15 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 15 ] ) );
			}
			if ( splitData[ 16 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 16 ] ) );
			}
			if ( splitData[ 17 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 17 ] ) );
			}
			if ( splitData[ 18 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 18 ] ) );
			}
			if ( splitData[ 19 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 19 ] ) );
			}
			if ( splitData[ 20 ] != "-1" )
			{
				_buffApplyTypeList.Add( (WealthType)System.Convert.ToInt32( splitData[ 20 ] ) );
			}
			_buffApplyTooltipString = splitData[ 21 ];
			_packOpenString = splitData[ 22 ];
		}

		public int 									no { get{ return _no; } }
		public string 								buffUIRoute { get{ return _buffUIRoute; } }
		public string 								buffIconName { get{ return _buffIconName; } }
		public string 								subBuffIconName { get{ return _subBuffIconName; } }
		public int 									immediatelyEffect { get{ return _immediatelyEffect; } }
		public int 									immediatelyEffectValue { get{ return _immediatelyEffectValue; } }
		public int 									buffContinueTime { get{ return _buffContinueTime; } }
		public int 									buffCoolDownTime { get{ return _buffCoolDownTime; } }
		public ShopBuffType 						buffContinueImmediately { get{ return _buffContinueImmediately; } }
		public RankCalculateType 					calculateType { get{ return _calculateType; } }
		public float								buffContinueImmediatelyValue { get{ return _buffContinueImmediatelyValue; } }
		/// <summary>
		/// Returns the stored list itself, so edits by a caller change this row for every later
		/// reader.
		/// </summary>
		public List<WealthType> 					buffApplyTypeList { get{ return _buffApplyTypeList; } }
		public string								buffApplyTooltipString { get{ return _buffApplyTooltipString; } }
		public string								packOpenString { get{ return _packOpenString; } }

		/// <summary>
		/// Entry 0 replaces the tooltip and entry 1 the pack-open text. A list with fewer than two
		/// entries throws ArgumentOutOfRangeException, and no other field is changed by
		/// localization.
		/// </summary>
		public void ChangeLocalizeData( List<string> localizeString )
		{
			_buffApplyTooltipString = localizeString[ 0 ];
			_packOpenString = localizeString[ 1 ];
		}
	}
}

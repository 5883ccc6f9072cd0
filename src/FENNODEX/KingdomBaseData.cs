/*
 * Holds a kingdom's number, its name and the table numbers of its five logo parts, keyed by
 * LogoType, and builds one from an HTTP response.
 */
using System.Collections.Generic;

namespace FENNODEX
{
	public class KingdomBaseData
	{
		/// <summary>
		/// Builds a new dictionary with one entry per logo part; the five keys are distinct, so Add
		/// never meets a duplicate.
		/// </summary>
		public KingdomBaseData(ulong kingdomNo_, string kingdomName_, int kingdomMarkPattern_, int kingdomMarkPatternColor_, int kingdomMarkSymbol_, int kingdomMarkSymbolColor_, int kingdomMarkBorder_)
		{
			this._kingdomNo = kingdomNo_;
			this._kingdomName = kingdomName_;
			this._kingdomMarkTableNoDictionary = new Dictionary<QUADABEX.LogoType, int>();
			this._kingdomMarkTableNoDictionary.Add(QUADABEX.LogoType.Pattern, kingdomMarkPattern_);
			this._kingdomMarkTableNoDictionary.Add(QUADABEX.LogoType.PatternColor, kingdomMarkPatternColor_);
			this._kingdomMarkTableNoDictionary.Add(QUADABEX.LogoType.Symbol, kingdomMarkSymbol_);
			this._kingdomMarkTableNoDictionary.Add(QUADABEX.LogoType.SymbolColor, kingdomMarkSymbolColor_);
			this._kingdomMarkTableNoDictionary.Add(QUADABEX.LogoType.Border, kingdomMarkBorder_);
		}

		/// <summary>
		/// Stores the given dictionary itself, so later changes made by the caller show through
		/// this object.
		/// </summary>
		public KingdomBaseData(ulong kingdomNo_, string kingdomName_, Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary_)
		{
			this._kingdomNo = kingdomNo_;
			this._kingdomName = kingdomName_;
			this._kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
		}

		/// <summary>
		/// Copies the entries into a new dictionary, so the two objects can change their logo parts
		/// separately; the source dictionary must not be null.
		/// </summary>
		public KingdomBaseData(KingdomBaseData copyKingdomBaseData)
		{
			this._kingdomNo = copyKingdomBaseData.kingdomNo;
			this._kingdomName = copyKingdomBaseData.kingdomName;
			this._kingdomMarkTableNoDictionary = new Dictionary<QUADABEX.LogoType, int>(copyKingdomBaseData.kingdomMarkTableNoDictionary);
		}

		public ulong kingdomNo
		{
			get
			{
				return this._kingdomNo;
			}
		}

		public string kingdomName
		{
			get
			{
				return this._kingdomName;
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so edits through it change this kingdom.
		/// </summary>
		public Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary
		{
			get
			{
				return this._kingdomMarkTableNoDictionary;
			}
		}

		/// <summary>
		/// Returns null for a null response; otherwise it reads the seven fields by key and passes
		/// the five logo values to the first constructor.
		/// </summary>
		public static KingdomBaseData ConvertToData(HTTPResponse res)
		{
			if (res == null)
			{
				return null;
			}
			ulong kingdomNo_ = res.DecodeUInt64("kingdomNo");
			string kingdomName_ = res.DecodeStr("kingdomName");
			int kingdomMarkPattern_ = res.DecodeInt("kingdomMarkPattern");
			int kingdomMarkPatternColor_ = res.DecodeInt("kingdomMarkPatternColor");
			int kingdomMarkSymbol_ = res.DecodeInt("kingdomMarkSymbol");
			int kingdomMarkSymbolColor_ = res.DecodeInt("kingdomMarkSymbolColor");
			int kingdomMarkBorder_ = res.DecodeInt("kingdomMarkBorder");
			return new KingdomBaseData(kingdomNo_, kingdomName_, kingdomMarkPattern_, kingdomMarkPatternColor_, kingdomMarkSymbol_, kingdomMarkSymbolColor_, kingdomMarkBorder_);
		}

		private ulong _kingdomNo;

		private string _kingdomName = string.Empty;

		private Dictionary<QUADABEX.LogoType, int> _kingdomMarkTableNoDictionary;
	}
}

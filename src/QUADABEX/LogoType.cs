namespace QUADABEX
{ 
	/// <summary>
	/// Names logo parts, Pattern to Border, as codes 1 to 5, with NONE (0) as the default.
	/// </summary>
	public enum LogoType : int
	{
		NONE = 0,
        Pattern						= 1,
        PatternColor				= 2,
        Symbol						= 3,
        SymbolColor					= 4,
        Border						= 5,
	}
}

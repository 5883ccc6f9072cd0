namespace QUADABEX
{
	/// <summary>
	/// Enumerates ladder tiers in two runs, Show tiers ending at EndShow (17) and League tiers from
	/// 100 to EndLeague (110).
	/// </summary>
	public enum LadderTier		: int
	{
		NONE = 0,
		/// <summary>
		/// Prologue (1) comes before Show1 (2), so each ShowN is N + 1; Show15 is 16.
		/// </summary>
		Prologue					= 1,
		Show1						= 2,
		Show2						= 3,
		Show3						= 4,
		Show4						= 5,
		Show5						= 6,
		Show6						= 7,
		Show7						= 8,
		Show8						= 9,
		Show9						= 10,    
		Show10						= 11,    
		Show11						= 12,    
		Show12						= 13,    
		Show13						= 14,    
		Show14						= 15,    
		Show15						= 16,    
		EndShow						= 17,

		/// <summary>
		/// League values restart at 100, so every League value compares above every Show value and
		/// 18 to 99 stay unassigned; LeagueN is N + 99.
		/// </summary>
		League1						= 100,   
		League2						= 101,   
		League3						= 102,   
		League4						= 103,   
		League5						= 104,   
		League6						= 105,   
		League7						= 106,   
		League8						= 107,   
		League9						= 108,   
		League10					= 109,   
		EndLeague					= 110,
	}
}

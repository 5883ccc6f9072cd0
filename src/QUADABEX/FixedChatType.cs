namespace QUADABEX
{
	/// <summary>
	/// Names fixed chat scopes Level (1) and World (2), with NONE (0) as the default.
	/// </summary>
	public enum FixedChatType		: int
	{
		NONE = 0,
		Level						= 1,
		World						= 2,
	}
}

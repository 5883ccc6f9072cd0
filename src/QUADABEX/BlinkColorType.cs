/*
 * Selects a blink colour: None (0), the default, or Red (1).
 */
namespace QUADABEX
{
	public enum BlinkColorType		: int
	{
		None = 0,
		Red							= 1,
	}
}

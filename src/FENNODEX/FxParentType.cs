namespace FENNODEX
{
	/// <summary>
	/// Effect anchors under a unit's "FX_Root", found by name; the types before Mark get an
	/// anchor.
	/// </summary>
	public enum FxParentType
	{
		None = 0,
		FX_Hit = 1,
		FX_Shield = 2,
		Mark = 3,
	}
}

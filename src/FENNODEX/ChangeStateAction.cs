namespace FENNODEX
{
    /// <summary>
    /// Told when a summoned object changes state.
    /// </summary>
    public delegate void ChangeStateAction(UnitState state);
}

namespace QUADABEX
{
    /// <summary>
    /// The special card a deck carries into a PvP battle.
    /// </summary>
    public class PvpSpecialCardData
    {
    }
}

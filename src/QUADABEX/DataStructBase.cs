namespace QUADABEX
{
    /// <summary>
    /// Base of the data rows that list viewers hand to their SimpleInfo views.
    /// </summary>
    public class DataStructBase
    {
    }
}

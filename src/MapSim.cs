using System.Globalization;

/// <summary>
/// Number formatting for the map's simulation texts.
/// </summary>
public static class MapSim
{
    /// <summary>
    /// Whole number with thousands separators (12345 gives "12,345"); abbreviated, the short form
    /// of Utilities ("12.3K").
    /// </summary>
    public static string FormatNumber(int number, bool abbreviate)
    {
        return abbreviate ? Utilities.GetGoldString(number) : number.ToString("#,0", CultureInfo.InvariantCulture);
    }
}

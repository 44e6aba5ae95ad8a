using System.Globalization;

/// <summary>
/// Number formatting for the map's simulation texts.
/// </summary>
public static class MapSim
{
    /// <summary>
    /// Whole number with thousands separators (12345 gives "12,345"); abbreviated, it gives "12.3K"
    /// or "1.2M".
    /// </summary>
    public static string FormatNumber(int number, bool abbreviate)
    {
        if (abbreviate)
        {
            if (System.Math.Abs(number) >= 1000000)
                return (number / 1000000f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
            if (System.Math.Abs(number) >= 1000)
                return (number / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        }
        return number.ToString("#,0", CultureInfo.InvariantCulture);
    }
}

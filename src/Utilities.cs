using System;
using System.Globalization;

/// <summary>
/// Short number texts for the city labels.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// 950 gives "950", 12345 gives "12.3K", 2500000 gives "2.5M".
    /// </summary>
    public static string GetPopulationString(double population)
    {
        return ShortNumber(population);
    }

    /// <summary>
    /// Same short form as population, e.g. 9876 gives "9.9K" and -1500 gives "-1.5K".
    /// </summary>
    public static string GetGoldString(int gold)
    {
        return ShortNumber(gold);
    }

    static string ShortNumber(double value)
    {
        double size = Math.Abs(value);
        if (size >= 1000000000)
            return (value / 1000000000).ToString("0.#", CultureInfo.InvariantCulture) + "B";
        if (size >= 1000000)
            return (value / 1000000).ToString("0.#", CultureInfo.InvariantCulture) + "M";
        if (size >= 1000)
            return (value / 1000).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        return Math.Truncate(value).ToString("0", CultureInfo.InvariantCulture);
    }
}

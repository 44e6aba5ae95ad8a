/// <summary>
/// Small shared helpers.
/// </summary>
public static class Utility
{
    static readonly int[] romanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
    static readonly string[] romanSymbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

    /// <summary>
    /// Writes a positive number in Roman numerals (4 gives "IV"); 0 or less gives an empty string.
    /// </summary>
    public static string ToRomanNumerals(int number)
    {
        string result = "";
        for (int i = 0; i < romanValues.Length; i++)
        {
            while (number >= romanValues[i])
            {
                result += romanSymbols[i];
                number -= romanValues[i];
            }
        }
        return result;
    }
}

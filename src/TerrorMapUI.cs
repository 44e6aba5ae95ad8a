using UnityEngine;

/// <summary>
/// Settings and colour tests of the territory (terror) map.
/// </summary>
public static class TerrorMapUI
{
    /// <summary>
    /// When on, no tile counts as safe from revolts and attacks.
    /// </summary>
    public static bool isAlwaysUnsafe = false;

    /// <summary>
    /// True when the colour's channels, as 0..255 bytes, are r, g and b.
    /// </summary>
    public static bool IsColorEqual(Color color, int r, int g, int b)
    {
        return Mathf.RoundToInt(color.r * 255f) == r
            && Mathf.RoundToInt(color.g * 255f) == g
            && Mathf.RoundToInt(color.b * 255f) == b;
    }
}

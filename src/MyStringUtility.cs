using System.Linq;
using UnityEngine;

public static class MyStringUtility
{
    /// <summary>
    /// True when at least one text asset was found and every one of them holds text.
    /// </summary>
    public static bool IsValidTextAssets(TextAsset[] assets)
    {
        return assets != null && assets.Length > 0 && assets.All(a => a != null && !string.IsNullOrEmpty(a.text));
    }

    /// <summary>
    /// Wraps the text in a rich-text colour tag, e.g. "Area: " in white gives
    /// "&lt;color=#FFFFFFFF&gt;Area: &lt;/color&gt;".
    /// </summary>
    public static string AddColor(this string text, Color color)
    {
        return "<color=#" + ToHex(color.r) + ToHex(color.g) + ToHex(color.b) + ToHex(color.a) + ">" + text + "</color>";
    }

    static string ToHex(float channel)
    {
        return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f).ToString("X2");
    }
}

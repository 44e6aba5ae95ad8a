/*
 * Turns typed text into a name that is safe as a file and folder name.
 */
using System.Text;

public static class UnityAsciiExtensions
{
    /// <summary>
    /// Keeps ASCII letters, digits, spaces, '-' and '_'; everything else is dropped, and the
    /// result is trimmed. "Méa/Land 2" gives "MaLand 2".
    /// </summary>
    public static string ReplaceUnityAscii(this string text)
    {
        StringBuilder builder = new StringBuilder();
        foreach (char c in text)
        {
            if (c < 128 && (char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '_'))
                builder.Append(c);
        }
        return builder.ToString().Trim();
    }
}

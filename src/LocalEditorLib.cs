/// <summary>
/// Text helpers for names that may be Loc table keys or plain text.
/// </summary>
public static class LocalEditorLib
{
    /// <summary>
    /// Returns the localized text when text is a key of the tables, otherwise text itself; an empty
    /// text gives fallback. With keepKey set the text is returned untranslated.
    /// </summary>
    public static string GetLocalizedOrKeyText(string text, bool keepKey, object[] parameters, bool logMissing, string fallback)
    {
        if (string.IsNullOrEmpty(text))
            return fallback;

        if (keepKey)
            return text;

        LocalizationSystem.Init();
        string localized = parameters == null ? LocalizationSystem.Localize(text) : LocalizationSystem.Localize(text, parameters);
        // Localize answers a missing key with "<table> key not found".
        if (localized.EndsWith(" key not found"))
        {
            if (logMissing)
                UnityEngine.Debug.Log("No translation for " + text);
            return text;
        }
        return localized;
    }
}

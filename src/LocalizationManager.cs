/// <summary>
/// Translates interface strings through LocalizationSystem's tables. While ignoreTranslationFile is
/// set, keys are returned as they are.
/// </summary>
public class LocalizationManager
{
    public static readonly LocalizationManager Instance = new LocalizationManager();

    public bool ignoreTranslationFile = false;

    /// <summary>
    /// The tables have a single key column, so the category does not change the lookup.
    /// </summary>
    public string GetTranslatedString(string key, string category)
    {
        if (ignoreTranslationFile)
            return key;

        LocalizationSystem.Init();
        return LocalizationSystem.Localize(key);
    }
}

/// <summary>
/// Looks keys up in LocalizationSystem's tables for the current language.
/// </summary>
public class LocalizeText
{
    public static readonly LocalizeText Instance = new LocalizeText();

    public string GetString(string key)
    {
        LocalizationSystem.Init();
        return LocalizationSystem.Localize(key);
    }
}

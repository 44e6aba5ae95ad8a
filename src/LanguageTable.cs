/// <summary>
/// Language switching and the keys of the toggle menu texts; reads LocalizationSystem's tables.
/// </summary>
public static class LanguageTable
{
    public const string toggleMenuTable = "ToggleMenu";

    public const string WorkshopPublishKey = "workshopPublish";
    public const string WorkshopUpdateKey = "workshopUpdate";
    // Texts shown until the tables are loaded.
    public const string Publish = "Publish";
    public const string Workshop = "Workshop";

    public static void ChangeLanguage(LocalizationSystem.Language language)
    {
        LocalizationSystem.Init();
        LocalizationSystem.ChangeLanguage(language);
    }
}

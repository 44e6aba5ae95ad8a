/// <summary>
/// Keys of the Loc table used by dialogs and their tooltips.
/// </summary>
public static class LocalizedKey
{
    /// <summary>
    /// Only the string value, not the constant's name, reaches a table lookup, so the table entry
    /// must match it exactly; each value here repeats its constant's name.
    /// </summary>
    public const string CONFIRM_DELETE = "CONFIRM_DELETE";
    public const string CONFIRM_QUIT_GAME = "CONFIRM_QUIT_GAME";
    public const string CONFIRM_SAVE = "CONFIRM_SAVE";
    public const string CONFIRM_SAVE_DESC = "CONFIRM_SAVE_DESC";
    public const string CONFIRM_QUIT = "CONFIRM_QUIT";
    public const string SAVE_NAME_HINT = "SAVE_NAME_HINT";
    public const string SAVE_NAME_TEXT = "SAVE_NAME_TEXT";
    /// <summary>
    /// A key missing from the table comes back from LocalEditorLib.GetLocalizedOrKeyText as the key
    /// text itself, for example "TOOLTIP_SAVE_NAME".
    /// </summary>
    public const string TOOLTIP_SAVE_NAME = "TOOLTIP_SAVE_NAME";
    public const string TOOLTIP_SAVE_NAME_CHARACTER_INPUT = "TOOLTIP_SAVE_NAME_CHARACTER_INPUT";
    public const string TOOLTIP_SAVE_NAME_MISSING = "TOOLTIP_SAVE_NAME_MISSING";
    public const string TOOLTIP_SAVE_NAME_REQUIREMENT = "TOOLTIP_SAVE_NAME_REQUIREMENT";
    public const string WINDOW_NAMING_TEXT = "WINDOW_NAMING_TEXT";
    public const string WORKSHOP_SUBMITTED = "WORKSHOP_SUBMITTED";
    public const string WORKSHOP_ACCEPT_AGREEMENT = "WORKSHOP_ACCEPT_AGREEMENT";
}

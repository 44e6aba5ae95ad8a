/// <summary>
/// Limits for names the player types in.
/// </summary>
public static class LocalData
{
    public const int MINIMUM_NAME_CHARACTER_COUNT = 3;
}

/// <summary>
/// Build-wide switches.
/// </summary>
public static class GameManager
{
    /// <summary>
    /// This build reads the player's subscribed Workshop items.
    /// </summary>
    public static bool IsInternalBuild = true;
}

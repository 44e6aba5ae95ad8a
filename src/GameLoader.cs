/// <summary>
/// Set when the running game was loaded from a save; Client.provinceData then holds the loaded
/// borders.
/// </summary>
public static class GameLoader
{
    public static bool hasLoadedGame;
}

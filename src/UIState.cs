/// <summary>
/// Screens the menu can send the player to. Startup is the map editor's first screen (new map size).
/// </summary>
public enum UIState
{
    Startup
}

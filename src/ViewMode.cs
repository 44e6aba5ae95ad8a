/// <summary>
/// How the player looks at the world; setup spawning only reacts to clicks in Player view.
/// </summary>
public enum ViewMode
{
    Player
}

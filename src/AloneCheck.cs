/// <summary>
/// Whether the player has already tried the one-time check of a game; cleared for a new game.
/// </summary>
public static class AloneCheck
{
    public static bool playerTried;
}

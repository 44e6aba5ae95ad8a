/// <summary>
/// What the session plays (Session.dataToPlay): the selected nation, its core tile (hotX, hotY)
/// and whether a person plays it.
/// </summary>
public class DataToPlay
{
    /// <summary>
    /// Every session is played by a person; nothing runs a session without one.
    /// </summary>
    public bool playerIsHuman = true;

    public Nation nation { get { return Session.Instance.selectedNation; } }

    // The capital tile, or the saved core position while the nation has no capital.
    public int hotX { get { return nation.capital != null ? nation.capital.x : nation.pos.x; } }
    public int hotY { get { return nation.capital != null ? nation.capital.y : nation.pos.y; } }
}

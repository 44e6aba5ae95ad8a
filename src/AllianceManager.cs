using System.Collections.Generic;

/// <summary>
/// Keeps the alliances in play. A nation's alliance is the one its alliance field points to.
/// </summary>
public class AllianceManager
{
    public static AllianceManager Instance = new AllianceManager();

    public List<Alliance> alliances = new List<Alliance>();
    public List<Alliance> _alliances => alliances;

    public Alliance GetAlliance(Nation nation)
    {
        return nation.alliance;
    }

    public void RenameAlliance(Nation nation, string name)
    {
        nation.alliance.name = name;
    }
}

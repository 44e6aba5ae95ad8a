/// <summary>
/// Keeps the towns (cities) placed in setup.
/// </summary>
public class TownManager
{
    public static TownManager Instance = new TownManager();

    public void SaveTowns()
    {
        throw new System.NotImplementedException();
    }
}

/// <summary>
/// Keeps the last border mode: -1 none, 0 spawn, 1 attack, 2 ally. CustomCursor shows it.
/// </summary>
public class TerritoryBorderMgr : MySingleton<TerritoryBorderMgr>
{
    public int lastBorderMode = -1;
}

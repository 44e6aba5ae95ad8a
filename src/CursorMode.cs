/// <summary>
/// The game's own cursor mode (Unity's is written UnityEngine.CursorMode). The cursor selects while
/// no attack or ally border mode is on, that is while TerritoryBorderMgr.lastBorderMode is below 1
/// (CustomCursor shows the arrow or the spawn cursor then).
/// </summary>
public static class CursorMode
{
    public static bool IsSelection()
    {
        return TerritoryBorderMgr.Instance == null || TerritoryBorderMgr.Instance.lastBorderMode < 1;
    }
}

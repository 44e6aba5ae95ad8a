/// <summary>
/// Redraws the whole map in a given visual mode.
/// </summary>
public class MapRender : MySingleton<MapRender>
{
    public enum VisualMode { Map }

    /// <summary>
    /// Map mode draws terrain colours, not diplomatic ones; the redraw happens on the map's next
    /// update.
    /// </summary>
    public void RenderVisual(VisualMode mode)
    {
        Map.Instance.drawDiplomaticMap = false;
        Map.Instance.UpdateWholeMap();
    }
}

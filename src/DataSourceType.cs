/// <summary>
/// Where a listed map, save or scenario comes from: the player's own folder or a Workshop item.
/// </summary>
public enum DataSourceType
{
    Local,
    WorkshopItem
}

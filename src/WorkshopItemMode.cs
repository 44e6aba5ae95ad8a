/// <summary>
/// Kind of Workshop item: a map or a scenario.
/// </summary>
public enum WorkshopItemMode
{
    Map,
    Scenario
}

/// <summary>
/// Read access to the selected nation (the session's selection), null when none.
/// </summary>
public static class NationStoreC
{
    public static Nation SELECTED()
    {
        return Session.Instance != null ? Session.Instance.selectedNation : null;
    }
}

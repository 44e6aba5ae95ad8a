/// <summary>
/// Menu actions that ask for confirmation first.
/// </summary>
public enum MenuActionType
{
    Quit
}

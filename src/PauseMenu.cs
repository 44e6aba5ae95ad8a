/// <summary>
/// Pause state as the menus see it: the session's pause flag.
/// </summary>
public static class PauseMenu
{
    public static bool gameIsPaused
    {
        get { return Session.Instance != null && Session.Instance.paused; }
    }
}

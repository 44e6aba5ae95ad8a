using System;

/// <summary>
/// The nation selection as an event: the same event as Session.selectedNationChanged.
/// </summary>
public static class SelectedNation
{
    public static event Action<Nation> SelectedNationChanged
    {
        add { Session.Instance.selectedNationChanged += value; }
        remove { Session.Instance.selectedNationChanged -= value; }
    }
}

/// <summary>
/// Warns about unsaved setup changes; it is open while shown.
/// </summary>
public class UnsavedChangesPopup : MySingleton<UnsavedChangesPopup>
{
    public void Close()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>
/// Asks before quitting; it is open while shown.
/// </summary>
public class QuitConfirmationModal : MySingleton<QuitConfirmationModal>
{
    public void Close()
    {
        gameObject.SetActive(false);
    }
}

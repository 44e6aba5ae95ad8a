using UnityEngine;

/// <summary>
/// The in-game settings window around the SettingsMenu on the same object.
/// </summary>
public class SettingsPanel : MonoBehaviour
{
    /// <summary>
    /// Restores the stored settings and closes the window.
    /// </summary>
    public void Cancel()
    {
        GetComponent<SettingsMenu>().OnCancel();
        gameObject.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// Alert panel of the active game; it is open while shown.
/// </summary>
public class EmperorAlertPanel : MonoBehaviour
{
    public void Close()
    {
        gameObject.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// Panel that shows the game's controls.
/// </summary>
public class ControlsUI : MySingleton<ControlsUI>
{
    [SerializeField] public GameObject panel;

    public void open()
    {
        panel.SetActive(true);
    }
}

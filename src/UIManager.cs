/*
 * The scene's interface manager: holds the shared confirmation dialogs and the tooltip component,
 * and moves between screens and scenes.
 */
using UnityEngine;

public class UIManager : MySingleton<UIManager>
{
    public static UIManager instance => Instance;

    [SerializeField] public ConfirmationDialogWindow confirmationPanel;
    [SerializeField] public ConfirmationDialogWindow workshopConfirmationPanel;
    [SerializeField] public TooltipTrigger toolTipComponent;

    /// <summary>
    /// The interface volume as a level from 0 to 100.
    /// </summary>
    public float volume => DialSetting.uiVolume * 100f;

    public void ChangePauseState(bool paused)
    {
        InputManager.Pause = paused;
    }

    public void ChangeScene(UIState state)
    {
        switch (state)
        {
            case UIState.Startup:
                // A new map: no chosen map is opened for editing.
                Settings.dataToLoadInGame = null;
                SceneManager.ChangeScene("MapEditor");
                break;
        }
    }
}

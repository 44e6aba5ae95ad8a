/*
 * The game scene's interface: the view toggles, the alert, pause menu and settings windows, the
 * setup tools and the claim popup that a world click opens in the active game.
 */
using TMPro;
using UnityEngine;

public class UserInterface : MySingleton<UserInterface>
{
    [SerializeField] public DisplaySettingsPanel displaySettingsPanel;
    [SerializeField] public EmperorAlertPanel emperorAlertPanel;
    [SerializeField] public PauseUI pauseMenu;
    [SerializeField] public SettingsPanel settingsPanel;
    [SerializeField] public GameObject setupTools;
    [SerializeField] public GameObject claimPopup;
    [SerializeField] public TextMeshProUGUI claimPopupText;

    /// <summary>
    /// Setup starts with its tools shown and no claim popup.
    /// </summary>
    public void InitializeUI()
    {
        setupTools.SetActive(true);
        claimPopup.SetActive(false);
    }

    public void VanishSetupTools()
    {
        setupTools.SetActive(false);
    }

    /// <summary>
    /// Brings the pause menu into the scene, closed.
    /// </summary>
    public void InitializePauseMenu()
    {
        Session.Instance.showMenu = false;
        pauseMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the popup for the nation at the clicked point, or hides it where no nation is.
    /// </summary>
    public void OpenClaimPopup(PlayerView playerView, int triangleIndex)
    {
        if (playerView.nation == null)
        {
            claimPopup.SetActive(false);
            return;
        }

        claimPopupText.text = playerView.nation.name;
        claimPopup.transform.position = playerView.position;
        claimPopup.SetActive(true);
    }
}

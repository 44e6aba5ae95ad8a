/*
 * Runs live play: Enter spawns the nations, each frame reads keyboard shortcuts for the camera
 * follow and map views, and late in the frame turns left clicks on the map into a claim popup.
 * Escape closes the first open panel it finds or toggles the menu. Time freezes while the menu is
 * shown, and Session.gameSpeed is restored when it closes. Exit switches the special views off and
 * removes all units.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class State_ActiveGame : BaseState {
    public override void Enter()
    {     
        SpawnManager.Instance.SpawnNations ();
    }

    public override void Exit() {
        // The view calls run only while a view controller instance exists; the toggle reset and
        // unit removal run regardless.
        if (iPlayingViewController.Instance) {
            iPlayingViewController.Instance.FollowTogglePressed ();
            iPlayingViewController.Instance.SetCityCrossingsView (false);
            iPlayingViewController.Instance.SetElevationView (false);
        }

        UserInterface.Instance.displaySettingsPanel.fullViewToggle.isOn = false;
        UnitsManager.Instance.RemoveAllUnits ();
    }

    public override void LateUpdateLogic()
    {
        if (!UserInterface.Instance.emperorAlertPanel.isActiveAndEnabled) {
            // Left clicks count only while the emperor alert is closed and either following isn't
            // allowed or the player is in free random view.
            if ((!iPlayingViewController.Instance.isFollowAllowed || iPlayingViewController.Instance.PlayerIsFreeRandomView) && Input.GetMouseButtonDown (0)) {  
                // The click is projected onto the map mesh, and the hit triangle index goes with
                // the resolved view to the claim popup.
                PlayerView playerView = iPlayingViewController.Instance.OnWorldPositionClicked (Closest.Point2DOnMesh (Camera.main.GetClickPosition(), out int triangleIndex));
                UserInterface.Instance.OpenClaimPopup (playerView, triangleIndex);          
            } 
        }
    }

    public override void UpdateLogic()
    {
        if (Input.GetKeyDown (KeyCode.Space)) {
            iPlayingViewController.Instance.FollowTogglePressed ();
            UserInterface.Instance.displaySettingsPanel.fullViewToggle.isOn = false;
        }

        if (Input.GetKeyDown (KeyCode.Keypad1))
            iPlayingViewController.Instance.FollowTogglePressed ();

        if (Input.GetKeyDown (KeyCode.Keypad2))
            iPlayingViewController.Instance.SetElevationView(!iPlayingViewController.Instance.isTerrainShown);

        if (Input.GetKeyDown (KeyCode.Keypad3))
            iPlayingViewController.Instance.SetCityCrossingsView(!iPlayingViewController.Instance.isCrossingsShown);

        if (Input.GetKeyDown (KeyCode.Keypad0))
            UserInterface.Instance.displaySettingsPanel.fullViewToggle.isOn = !UserInterface.Instance.displaySettingsPanel.fullViewToggle.isOn;

        if (Input.GetKeyDown (KeyCode.Escape)) {  
            // In the editor with the pause menu closed, Escape only goes to the world-position
            // handler.
            if (Session.Instance.isEditor && !UserInterface.Instance.pauseMenu._menuCanvasGroup.isActiveAndEnabled)
                iPlayingViewController.Instance.OnWorldPositionEscape (default);
            else {
                // Only the first open item in this order reacts to one press: the emperor alert,
                // an outer pause panel, the settings panel, or else the menu flips.
                if (UserInterface.Instance.emperorAlertPanel.isActiveAndEnabled)
                    UserInterface.Instance.emperorAlertPanel.Close ();
                else if (UserInterface.Instance.pauseMenu._outerPanels.Exists (p => p.enabled))
                    UserInterface.Instance.pauseMenu.CloseOuterPanel ();
                else if (UserInterface.Instance.settingsPanel.isActiveAndEnabled)
                    UserInterface.Instance.settingsPanel.Cancel ();
                else
                    Session.Instance.showMenu = !Session.Instance.showMenu;
               
                // Time is set from showMenu after any branch, so closing a panel while the menu is
                // off also reapplies gameSpeed and plays the close sound.
                if (isMenuOpen())
                    Time.timeScale = 0;
                else{
                    Time.timeScale = Session.Instance.gameSpeed;
                    SoundManager.Instance.UI_Close ();
                }

                if (NationView.Instance)
                    NationView.Instance.Close ();
            }
        }    
    }

    public bool isMenuOpen() {
        return Session.Instance.showMenu;
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

public partial class State_Setup : BaseState {
    /// <summary>
    /// Setup entry resets the camera follow and tool UI. It relies on NationsManager having at
    /// least one nation.
    /// </summary>
    public override void Enter()
    {
        SetupUI.Instance.InitializeSetupUI ();
    }

    /// <summary>
    /// Hides every setup panel and turns off both overlays so live play starts with a clean screen.
    /// </summary>
    public override void Exit() {
        SetupUI.Instance.CloseAnySetupUI ();

        PauseUI.Instance.DisablePauseControlsPanel ();
        UserInterface.Instance.VanishSetupTools ();

        if (Session.Instance.isEditor)
            UserInterface.Instance.InitializePauseMenu ();

        iPlayingViewController.Instance.SetCityCrossingsView (false);
        iPlayingViewController.Instance.SetElevationView (false);
    }

    public override void LateUpdateLogic()
    {
        // Spawning only responds to clicks in Player view mode.
        if (spawningTool.isActive && Input.GetMouseButtonDown (0) && iPlayingViewController.Instance.viewMode == ViewMode.Player) {
            iPlayingViewController.Instance.OnWorldPositionClicked (Closest.Point2DOnMesh (Camera.main.GetClickPosition(), out int triangleIndex));
        }
    }

    public override void UpdateLogic()
    {
        //Nation view inputs.
        if (Input.GetKeyDown (KeyCode.Space)) {
            iPlayingViewController.Instance.FollowTogglePressed ();
            iPlayingViewController.Instance.UnFollow ();
        };
        if(NationView.Instance)
            NationView.Instance.PanelInputs ();

        // Refreshes the counters and save requirements every frame.
        SetupUI.Instance.UpdateSetup ();

        // Escape first turns all view overlays off, then closes the topmost popup or toggles the
        // menu.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            TerrainViewTogglePressed (false);
            CrossingsViewTogglePressed (false);
            FullViewTogglePressed (false);

            if (UnsavedChangesPopup.Instance.isActiveAndEnabled)
                UnsavedChangesPopup.Instance.Close ();
            else if (QuitConfirmationModal.Instance.isActiveAndEnabled)
                QuitConfirmationModal.Instance.Close ();
            else
                Session.Instance.showMenu = !Session.Instance.showMenu;
            
            if (isMenuOpen()) {
                Time.timeScale = 0;
            }else{
                Time.timeScale = Session.Instance.gameSpeed;
                SoundManager.Instance.UI_Close ();
            }
        }
    }


    public void PlayScenario() {
        
    }



    public void PlayRandomSetup() {
        
    }

}

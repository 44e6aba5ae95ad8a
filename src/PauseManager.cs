/*
 * Pause menu and session control. Start wires the menu buttons. SetPause sets Session.paused and
 * Time.timeScale, which is 0 when paused and the session's gameSpeed otherwise, and it swaps the
 * pause icon. PauseGame and ResumeGame set the state and then flip the menu's visibility.
 * OnRestart clears global game state and loads the Menu scene, and OnQuit hands over to
 * Session.Unload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RichPresence = DiscordInteraction.RichPresence;

public class PauseManager : MySingleton<PauseManager> {
	[Header("Normal Pause")]
	public GameObject pauseIcon;
	
	[Header("Main Menu")]
	public GameObject menu;
	public Button resume;
	public Button save;
	public Button settings;
	public Button controls;
	public Button restart;
	public Button quit;

    [SerializeField] public GameObject settingsMenu;

    public void Start()
    {
        resume.onClick.AddListener(() =>
        {
            PauseManager.Instance.ResumeGame();
        });
        save.onClick.AddListener(() =>
        {
            PauseManager.Instance.SaveGame();
        });
        settings.onClick.AddListener(OnSettings);
        controls.onClick.AddListener(OnControls);
        restart.onClick.AddListener(() =>
        {
            PauseManager.Instance.OnRestart();
        });
        quit.onClick.AddListener(() =>
        {
            PauseManager.Instance.OnQuit();
        });
    }

    public void OnControls()
    {
        ControlsUI.Instance.open();
    }

    public void OnSettings()
    {
        settingsMenu.SetActive(true);
    }

    public void SaveGame()
    {
        // The game is paused before writing and stays paused afterwards.
        PauseManager.Instance.SetPause(true);
        // Written under the played data's name, so a loaded save is saved over.
        GameLoader.SaveGame(Settings.dataToLoadInGame != null ? Settings.dataToLoadInGame.mapName : SetupUI.Instance._scenarioName);
    }
    
    public void TogglePause()
	{
		SetPause(!Session.Instance.paused);
	}
	
	public void SetPause(bool state)
	{
        Session.Instance.paused = state;
        // Resuming restores the session's chosen speed rather than 1.
        Time.timeScale = state ? 0 : Session.Instance.gameSpeed;
        if (state)
            pauseIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Systems/icon_pause");
        else
            pauseIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Systems/icon_pause1");
	}

	public void PauseGame()
	{
		SetPause(true);
		// HandleShowMenu flips visibility based on the menu's current state. Neither PauseGame nor
		// ResumeGame forces the menu to match the pause state.
		HandleShowMenu();
	}
	public void ResumeGame()
	{
		SetPause(false);
		HandleShowMenu();
	}

	public void HandleShowMenu()
	{
        if (menu.activeSelf)
            HideMenu();
        else
            ShowMenu();
    }

    public void ShowMenu()
    {
        menu.SetActive(true);
    }

    public void HideMenu()
    {
        menu.SetActive(false);
    }

    public void OnRestart()
	{
        RichPresence.SetPresenceToWelcome();
        
		// Alliances and both static nation lists are emptied, because static data outlives the
		// scene load below.
		AllianceManager.Instance.alliances = new List<Alliance>();
		
		Nation.loadedNations.Clear();
		Nation.all.Clear();

		MainMenu.Instance.session = null;
		
		// Runs before the Session object is destroyed, since SetPause reads
		// Session.Instance.gameSpeed. Time.timeScale persists across scene loads, so this also
		// leaves the menu unpaused.
		ResumeGame();

		Destroy(UnityEngine.Object.FindFirstObjectByType<Session>().gameObject);
        // Objects kept across scene loads are found by name and destroyed, so the Menu scene
        // starts without them.
        if (GameObject.Find("DontDestroyOnLoad#MapBlender"))
            Destroy(GameObject.Find("DontDestroyOnLoad#MapBlender"));
        if (GameObject.Find("DontDestroyOnLoad#OurEvent"))
            Destroy(GameObject.Find("DontDestroyOnLoad#OurEvent"));

        AloneCheck.playerTried = false;

        SceneManager.LoadScene("Menu");
	}

	public void OnQuit()
	{
        RichPresence.SetPresenceToWelcome();

        Session.Instance.Unload();
    }
}

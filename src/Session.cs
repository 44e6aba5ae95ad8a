/*
 * Runs the game as a state machine that starts in map creation and holds the settings every state
 * reads. Awake publishes the one Instance and builds the state objects before the inherited Start
 * enters createMapState. From then on the states switch each other through ChangeState and read
 * shared flags such as showMenu and gameSpeed. Assigning selectedNation raises
 * selectedNationChanged, which the setup state listens to while it is active. DisplayCrossings and
 * DisplayTerrain answer from the active scene, the current state and the display toggles.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class Session : BaseStateMachine {
    /// <summary>
    /// Set in Awake; if several Sessions awake, the last one is kept.
    /// </summary>
    public static Session Instance;

    public bool isEditor;

    [SerializeField]
    public AudioMixer audioMixer;

    [HideInInspector]
    public State_CreateMap createMapState;
    [HideInInspector]
    public State_Setup setupState;
    [HideInInspector]
    public State_Setup manualSpawnState;
    [HideInInspector]
    public State_ActiveGame activeGameState;

    [HideInInspector]
    public bool activeStateOn;
    [HideInInspector]
    public bool musicStarted;

    [HideInInspector]
    public bool gamePaused;
    /// <summary>
    /// Alias for gamePaused. In editor builds the inherited Update skips state logic while it is
    /// set, and a left click clears it and sets timeScale back to 1.
    /// </summary>
    public bool paused { get => gamePaused; set => gamePaused = value; }
    [HideInInspector]
    public bool showMenu;

    [HideInInspector]
    public float gameSpeed;

    public Nation _selectedNation;
    /// <summary>
    /// The setter raises selectedNationChanged on every assignment, including null or the same
    /// nation again.
    /// </summary>
    public Nation selectedNation {
        get { return _selectedNation; }
        set { 
            _selectedNation = value;
            selectedNationChanged?.Invoke (_selectedNation);
        }
    }
    public event Action<Nation> selectedNationChanged;

    public void SetSelectedNation(Nation nation) {
        selectedNation = nation;
    }

    /// <summary>
    /// What the session plays; its nation is the selected nation.
    /// </summary>
    public DataToPlay dataToPlay = new DataToPlay();


    [HideInInspector]
    public bool isChangingColor;

    [HideInInspector]
    public string scenarioName;

    [HideInInspector]
    public int kingdomRank;
    [HideInInspector]
    public int empireRank;

    [HideInInspector]
    public bool allianceView;

    public void Awake() {
        // Must run before the inherited Start, which asks GetInitialState for createMapState and
        // calls its Enter.
        Instance = this;

        createMapState = new State_CreateMap ();
        setupState = new State_Setup ();
        manualSpawnState = new  State_Setup ();
        activeGameState = new State_ActiveGame ();

        // The speed that closing a menu restores.
        gameSpeed = 1f;
    }

    public override BaseState GetInitialState()
    {
        return createMapState;
    }

    public bool DisplayCrossings() {
        bool toReturn = false;

        // Outside the MainScenario scene, or in a state not tested here, both Display methods
        // return false.
        if (SceneManager.GetActiveScene ().name.Equals ("MainScenario")) {
            if (currentState == createMapState) 
                toReturn = setupState.crossingsSetting == 1;
            else if (currentState == setupState)
                toReturn = setupState.terrainTool.isActive || setupState.nations.Count == 0 || UserInterface.Instance.displaySettingsPanel.fullViewToggle.isOn;
            else if(currentState == activeGameState)
                toReturn = UserInterface.Instance.displaySettingsPanel.crossingsViewToggle.isOn || UserInterface.Instance.displaySettingsPanel.fullViewToggle.isOn;
        } 

        return toReturn;
    }


    public bool DisplayTerrain() {
        bool toReturn = false;

        if (SceneManager.GetActiveScene ().name.Equals ("MainScenario")) {
            if(currentState == activeGameState)
                toReturn = UserInterface.Instance.displaySettingsPanel.elevationViewToggle.isOn || UserInterface.Instance.displaySettingsPanel.fullViewToggle.isOn;
        } 

        return toReturn;
    }

    public void SetAudio(){
        // Subtracts 80 from each manager's volume: a volume of 80 sets the mixer parameter to 0,
        // and a volume of 0 sets it to -80.
        audioMixer.SetFloat ("MusicVol", MusicManager.Instance.volume - 80F);
        audioMixer.SetFloat ("SoundVol", SoundManager.Instance.volume - 80F);
        audioMixer.SetFloat ("UIVol", UIManager.Instance.volume - 80F);
    }

    public bool isEmpireRank(Nation nation){
        return true;
    }
    public bool isKingdomRank(Nation nation ){
        return true;
    }

    /// <summary>
    /// Ends the session and the program (the pause menu's quit).
    /// </summary>
    public void Unload() {
        Application.Quit();
    }
}

/*
 * Runs the main menu. Each top toggle opens its screen through ShowScreen, which keeps one screen
 * at a time in currentScreen, slides it in with DOTween and moves the button row. Toggle and quit
 * listeners are added in OnEnable and removed in OnDisable. Awake sets the static Instance, starts
 * localization and marks the game as opened; Start writes the version label and unpauses through
 * UIManager.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using AssetKits.ParticleImage;
using DG.Tweening;
using Steamworks;
using UGS;
using UnityEngine.SceneManagement;
using Language = LocalizationSystem.Language;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check, so it holds the most recently awakened menu.
    /// </summary>
    public static MainMenu Instance;
    public Session session;

    [SerializeField] public BackgroundManager backgroundManager;

    [Header("Core")]
    [SerializeField] public RectTransform logo;
    [SerializeField] public ParticleImage particleImage;
    [SerializeField] public TextMeshProUGUI versionNumber;

    [Space]
    [SerializeField] public RectTransform mainButtonRow;
    [SerializeField] public Toggle newGameTgl, loadGameTgl, scenariosTgl, settingsTgl, creditsTgl;
    [SerializeField] public Button quitBtn;
    [SerializeField] public Button languageButton;

    [Space]
    [SerializeField] public RectTransform languageView;
    [SerializeField] public RectTransform newGameView;
    [SerializeField] public RectTransform loadGameView;
    [SerializeField] public RectTransform scenariosView;
    [SerializeField] public RectTransform settingsView;
    [SerializeField] public RectTransform creditsView;

    public Sequence introSequence;
    /// <summary>
    /// Null when no screen is open. ShowScreen sets it, and clears it when the open screen is asked
    /// for again.
    /// </summary>
    public RectTransform currentScreen;
    public bool firstClick = false;
    /// <summary>
    /// Seconds taken by every slide tween in this class.
    /// </summary>
    public const float TRANSITION_TIME = .25f;

    public void Awake()
    {
        Instance = this;
        LocalizationSystem.Init();
        Settings.gameOpened = true;
    }

    public void Start()
    {
        SetVersionNumber();

        UIManager.instance.ChangePauseState(false);
    }

    public IEnumerator UpdatePosition()
    {
        // Waits 0.2 seconds of scaled time before moving the row.
        yield return new WaitForSeconds(.2f);
        TransitionButtonRowAnchors();
    }

    public void TransitionButtonRowAnchors()
    {
        Vector2 min = new Vector2(0f, 1f);
        if (currentScreen == null)
        {
            // With no screen open, takes the first toggle under the row that is on.
            RectTransform selectedTgl = Array.Find(mainButtonRow.GetComponentsInChildren<Toggle>(), tgl => tgl.isOn).GetComponent<RectTransform>();
            if (selectedTgl)
                min.x = selectedTgl.anchoredPosition.x / 100f;
        }
        else
        {
            //Set the row to full width if there's a clickable button outside of the top ones
            min.x = 0f;

            // With a screen open, the language button is made non-interactable.
            languageButton.interactable = false;
        }

        // With the scenarios or credits screen open, the row is left where it is.
        if (currentScreen == scenariosView || currentScreen == creditsView)
        {
            return;
        }
        // Otherwise moves the row to x = 45 over 0.02 seconds, keeping its y.
        mainButtonRow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(45, mainButtonRow.GetComponent<RectTransform>().anchoredPosition.y), .02f);
    }

    public void SetLanguageBoxPosition()
    {
    }

    public void OnEnable()
    {
        // Added on every enable, as OnDisable removes them.
        quitBtn.onClick.AddListener(() => QuitGame());
        newGameTgl.onValueChanged.AddListener(NewGame);
        loadGameTgl.onValueChanged.AddListener(LoadGame);
        scenariosTgl.onValueChanged.AddListener(Scenarios);
        settingsTgl.onValueChanged.AddListener(Options);
        creditsTgl.onValueChanged.AddListener(Credits);
    }

    public void OnDisable()
    {
        creditsTgl.onValueChanged.RemoveAllListeners();
        loadGameTgl.onValueChanged.RemoveAllListeners();
        newGameTgl.onValueChanged.RemoveAllListeners();
        settingsTgl.onValueChanged.RemoveAllListeners();
        scenariosTgl.onValueChanged.RemoveAllListeners();
        quitBtn.onClick.RemoveAllListeners();
        // Stops any tween still running on the logo.
        logo.DOKill();
    }

    public void QuitGame()
    {
        // Quitting waits for the confirmation panel; Application.Quit runs only from its callback.
        UIManager.instance.confirmationPanel.LoadConfirmationPanel(MenuActionType.Quit, () => Application.Quit());
    }

    /// <summary>
    /// Each toggle handler refreshes the version label whether the toggle turned on or off, and
    /// only turning on calls ShowScreen.
    /// </summary>
    public void Credits(bool wasClicked)
    {
        SetVersionNumber();

        if (wasClicked)
            ShowScreen(creditsView);
    }

    public void Options(bool wasClicked)
    {
        SetVersionNumber();

        if (wasClicked)
            ShowScreen(settingsView);
    }

    public void Scenarios(bool wasClicked)
    {
        SetVersionNumber();

        if (wasClicked)
            ShowScreen(scenariosView);
    }

    public void LoadGame(bool wasClicked)
    {
        SetVersionNumber();

        if (wasClicked)
            ShowScreen(loadGameView);
    }

    public void NewGame(bool wasClicked)
    {
        SetVersionNumber();

        if (wasClicked)
            ShowScreen(newGameView);
    }

    public void ShowScreen(RectTransform newScreen)
    {
        // The first screen is shown and slid to anchored (0, 0), and then the row is moved.
        if (currentScreen == null)
        {
            currentScreen = newScreen;
            currentScreen.gameObject.SetActive(true);
            currentScreen.DOAnchorPos(Vector2.zero, TRANSITION_TIME);
            TransitionButtonRowAnchors();
        }
        else
        {
            // The open screen is hidden first, matched against each of the five views.
            if (currentScreen == settingsView)
                settingsView.gameObject.SetActive(false);
            if (currentScreen == creditsView)
                creditsView.gameObject.SetActive(false);
            if (currentScreen == scenariosView)
                scenariosView.gameObject.SetActive(false);
            if (currentScreen == loadGameView)
                loadGameView.gameObject.SetActive(false);
            if (currentScreen == newGameView)
                newGameView.gameObject.SetActive(false);

            // Asking for the open screen again leaves it hidden and sets currentScreen to null.
            // The row is moved before the null is stored, so TransitionButtonRowAnchors still sees
            // the old screen.
            if (currentScreen == newScreen)
            {
                TransitionButtonRowAnchors();
                currentScreen = null;
            }
            else
            {
                // When switching, the row is moved while currentScreen still holds the old screen;
                // then the new screen is shown, slid to (0, 0) and stored.
                TransitionButtonRowAnchors();
                newScreen.gameObject.SetActive(true);
                newScreen.DOAnchorPos(Vector2.zero, TRANSITION_TIME);
                currentScreen = newScreen;
            }
        }

        // The back button closes the new game screen (one listener, however often it opens).
        if (currentScreen == newGameView)
        {
            LayeredUIManager.instance.backButton.onClick.RemoveAllListeners();
            LayeredUIManager.instance.backButton.onClick.AddListener(() => newGameTgl.isOn = false);
        }
    }

    public void MoveLeft(RectTransform newScreen)
    {
        // Tweens the anchored x to 100, snapping to whole values.
        newScreen.DOAnchorPosX(100f, TRANSITION_TIME, true);
    }

    public void MoveRight(RectTransform newScreen)
    {
        newScreen.DOAnchorPosX(-100f, TRANSITION_TIME, true);
    }

    public void ChangeLanguage(string lang)
    {
        // Acts only while this menu is active and enabled. lang must match a Language name
        // exactly, because Enum.Parse is case-sensitive and throws when nothing matches.
        if (isActiveAndEnabled)
            LanguageTable.ChangeLanguage((Language)Enum.Parse(typeof(Language), lang));
    }

    /// <summary>
    /// Copies two characters, then keeps the third only if it is not a letter. For "1.2.3", it
    /// gives "Version: 1.2.3".
    /// </summary>
    public void SetVersionNumber()
    {
        string originalVersion = Application.version;

        string formattedVersion = "Version: ";

        int count = 0;
        for (int index = 0; index < originalVersion.Length; index++)
        {
            if (count < 2)
            {
                formattedVersion += originalVersion[index];
                count++;
            }
            else
            {
                // Only the third character of each group can be dropped, so "12a3" gives "Version:
                // 123".
                if (!char.IsLetter(originalVersion[index]))
                {
                    formattedVersion += originalVersion[index];
                }

                // The count resets after every third character whether or not it was kept, so the
                // letter check falls on positions 3, 6, 9 and so on.
                count = 0;
            }
        }

        versionNumber.text = formattedVersion;
    }
}

/*
 * Drives the bottom toolbar. Display and text-popup option toggles are saved to PlayerPrefs as 1/0
 * ints and restored at start. Other toggles trigger map rebuilds, statistics marks or god mode,
 * and the labels show the current year and the game type. Pointer enter and exit write hover flags
 * into PlayerSettings, which tell other code whether the mouse is over the UI. The speed buttons
 * set a fixed time scale and resume the clock.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BottomCanvas : MySingleton<BottomCanvas>, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Display Options Box")]
    [SerializeField] public Toggle displayOptions;
    /// <summary>
    /// Start wires every Toggle found under this box, nested ones included, to SaveSettings.
    /// </summary>
    [SerializeField] public GameObject displayOptionsBox;

    [SerializeField] public Toggle do_diploView;
    [SerializeField] public Toggle do_crossings;
    [SerializeField] public Toggle do_terrain;
    [SerializeField] public Toggle do_names;
    [SerializeField] public Toggle do_cityNames;
    [SerializeField] public Toggle do_icons;
    [SerializeField] public Toggle do_gold;
    [SerializeField] public Toggle do_spritePopups;
    [SerializeField] public Toggle do_hideBottomRow;

    [Header("Text Popups")]
    [SerializeField] public Toggle popupOptions;
    /// <summary>
    /// Wired the same way as displayOptionsBox, and also used as a hover area in OnPointerEnter.
    /// </summary>
    [SerializeField] public GameObject popupOptionsBox;

    [SerializeField] public Button pu_toggleAll;
    [SerializeField] public Toggle pu_wars;
    [SerializeField] public Toggle pu_defeats;
    [SerializeField] public Toggle pu_alliances;
    [SerializeField] public Toggle pu_puppets;
    [SerializeField] public Toggle pu_revolts;
    [SerializeField] public Toggle pu_cities;
    [SerializeField] public Toggle pu_donations;

    [Header("Left Buttons")]
    [SerializeField] public Button pause;
    [SerializeField] public Toggle allianceView;

    [Header("Right Buttons")]
    [SerializeField] public Toggle statistics;
    [SerializeField] public Toggle godMode;

    [SerializeField] public TextMeshProUGUI yearCount;
    [SerializeField] public TextMeshProUGUI nationCount;
    [SerializeField] public Button menu;

    [Header("Others")]
    public Canvas bottomCanvas;
    [SerializeField] public CanvasGroup popupsCanvas;
    /// <summary>
    /// Overwritten in Start with the first CanvasGroup found on this object or its children.
    /// </summary>
    public CanvasGroup canvasGroup;
    public Sequence fadeSequence;

    public void Start()
    {
        // Loaded before the save listeners exist: each restored toggle would otherwise save every
        // option while later ones still hold their initial state, overwriting their saved values.
        LoadSettings();

        Toggle[] displayOptionToggles = displayOptionsBox.GetComponentsInChildren<Toggle>();
        foreach(Toggle tog in displayOptionToggles)
        {
            // Each change rewrites every saved option, not just the one toggled, so SaveSettings
            // and LoadSettings must list the same keys.
            tog.onValueChanged.AddListener(delegate { SaveSettings(); });
        }

        Toggle[] popupOptionToggles = popupOptionsBox.GetComponentsInChildren<Toggle>();
        foreach(Toggle tog in popupOptionToggles)
        {
            tog.onValueChanged.AddListener(delegate { SaveSettings(); });
        }

         bottomCanvas = this.GetComponentInChildren<Canvas>();
        // ToggleDiploView switches the map's diplomatic colours and redraws every surviving nation.
        allianceView.onValueChanged.AddListener(delegate { ToggleDiploView(allianceView.isOn); });

        statistics.onValueChanged.AddListener(delegate { ToggleStatistics(statistics.isOn); });

        // Any change to display options, opening or closing, switches off the diplo-view option
        // and the popup options toggle.
        displayOptions.onValueChanged.AddListener(delegate { do_diploView.isOn = false; popupOptions.isOn = false;  });

        // Flips the stored player flag instead of copying the toggle state, then saves the player.
        godMode.onValueChanged.AddListener(delegate { Player player = PlayerSettings.GetPlayer(); player.godMode = !player.godMode; player.Save(); });

        // The game type is MAP when the text assets loaded from MAP_PATH pass the validity check,
        // otherwise SCENARIO. nationCount then shows that type, not a count.
        if(MyStringUtility.IsValidTextAssets(Resources.LoadAll<TextAsset>(Constants.MAP_PATH)))
        {
            PlayerSettings.SetGameType("MAP");
            nationCount.text = PlayerSettings.GetGameType();
        }
        else
        {
            PlayerSettings.SetGameType("SCENARIO");
            nationCount.text = PlayerSettings.GetGameType();
        }

        // Created here and killed in OnDestroy so the tween does not outlive this object.
        fadeSequence = DOTween.Sequence();
        canvasGroup = GetComponentInChildren<CanvasGroup>();
    }

    public void Update()
    {
        // Refreshed every frame from the simulation clock's year.
        yearCount.text = GetTime();
    }

    public string GetTime()
    {
        return TimeMachine.currentTime.year.ToString();
    }

    //Popups
    public void ToggleAllPopups ()
    {
        // Only switches popups on, so a second call changes nothing.
        pu_wars.isOn = true;
        pu_puppets.isOn = true;
        pu_alliances.isOn = true;
        pu_cities.isOn = true;
        pu_revolts.isOn = true;
        pu_defeats.isOn = true;
        pu_donations.isOn = true;
        
        SaveSettings();
    }

    public void SaveSettings ()
    {
        // Some keys differ from the field names (do_icons is stored as spriteIcons, do_gold as
        // cityGold); LoadSettings reads the same keys.
        PlayerPrefs.SetInt("diploView", (do_diploView.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("crossings", (do_crossings.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("terrain", (do_terrain.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("names", (do_names.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("cityNames", (do_cityNames.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("spriteIcons", (do_icons.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("cityGold", (do_gold.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("spritePopups", (do_spritePopups.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("hideBottomRow", (do_hideBottomRow.isOn) ? 1 : 0);

        PlayerPrefs.SetInt("pu_wars", (pu_wars.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("pu_alliances", (pu_alliances.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("pu_puppets", (pu_puppets.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("pu_cities", (pu_cities.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("pu_revolts", (pu_revolts.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("pu_defeats", (pu_defeats.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("pu_donations", (pu_donations.isOn) ? 1 : 0);
    }

    public void LoadSettings ()
    {
        // A missing key falls back to the default table entry keyed by the field name. Any stored
        // value other than 1 reads as off.
        do_diploView.isOn = (PlayerPrefs.GetInt("diploView", Constants.DEFAULT_TOGGLE_VALUES["do_diploView"]) == 1) ? true : false;
        do_crossings.isOn = (PlayerPrefs.GetInt("crossings", Constants.DEFAULT_TOGGLE_VALUES["do_crossings"]) == 1) ? true : false;
        do_terrain.isOn = (PlayerPrefs.GetInt("terrain", Constants.DEFAULT_TOGGLE_VALUES["do_terrain"]) == 1) ? true : false;
        do_names.isOn = (PlayerPrefs.GetInt("names", Constants.DEFAULT_TOGGLE_VALUES["do_names"]) == 1) ? true : false;
        do_cityNames.isOn = (PlayerPrefs.GetInt("cityNames", Constants.DEFAULT_TOGGLE_VALUES["do_cityNames"]) == 1) ? true : false;
        do_icons.isOn = (PlayerPrefs.GetInt("spriteIcons", Constants.DEFAULT_TOGGLE_VALUES["do_icons"]) == 1) ? true : false;
        do_gold.isOn = (PlayerPrefs.GetInt("cityGold", Constants.DEFAULT_TOGGLE_VALUES["do_gold"]) == 1) ? true : false;
        do_spritePopups.isOn = (PlayerPrefs.GetInt("spritePopups", Constants.DEFAULT_TOGGLE_VALUES["do_spritePopups"]) == 1) ? true : false;
        do_hideBottomRow.isOn = (PlayerPrefs.GetInt("hideBottomRow", Constants.DEFAULT_TOGGLE_VALUES["do_hideBottomRow"]) == 1) ? true : false;

        pu_wars.isOn = (PlayerPrefs.GetInt("pu_wars", Constants.DEFAULT_TOGGLE_VALUES["pu_wars"]) == 1) ? true : false;
        pu_alliances.isOn = (PlayerPrefs.GetInt("pu_alliances", Constants.DEFAULT_TOGGLE_VALUES["pu_alliances"]) == 1) ? true : false;
        pu_puppets.isOn = (PlayerPrefs.GetInt("pu_puppets", Constants.DEFAULT_TOGGLE_VALUES["pu_puppets"]) == 1) ? true : false;
        pu_cities.isOn = (PlayerPrefs.GetInt("pu_cities", Constants.DEFAULT_TOGGLE_VALUES["pu_cities"]) == 1) ? true : false;
        pu_revolts.isOn = (PlayerPrefs.GetInt("pu_revolts", Constants.DEFAULT_TOGGLE_VALUES["pu_revolts"]) == 1) ? true : false;
        pu_defeats.isOn = (PlayerPrefs.GetInt("pu_defeats", Constants.DEFAULT_TOGGLE_VALUES["pu_defeats"]) == 1) ? true : false;
        pu_donations.isOn = (PlayerPrefs.GetInt("pu_donations", Constants.DEFAULT_TOGGLE_VALUES["pu_donations"]) == 1) ? true : false;
    }

    public void ToggleDiploView(bool isOn)
    {
        Map.Instance.drawDiplomaticMap = isOn;
        foreach(Nation n in Nation.all.Where(n => !n.isEliminated))
        {
            n.RecreateTerritory();
        }
    }

    public void ToggleCrossings(bool state)
    {
        // Asks every city to refresh its crossing; state is not read.
        City.all.ForEach(x => x.SetCrossing());
    }

    /// <summary>
    /// Chart that ToggleStatistics adds marks to and repositions.
    /// </summary>
    [SerializeField] ChartObject ChartObject;
    public void ToggleStatistics(bool state)
    {
        // On opening, each non-eliminated, non-nomad nation whose chart has no marks gets a first
        // mark. SetPosition runs on both opening and closing.
        if(state)
        {
            foreach(Nation n in Nation.all.Where(n => (!n.isEliminated && !n.isNomad)))
            {
                if(n.historyChart.nmarks == 0)
                {
                    ChartObject.CreateMark(n); //creates historyMark in list
                }
            }
        }
        ChartObject.SetPosition();
    }

    ///////////////////////////////
    //// Mouse detection on UI ////
    ///////////////////////////////

    public void OnPointerEnter (PointerEventData eventData)
    {
        // Sub-box hover is tested once, when the pointer enters the toolbar, against the current
        // mouse position. Moving between boxes without leaving the toolbar does not update these
        // flags.
        PlayerSettings.isMouseOverUI = true;
        PlayerSettings.isDisplayOptionsHovered = false;
        PlayerSettings.isPopupOptionsHovered = false;

        if(MyRectTransformUtility.OverlapPointsUI((RectTransform) displayOptionsBox.transform, Input.mousePosition))
        {
            PlayerSettings.isDisplayOptionsHovered = true;
        }

        if(MyRectTransformUtility.OverlapPointsUI((RectTransform) popupOptionsBox.transform, Input.mousePosition))
        {
            PlayerSettings.isPopupOptionsHovered = true;
        }
    }

    public void OnPointerExit (PointerEventData eventData)
    {
        // Leaving the toolbar clears all three flags together.
        PlayerSettings.isMouseOverUI = false;
        PlayerSettings.isDisplayOptionsHovered = false;
        PlayerSettings.isPopupOptionsHovered = false;
    }

    public void OnDestroy()
    {
        fadeSequence.Kill();
    }

    public void SetSpeedSlow(bool isOn)
    {
        // isOn is not read: any call sets time scale 4 and resumes the clock, so a toggle
        // switching off also resumes.
        PlayerSettings.SetTimeScale(4);
        TimeMachine.Resume();
    }

    public void SetSpeedMedium(bool isOn)
    {
        // Same as SetSpeedSlow, with scale 6.
        PlayerSettings.SetTimeScale(6);
        TimeMachine.Resume();
    }

    public void SetSpeedFast()
    {
        // Scale 9, the fastest of the three presets.
        PlayerSettings.SetTimeScale(9);
        TimeMachine.Resume();
    }
}

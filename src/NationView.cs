/*
 * Panel showing the selected nation. Start finds the Session, subscribes to SelectedNationChanged
 * and wires the adjust buttons. On a selection change, the passed nation's name, colour, alliance
 * and gold are shown, and button availability is set. Update and FollowNationChanges refresh live
 * values from session.dataToPlay.nation. The buttons edit that session nation: gold moves in steps
 * of 2 within 1..20, luck in steps of 1 within −4..4, and the revolt modifier in steps of 10
 * within 0..100. Luck and revolt changes only apply when a gold transfer with the native country
 * succeeds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NationView : MySingleton<NationView>
{
    [SerializeField] public GameObject panelObject;
    [SerializeField] [Header("Nation Info")] public TextMeshProUGUI nationName;
    [SerializeField] public Image         color;
    [SerializeField] public TextMeshProUGUI age;
    [SerializeField] public TextMeshProUGUI years;
    [SerializeField] public TooltipTrigger yearsTooltip;
    [SerializeField] public NationLink       origin;
    [SerializeField] public NationLink       killer;
    [SerializeField] public TextMeshProUGUI  alliance;
    [SerializeField] public TooltipTrigger   allianceTooltip;
    [SerializeField] public Button           renameAllianceBtn;
    [SerializeField] public GameObject puppetView;
    [SerializeField] public NationLink puppetMaster;
    [SerializeField] public GameObject puppetMasterView;
    [SerializeField] public Slider integrationSlider;
    [SerializeField] public Slider seizeSlider;

    [SerializeField] [Header("Crown Icon")]
    public Image        skull;
    [SerializeField] public Image        crown;
    [SerializeField] public Sprite[]     crownList;

    [SerializeField] [Header("Resources")]
    public TextMeshProUGUI area;
    [SerializeField] public TextMeshProUGUI maxArea;
    [SerializeField] public TextMeshProUGUI gold;
    [SerializeField] public Button goldPlus;
    [SerializeField] public Button goldMinus;
    [SerializeField] public TextMeshProUGUI luck;
    [SerializeField] public Button luckPlus;
    [SerializeField] public Button luckMinus;
    [SerializeField] public TextMeshProUGUI revoltChance;
    [SerializeField] public Button revoltChancePlus;
    [SerializeField] public Button revoltChanceMinus;

    [SerializeField] [Header("Externals")]
    public NationActionsView actionsPanel;

    /// <summary>
    /// Enabled state of the destroyed button, captured in Start and restored whenever a
    /// non-destroyed nation is selected after a destroyed one switched it off.
    /// </summary>
    public bool initialDestroyedState;

    public Session session;

    public void Start()
    {
        // Needs a scene object named "Session" that carries a Session component.
        session = GameObject.Find("Session").GetComponent<Session>();
        SelectedNation.SelectedNationChanged += OnSelectedNationChanged;

        yearsTooltip.description_key = "year";

        // Taken before any selection has changed the button, so it holds the scene's own setting.
        initialDestroyedState = CitiesAndCoresPanel.Instance.destroyedButton.enabled;
        SetupButtons();
    }

    public void SetupButtons()
    {
        goldPlus.onClick.AddListener(() =>
        {
            if (session.dataToPlay.nation.gold == 20)
            {
                Popup.Instance.ShowPopupOk("Your gold is already at its maximum value (20)");
                return;
            }
            
            // The popup shows the actual gain, not the step. Gold 19 shows +1 because 20 − 19 = 1,
            // while gold 10 shows +2. It is sent before gold changes.
            if (session.dataToPlay.nation.gold + 2 > 20)
                PopupCommands.Instance.CorePurchaseText(session.dataToPlay.hotX, session.dataToPlay.hotY, session.dataToPlay.nation,
                    20 - session.dataToPlay.nation.gold);
            else
                PopupCommands.Instance.CorePurchaseText(session.dataToPlay.hotX, session.dataToPlay.hotY, session.dataToPlay.nation,
                    2);

            // Gold is changed on the nation directly, with no transfer, and then clamped to 20.
            session.dataToPlay.nation.gold += 2;
            if (session.dataToPlay.nation.gold > 20)
                session.dataToPlay.nation.gold = 20;

            // Minus stays usable only above 1 and plus only below 20, matching the handlers'
            // limits.
            goldMinus.interactable = session.dataToPlay.nation.gold > 1;
            goldPlus.interactable = session.dataToPlay.nation.gold < 20;
        });
        goldMinus.onClick.AddListener(() =>
        {
            if (session.dataToPlay.nation.gold == 1)
            {
                Popup.Instance.ShowPopupOk(
                    "Your gold is already at its minimum value (1). A nation can never have less than 1 gold at any time.");
                return;
            }
            
            // Mirrors the plus case. Gold 2 shows −1 (1 − 2) and ends at 1, while gold 5 shows −2
            // and ends at 3.
            if (session.dataToPlay.nation.gold - 2 < 1)
                PopupCommands.Instance.CorePurchaseText(session.dataToPlay.hotX, session.dataToPlay.hotY, session.dataToPlay.nation,
                    1 - session.dataToPlay.nation.gold);
            else
                PopupCommands.Instance.CorePurchaseText(session.dataToPlay.hotX, session.dataToPlay.hotY, session.dataToPlay.nation,
                    -2);

            session.dataToPlay.nation.gold -= 2;
            if (session.dataToPlay.nation.gold < 1)
                session.dataToPlay.nation.gold = 1;

            goldMinus.interactable = session.dataToPlay.nation.gold > 1;
            goldPlus.interactable = session.dataToPlay.nation.gold < 20;
        });

        luckPlus.onClick.AddListener(() =>
        {
            if (session.dataToPlay.nation.luck == 4)
            {
                Popup.Instance.ShowPopupOk("Your luck is already at its maximum value (4)");
                return;
            }
            
            // Luck rises only when TransferGoldBetweenNations returns true. The button states are
            // refreshed either way. The minus handler passes the same two nations in the opposite
            // order.
            if (EconomyManager.Instance.TransferGoldBetweenNations(session.dataToPlay.nation,
                Country.Instance.dataToPlay.nativeCountry, 1))
            {
                session.dataToPlay.nation.luck += 1;
                if (session.dataToPlay.nation.luck > 4)
                    session.dataToPlay.nation.luck = 4;
            }

            luckMinus.interactable = session.dataToPlay.nation.luck > -4;
            luckPlus.interactable = session.dataToPlay.nation.luck < 4;
        });
        luckMinus.onClick.AddListener(() =>
        {
            if (session.dataToPlay.nation.luck == -4)
            {
                Popup.Instance.ShowPopupOk("Your luck is already at its minimum value (-4)");
                return;
            }

            if (EconomyManager.Instance.TransferGoldBetweenNations(Country.Instance.dataToPlay.nativeCountry,
                session.dataToPlay.nation, 1))
            {
                session.dataToPlay.nation.luck -= 1;
                if (session.dataToPlay.nation.luck < -4)
                    session.dataToPlay.nation.luck = -4;
            }

            luckMinus.interactable = session.dataToPlay.nation.luck > -4;
            luckPlus.interactable = session.dataToPlay.nation.luck < 4;
        });

        revoltChancePlus.onClick.AddListener(() =>
        {
            if (session.dataToPlay.nation.revoltChanceModifier == 100)
            {
                Popup.Instance.ShowPopupOk("Your risk of Civil War is already at its maximum value (100%)");
                return;
            }

            // At 95, the step would reach 105, so the click is refused and the value can't reach
            // 100 through this button.
            if (session.dataToPlay.nation.revoltChanceModifier + 10 > 100)
            {
                Popup.Instance.ShowPopupOk("Can't set Civil War Risk to more than 100%");
                return;
            }

            // The modifier moves only if the transfer returns true. The clamp after it bounds any
            // value to at most 100.
            if (EconomyManager.Instance.TransferGoldBetweenNations(session.dataToPlay.nation,
                Country.Instance.dataToPlay.nativeCountry, 1))
                session.dataToPlay.nation.revoltChanceModifier += 10;

            if (session.dataToPlay.nation.revoltChanceModifier > 100)
                session.dataToPlay.nation.revoltChanceModifier = 100;

            // The ≥ 10 and ≤ 90 tests match the 10-point step, so each button is usable only when
            // a full step fits.
            revoltChanceMinus.interactable = session.dataToPlay.nation.revoltChanceModifier >= 10;
            revoltChancePlus.interactable = session.dataToPlay.nation.revoltChanceModifier <= 90;
        });
        revoltChanceMinus.onClick.AddListener(() =>
        {
            if (session.dataToPlay.nation.revoltChanceModifier == 0)
            {
                Popup.Instance.ShowPopupOk("Your risk of Civil War is already at its minimum value (0%)");
                return;
            }
            
            // At 5, a step would give −5, so the click is refused and the value stays at 5.
            if (session.dataToPlay.nation.revoltChanceModifier - 10 < 0)
            {
                Popup.Instance.ShowPopupOk("Can't set Civil War Risk to less than 0%");
                return;
            }
            
            if (EconomyManager.Instance.TransferGoldBetweenNations(Country.Instance.dataToPlay.nativeCountry,
                session.dataToPlay.nation, 1))
                session.dataToPlay.nation.revoltChanceModifier -= 10;

            if (session.dataToPlay.nation.revoltChanceModifier < 0)
                session.dataToPlay.nation.revoltChanceModifier = 0;

            revoltChanceMinus.interactable = session.dataToPlay.nation.revoltChanceModifier >= 10;
            revoltChancePlus.interactable = session.dataToPlay.nation.revoltChanceModifier <= 90;
        });
    }

    /// <summary>
    /// A null selection only hides the panel. Everything below reads the passed nation except
    /// CombineYears and FollowNationChanges, which read session.dataToPlay.nation.
    /// </summary>
    public void OnSelectedNationChanged(Nation nation)
    {
        if (nation == null)
        {
            Close();
            return;
        }

        panelObject.SetActive(true);
        nationName.text = nation.name;
        color.color = nation.color;
        CombineYears();

        // A nation with no alliance shows "N/A". The grey colour set further down marks the same
        // case.
        alliance.text = AllianceManager.Instance.GetAlliance(nation) == null
            ? "N/A"
            : AllianceManager.Instance.GetAlliance(nation).allianceName;

        var nativeCountry = Country.Instance.dataToPlay.nativeCountry;

        // The colour follows this nation's opinion of the native country. At −30 or below the name
        // is red, at 30 or above it is green, and otherwise or with no entry it is white. The ×1.5
        // scales every channel, so red is about 1.08. Nations that left the game or were destroyed
        // skip this block.
        if (!nation.leftGame && !nation.destroyed)
        {
            if (nation.opinionatedNations.ContainsKey(nativeCountry) &&
                nation.opinionatedNations[nativeCountry] <= -30f)
                nationName.color = new Color(0.722f, 0.016f, 0) * 1.5f;
            else if (nation.opinionatedNations.ContainsKey(nativeCountry) &&
                     nation.opinionatedNations[nativeCountry] >= 30f)
                nationName.color = new Color(0.016f, 0.722f, 0) * 1.5f;
            else nationName.color = Color.white;
        }

        alliance.color = AllianceManager.Instance.GetAlliance(nation) == null
            ? new Color(0.5f, 0.5f, 0.5f)
            : Color.white;
        // The rename button appears only for a nation that is not a puppet, owns its alliance, and
        // shares that alliance with at least one other member.
        renameAllianceBtn.gameObject.SetActive(nation.puppetMaster == null
                                               && AllianceManager.Instance.GetAlliance(nation) != null
                                               && AllianceManager.Instance.GetAlliance(nation).members.Count > 1
                                               && nation.allianceOwner);

        // Update overwrites this text every frame while the session nation is not destroyed.
        gold.text = string.Format(LocalizeText.Instance.GetString("int_value"), nation.gold);

        // Runs after the opinion colouring, so a destroyed nation's name is always dark red. The
        // destroyed button is disabled only while such a nation is shown.
        if (nation.destroyed)
        {
            nationName.color           = Color.red * 0.8f;
            CitiesAndCoresPanel.Instance.destroyedButton.enabled = false;
        }
        else
        {
            CitiesAndCoresPanel.Instance.destroyedButton.enabled = initialDestroyedState;
        }

        FollowNationChanges();

        // Same limits as the button handlers, taken from the newly selected nation.
        goldMinus.interactable = nation.gold > 1;
        goldPlus.interactable = nation.gold < 20;
        luckMinus.interactable = nation.luck > -4;
        luckPlus.interactable = nation.luck < 4;
        revoltChanceMinus.interactable = nation.revoltChanceModifier >= 10;
        revoltChancePlus.interactable = nation.revoltChanceModifier <= 90;
    }

    /// <summary>
    /// Per-frame refresh of time, gold, puppet and revolt fields for the session nation. It does
    /// nothing while there is none.
    /// </summary>
    public void Update()
    {
        if (session.dataToPlay.nation == null)
            return;

        age.text = "Age: " + Timeline.Instance.ToDate(session.dataToPlay.nation.creationTime);
        CombineYears();

        // Gold gain is rounded to 2 places, so gold 7 with a gain of 0.456 shows "7 (+0.46)". A
        // destroyed nation keeps its last text.
        if (!session.dataToPlay.nation.destroyed)
            gold.text = session.dataToPlay.nation.gold + " (+" + System.Math.Round(session.dataToPlay.nation.ECONOMY_GoldGain, 2) + ")";

        if (session.dataToPlay.nation.puppetMaster != null)
        {
            // Assigned only when it differs, so the link is not reset every frame.
            if (puppetMaster.nation != session.dataToPlay.nation.puppetMaster)
                puppetMaster.nation = session.dataToPlay.nation.puppetMaster;
        }

        // The puppet controls show only when a human plays a puppet, while the master link shows
        // for any puppet.
        puppetView.SetActive(session.dataToPlay.playerIsHuman && session.dataToPlay.nation.puppetMaster != null);
        puppetMasterView.SetActive(session.dataToPlay.nation.puppetMaster != null);

        if (session.dataToPlay.nation.puppetMaster != null) 
        {
            var integration = Country.Instance.GetIntegration(session.dataToPlay.nation, session.dataToPlay.nation.puppetMaster);

            // Shows only the fractional part of integration. 2.35 gives 0.35, because the int cast
            // drops the whole part.
            integrationSlider.value = integration - (int)integration;
            seizeSlider.value = session.dataToPlay.nation.seizeProgress;
        }

        luck.text = session.dataToPlay.nation.luck.ToString();

        // Shows the base plus the modifier, so 15 and 30 give "45%".
        revoltChance.text = (session.dataToPlay.nation.revoltChanceBase + session.dataToPlay.nation.revoltChanceModifier) + "%";
    }

    public void CombineYears()
    {
        // Creation date, rounded to the day, and the current date, separated by spaces in one
        // label.
        years.text = Timeline.Instance.ToDateRoundedToDay(session.dataToPlay.nation.creationTime) + "      " +
                     Timeline.Instance.GetCurrentDate();
    }

    /// <summary>
    /// Puppets can't rename. Others open the panel with RenameAlliance as its callback.
    /// </summary>
    public void ClickName()
    {
        if (session.dataToPlay.nation.puppetMaster == null)
        {
            GameUI.Instance.OpenRenameAlliancePanel(session.dataToPlay.nation.color, AllianceManager.Instance.GetAlliance(session.dataToPlay.nation), RenameAlliance);
        }
    }

    public void RenameAlliance()
    {
        var fields = GameUI.Instance.renameAlliancePanel.GetComponent<NamePanelFields>();
        AllianceManager.Instance.RenameAlliance(session.dataToPlay.nation, fields.t.text);
        // Clears the input so the next rename starts from an empty field.
        fields.t.text = "";

        fields.close();
    }

    public void Close()
    {
        panelObject.SetActive(false);
    }

    /// <summary>
    /// The panel's own keys, read each frame during setup: Escape closes it.
    /// </summary>
    public void PanelInputs()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Close();
    }

    /// <summary>
    /// The skull shows when the nation has no capital. GetOpinion's result is used as an index into
    /// crownList, so it must lie within the array.
    /// </summary>
    public void FollowNationChanges()
    {
        if (session.dataToPlay.nation == null)
            return;

        var capital = session.dataToPlay.nation.Capital();
        if (capital != null)
            skull.enabled = false;
        else
            skull.enabled = true;

        var opinion = Country.Instance.GetOpinion(session.dataToPlay.nation);
        crown.sprite = crownList[opinion];

        killer.nation = session.dataToPlay.nation.killer;

        area.text = session.dataToPlay.nation.CountLand() + "";
        maxArea.text = session.dataToPlay.nation.MaxPossibleSize() + "";
    }
}

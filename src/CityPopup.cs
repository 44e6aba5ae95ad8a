/*
 * Shows the edit popup for one city. Activate fills the name, the rightful-owner panel and the
 * button states from a CityLogic. Most button handlers change the city and then call Activate
 * again to refresh. The actions reach into the city and its nation to rename, delete, revolt,
 * change core status or move the capital. Update re-targets or hides the popup when the followed
 * city loses its simulator or nation, and the pointer handlers keep PlayerSettings.isMouseOverUI
 * in step.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CityPopup : MySingleton<CityPopup>, IPointerEnterHandler, IPointerExitHandler
{

    [SerializeField] public TextMeshProUGUI cityName;

    [SerializeField] public Button renameButton;
    [SerializeField] public Button giveNameButton;
    [SerializeField] public Button deleteButton;
    [SerializeField] public Button makeCapitalButton;
    [SerializeField] public Button coreButton;
    [SerializeField] public Button revertButton;


    [Header("Rightful Owner")]
    [SerializeField] public GameObject noOneLabel;
    [SerializeField] public NationLink nationLink;
    [SerializeField] public Button revoltButton;

    public City cityToFollow;
    public bool mouseIsOver = false;
    public bool canClose = false;
    public float closeTimer = 0;

	// Use this for initialization
	public void Start()
	{
        // Starts hidden; only Activate shows it.
        this.gameObject.SetActive(false);
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    ///////////////////////////////
    //// Mouse detection on UI ////
    ///////////////////////////////

    public void OnMouseClick()
    {
        UIButtonForward.instance.mouseIsOverUI = true;
    }

    public void RenameCity()
    {
        // Naming is handed to the CityNaming component on the rename button.
        renameButton.GetComponent<CityNaming>().Begin(cityToFollow);
    }
    
    public void DeleteCity ()
    {
        cityToFollow.DestroyCity();
    }

    public void SpawnRevolt ()
    {
        bool validRevolt = false;
        Nation newNation = null;
        // Picks the first rebel nation of the owner that holds no cities, so a rebel nation that
        // already owns cities is never reused.
        foreach (Nation nation in cityToFollow.nation.rebelNations)
        {
            if (nation.cities.Count == 0)
            {
                validRevolt = true;
                newNation = nation;
                break;
            }
        }

        if (validRevolt)
        {
            cityToFollow.nation.Rebel_NewCapital(cityToFollow, newNation);
        }
        else
        {
            // Without a free rebel nation, only a floating note appears just above the city.
            StatisticsManager.instance.TextPopup("No revolts exist", new Vector2(cityToFollow.transform.position.x, cityToFollow.transform.position.y + 0.2f),
                new Vector3(50, 50, 50), new Vector3(0, 0, 0), 1, cityToFollow.nation.color);
        }
    }

    public void MakeCore ()
    {
        // Makes the current owner the culture nation and resets its timer before TurnIntoCore.
        // RevertCore does the same but with no culture nation.
        cityToFollow.cultureNation = cityToFollow.nation;
        cityToFollow.cultureNationTimer = 0;
        
        cityToFollow.TurnIntoCore();
    }

    public void RevertCore ()
    {
        cityToFollow.cultureNation = null;
        cityToFollow.cultureNationTimer = 0;

        cityToFollow.TurnIntoCore();
    }

    public void TurnIntoCapital ()
    {
        // The nation switches capital by the city's position rather than by the city object.
        cityToFollow.nation.CapitalSwitch(cityToFollow.transform.position);
    }

    public void Activate(CityLogic cityLogic)
    {
        cityName.text = cityLogic.city.cityName;
        this.cityToFollow = cityLogic.city;
        this.gameObject.SetActive(true);
        // Hidden by default; shown below only when a founder name exists and differs from the
        // current name.
        giveNameButton.gameObject.SetActive(false);

        if (cityLogic.city.founderName != string.Empty && cityName.text != cityLogic.city.founderName)
        {
            giveNameButton.gameObject.SetActive(true);
            giveNameButton.GetComponentInChildren<TextMeshProUGUI>().text = "Name: " + cityLogic.city.founderName;
            // Old listeners are removed first so repeated Activate calls do not stack handlers
            // that capture older CityLogic objects.
            giveNameButton.onClick.RemoveAllListeners();
            // Adopts the founder name, clears it so the button does not come back, and refreshes.
            giveNameButton.onClick.AddListener(delegate () { cityLogic.city.cityName = cityLogic.city.founderName; cityLogic.city.founderName = string.Empty; this.Activate(cityLogic); });
        }

        // There is no capital button for a city that is already a capital, or when its nation has
        // no capital at all.
        if (cityLogic.city.capital || cityLogic.city.nation.capital == null)
        {
            makeCapitalButton.gameObject.SetActive(false);
        }
        else
        {
            makeCapitalButton.gameObject.SetActive(true);
            makeCapitalButton.onClick.RemoveAllListeners();
            makeCapitalButton.onClick.AddListener(delegate () { TurnIntoCapital(); this.Activate(cityLogic); });
        }

        // The rightful owner is the culture nation; with none, noOneLabel is shown in place of the
        // nation link.
        if(cityToFollow.cultureNation == null)
        {
            noOneLabel.SetActive(true);
            nationLink.gameObject.SetActive(false);
        } else
        {
            noOneLabel.SetActive(false);
            nationLink.gameObject.SetActive(true);
            nationLink.nation = cityToFollow.cultureNation;
            nationLink.GetComponent<UIHover>().UpdateData();
        }

        // Revolt is allowed only when the simulator permits it and the nation has no rebellion.
        // The disabled tooltip picks its reason by whether turnsTillNoRebel is 0.
        if (cityToFollow.CanSpawnRebellion() && cityToFollow.nation.rebellions.Count == 0)
        {
            revoltButton.interactable = true;
            revoltButton.GetComponent<UIHover>().customText = "Creates a rebellious faction in this city";
        }
        else
        {
            revoltButton.interactable = false;
            revoltButton.GetComponent<UIHover>().customText = (cityToFollow.turnsTillNoRebel == 0)? "This faction is not large enough to spawn a rebellion" : "A rebellion was spawned recently. Wait until the unrest has ceased.";
        }

        // Exactly one of the core and revert buttons is shown, chosen by whether the city is one
        // of its rightful owner's cores (the state MakeCore and RevertCore change).
        bool isCore = cityToFollow.rightfulOwner != null && cityToFollow.rightfulOwner._cores.Contains(cityToFollow);
        revertButton.gameObject.SetActive(isCore);
        coreButton.gameObject.SetActive(!isCore);

        coreButton.onClick.RemoveAllListeners();
        revertButton.onClick.RemoveAllListeners();
        coreButton.onClick.AddListener(delegate { MakeCore(); Activate(cityLogic); });
        revertButton.onClick.AddListener(delegate { RevertCore(); Activate(cityLogic); });
    }

	// Update is called once per frame
	public void Update()
	{
        // Runs when the followed city is gone or has lost its nation. It looks
        // through every CityLogic in the scene for one to re-run Activate with, and hides the
        // popup if none is found or its city is gone or has no nation.
        if(!cityToFollow || cityToFollow.nation == null && this.gameObject.activeSelf)
        {
            CityLogic logic = null;
            CityLogic[] logics = FindObjectsOfType<CityLogic>();

            foreach (CityLogic l in logics)
            {
                if (cityToFollow != null)
                    if(l.city == cityToFollow)
                    {
                        logic = l;
                        break;
                    }
                else if(l.city == null) //the logic does not have an actual city connected to it which indicates that it has been destroyed or in any other way irelavant for this routine
                    {
                        logic = l;
                    break;
                }
            }
            if (logic != null && logic.city && logic.city.nation != null)
                Activate(logic); 
            else
                this.gameObject.SetActive(false);
        }
    }

    ///////////////////////////////////////////
    //// Listener for pointer entering/exit ///
    ///////////////////////////////////////////
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        PlayerSettings.isMouseOverUI = true;
        mouseIsOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PlayerSettings.isMouseOverUI = false;
        mouseIsOver = false;
        canClose = false;
    }

    public void ChangeName(string value)
    {

    }
}

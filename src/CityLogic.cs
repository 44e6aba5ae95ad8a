/*
 * Draws one city's on-map label. Setup must run first: it binds the city and subscribes to the
 * nation's colour and selection events. Each frame the label follows the city, sets its texts by
 * the PlayerSettings display modes and toggles status icons. It destroys itself once the city is
 * gone. Clicking selects the city for the selected nation, and hovering marks it in
 * PlayerSettings.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CityLogic : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public City city;
    Nation nation;
    [SerializeField] public TextMeshProUGUI goldText;
    [SerializeField] public TextMeshProUGUI nationName;
    [SerializeField] public TextMeshProUGUI cityName;
    [SerializeField] public Image dot;
    [SerializeField] public GameObject highlight;

    [SerializeField] public GameObject goldRow;
    [SerializeField] public GameObject iconRow;

    [SerializeField] public GameObject sleepIcon;
    [SerializeField] public GameObject puppetIcon;
    [SerializeField] public GameObject brokeIcon;
    [SerializeField] public GameObject badLuckIcon;
    [SerializeField] public GameObject goodLuckIcon;

    public Camera mainCamera;

    /// <summary>
    /// Cleared by CityDestroyed; Update then destroys the label on its next frame.
    /// </summary>
    bool isAlive = true;

    public void Setup(City _city)
	{
        mainCamera = Camera.main;
        city = _city;
        isAlive = true;
        nation = city.nation;

        nation.onColorChangeE += OnNationColorChanged;
        nation.onSelectedE += OnSelectedNationChanged;
        city.onCityDestroyed += CityDestroyed;
        this.gameObject.name = (city.capital) ? ("CapitalCity:" + city.cityName) : ("City:" + city.cityName);
        this.transform.position = city.transform.position;

        dot.color = city.nation.color;

        //Get all icons (will still get gameobjects that are inside of a sprite gameobject)
        Image[] icons = iconRow.GetComponentsInChildren<Image>();
        // The five status icons' own Images; any other Image under iconRow is destroyed below.
        List<Image> statusIcons = new List<Image>();
        statusIcons.Add(sleepIcon.GetComponent<Image>());
        statusIcons.Add(puppetIcon.GetComponent<Image>());
        statusIcons.Add(brokeIcon.GetComponent<Image>());
        statusIcons.Add(badLuckIcon.GetComponent<Image>());
        statusIcons.Add(goodLuckIcon.GetComponent<Image>());
        //get rid of all the icons that are inside of another icon
        foreach(Image i in icons)
        {
            if(!statusIcons.Contains(i))
            Destroy(i.gameObject);
        }
        
        UpdateGraphic();
    }

    /// <summary>
    /// Refreshes the label's nation name (when showCityInfo is 1) and dot colour.
    /// </summary>
    public void OnSelectedNationChanged(Nation selected)
    {
        if(PlayerSettings.showCityInfo == 1)
        {
            nationName.text = nation.name;
        }
        else
        {
            nationName.text = Utilities.GetPopulationString(city.population.value);
        }

        dot.color = nation.color;
        iconRow.GetComponent<HorizontalLayoutGroup>().spacing = 15f;
    }

    public void OnNationColorChanged()
    {
        dot.color = nation.color;
    }

    public void CityDestroyed()
    {
        isAlive = false;
    }

    public void OnDisable()
    {
        if(nation == null)
            return;

        nation.onColorChangeE -= OnNationColorChanged;
        nation.onSelectedE -= OnSelectedNationChanged;
    }

	// Update is called once per frame
	public void Update()
	{
        // Unity's implicit bool check makes a destroyed City read as false, so the label removes
        // itself when its city goes away.
        if (!city || !isAlive)
        {
		    Destroy(gameObject);
            return;
        }
        
        // Lower city ids get higher sorting orders and draw on top: id 3 gives 497, id 10 gives
        // 490.
        GetComponent<Canvas>().sortingOrder = -city.id + 500;

        this.transform.position = city.transform.position + new Vector3 (0, -0.3f, 0);
        
        this.transform.localScale = new Vector3(PlayerSettings.ct_scale, PlayerSettings.ct_scale,0);

        // With names off or zoom at or below 1.3, the scale drops to zero and hides the whole
        // label, overriding the scale set just above.
        if (!PlayerSettings.do_cityNames || PlayerSettings.zoom <= 1.3f)
        {
            this.transform.localScale = new Vector3(0, 0, 0);
        }

        UpdateNameTexts();

        //Icons
        sleepIcon.SetActive(city.isSleeping);
        puppetIcon.SetActive(city.isPuppet);
        brokeIcon.SetActive(city.population.gold.value < 0);
        badLuckIcon.SetActive(city.badLuckCounter > 0);
        goodLuckIcon.SetActive(city.goodLuckCounter > 0);
    }

    public void UpdateNameTexts()
    {
        // All texts are blanked only when name info is off, the hands check is false, the city
        // belongs to the selected nation and do_cityPopulation is 0.
        if (PlayerSettings.showCityInfoName == false && !PlayerSettings.IsBetweenHands() && nation == PlayerSettings.GetSelectedNation() && PlayerSettings.do_cityPopulation == 0)
		{
            cityName.text = "";
            nationName.text = "";
            goldText.text = "";
		}
		else
		{
            cityName.text = (PlayerSettings.isShowingCityName()) ? city.cityName : "";
            // When do_cityPopulation is 0, the nation and gold texts keep whatever they held. Mode
            // 1 shows the formatted gold string and mode 2 the raw integer.
            if(PlayerSettings.do_cityPopulation > 0)
            {
                if(PlayerSettings.showCityInfo == 1)
                {
                    nationName.text = city.nation.name;
                    
                } else
                {
                    nationName.text = Utilities.GetPopulationString(city.population.value);
                }

                if(PlayerSettings.do_cityPopulation == 2)
                {
                    // Gold is truncated to an int: 9876.4 shows 9876, and 10000 or more shows two
                    // dots.
                    goldText.text = (((int)city.population.gold.valueD < 10000) ? ((int)city.population.gold.valueD).ToString() : "..");
                }
                else
                {
                    goldText.text = Utilities.GetGoldString((int)city.population.gold.valueD);
                }
            }

            goldText.color = Constants.GOLD_TEXT_COLOR;
            // The gradient is overwritten too, so the text stays a flat gold colour.
            goldText.colorGradient = new VertexGradient(Constants.GOLD_TEXT_COLOR, Constants.GOLD_TEXT_COLOR, Constants.GOLD_TEXT_COLOR, Constants.GOLD_TEXT_COLOR);
        }
    }

    public void UpdateGraphic()
    {
        // Within this class only Setup calls this, so Update does not refresh the highlight, gold
        // row or icon row.
        this.highlight.SetActive(PlayerSettings.GetSelectedNation() == nation);
        this.goldRow.SetActive(PlayerSettings.do_cityPopulation >= 1);

        if(!PlayerSettings.do_icons || PlayerSettings.zoom <= 1.3f)
        {
            // Shrinking the row and zeroing minHeight stop the layout from keeping the 26 units it
            // reserves when shown.
            iconRow.transform.localScale = new Vector3(0f, 0f, 1f);
            iconRow.GetComponent<LayoutElement>().minHeight = 0f;
        } else
        {
            iconRow.transform.localScale = new Vector3(1f, 1f, 1f);
            iconRow.GetComponent<LayoutElement>().minHeight = 26;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left)
        {
            // A left click makes this the selected nation's selectedCity (if a nation is
            // selected), whichever nation owns the city, then raises the city's click event and
            // plays a click.
            if (PlayerSettings.GetSelectedNation() != null)
                PlayerSettings.GetSelectedNation().selectedCity = city;
            city.EventOnCityClicked?.Invoke(new(city));
            CityPopup.Instance.Activate(this);
            SoundManager.instance.PlayClick();
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover tracking: entering sets the global selectedCity, and leaving asks PlayerSettings
        // to unselect this city.
        PlayerSettings.selectedCity = city;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        PlayerSettings.unSelectCity(city);
    }
}

/*
 * Spawns visual effects on the map. Smoke and Fire instantiate their prefabs at a tile's world
 * position from Grid.CubeToWorld. CreateTextPopup instantiates the text prefab under a container,
 * fills it with localized formatted text and places it at a grid position. The static Instance is
 * set in Awake.
 */
using UnityEngine;

public class PopupCommands : MonoBehaviour
{
	[SerializeField] public GameObject popupWarPrefab;
	[SerializeField] public GameObject popupPeacePrefab;
    [SerializeField] public GameObject popupDeathPrefab;
    [SerializeField] public GameObject popupRevoltPrefab;
    [SerializeField] public GameObject popupAllyPrefab;
    [SerializeField] public GameObject coinPrefab;

    [SerializeField] public GameObject textPopupPrefab;
    [SerializeField] public Transform textPopupContainer;

    [SerializeField] public GameObject fire;
    [SerializeField] public GameObject smoke;

    /// <summary>
    /// Set in Awake, so it is null before then. If several instances exist, the last one to wake
    /// wins.
    /// </summary>
    public static PopupCommands instance;
    public static PopupCommands Instance { get => instance; set => instance = value; }

	public void Awake(){
		Instance = this;
	}

    public void Smoke(LandTile tile){
        var position = Grid.Instance.CubeToWorld(tile.pos);

        Instantiate(smoke).transform.position = position;
    }

    public void Fire(LandTile tile){
        var position = Grid.Instance.CubeToWorld(tile.pos);
        Instantiate(fire).transform.position = position;
    }

	/// <summary>
	/// The sprite and text hooks below have empty bodies, so calls to them have no visible
	/// effect; only CorePurchaseText (called by NationView) shows a text popup.
	/// </summary>
	public void WarSprite(Nation attacker, Nation target){
	}

	public void PeaceSprite(Nation n){
	}

    public void DeathSprite(Nation n){
	}

    public void RevoltSprite(Nation n){
	}

    public void AllySprite(Nation n){
	}

    public void MoneySprite(Nation a, Nation b){
	}

	public void WarText(Nation attacker, Nation target){
	}
    public void RevoltText(Nation target, Nation revolt)
    {
    }

    public void DeathText(Nation killer, Nation killed){
	}

    public void DeathDestroyedText(Nation killer, Nation killed){
	}
    
    public void AllyCreationText(Nation a, Nation b){
	}
    
    public void AllyJoinText(Nation a){
	}

    public void AllyBreakText(Nation a){
	}

    public void AllianceDisbandedText(Alliance a){
    }

    public void DeathTextManual(Nation a){
	}

    public void UniteText(Nation nationToGain, Nation nationToGo){
    }

    /// <summary>
    /// Shows the amount, signed (e.g. "+2", "-1"), in the nation's colour at its core.
    /// </summary>
    public void CorePurchaseText(int coreX, int coreY, Nation a, int value){
        // The format sections are positive;negative;zero, so 0 shows as a plain "0". The result is
        // passed as the argument for the "int_value" localized format.
        CreateTextPopup(a.color, new Vector2Int(coreX, coreY), "int_value", value.ToString("+0;-0;0"));
	}

    public void WarSupportText(Nation a, Nation b, float value){
	}
    
    public void NewPuppetText(Nation master, Nation puppet){
    }

    public void ReleasePuppetText(Nation master, Nation puppet){
    }

	public void SeizeTerritoryText(Nation master, Nation puppet, City city){
    }

    public void PuppetWarText(Nation puppet, Nation master)
    {
    }

    public void CreateTextPopup(Color color, Vector2Int basePos, string text_key, params object[] parameters){
		GameObject newPopup = Instantiate(textPopupPrefab, textPopupContainer);
		// The prefab must contain at least two TextMeshProUGUI components, returned in hierarchy
		// order. Both get the same text, but only the first gets the colour.
		TMPro.TextMeshProUGUI[] mesh = newPopup.GetComponentsInChildren<TMPro.TextMeshProUGUI>();
		mesh[0].color = color;
		mesh[0].text = string.Format(LocalizeText.Instance.GetString(text_key), parameters);
		mesh[1].text = string.Format(LocalizeText.Instance.GetString(text_key), parameters);

		// The second text is moved to its parent's origin.
		mesh[1].GetComponent<RectTransform>().localPosition = Vector2.zero;

		// World position is set after the parenting, so the container doesn't shift where the
		// popup appears.
		newPopup.transform.position = Grid.Instance.CubeToWorld(basePos);
	}
}

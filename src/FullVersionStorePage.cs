/*
 * On Awake, starts loading store product info. Once the purchase status is reported, hides the
 * loading indicator, enables the full-version button and labels it by whether the full version is
 * owned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FullVersionStorePage : MonoBehaviour
{
    [SerializeField] public Button fullVersionButton;
    [SerializeField] public GameObject loadingBall;
    [SerializeField] public GameObject fullVersionScreen;

    [SerializeField] public TextMeshProUGUI purchaseButtonText;
    [SerializeField] public Button purchaseButton;
    [SerializeField] public Button restoreButton;
    [SerializeField] public Button cancelButton;

    public void Awake() {
        SteamStorefrontListener.LoadBaseProductInfo();
        SteamStorefrontListener.OnPurchaseStatusKnown += () => {
			// The label follows hasFullVersion as it reads when the event fires.
			string buttonString = SteamStorefrontListener.hasFullVersion ? "Manage User Content Purchases" : "View Full Version Store Page";
            loadingBall.SetActive(false);
            fullVersionButton.interactable = true; 
            fullVersionButton.GetComponentInChildren<TextMeshProUGUI>().text = buttonString;
		};
    }

}

using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box with an OK button that closes it.
/// </summary>
public class Popup : MySingleton<Popup>
{
    [SerializeField] public GameObject panel;
    [SerializeField] public TextMeshProUGUI message;
    [SerializeField] public Button okButton;

    public void Start()
    {
        okButton.onClick.AddListener(() => panel.SetActive(false));
    }

    public void ShowPopupOk(string text)
    {
        message.text = text;
        panel.SetActive(true);
    }
}

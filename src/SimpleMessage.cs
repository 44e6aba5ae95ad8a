using TMPro;
using UnityEngine;

/// <summary>
/// A message box with a title and a text; MakeMessage shows it.
/// </summary>
public class SimpleMessage : MySingleton<SimpleMessage>
{
    [SerializeField] public GameObject messageBox;
    [SerializeField] public TextMeshProUGUI titleText;
    [SerializeField] public TextMeshProUGUI messageText;

    public void MakeMessage(string title, string message)
    {
        titleText.text = title;
        messageText.text = message;
        messageBox.SetActive(true);
    }
}

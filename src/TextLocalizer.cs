/*
 * Keeps a TextMeshProUGUI showing the localized text for key. It refreshes on enable, when SetKey
 * changes the key, and on every language change while enabled. Until LocalizationSystem is
 * initialized, UpdateText leaves the text as it is.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TextLocalizer : MonoBehaviour
{
    public TextMeshProUGUI textField;
    public string key;

    public void OnEnable()
    {
        LocalizationSystem.languageChanged += UpdateText;
        UpdateText();
    }

    public void OnDisable()
    {
        LocalizationSystem.languageChanged -= UpdateText;
    }

    public void SetKey(string key)
    {
        this.key = key;
        UpdateText();
    }

    /// <summary>
    /// Shows defaultText until the tables are loaded, then the key's text. The tables have no
    /// separate parts, so table only names where the key belongs.
    /// </summary>
    public void SetYourKey(string key, string defaultText, string table)
    {
        if (textField == null)
        {
            textField = GetComponent<TextMeshProUGUI>();
        }
        textField.text = defaultText;
        SetKey(key);
    }

    public void UpdateText()
    {
        if(textField == null)
        {
            textField = GetComponent<TextMeshProUGUI>();
        }

        if (LocalizationSystem.isInit)
        {
            textField.text = LocalizationSystem.Localize(key);
        }        
    }
}

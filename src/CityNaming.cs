using TMPro;
using UnityEngine;

/// <summary>
/// Renames a city from an input field: Begin shows the field with the city's name, and each edit
/// renames the city and the open city popup.
/// </summary>
public class CityNaming : MonoBehaviour
{
    [SerializeField] public TMP_InputField inputField;
    public City city;

    public void Begin(City city)
    {
        this.city = city;
        // Filled before listening, so showing the current name renames nothing.
        inputField.onValueChanged.RemoveAllListeners();
        inputField.text = city.cityName;
        inputField.onValueChanged.AddListener(Rename);
        inputField.gameObject.SetActive(true);
    }

    /// <summary>
    /// An empty field keeps the last name.
    /// </summary>
    public void Rename(string value)
    {
        if (value.Length == 0)
            return;

        city.cityName = value;
        CityPopup.Instance.cityName.text = value;
    }
}

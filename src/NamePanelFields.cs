using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fields of a naming panel: the name input, a title and the confirm button.
/// </summary>
public class NamePanelFields : MonoBehaviour
{
    [SerializeField] public TMP_InputField t;
    [SerializeField] public TextMeshProUGUI title;
    [SerializeField] public Button confirm;

    public void close()
    {
        gameObject.SetActive(false);
    }
}

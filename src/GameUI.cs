using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Game scene panels opened from other views.
/// </summary>
public class GameUI : MySingleton<GameUI>
{
    [SerializeField] public GameObject renameAlliancePanel;

    /// <summary>
    /// Shows the rename panel titled with the alliance's name in the nation's colour. Confirm runs
    /// onConfirm, which reads the typed name from the panel's fields.
    /// </summary>
    public void OpenRenameAlliancePanel(Color color, Alliance alliance, UnityAction onConfirm)
    {
        NamePanelFields fields = renameAlliancePanel.GetComponent<NamePanelFields>();
        fields.title.text = alliance != null ? alliance.allianceName : "";
        fields.title.color = color;
        fields.confirm.onClick.RemoveAllListeners();
        fields.confirm.onClick.AddListener(onConfirm);
        renameAlliancePanel.SetActive(true);
    }
}

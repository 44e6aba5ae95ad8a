using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map view toggles: full view, city crossings and elevation (terrain).
/// </summary>
public class DisplaySettingsPanel : MonoBehaviour
{
    [SerializeField] public Toggle fullViewToggle;
    [SerializeField] public Toggle crossingsViewToggle;
    [SerializeField] public Toggle elevationViewToggle;
}

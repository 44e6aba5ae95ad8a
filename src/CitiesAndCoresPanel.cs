using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel listing a nation's cities and cores.
/// </summary>
public class CitiesAndCoresPanel : MySingleton<CitiesAndCoresPanel>
{
    [SerializeField] public Button destroyedButton;
}

/// <summary>
/// Shared UI pieces of the game scene, reached through Instance.
/// </summary>
public class UIService : MySingleton<UIService>
{
    [UnityEngine.SerializeField] public ColorPickerControl colorPicker;
}

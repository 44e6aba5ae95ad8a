using UnityEngine;

public partial class MobileJoysticks : MySingleton<MobileJoysticks>
{
    public void Start()
    {
        StartCoroutine(UpdateVisibility());
    }

    public void UpdateVisibility(bool hideJoysticks)
    {
        // GetComponentsInChildren includes this object's own RectTransform, so hiding also
        // deactivates the root itself.
        foreach (RectTransform rect in GetComponentsInChildren<RectTransform>())
        {
            rect.gameObject.SetActive(!hideJoysticks);
        }
    }
}

using System.Collections;
using UnityEngine;

public partial class MobileJoysticks : MySingleton<MobileJoysticks>
{
    public void Start()
    {
        StartCoroutine(UpdateVisibility());
    }

    /// <summary>
    /// After the first frame, the joysticks are shown only on mobile platforms.
    /// </summary>
    public IEnumerator UpdateVisibility()
    {
        yield return null;
        UpdateVisibility(!Application.isMobilePlatform);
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

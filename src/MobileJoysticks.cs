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
        // deactivates the root itself; inactive ones are included, so showing reactivates them.
        foreach (RectTransform rect in GetComponentsInChildren<RectTransform>(true))
        {
            rect.gameObject.SetActive(!hideJoysticks);
        }
    }
}

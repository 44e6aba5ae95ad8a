using UnityEngine;

/// <summary>
/// Hover text of a UI element. On a NationLink, UpdateData sets it to the linked nation's name.
/// </summary>
public class UIHover : MonoBehaviour
{
    public string customText;

    public void UpdateData()
    {
        customText = GetComponent<NationLink>().nation.name;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen area (this object's RectTransform) over which the map takes no clicks while enabled.
/// </summary>
public class MapInteractionBlocker : MonoBehaviour
{
    static readonly List<MapInteractionBlocker> active = new List<MapInteractionBlocker>();

    public void OnEnable()
    {
        active.Add(this);
    }

    public void OnDisable()
    {
        active.Remove(this);
    }

    public static bool IsMouseOverBlocker(Vector3 screenPosition)
    {
        foreach (MapInteractionBlocker blocker in active)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(blocker.transform as RectTransform, screenPosition, null))
            {
                return true;
            }
        }
        return false;
    }
}

using UnityEngine;

public static class MyRectTransformUtility
{
    /// <summary>
    /// True when the screen point lies inside the rectangle of a UI element on a screen-space
    /// overlay canvas.
    /// </summary>
    public static bool OverlapPointsUI(RectTransform rectTransform, Vector3 screenPoint)
    {
        return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPoint, null);
    }
}

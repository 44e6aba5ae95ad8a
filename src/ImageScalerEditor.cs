using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes the map editor's preview image (a UI Image on the same object).
/// </summary>
public class ImageScalerEditor : MonoBehaviour
{
    public Image GetImage()
    {
        return GetComponent<Image>();
    }

    public void SetWidth(int width)
    {
        RectTransform rect = GetImage().rectTransform;
        rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
    }

    public void SetHeight(int height)
    {
        RectTransform rect = GetImage().rectTransform;
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
    }
}

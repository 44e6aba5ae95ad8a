/*
 * Handles the saturation/value square of a colour picker. Clicks and drags become normalised
 * coordinates sent to the ColorPickerControl, and SetPicker places the marker for a given colour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ColorPickerSVImageControl : MonoBehaviour, IDragHandler, IPointerClickHandler
{
    [SerializeField] public Image pickerImage;
    [SerializeField] public ColorPickerControl CC;

    public RectTransform rectTransform, pickerTransform;

    public void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        pickerTransform = pickerImage.GetComponent<RectTransform>();
        // The marker starts at the square's bottom-left corner (local to the centred square).
        pickerTransform.localPosition = new Vector2(-rectTransform.sizeDelta.x * 0.5f, -rectTransform.sizeDelta.y * 0.5f);
    }

    public void UpdateColor(PointerEventData eventData)
    {
        Vector2 localPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, null, out localPos);

        // The point is clamped to the rect, shifted from a centred origin to a bottom-left one,
        // then divided by the size. With width 200, local x -50 becomes 50 and then 0.25
        // saturation.
        float deltaX = rectTransform.sizeDelta.x * 0.5f;
        float deltaY = rectTransform.sizeDelta.y * 0.5f;
        if (localPos.x < -deltaX) localPos.x = -deltaX;
        else if (localPos.x > deltaX) localPos.x = deltaX;
        if (localPos.y < -deltaY) localPos.y = -deltaY;
        else if (localPos.y > deltaY) localPos.y = deltaY;

        localPos.x = localPos.x + deltaX;
        localPos.y = localPos.y + deltaY;

        float normalizedX = Mathf.Clamp01(localPos.x / rectTransform.sizeDelta.x);
        float normalizedY = Mathf.Clamp01(localPos.y / rectTransform.sizeDelta.y);

        pickerTransform.localPosition = new Vector2(localPos.x - deltaX, localPos.y - deltaY);
        CC.SetSV(normalizedX, normalizedY);
    }

    public void SetPicker(Color rgbColor)
    {
        float h, s, v;

        Color.RGBToHSV(rgbColor,out h, out s, out v);

        Vector2 localPos;

        // Hue is dropped: saturation sets x and value sets y from the centred origin, so full
        // saturation and value put the marker at the top-right corner.
        localPos.x = s;
        localPos.y = v;

        pickerTransform.localPosition = new Vector2((localPos.x - 0.5f) * rectTransform.sizeDelta.x, (localPos.y - 0.5f) * rectTransform.sizeDelta.y);
    }

    public void OnDrag(PointerEventData eventData)
    {
        UpdateColor(eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        UpdateColor(eventData);
    }
}

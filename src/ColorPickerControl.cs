/*
 * Colour picker for the selected nation. The saturation/value square (ColorPickerSVImageControl)
 * reports through SetSV; the hue comes from the colour the picker was opened with. Each pick
 * recolours the selected nation. Work queued with OnClosed runs once the picker closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerControl : MonoBehaviour
{
    [SerializeField] public Image previewImage;
    [SerializeField] public ColorPickerSVImageControl svImageControl;

    public float currentHue, currentSat, currentVal;
    public Action _onClosed;

    /// <summary>
    /// The picker is open while it is shown.
    /// </summary>
    public bool isOpen => isActiveAndEnabled;

    public void OnClosed(Action callback)
    {
        _onClosed += callback;
    }

    public void OnDisable()
    {
        Action callbacks = _onClosed;
        _onClosed = null;
        callbacks?.Invoke();
    }

    /// <summary>
    /// Shows the given colour without recolouring anything.
    /// </summary>
    public void OverrideMyColor(Color color)
    {
        Color.RGBToHSV(color, out currentHue, out currentSat, out currentVal);
        previewImage.color = color;
        svImageControl.SetPicker(color);
    }

    public void SetSV(float saturation, float value)
    {
        currentSat = saturation;
        currentVal = value;

        Color color = Color.HSVToRGB(currentHue, currentSat, currentVal);
        previewImage.color = color;

        Nation nation = Session.Instance.selectedNation;
        if (nation == null)
            return;

        nation._displayColor = color;
        Map.Instance.AddToUpdateTiles(nation.tiles);
        // Assigning again raises selectedNationChanged, so the views showing it refresh.
        Session.Instance.selectedNation = nation;
    }
}

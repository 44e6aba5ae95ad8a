/*
 * Shows the paint help text and hides itself when the drag input is performed. The text is rebuilt
 * on each paint type change, with 1 or 0 passed to the localized format according to whether
 * territory erase is on.
 */
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;

public class AreaPainterHelp : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI leftClick;

    public void OnEnable()
    {
        leftClick.text = LocalizationSystem.Localize("paintHelpButtons");

        AreaPainter.Instance.inputs.Dragging.performed += Hide;
        ActionService.paintTypeChanged += UpdateTexts;
    }

    public void UpdateTexts(AreaPainter.PaintType type) 
    {
        byte target = AreaPainter.Instance.territoryEraseOn ? (byte)1 : (byte)0;
        leftClick.text = LocalizationSystem.Localize("paintHelpButtons", target);
    }

    public void Hide(InputAction.CallbackContext ctx)
    {
        gameObject.SetActive(false);
    }

    public void OnDisable()
    {
        AreaPainter.Instance.inputs.Dragging.performed -= Hide;
        ActionService.paintTypeChanged -= UpdateTexts;
    }
}

/*
 * Side panel of the menu that shows an element's preview next to the button it belongs to.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorUIPanels : MonoBehaviour
{
    [SerializeField] public Button gamesBtn;
    [SerializeField] public RectTransform elementPanel;
    [SerializeField] public Image elementPreview;

    public void OpenPanelWithElementData(RectTransform anchor, Sprite preview)
    {
        elementPanel.gameObject.SetActive(true);
        elementPanel.anchoredPosition = new Vector2(elementPanel.anchoredPosition.x, anchor.anchoredPosition.y);
        elementPreview.sprite = preview;
    }
}

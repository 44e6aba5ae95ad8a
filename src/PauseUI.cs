/*
 * The game scene's pause menu. The menu canvas follows Session.showMenu, which Escape toggles.
 * Outer panels (opened from the menu) count as open while their CanvasGroup is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseUI : MySingleton<PauseUI>
{
    [SerializeField] public CanvasGroup _menuCanvasGroup;
    [SerializeField] public List<CanvasGroup> _outerPanels = new List<CanvasGroup>();
    [SerializeField] public GameObject _pauseControlsPanel;

    public void Update()
    {
        if (_menuCanvasGroup.gameObject.activeSelf != Session.Instance.showMenu)
            _menuCanvasGroup.gameObject.SetActive(Session.Instance.showMenu);
    }

    /// <summary>
    /// Closes the first open outer panel.
    /// </summary>
    public void CloseOuterPanel()
    {
        CanvasGroup panel = _outerPanels.Find(p => p.enabled);
        panel.enabled = false;
        panel.gameObject.SetActive(false);
    }

    public void DisablePauseControlsPanel()
    {
        _pauseControlsPanel.SetActive(false);
    }
}

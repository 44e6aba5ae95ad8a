/*
 * Plays the UI pop sound when a press on this slider is released, if playUISound is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SoundSettingSlider : MonoBehaviour, IPointerUpHandler
{
    public bool playUISound;

    public void OnPointerUp(PointerEventData eventData) {
        if (playUISound) 
            SoundManager.Instance.UI_Pop ();
    }
}

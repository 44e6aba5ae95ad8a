/*
 * On pointer down, plays the big click when bigSound is set and the normal click otherwise;
 * PlayClick lets UI events play the normal click directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSoundTrigger : MonoBehaviour, IPointerDownHandler {
    
    public bool bigSound = false;

    public void PlayClick()
    {
        SoundManager.instance.PlayClick();
    }
    
    public void OnPointerDown (PointerEventData eventData)
    {
        if (bigSound)
            SoundManager.instance.PlayClickBig();
        else
            SoundManager.instance.PlayClick();
    }
}

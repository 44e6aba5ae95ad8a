/*
 * Cycles the Image through sprites, wrapping to the first after the last, each time the timer
 * reaches switchTime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwitcher : MonoBehaviour
{
    [SerializeField]
    public List<Sprite> sprites = new List<Sprite> ();
    public float switchTime;
    public float timer;
    public int index;

    public Image image;

    public void Start() {
        image = GetComponent<Image>();
    }

    public void Update(){
        // The frame the timer reaches switchTime advances the sprite; the next frame finds it
        // above switchTime and resets it to 0.
        timer = timer > switchTime ? 0f : timer + Time.deltaTime;

        if (timer >= switchTime) {
            index = index == sprites.Count - 1 ? 0 : index + 1;
            image.sprite = sprites [index];
        }
    }
}

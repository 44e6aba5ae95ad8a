/*
 * Steps Time.timeScale through six preset speeds, starting at index 2 (x1), and shows the value as
 * "x 1". The buttons move one step, stop at either end and disable themselves there; OnDisable
 * puts timeScale back to 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpeedAdjust : MonoBehaviour
{
    [SerializeField]
    public Button slower;
    [SerializeField]
    public Button faster;

    [SerializeField]
    public TextMeshProUGUI speedText;
    public float[] speedOptions = new float[6] { .25f, .5f, 1f, 2f, 4f, 8f };

    public int optionIndex = 2;

    public void Start(){
        // Start applies the speed without storing it in Session.gameSpeed; only button presses do.
        Time.timeScale = speedOptions [optionIndex];
        speedText.text = "x " + Time.timeScale;
    }

    public void OnDisable(){
        Time.timeScale = 1;
    }
	
    /// <summary>
    /// The chosen speed is also the session's saved game speed, which closing a menu restores.
    /// </summary>
    public void SetNewGameSpeed(){
        Time.timeScale = speedOptions [optionIndex];
        Session.Instance.gameSpeed = Time.timeScale;
        speedText.text = "x " + Time.timeScale;
    }

    public void DecreaseSpeed(){
        // From index 1 this gives x0.25 and disables the slower button; at 0 it stays.
        optionIndex = optionIndex == 0 ? optionIndex : optionIndex - 1;
        slower.interactable = optionIndex != 0;
        faster.interactable = optionIndex != speedOptions.Length - 1;

        SetNewGameSpeed ();
    }

    public void IncreaseSpeed(){
        optionIndex = optionIndex == speedOptions.Length - 1 ? optionIndex :  optionIndex + 1;
        slower.interactable = optionIndex != 0;
        faster.interactable = optionIndex != speedOptions.Length - 1;

        SetNewGameSpeed ();
    }
}

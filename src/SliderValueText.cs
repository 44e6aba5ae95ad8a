/*
 * Writes the slider's value plus suffix into the assigned label at Start and on every change; a
 * value of 2 with suffix "%" shows "2%".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TextMeshProUGUI))]
public class SliderValueText : MonoBehaviour
{
    [SerializeField]
    public Slider slider;
    [SerializeField]
    public string suffix;
    public TextMeshProUGUI text;

    public void Start(){
        if (slider != null) {
            ValueChanged(slider.value);
            slider.onValueChanged.AddListener (ValueChanged);
        }
    }

    public void ValueChanged(float value) {
        text.text = value + suffix;
    }
}

/*
 * Integer stepper. The minus and plus buttons move the value by one, clamped to [minimum,
 * maximum], and the label shows the value every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NumberSelect : MonoBehaviour {
	[SerializeField] public Button minus;
	[SerializeField] public Button plus;
	[SerializeField] public TextMeshProUGUI valueText;

	public int value = 0;
	public int minimum = 0;
	public int maximum = 100;

	public void Start () {
		minus.onClick.AddListener(()=> {
			ModifyValue(-1);
		});
		plus.onClick.AddListener(()=> {
			ModifyValue(1);
		});
	}
	
	public void ModifyValue(int change)
	{
		// The minimum test runs first, so if minimum exceeds maximum, a low value is set to
		// minimum.
		value += change;
		if (value < minimum)
			value = minimum;
		else if (value > maximum)
			value = maximum;
	}

	public void Update()
	{
		valueText.text = value + "";
	}
}

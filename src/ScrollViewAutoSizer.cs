/*
 * Each frame sets this scroll view's height to its content's height clamped to [minHeight,
 * maxHeight], keeping the width. With the defaults, content 350 gives 200.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(ScrollRect))]
public class ScrollViewAutoSizer : MonoBehaviour
{
	public float minHeight = 0f;
	public float maxHeight = 200f;
	public RectTransform content;
	public RectTransform self;

	public void Start(){
		content = GetComponent<ScrollRect>().content;
		self = GetComponent<RectTransform>();
	}

	public void Update(){
		self.sizeDelta = new Vector2(self.sizeDelta.x, Mathf.Clamp(content.sizeDelta.y, minHeight, maxHeight));
	}
}

using TMPro;
using UnityEngine;

/// <summary>
/// Floating notes on the map.
/// </summary>
public class StatisticsManager : MonoBehaviour
{
    public static StatisticsManager instance;

    public float fontSize = 1f;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// World-space text at position with the given scale, rotation (Euler angles) and colour,
    /// removed after duration seconds of game time.
    /// </summary>
    public void TextPopup(string text, Vector2 position, Vector3 scale, Vector3 rotation, float duration, Color color)
    {
        TextMeshPro textObject = Utils.CreateTextMeshProObject(text, fontSize, color, TextAlignmentOptions.Center, position);
        textObject.transform.localScale = scale;
        textObject.transform.eulerAngles = rotation;
        textObject.gameObject.AddComponent<SimpleSuicide>().destroyTime = duration;
    }
}

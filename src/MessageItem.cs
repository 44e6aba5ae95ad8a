using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a list: an icon on the left, a title and a description.
/// </summary>
public class MessageItem : MonoBehaviour
{
    [SerializeField] public Image backgroundLeft;
    [SerializeField] public TextMeshProUGUI titleText;
    [SerializeField] public TextMeshProUGUI descText;
}

using UnityEngine;

/// <summary>
/// Actions panel beside the nation view.
/// </summary>
public class NationActionsView : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// Forwards UI clicks: mouseIsOverUI tells that the last click landed on the UI.
/// </summary>
public class UIButtonForward : MonoBehaviour
{
    public static UIButtonForward instance;

    public bool mouseIsOverUI;

    public void Awake()
    {
        instance = this;
    }
}

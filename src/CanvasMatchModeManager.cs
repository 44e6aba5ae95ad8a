/*
 * Sets the sibling CanvasScaler to match height when inverted and width otherwise, logging a
 * warning and doing nothing if no scaler is attached.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasMatchModeManager : MonoBehaviour
{
    [SerializeField] public bool inverted = false;

#region IMPLEMENTATION
    // Start is called before the first frame update
    public void Start()
    {
        if (GetComponent<CanvasScaler>() == null)
        {
            Debug.LogWarning(gameObject.name + ": This component needs a Canvas Scaler to be attached in order to work.", gameObject);
            return;
        }
        if (inverted)
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        else
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
    }
#endregion
}

using UnityEngine;

/// <summary>
/// Sizes the shade that covers the map's surroundings.
/// </summary>
public class ShadeOfWarScaler : MonoBehaviour
{
    public void ScaleUp(float size)
    {
        transform.localScale = new Vector3(size, size, 1);
    }
}

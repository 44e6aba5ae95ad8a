using UnityEngine;

/// <summary>
/// The camera culling masks for the map: mask is the narrower one in play, oldMask the full one a
/// screenshot renders with.
/// </summary>
public class RenderAreaLookout : MonoBehaviour
{
    public int mask = -1;
    public int oldMask = -1;
}

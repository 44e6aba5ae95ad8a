using UnityEngine;

public static class CameraExtensions
{
    /// <summary>
    /// The world point under the mouse, on the map's plane (z = 0).
    /// </summary>
    public static Vector3 GetClickPosition(this Camera camera)
    {
        Vector3 position = camera.ScreenToWorldPoint(Input.mousePosition);
        position.z = 0f;
        return position;
    }
}

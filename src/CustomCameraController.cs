using UnityEngine;

/// <summary>
/// The camera the map view is seen through (on the same object).
/// </summary>
public class CustomCameraController : MySingleton<CustomCameraController>
{
    public Camera camera;

    public override void Awake()
    {
        base.Awake();
        camera = GetComponent<Camera>();
    }
}

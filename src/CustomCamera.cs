/// <summary>
/// Zoom limits for the map tools: editing works only while the camera's orthographic size is
/// within the limit.
/// </summary>
public static class CustomCamera
{
    public static float cameraZoomEditorLimit = 200f;
    public static float cameraZoomAreaPaintLimit = 100f;

    public static bool IsCameraZoomLimit(float orthographicSize, float limit)
    {
        return orthographicSize <= limit;
    }
}

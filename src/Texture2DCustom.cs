using UnityEngine;

public static class Texture2DCustom
{
    /// <summary>
    /// Reads the render texture's pixels into a new readable texture of the same size.
    /// </summary>
    public static Texture2D ToTexture2D(RenderTexture renderTexture)
    {
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTexture;
        Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBAFloat, false);
        texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture.Apply();
        RenderTexture.active = previous;
        return texture;
    }
}

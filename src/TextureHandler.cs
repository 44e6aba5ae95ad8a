using UnityEngine;

/// <summary>
/// Hands out sprites of the UI sheet by name.
/// </summary>
public class TextureHandler : MySingleton<TextureHandler>
{
    /// <summary>
    /// The sheet's sprites, in UISPRITE order.
    /// </summary>
    [SerializeField] public Sprite[] spriteSheet;

    public Sprite GetSpriteFromSheet(UISPRITE sprite)
    {
        return spriteSheet[(int)sprite];
    }
}

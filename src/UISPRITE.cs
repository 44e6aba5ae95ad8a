/// <summary>
/// Sprites of the UI sheet; the value is the sprite's index in TextureHandler's sheet.
/// </summary>
public enum UISPRITE
{
    CHECKMARK,
    SMALL_X
}

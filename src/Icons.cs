using UnityEngine;

/// <summary>
/// Flags for nations and alliances. No flag art exists, so every flag is the same blank white
/// placeholder sprite.
/// </summary>
public static class Icons
{
    public const int FLAG_WIDTH = 24;
    public const int FLAG_HEIGHT = 16;

    static Sprite blankFlag;

    public static Sprite GetNationFlag(Nation nation)
    {
        return GetBlankFlag();
    }

    public static Sprite GetAllianceFlag(Alliance alliance)
    {
        return GetBlankFlag();
    }

    static Sprite GetBlankFlag()
    {
        if (blankFlag == null)
        {
            Texture2D texture = new Texture2D(FLAG_WIDTH, FLAG_HEIGHT);
            Color[] pixels = new Color[FLAG_WIDTH * FLAG_HEIGHT];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = Color.white;
            texture.SetPixels(pixels);
            texture.Apply();
            blankFlag = Sprite.Create(texture, new Rect(0, 0, FLAG_WIDTH, FLAG_HEIGHT), new Vector2(0.5f, 0.5f));
        }
        return blankFlag;
    }
}

using UnityEngine;

/// <summary>
/// The colours of a terrain image (ScenarioGenerator.terrainMap).
/// </summary>
public static class Colors
{
    public static readonly Color water = new Color(0f, 128f / 255f, 1f);
    public static readonly Color lake = new Color(0f, 64f / 255f, 1f);
    public static readonly Color wasteland = new Color(0f, 0f, 0f);
    public static readonly Color impassable = new Color(64f / 255f, 64f / 255f, 64f / 255f);
}

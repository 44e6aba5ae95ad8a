using UnityEngine;

/// <summary>
/// Base colours the editor scales by a terrain's grey level.
/// </summary>
public static class SimpleColor
{
    public static readonly Color white = Color.white;
}

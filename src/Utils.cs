/*
 * Static helpers used across the client: debug logging, small random picks, factories for
 * world-space and UI text objects, quad mesh array builders, and conversion from mouse position to
 * world position. The mesh helpers work as a pair. CreateEmptyMeshArrays sizes the arrays at four
 * vertices, four UVs and six triangle indices per quad, and AddToMeshArrays fills one quad slot by
 * its index.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Utils
{
    /// <summary>
    /// Each object and each separator goes out as its own Debug.Log entry, followed by a newline
    /// entry. Log(",", a, b) logs a, ",", b, then "\n".
    /// </summary>
    public static void Log(string separator, params object[] objects)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            if (i > 0) { Debug.Log(separator); }
            Debug.Log(objects[i]);
        }
        Debug.Log("" + "\n");
    }

    public static void DoNothing() { } //for buttons

    /// <summary>
    /// Wraps with modulo back to min, so currentIndex 4 with max 5 gives 0, and 2 gives 3.
    /// </summary>
    public static int IncreaseIndexLoop(int currentIndex, int max, int min = 0)
    {
        return min + (currentIndex + 1 - min) % (max - min);
    }

    public static int RandomOne()
    {
        // Integer Range excludes 2, so the roll is 0 or 1, and -1 and 1 are equally likely.
        return UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
    }

    public static Vector3 GetRandomDir()
    {
        // Takes a point in the square from -1 to 1 on both axes and scales it to length 1.
        return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
    }

    /// <summary>
    /// Picks one of the four diagonals. The result is not normalized, so its length is √2.
    /// </summary>
    public static Vector3 GetRandom4Dir()
    {
        switch (UnityEngine.Random.Range(0, 4))
        {
            default:
            case 0: return new Vector3(+1, -1);
            case 1: return new Vector3(-1, -1);
            case 2: return new Vector3(-1, +1);
            case 3: return new Vector3(+1, +1);
        }
    }

    /// <summary>
    /// The new object goes under parent, or the scene root when parent is null. SetParent with
    /// false keeps the local values, so position is relative to the parent. fontSize is cut to an
    /// int, and characterSize is always 0.5.
    /// </summary>
    public static TextMesh CreateTextObject(string text, float fontSize, Color fontColor = default, TextAnchor anchor = TextAnchor.LowerLeft, Transform parent = null, Vector3 position = default)
    {
        GameObject gameObject = new GameObject("Text", typeof(TextMesh));
        Transform transform = gameObject.transform;
        transform.SetParent(parent, false);
        transform.localPosition = position;
        
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        textMesh.anchor = anchor;
        textMesh.text = text;
        textMesh.fontSize = (int)fontSize;
        textMesh.color = fontColor;
        textMesh.characterSize = 0.5f;
        return textMesh;
    }

    /// <summary>
    /// World-space TextMeshPro text. The UI variant below differs only in its component type,
    /// TextMeshProUGUI, which renders under a Canvas.
    /// </summary>
    public static TextMeshPro CreateTextMeshProObject(string text, float fontSize, Color fontColor, TextAlignmentOptions alignment, Vector3 position, Transform parent = null)
    {
        GameObject gameObject = new GameObject("Text", typeof(TextMeshPro));
        Transform transform = gameObject.GetComponent<Transform>();
        transform.SetParent(parent, false);
        transform.localPosition = position;
        
        TextMeshPro textObject = gameObject.GetComponent<TextMeshPro>();        
        textObject.SetText(text);
        textObject.fontSize = fontSize;
        textObject.color = fontColor;
        textObject.alignment = alignment;
        
        return textObject;
    }

    public static TextMeshProUGUI CreateTextMeshProUIObject(string text, float fontSize, Color fontColor, TextAlignmentOptions alignment, Vector3 position, Transform parent = null)
    {
        GameObject gameObject = new GameObject("Text", typeof(TextMeshProUGUI));
        Transform transform = gameObject.GetComponent<Transform>();
        transform.SetParent(parent, false);
        transform.localPosition = position;

        TextMeshProUGUI textObject = gameObject.GetComponent<TextMeshProUGUI>();
        textObject.SetText(text);
        textObject.fontSize = fontSize;
        textObject.color = fontColor;
        textObject.alignment = alignment;

        return textObject;
    }

    /// <summary>
    /// Three quads give 12 vertices, 12 UVs and 18 triangle indices.
    /// </summary>
    public static void CreateEmptyMeshArrays(int quadCount, out Vector3[] vertices, out Vector2[] uvs, out int[] triangles)
    {
        vertices = new Vector3[4 * quadCount];
        uvs = new Vector2[4 * quadCount];
        triangles = new int[6 * quadCount];
    }

    /// <summary>
    /// Fills quad number index: index 2 writes vertices 8 to 11 and triangle slots 12 to 17.
    /// Corners are centred on position in the order bottom-left, top-left, top-right, bottom-right.
    /// Triangles (0,1,3) and (1,2,3) wind clockwise when seen with x right and y up. With
    /// updateVertices false, only UVs and triangles are rewritten, so the quad keeps its place and
    /// gets new texture coordinates.
    /// </summary>
    public static void AddToMeshArrays(Vector3[] vertices, Vector2[] uvs, int[] triangles, int index, Vector3 position, Vector3 quadSize, Vector2 uv00, Vector2 uv11, bool updateVertices = true)
    {
        int vIndex = index * 4;
        int tIndex = index * 6;
        
        if (updateVertices)
        {
            vertices[vIndex + 0] = position + new Vector3(0 - quadSize.x / 2f, -quadSize.y / 2f);
            vertices[vIndex + 1] = position + new Vector3(0 - quadSize.x / 2f, +quadSize.y / 2f);
            vertices[vIndex + 2] = position + new Vector3(+quadSize.x / 2f, +quadSize.y / 2f);
            vertices[vIndex + 3] = position + new Vector3(+quadSize.x / 2f, -quadSize.y / 2f);
        }
       
        uvs[vIndex + 0] = new Vector2(uv00.x, uv00.y);
        uvs[vIndex + 1] = new Vector2(uv00.x, uv11.y);
        uvs[vIndex + 2] = new Vector2(uv11.x, uv11.y);
        uvs[vIndex + 3] = new Vector2(uv11.x, uv00.y);

        triangles[tIndex + 0] = vIndex + 0;
        triangles[tIndex + 1] = vIndex + 1;
        triangles[tIndex + 2] = vIndex + 3;
        triangles[tIndex + 3] = vIndex + 1;
        triangles[tIndex + 4] = vIndex + 2;
        triangles[tIndex + 5] = vIndex + 3;
    }

    public static Vector3 GetMouseWorldPosition()
    {
        Vector3 mouseScreen = Input.mousePosition;
        // z becomes the camera's distance to the z = 0 plane for a camera on the negative side, so
        // the point lands on that plane. A camera at z = -10 gives z = 10.
        mouseScreen.z = -Camera.main.transform.position.z;
        return Camera.main.ScreenToWorldPoint(mouseScreen);
    }

    public static Vector3 GetMouseWorldPositionWithZ()
    {
        return GetMouseWorldPositionWithZ(Input.mousePosition, Camera.main);
    }

    public static Vector3 GetMouseWorldPositionWithZ(Camera worldCamera)
    {
        return GetMouseWorldPositionWithZ(Input.mousePosition, worldCamera);
    }

    /// <summary>
    /// The screen z passes through unchanged. Input.mousePosition has z 0, so the result sits at
    /// the camera's own depth, with x and y right for an orthographic camera.
    /// </summary>
    public static Vector3 GetMouseWorldPositionWithZ(Vector3 screenPosition, Camera worldCamera)
    {
        return worldCamera.ScreenToWorldPoint(screenPosition);
    }

    /// <summary>
    /// Manhattan distance: (1,2) to (4,0) gives 3 + 2 = 5, returned as a float.
    /// </summary>
    public static float DistanceSimple(Vector2Int a, Vector2Int b)
    {
        Vector2Int vector = a - b;
        return Mathf.Abs(vector.x) + Mathf.Abs(vector.y);
    }
}

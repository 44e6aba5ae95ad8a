using UnityEngine;

/// <summary>
/// Builds the flat mesh the map and the editor draw their grid texture on.
/// </summary>
public static class MapMesh
{
    /// <summary>
    /// One quad from (0,0) to (width,height) in local space, uvs 0..1, so a width x height texture
    /// puts one pixel on each cell.
    /// </summary>
    public static Mesh CreateMesh(int width, int height)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[]
        {
            new Vector3(0, 0, 0),
            new Vector3(0, height, 0),
            new Vector3(width, height, 0),
            new Vector3(width, 0, 0)
        };
        mesh.uv = new Vector2[]
        {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(1, 0)
        };
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        return mesh;
    }
}

/*
 * Builds a two-triangle quad mesh with full-texture UVs and can later point its UVs at a
 * sub-rectangle of the texture.
 */
using UnityEngine;

public static class MeshToolbox
{
    public static Mesh CreatePlaneMesh(float width, float height)
    {
        return CreatePlaneMesh(width, height, 0f, 0f);
    }

    public static Mesh CreatePlaneMesh(float width, float height, float offsetX, float offsetY)
    {
        Mesh mesh = new Mesh();

        // The plane's lower-left corner sits at (offsetX, offsetY) and it extends by (width, height)
        // in the XY plane. The UV array below follows this vertex order.
        Vector3[] vertices = new Vector3[] 
        {
            new Vector3(offsetX + width, offsetY + height, 0f),
            new Vector3(offsetX + width, offsetY, 0f),
            new Vector3(offsetX, offsetY + height, 0f),
            new Vector3(offsetX, offsetY, 0f),
        };

        Vector2[] uv = new Vector2[] 
        {
            new Vector2(1, 1),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(0, 0)
        };
        
        // Both triangles share the diagonal from vertex 1 to vertex 2; their index order sets the
        // winding and so which side faces the camera.
        int[] triangles = new int[] 
        {
            0, 1, 2,
            2, 1, 3
        };
        
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        // Normals are computed after the triangles are assigned, since they are derived from them.
        mesh.RecalculateNormals();
        
        return mesh;
    }
    
    public static void RemapPlane(Mesh mesh, float minX, float minY, float maxX, float maxY)
    {
        // Follows CreatePlaneMesh's vertex order; minX 0.5, maxX 1, minY 0, maxY 1 shows the right
        // half of the texture, and positions stay unchanged.
        Vector2[] uv = new Vector2[] 
        {
            new Vector2(maxX, maxY),
            new Vector2(maxX, minY),
            new Vector2(minX, maxY),
            new Vector2(minX, minY)
        };
        mesh.uv = uv;
    }
}

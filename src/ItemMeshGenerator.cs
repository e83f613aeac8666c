using UnityEngine;

/// <summary>
/// Builds the meshes of held items: a flat plane from the item's icon, or a block.
/// </summary>
public class ItemMeshGenerator
{
    public enum PlaneType
    {
        Small,
    }

    // the item atlas holds 16 x 16 icons, index 0 at the bottom left
    private const int ITEM_ATLAS_TILES = 16;
    // edge length of the held plane and of the held block
    private const float SMALL_PLANE_SIZE = 0.5f;
    private const float BLOCK_SIZE = 0.4f;

    // the cube's corners: 0..3 the bottom (y -), 4..7 the top (y +), each counter-clockwise from (-x, -z)
    private static readonly Vector3[] corners =
    {
        new Vector3(-1, -1, -1), new Vector3(1, -1, -1), new Vector3(1, -1, 1), new Vector3(-1, -1, 1),
        new Vector3(-1, 1, -1), new Vector3(1, 1, -1), new Vector3(1, 1, 1), new Vector3(-1, 1, 1)
    };
    // the corners of each face, seen from outside: bottom left, top left, top right, bottom right; top, bottom, then four sides
    private static readonly int[,] faces =
    {
        { 4, 7, 6, 5 }, { 3, 0, 1, 2 }, { 0, 4, 5, 1 }, { 1, 5, 6, 2 }, { 2, 6, 7, 3 }, { 3, 7, 4, 0 }
    };

    public ItemMeshGenerator()
    {
    }

    /// <summary>
    /// a square showing the item's icon, seen from both sides
    /// </summary>
    public void GenPlaneMesh(int itemId, MeshFilter meshFilter, PlaneType planeType)
    {
        int index = MonoInstance<ItemMaterialHolder>.instance.itemUVIndex[itemId];
        float tile = 1f / ITEM_ATLAS_TILES;
        // Index 37 is column 37 % 16 = 5 and row 37 / 16 = 2, giving the rect (0.3125, 0.125,
        // 0.0625, 0.0625). Only non-negative indices give an atlas tile.
        Rect uv = new Rect((index % ITEM_ATLAS_TILES) * tile, (index / ITEM_ATLAS_TILES) * tile, tile, tile);
        float h = SMALL_PLANE_SIZE * 0.5f;
        Mesh mesh = NewMesh(meshFilter);
        mesh.vertices = new Vector3[] { new Vector3(-h, -h, 0), new Vector3(-h, h, 0), new Vector3(h, h, 0), new Vector3(h, -h, 0) };
        mesh.uv = QuadUV(uv);
        // The second pair repeats the square with reversed winding, so it shows from both sides.
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3, 0, 2, 1, 0, 3, 2 };
    }

    /// <summary>
    /// a small cube with the block's top, side and bottom textures; nothing for a block without a texture
    /// </summary>
    public void GenBlockMesh(BlockType blockType, MeshFilter meshFilter)
    {
        // The mesh is cleared before the texture check, so a block without material leaves an
        // empty mesh, not the previous item.
        Mesh mesh = NewMesh(meshFilter);
        BlockMaterial material = BlockMaterialHolder.blockMaterials[(int)blockType];
        if (material == null)
        {
            return;
        }
        // Each face has 4 vertices of its own, not shared, so each face can carry its own uvs.
        Vector3[] vertices = new Vector3[24];
        Vector2[] uvs = new Vector2[24];
        int[] triangles = new int[36];
        for (int f = 0; f < 6; f++)
        {
            // uv 0 the top, 1 the sides, 2 the bottom (fewer uvs: the last one)
            int uvIndex = Mathf.Min(f == 0 ? 0 : (f == 1 ? 2 : 1), material.uvs.Length - 1);
            // Face 0 is the top and face 1 the bottom. With one uv every face uses it; with two,
            // the bottom uses the side uv.
            Vector2[] quad = QuadUV(material.uvs[uvIndex]);
            for (int i = 0; i < 4; i++)
            {
                // The ±1 corners scaled by half of BLOCK_SIZE give a 0.4-wide cube.
                vertices[f * 4 + i] = corners[faces[f, i]] * (BLOCK_SIZE * 0.5f);
                uvs[f * 4 + i] = quad[i];
            }
            int[] order = { 0, 1, 2, 0, 2, 3 };
            for (int i = 0; i < 6; i++)
            {
                triangles[f * 6 + i] = f * 4 + order[i];
            }
        }
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
    }

    // the filter's mesh, emptied (a new one the first time)
    private static Mesh NewMesh(MeshFilter meshFilter)
    {
        if (meshFilter.mesh == null)
        {
            meshFilter.mesh = new Mesh();
        }
        // Cleared before new vertices are set, so old triangles never index past a shorter vertex
        // array.
        meshFilter.mesh.Clear();
        return meshFilter.mesh;
    }

    // a rect's corners in the order bottom left, top left, top right, bottom right
    private static Vector2[] QuadUV(Rect r)
    {
        return new Vector2[] { new Vector2(r.x, r.y), new Vector2(r.x, r.y + r.height), new Vector2(r.x + r.width, r.y + r.height), new Vector2(r.x + r.width, r.y) };
    }
}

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

    public ItemMeshGenerator()
    {
    }

    public void GenPlaneMesh(int itemId, MeshFilter meshFilter, PlaneType planeType)
    {
        throw new System.NotImplementedException("item meshes: the flat item plane");
    }

    public void GenBlockMesh(BlockType blockType, MeshFilter meshFilter)
    {
        throw new System.NotImplementedException("item meshes: the held block");
    }
}

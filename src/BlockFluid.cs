using UnityEngine;

/// <summary>
/// a flowing fluid (water or lava): knows which way it flows
/// </summary>
public class BlockFluid : Block
{
    public BlockFluid(BlockType type, BlockSoundMaterial material) : base(type, material)
    {
    }

    /// <summary>
    /// the horizontal flow at (x, y, z), world coordinates; MeshGenerator puts it in the UVs of the fluid surface, Entity subtracts it from its velocity
    /// </summary>
    public Vector3 GetFlowDirection(Map map, int x, int y, int z)
    {
        throw new System.NotImplementedException("fluid flow direction (BlockFluid.GetFlowDirection)");
    }
}

/// <summary>
/// the fire block: decides where fire can burn, which MeshGenerator.AddFire uses to shape the flames
/// </summary>
public class BlockFire : Block
{
    public BlockFire(BlockType type, BlockSoundMaterial material) : base(type, material)
    {
    }

    /// <summary>
    /// whether the block at (x, y, z), world coordinates, is solid ground that fire can stand on
    /// </summary>
    public bool DoesBlockHaveSolidTopSurface(Map map, int x, int y, int z)
    {
        throw new System.NotImplementedException("fire rules (BlockFire.DoesBlockHaveSolidTopSurface)");
    }

    /// <summary>
    /// whether the block at (x, y, z), world coordinates, burns
    /// </summary>
    public bool CanBlockCatchFire(Map map, int x, int y, int z)
    {
        throw new System.NotImplementedException("fire rules (BlockFire.CanBlockCatchFire)");
    }
}

/// <summary>
/// the fire block: decides where fire can burn, which MeshGenerator.AddFire uses to shape the flames
/// </summary>
public class BlockFire : Block
{
    public BlockFire(BlockType type, BlockSoundMaterial material) : base(type, material)
    {
    }

    /// <summary>
    /// whether the block at (x, y, z), world coordinates, is solid ground that fire can stand on: an opaque cube
    /// </summary>
    public bool DoesBlockHaveSolidTopSurface(Map map, int x, int y, int z)
    {
        Block block = map.GetBlock(x, y, z);
        return block != null && block.RenderAsNormalBlock();
    }

    /// <summary>
    /// whether the block at (x, y, z), world coordinates, burns: wooden and plant blocks
    /// </summary>
    public bool CanBlockCatchFire(Map map, int x, int y, int z)
    {
        Block block = map.GetBlock(x, y, z);
        return block != null && (block.material == BlockSoundMaterial.Wood || block.material == BlockSoundMaterial.Plant);
    }

    public override void GenBlockMesh(MeshGenerator mg, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        mg.AddFire(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
    }
}

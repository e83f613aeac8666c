/// <summary>
/// furniture drawn as small boxes: table, chair, clock, photo, stairs and the beds (head and feet halves)
/// </summary>
public class BlockFurniture : Block
{
    public BlockFurniture(BlockType type, BlockSoundMaterial material) : base(type, material)
    {
    }

    /// <summary>
    /// a tap on a bed sleeps through the night
    /// </summary>
    public override bool OnHit(AABB hitAABB)
    {
        switch (type)
        {
        case BlockType.BedHead:
        case BlockType.BedFeet:
        case BlockType.Furinature6:
        case BlockType.Furinature7:
        case BlockType.Furinature8:
        case BlockType.Furinature9:
            MonoInstance<World>.instance.SkipNight();
            return true;
        default:
            return false;
        }
    }

    public override void GenBlockMesh(MeshGenerator mg, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        switch (type)
        {
        case BlockType.Table:
            mg.AddTable(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.Chair:
            mg.AddChair(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.Clock:
            mg.AddClock(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.Photo:
            // metadata 1..4: the wall it hangs on
            mg.AddPhoto(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.Stairs:
            // metadata 1..4: where the upper half sits
            mg.AddStairs(chunk, blockX, blockY, blockZ, x, y, z, blockLight, type);
            break;
        default:
            // beds; metadata 1..4: the direction of the head from the feet
            mg.AddBed(chunk, type, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        }
    }
}

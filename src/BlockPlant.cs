/// <summary>
/// plants and other sprites of atlas 0: crossed planes, the wheat grid, vines on the walls, the flat lily pad
/// </summary>
public class BlockPlant : Block
{
    public BlockPlant(BlockType type, BlockSoundMaterial material) : base(type, material)
    {
    }

    public override void GenBlockMesh(MeshGenerator mg, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        switch (type)
        {
        case BlockType.Wheat:
            mg.AddWheat(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.Vine:
            mg.AddVine(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.WaterLilyPad:
            // floats on the water surface, which lies 0.2 below this cell
            mg.AddPlane(chunk, blockX, blockY, blockZ, x, y, z, type, -0.19f, true, blockLight);
            break;
        case BlockType.Sugarbeet:
        case BlockType.BerryTree:
            // the growth stage in the metadata picks the sprite
            mg.AddCrossFace(chunk, type, blockX, blockY, blockZ, x, y, z, blockLight, chunk.GetBlockMetaData(x, y, z));
            break;
        default:
            mg.AddCrossFace(chunk, type, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        }
    }
}

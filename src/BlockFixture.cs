/// <summary>
/// the thin parts of a building: doors, fences and gates, ladders, torches, glass panes and the snow layer
/// </summary>
public class BlockFixture : Block
{
    // the snow layer's height in the cell
    private const float SNOW_HEIGHT = 0.125f;

    public BlockFixture(BlockType type, BlockSoundMaterial material) : base(type, material)
    {
    }

    public override void GenBlockMesh(MeshGenerator mg, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        switch (type)
        {
        case BlockType.Fence:
            int connections = FenceConnections(map, blockX, blockY, blockZ);
            if (chunk.GetBlockMetaData(x, y, z) != connections)
            {
                chunk.SetBlockMetaData(x, y, z, connections);
            }
            mg.AddFence(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.FenceGate:
            mg.AddFenceGate(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.Ladder:
            mg.AddLadder(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.Torch:
            mg.AddTorch(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.Glass:
            mg.AddGlass(chunk, blockX, blockY, blockZ, x, y, z, blockLight, type);
            break;
        case BlockType.Snow:
            mg.AddVarHeightCube(chunk, blockX, blockY, blockZ, x, y, z, type, SNOW_HEIGHT, blockLight);
            break;
        default:
            // the four door halves; metadata 1..4 closed on a side, 5..8 open
            mg.AddDoor(chunk, type, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        }
    }

    /// <summary>
    /// a tap takes a torch off the wall, as if dug
    /// </summary>
    public override bool OnHit(AABB hitAABB)
    {
        if (type != BlockType.Torch)
        {
            return false;
        }
        MonoInstance<World>.instance.blockRemover.DigOut((Vector3i)hitAABB.center);
        return true;
    }

    // the fence's bars as MeshGenerator.AddFence reads them: 1 toward -x, 2 +z, 4 +x, 8 -z, to fences, gates and cubes
    private static int FenceConnections(Map map, int x, int y, int z)
    {
        int connections = 0;
        if (ConnectsFence(map.GetBlock(x - 1, y, z)))
        {
            connections |= 1;
        }
        if (ConnectsFence(map.GetBlock(x, y, z + 1)))
        {
            connections |= 2;
        }
        if (ConnectsFence(map.GetBlock(x + 1, y, z)))
        {
            connections |= 4;
        }
        if (ConnectsFence(map.GetBlock(x, y, z - 1)))
        {
            connections |= 8;
        }
        return connections;
    }

    private static bool ConnectsFence(Block block)
    {
        return block != null && (block.type == BlockType.Fence || block.type == BlockType.FenceGate || block.RenderAsNormalBlock());
    }
}

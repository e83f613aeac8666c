using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// builds the starting base camp around the player, once per world
/// </summary>
public class BaseCampGenerator : IBaseCampGenerator
{
    // the chunks the base camp changed, to be saved; empty until GenerateBuildings runs
    public List<Chunk> populatedChunks = new List<Chunk>();

    private Map map;
    private int seed;

    public BaseCampGenerator(Map map, int seed)
    {
        this.map = map;
        this.seed = seed;
    }

    /// <summary>
    /// playerPos in world coordinates
    /// </summary>
    public void GenerateBuildings(Vector3 playerPos)
    {
        int x = MathHelper.FastFloor(playerPos.x);
        int z = MathHelper.FastFloor(playerPos.z);
        // the seed picks the side of the player the camp stands on; its front faces the player
        int side = new System.Random(seed).Next(4);
        Vector3i d = Vector3i.Directions[side];
        // the camp centre is 3 blocks out along d, so its 3 x 3 floor covers 2 to 4 blocks from
        // the player and the player's own column is left untouched
        int bx = x + 3 * d.x;
        int bz = z + 3 * d.z;
        // front face metadata (as MeshGenerator reads it): 1 faces +z, 2 -z, 3 +x, 4 -x
        int[] facing = { 2, 1, 4, 3 };
        GenerateBuilding(bx, GetGroundHeight(bx, bz), bz, facing[side]);
        // the player starts, and respawns, standing on the ground beside the camp, not falling from the spawn height
        World world = MonoInstance<World>.instance;
        world.worldPlayerSpawnPosition.y = GetGroundHeight(x, z);
        world.player.Transport(new Vector3(playerPos.x - world.centerAxis.x, world.worldPlayerSpawnPosition.y, playerPos.z - world.centerAxis.z));
        // the world's portal to the dungeons, in the ground on the player's other side
        int px = x - 3 * d.x;
        int pz = z - 3 * d.z;
        world.portalController.CreatePortal(px, GetGroundHeight(px, pz) - 1, pz);
        // CreatePortal cannot call the private Set, so the chunks of the 3 x 3 columns around the
        // portal are added to populatedChunks here
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dz = -1; dz <= 1; dz++)
            {
                AddChunk(px + dx, pz + dz);
            }
        }
    }

    /// <summary>
    /// a camp standing on the ground at world (blockX, blockY, blockZ): a 3 x 3 plank floor cleared above, a crafting table
    /// and a chest whose fronts face metaData's way, and two torches behind them; answers the chunk of its centre
    /// </summary>
    public Chunk GenerateBuilding(int blockX, int blockY, int blockZ, int metaData)
    {
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dz = -1; dz <= 1; dz++)
            {
                int x = blockX + dx;
                int z = blockZ + dz;
                // fill a dip under the floor, clear the room above it
                for (int y = blockY - 2; y > 0 && !map.GetBlock(x, y, z).RenderAsNormalBlock(); y--)
                {
                    Set(x, y, z, BlockType.Dirt, 0);
                }
                Set(x, blockY - 1, z, BlockType.WoodPlank, 0);
                for (int y = blockY; y < blockY + 3; y++)
                {
                    Set(x, y, z, BlockType.Air, 0);
                }
            }
        }
        // side by side across the facing, torches on the far side
        int sx = metaData > 2 ? 0 : 1;
        int sz = 1 - sx;
        int back = metaData == 1 || metaData == 3 ? -1 : 1;
        Set(blockX - sx, blockY, blockZ - sz, BlockType.CraftingTable, metaData);
        Set(blockX + sx, blockY, blockZ + sz, BlockType.Chest, metaData);
        Set(blockX - sx + back * sz, blockY, blockZ - sz + back * sx, BlockType.Torch, 0);
        Set(blockX + sx + back * sz, blockY, blockZ + sz + back * sx, BlockType.Torch, 0);
        // >> 4 floors negative columns too, so with 16-wide chunks x = -1 lands in chunk -1, not 0
        return map.GetChunk(blockX >> 4, blockZ >> 4);
    }

    // the first y above the ground of world column (x, z): a tree's leaves and trunk, and the air under its leaves, are not ground
    private int GetGroundHeight(int x, int z)
    {
        int y = map.GetPrecipitationHeight(x, z);
        BlockType type = map.GetBlockType(x, y - 1, z);
        // y > 0 stops the walk at the world's bottom; a column of only leaves, wood and air
        // answers 0
        while (y > 0 && (type == BlockType.Leaves || type == BlockType.Wood || type == BlockType.Air))
        {
            y--;
            type = map.GetBlockType(x, y - 1, z);
        }
        return y;
    }

    private void Set(int x, int y, int z, BlockType type, int metaData)
    {
        map.SetBlockType(x, y, z, type);
        map.SetBlockMetaData(x, y, z, metaData);
        AddChunk(x, z);
    }

    // the chunk of world column (x, z) is saved with the camp
    private void AddChunk(int x, int z)
    {
        Chunk chunk = map.GetChunk(x >> 4, z >> 4);
        // a null chunk is skipped, so blocks written there go unlisted; Contains keeps each chunk
        // listed once
        if (chunk != null && !populatedChunks.Contains(chunk))
        {
            populatedChunks.Add(chunk);
        }
    }
}

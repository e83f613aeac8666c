using UnityEngine;

/// <summary>
/// plain trees on grass land: a trunk of wood and a crown of leaves, written through the map
/// </summary>
public class TreeGenerator : DecorationGenerator, ITreeGenerator
{
    private const int TRUNK_HEIGHT = 5;

    private Map map;

    public TreeGenerator(Map map)
    {
        this.map = map;
    }

    /// <summary>
    /// a few tries in forests, one elsewhere; columns away from the chunk's edges keep the crown inside it
    /// </summary>
    public override void Decorate(Chunk chunk, System.Random rand)
    {
        int tries = chunk.GetBiomeAt(8, 8) == MyTerrainGenMethod.FOREST ? 4 : 1;
        for (int i = 0; i < tries; i++)
        {
            int x = (chunk.chunkX << 4) + 2 + rand.Next(12);
            int z = (chunk.chunkZ << 4) + 2 + rand.Next(12);
            Generate(x, map.GetPrecipitationHeight(x, z), z);
        }
    }

    /// <summary>
    /// a tree standing at world (x, y, z), y the air cell above the ground; false when the ground is not grass land
    /// </summary>
    public bool Generate(int x, int y, int z)
    {
        if (map.GetBlockType(x, y - 1, z) != BlockType.GrassLand || y + TRUNK_HEIGHT + 2 >= map.maxHeight)
        {
            return false;
        }
        map.SetBlockType(x, y - 1, z, BlockType.Dirt);
        for (int i = 0; i < TRUNK_HEIGHT; i++)
        {
            map.SetBlockType(x, y + i, z, BlockType.Wood);
        }
        for (int dy = 3; dy <= TRUNK_HEIGHT + 1; dy++)
        {
            int r = dy < TRUNK_HEIGHT ? 2 : 1;
            for (int dx = -r; dx <= r; dx++)
            {
                for (int dz = -r; dz <= r; dz++)
                {
                    // round the corners off
                    if (Mathf.Abs(dx) == r && Mathf.Abs(dz) == r)
                    {
                        continue;
                    }
                    if (map.GetBlockType(x + dx, y + dy, z + dz) == BlockType.Air)
                    {
                        map.SetBlockType(x + dx, y + dy, z + dz, BlockType.Leaves);
                    }
                }
            }
        }
        return true;
    }
}

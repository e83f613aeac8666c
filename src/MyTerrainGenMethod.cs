using UnityEngine;

/// <summary>
/// the game's terrain: noise-based blocks from the world seed, and decorations (trees, houses)
/// </summary>
public class MyTerrainGenMethod : ITerrainGenerationMethod
{
    public const int BASE_HEIGHT = 64;
    public const int WATER_LEVEL = 60;
    public const int SNOW_LEVEL = 76;
    // the top of the boss stage's flat floor
    public const int ARENA_HEIGHT = 32;

    // indices into Biome.biomeList
    public const int PLAINS = 0;
    public const int FOREST = 1;
    public const int COLD = 2;

    private static readonly BlockType[] arenaTops = { BlockType.GrassLand, BlockType.Sand, BlockType.SolidSnow };

    private int seed;

    // Perlin permutation from the seed; read-only after construction, so threads may share it
    private int[] perm = new int[512];

    private HouseGenerator house = new HouseGenerator(3, 4, 30);

    public MyTerrainGenMethod(int seed)
    {
        this.seed = seed;
        System.Random rand = new System.Random(seed);
        int[] p = new int[256];
        for (int i = 0; i < 256; i++)
        {
            p[i] = i;
        }
        for (int i = 255; i > 0; i--)
        {
            int j = rand.Next(i + 1);
            int t = p[i];
            p[i] = p[j];
            p[j] = t;
        }
        for (int i = 0; i < 512; i++)
        {
            perm[i] = p[i & 255];
        }

        Biome.biomeList = new Biome[]
        {
            new Biome { grassColor = new Color(0.55f, 0.8f, 0.35f), foliageColor = new Color(0.45f, 0.7f, 0.3f) },
            new Biome { grassColor = new Color(0.4f, 0.7f, 0.3f), foliageColor = new Color(0.3f, 0.6f, 0.2f) },
            new Biome { grassColor = new Color(0.5f, 0.7f, 0.6f), foliageColor = new Color(0.4f, 0.6f, 0.5f) },
        };
    }

    /// <summary>
    /// noiseBlockOffset shifts the block coordinates the noise is read at
    /// </summary>
    public void GenerateTerrain(Map worldData, Chunk chunk, int noiseBlockOffset)
    {
        World world = MonoInstance<World>.instance;
        for (int x = 0; x < 16; x++)
        {
            for (int z = 0; z < 16; z++)
            {
                if (world.isInBossStage)
                {
                    // a flat arena; its ground changes with each visit
                    int kind = world.bossStageSeed % arenaTops.Length;
                    FillColumn(chunk, x, z, ARENA_HEIGHT, BlockType.Dirt, arenaTops[kind]);
                    chunk.SetBiomeAt(x, z, kind == 2 ? COLD : PLAINS);
                    continue;
                }

                int blockX = (chunk.chunkX << 4) + x + noiseBlockOffset;
                int blockZ = (chunk.chunkZ << 4) + z + noiseBlockOffset;
                int height = GetHeight(blockX, blockZ);
                if (height <= WATER_LEVEL + 1)
                {
                    // beaches and sea floor
                    FillColumn(chunk, x, z, height, BlockType.Sand, BlockType.Sand);
                }
                else
                {
                    FillColumn(chunk, x, z, height, BlockType.Dirt, BlockType.GrassLand);
                }
                for (int y = height + 1; y <= WATER_LEVEL; y++)
                {
                    chunk.SetBlockType(x, y, z, BlockType.Water);
                }

                int biome = PLAINS;
                if (height >= SNOW_LEVEL)
                {
                    chunk.SetBlockType(x, height + 1, z, BlockType.Snow);
                    biome = COLD;
                }
                else if (Noise((blockX + 1000) / 128f, (blockZ + 1000) / 128f) > 0.1f)
                {
                    biome = FOREST;
                }
                chunk.SetBiomeAt(x, z, biome);
            }
        }
    }

    /// <summary>
    /// houses, then trees; the boss arena stays bare
    /// </summary>
    public void Populate(Map worldData, Chunk chunk)
    {
        if (MonoInstance<World>.instance.isInBossStage)
        {
            return;
        }
        // the same decorations for the same chunk every time
        System.Random rand = new System.Random(seed ^ (chunk.chunkX * 73856093) ^ (chunk.chunkZ * 19349663));
        house.Decorate(chunk, rand);
        new TreeGenerator(worldData).Decorate(chunk, rand);
    }

    /// <summary>
    /// the y of the top block of the column at noise coordinates (blockX, blockZ)
    /// </summary>
    public int GetHeight(int blockX, int blockZ)
    {
        float n = Noise(blockX / 64f, blockZ / 64f) + 0.5f * Noise(blockX / 32f, blockZ / 32f) + 0.25f * Noise(blockX / 16f, blockZ / 16f);
        return BASE_HEIGHT + (int) (n * 16);
    }

    // bedrock at the bottom, stone, three blocks of 'under', then 'top' at height
    private static void FillColumn(Chunk chunk, int x, int z, int height, BlockType under, BlockType top)
    {
        chunk.SetBlockType(x, 0, z, BlockType.BedRock);
        for (int y = 1; y < height; y++)
        {
            chunk.SetBlockType(x, y, z, y < height - 3 ? BlockType.Stone : under);
        }
        chunk.SetBlockType(x, height, z, top);
    }

    // 2D Perlin noise, about -1..1
    private float Noise(float x, float z)
    {
        int xi = MathHelper.FastFloor(x);
        int zi = MathHelper.FastFloor(z);
        float xf = x - xi;
        float zf = z - zi;
        xi &= 255;
        zi &= 255;
        float u = xf * xf * xf * (xf * (xf * 6 - 15) + 10);
        float v = zf * zf * zf * (zf * (zf * 6 - 15) + 10);
        int a = perm[xi] + zi;
        int b = perm[xi + 1] + zi;
        float near = Mathf.Lerp(Grad(perm[a], xf, zf), Grad(perm[b], xf - 1, zf), u);
        float far = Mathf.Lerp(Grad(perm[a + 1], xf, zf - 1), Grad(perm[b + 1], xf - 1, zf - 1), u);
        return Mathf.Lerp(near, far, v);
    }

    private static float Grad(int hash, float x, float z)
    {
        switch (hash & 3)
        {
        case 0:
            return x + z;
        case 1:
            return -x + z;
        case 2:
            return x - z;
        default:
            return -x - z;
        }
    }
}

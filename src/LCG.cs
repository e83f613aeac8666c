using UnityEngine;

/// <summary>
/// a linear congruential generator seeded from the world seed, for per-block values that must come out the same on every re-mesh
/// </summary>
public static class LCG
{
    private static uint seed;

    public static void SetSeed(int seed)
    {
        LCG.seed = (uint) seed;
    }

    /// <summary>
    /// an offset in about [-0.5, 0.5] on x and z, fixed for the block at world column (blockX, blockZ) of chunk (chunkX, chunkZ)
    /// </summary>
    public static Vector2 GenerateBlockLocalRandomPos(int chunkX, int chunkZ, int blockX, int blockZ)
    {
        uint state = seed;
        state = Next(state ^ (uint) chunkX);
        state = Next(state ^ (uint) chunkZ);
        state = Next(state ^ (uint) blockX);
        state = Next(state ^ (uint) blockZ);
        state = Next(state);
        float x = (state >> 16) / 65535f - 0.5f;
        state = Next(state);
        float z = (state >> 16) / 65535f - 0.5f;
        return new Vector2(x, z);
    }

    // one step of the generator (Numerical Recipes constants); the high bits are the good ones
    private static uint Next(uint state)
    {
        return unchecked(state * 1664525u + 1013904223u);
    }
}

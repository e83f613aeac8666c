using UnityEngine;

/// <summary>
/// the game's terrain: noise-based blocks from the world seed, and decorations (trees, houses)
/// </summary>
public class MyTerrainGenMethod : ITerrainGenerationMethod
{
    private int seed;

    public MyTerrainGenMethod(int seed)
    {
        this.seed = seed;
    }

    public void GenerateTerrain(Map worldData, Chunk chunk, int noiseBlockOffset)
    {
        throw new System.NotImplementedException("terrain generation (MyTerrainGenMethod.GenerateTerrain)");
    }

    public void Populate(Map worldData, Chunk chunk)
    {
        throw new System.NotImplementedException("world decorations (MyTerrainGenMethod.Populate)");
    }
}

using UnityEngine;

public interface ITerrainGenerationMethod
{
    /// <summary>
    /// Generates the terrain.
    /// </summary>
    void GenerateTerrain(Map worldData, Chunk chunk, int noiseBlockOffset);

    /// <summary>
    /// A separate call from GenerateTerrain; the interface itself fixes no order between them.
    /// </summary>
    void Populate(Map worldData, Chunk chunk);
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// fills chunks with blocks: loads a saved chunk, or generates it with the generation method; then populates them.
/// Runs on the background thread too, so it must not touch the Unity API.
/// </summary>
public class TerrainGenerator : ITerrainGenerator
{
    private Map map;
    private IBatchProcessor<Chunk> batchProcessor;
    private ITerrainGenerationMethod method;

    public TerrainGenerator(Map map, IBatchProcessor<Chunk> batchProcessor, ITerrainGenerationMethod method)
    {
        this.map = map;
        this.batchProcessor = batchProcessor;
        this.method = method;
    }

    public void GenerateChunkTerrain(List<Chunk> chunks)
    {
        throw new System.NotImplementedException("terrain generation (TerrainGenerator.GenerateChunkTerrain)");
    }

    public void GenChunkTerrain(Chunk chunk)
    {
        throw new System.NotImplementedException("terrain generation (TerrainGenerator.GenChunkTerrain)");
    }

    /// <summary>
    /// decorations, once every listed chunk has its terrain
    /// </summary>
    public void Populate(List<Chunk> chunks)
    {
        throw new System.NotImplementedException("world decorations (TerrainGenerator.Populate)");
    }

    public void Populate(Chunk chunk)
    {
        throw new System.NotImplementedException("world decorations (TerrainGenerator.Populate)");
    }
}

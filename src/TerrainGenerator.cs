using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// fills chunks with blocks: loads a saved chunk, or generates it with the generation method; then populates them.
/// Runs on the background thread too, so it must not touch the Unity API.
/// </summary>
public class TerrainGenerator : ITerrainGenerator
{
    /// <summary>
    /// the load hook of chunk saving: fills the chunk from its save and answers true, or answers false when it was never
    /// saved (or in the tutorial and the boss stage, which are never saved). Set by the chunk saving; null loads nothing.
    /// </summary>
    public static System.Func<Chunk, bool> loadSavedChunk;

    private Map map;
    private IBatchProcessor<Chunk> batchProcessor;
    private ITerrainGenerationMethod method;

    // chunks generated and not yet populated; loaded chunks keep the decorations they were saved with
    private HashSet<Chunk> unpopulatedChunks = new HashSet<Chunk>();

    public TerrainGenerator(Map map, IBatchProcessor<Chunk> batchProcessor, ITerrainGenerationMethod method)
    {
        this.map = map;
        this.batchProcessor = batchProcessor;
        this.method = method;
    }

    public void GenerateChunkTerrain(List<Chunk> chunks)
    {
        // each chunk is filled on its own, so threads may share the list
        if (World.isUseMultiThread)
        {
            batchProcessor.Process(chunks, GenChunkTerrain, true);
        }
        else
        {
            batchProcessor.Process(1, chunks, GenChunkTerrain, true);
        }
    }

    public void GenChunkTerrain(Chunk chunk)
    {
        bool loaded = loadSavedChunk != null && loadSavedChunk(chunk);
        if (!loaded)
        {
            method.GenerateTerrain(map, chunk, 0);
            // the seed gives these blocks back: nothing to save yet
            chunk.isBlockDirty = false;
        }
        lock (unpopulatedChunks)
        {
            if (loaded)
            {
                unpopulatedChunks.Remove(chunk);
            }
            else
            {
                unpopulatedChunks.Add(chunk);
            }
        }
    }

    /// <summary>
    /// decorations, once every listed chunk has its terrain; one chunk after another, as they write into their neighbours
    /// </summary>
    public void Populate(List<Chunk> chunks)
    {
        for (int i = 0; i < chunks.Count; i++)
        {
            Populate(chunks[i]);
        }
    }

    public void Populate(Chunk chunk)
    {
        bool generated;
        lock (unpopulatedChunks)
        {
            generated = unpopulatedChunks.Remove(chunk);
        }
        if (generated)
        {
            method.Populate(map, chunk);
        }
    }
}

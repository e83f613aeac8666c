using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// computes the light levels (0..15) of chunks: sky light and block light. Runs on the background thread too.
/// </summary>
public class LightProcessor
{
    private IBatchProcessor<Chunk> batchProcessor;
    private Map map;

    public LightProcessor(IBatchProcessor<Chunk> batchProcessor, Map map)
    {
        this.batchProcessor = batchProcessor;
        this.map = map;
    }

    /// <summary>
    /// sky light and block light inside each chunk
    /// </summary>
    public void LightChunks(List<Chunk> chunks)
    {
        throw new System.NotImplementedException("lighting (LightProcessor.LightChunks)");
    }

    /// <summary>
    /// spreads sky light across the borders of each chunk into its neighbours
    /// </summary>
    public void SpreadExtBoundarySkyLight(List<Chunk> chunks)
    {
        throw new System.NotImplementedException("lighting (LightProcessor.SpreadExtBoundarySkyLight)");
    }
}

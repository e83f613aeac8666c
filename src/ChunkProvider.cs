using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// saves chunks (blocks, metadata and the entities saved in them) to the world folder; called from the background thread too
/// </summary>
public class ChunkProvider : MonoInstance<ChunkProvider>
{
    /// <summary>
    /// needRecycle: the chunk's entities are taken out of the world as well (on entering the boss stage)
    /// </summary>
    public void SaveChunk(Chunk chunk, bool needRecycle)
    {
        throw new System.NotImplementedException("chunk saving (ChunkProvider.SaveChunk)");
    }

    public void SaveChunks(List<Chunk> chunks, bool needRecycle)
    {
        for (int i = 0; i < chunks.Count; i++)
        {
            SaveChunk(chunks[i], needRecycle);
        }
    }
}

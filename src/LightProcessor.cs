using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// computes the light levels (0..15) of chunks: sky light and block light. Runs on the background thread too.
/// </summary>
public class LightProcessor
{
    private const byte MAX_LIGHT = 15;

    // the light each block kind gives off
    private static readonly byte[] emission = new byte[256];

    private IBatchProcessor<Chunk> batchProcessor;
    private Map map;

    static LightProcessor()
    {
        emission[(int) BlockType.Torch] = 14;
        emission[(int) BlockType.Lamp] = 15;
        emission[(int) BlockType.Fire] = 15;
        emission[(int) BlockType.LavaStill] = 15;
        emission[(int) BlockType.LavaFlow] = 15;
        emission[(int) BlockType.LightFlower] = 10;
    }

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
        // each chunk is lit on its own, so threads may share the list
        if (World.isUseMultiThread)
        {
            batchProcessor.Process(chunks, LightChunk, true);
        }
        else
        {
            batchProcessor.Process(1, chunks, LightChunk, true);
        }
    }

    /// <summary>
    /// spreads sky light across the borders of each chunk into its neighbours
    /// </summary>
    public void SpreadExtBoundarySkyLight(List<Chunk> chunks)
    {
        // one chunk after another: the light runs on into the neighbours
        for (int i = 0; i < chunks.Count; i++)
        {
            if (chunks[i] != null)
            {
                SpreadOverBorders(chunks[i]);
            }
        }
    }

    private static bool IsOpaque(Chunk chunk, int x, int y, int z)
    {
        return chunk.GetBlock(x, y, z).blockProperty.renderAsNormalBlock;
    }

    // 15 down each column until its first opaque block, the light of glowing blocks, then spread inside the chunk,
    // one level less a block, through everything not opaque
    private void LightChunk(Chunk chunk)
    {
        bool[] opaque = new bool[256];
        for (int i = 0; i < 256; i++)
        {
            opaque[i] = Block.blocks[i].blockProperty.renderAsNormalBlock;
        }
        byte[] ids = chunk.blockIds;
        byte[] light = new byte[16 * 128 * 16];
        // above the highest opaque block every cell and its neighbours are open sky: nothing to spread there
        int top = 0;
        for (int x = 0; x < 16; x++)
        {
            for (int z = 0; z < 16; z++)
            {
                bool open = true;
                for (int y = 127; y >= 0; y--)
                {
                    int index = (x << 11) | (y << 4) | z;
                    if (opaque[ids[index]])
                    {
                        top = Mathf.Max(top, y);
                        open = false;
                        continue;
                    }
                    light[index] = open ? MAX_LIGHT : emission[ids[index]];
                }
            }
        }

        Queue<int> queue = new Queue<int>();
        for (int index = 0; index < light.Length; index++)
        {
            if (light[index] > 1 && ((index >> 4) & 127) <= top + 1)
            {
                queue.Enqueue(index);
            }
        }
        while (queue.Count > 0)
        {
            int index = queue.Dequeue();
            int x = index >> 11;
            int y = (index >> 4) & 127;
            int z = index & 15;
            byte level = (byte) (light[index] - 1);
            for (int i = 0; i < 6; i++)
            {
                Vector3i d = Vector3i.Directions[i];
                int nx = x + d.x;
                int ny = y + d.y;
                int nz = z + d.z;
                if (nx < 0 || nx > 15 || ny < 0 || ny > 127 || nz < 0 || nz > 15)
                {
                    continue;
                }
                int next = (nx << 11) | (ny << 4) | nz;
                if (light[next] < level && !opaque[ids[next]])
                {
                    light[next] = level;
                    if (level > 1)
                    {
                        queue.Enqueue(next);
                    }
                }
            }
        }

        for (int index = 0; index < light.Length; index++)
        {
            chunk.SetLightValue(index >> 11, (index >> 4) & 127, index & 15, light[index]);
        }
    }

    // light of the chunk's border cells passes into the neighbouring chunks and runs on through the map
    private void SpreadOverBorders(Chunk chunk)
    {
        Queue<Vector3i> queue = new Queue<Vector3i>();
        int minX = chunk.chunkX << 4;
        int minZ = chunk.chunkZ << 4;
        for (int i = 0; i < 4; i++)
        {
            // Forward, Back, Right, Left
            Vector3i d = Vector3i.Directions[i];
            Chunk next = map.GetChunk(chunk.chunkX + d.x, chunk.chunkZ + d.z);
            if (next == null)
            {
                continue;
            }
            for (int k = 0; k < 16; k++)
            {
                int x = d.x == 0 ? k : (d.x > 0 ? 15 : 0);
                int z = d.z == 0 ? k : (d.z > 0 ? 15 : 0);
                for (int y = 0; y < 128; y++)
                {
                    int level = chunk.GetLightValue(x, y, z) - 1;
                    if (level > 0 && Brighten(next, (x + d.x) & 15, y, (z + d.z) & 15, level))
                    {
                        queue.Enqueue(new Vector3i(minX + x + d.x, y, minZ + z + d.z));
                    }
                }
            }
        }

        while (queue.Count > 0)
        {
            Vector3i p = queue.Dequeue();
            int level = map.GetBlockLightValue(p.x, p.y, p.z) - 1;
            if (level <= 0)
            {
                continue;
            }
            for (int i = 0; i < 6; i++)
            {
                Vector3i n = p + Vector3i.Directions[i];
                if (!map.IsBlockExist(n.x, n.y, n.z))
                {
                    continue;
                }
                if (Brighten(map.GetChunk(n.x >> 4, n.z >> 4), n.x & 15, n.y, n.z & 15, level))
                {
                    queue.Enqueue(n);
                }
            }
        }
    }

    // raises the light of a cell that lets light through to level; true when it did
    private static bool Brighten(Chunk chunk, int x, int y, int z, int level)
    {
        if (chunk.GetLightValue(x, y, z) >= level || IsOpaque(chunk, x, y, z))
        {
            return false;
        }
        chunk.SetLightValue(x, y, z, (byte) level);
        return true;
    }
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// the loaded world: a chunkRectWidthX x chunkRectWidthZ grid of recycled chunks around the player, with block access in
/// world coordinates (chunk = block >> 4, local = block &amp; 0xf). The outer ring of the grid is loaded only so that
/// lighting and meshing have neighbours; it is never shown.
/// </summary>
public class Map
{
    public int chunkBlockCountX = 16;
    public int chunkBlockCountZ = 16;
    public int maxHeight = 128;

    public int chunkRectWidthX;
    public int chunkRectWidthZ;

    // the loaded rect in chunk coordinates, Max exclusive (= Min + Width)
    public int chunkRectMinX;
    public int chunkRectMinZ;
    public int chunkRectMaxX;
    public int chunkRectMaxZ;

    // the same rect in block coordinates (chunk << 4)
    public int chunkRectMinBlockX;
    public int chunkRectMinBlockZ;
    public int chunkRectMaxBlockX;
    public int chunkRectMaxBlockZ;

    // chunks whose mesh buffers are ready to become Unity meshes; filled by the mesh thread, emptied by the main thread
    public ChunkQueue chunksNeedToMesh = new ChunkQueue();

    private Chunk[,] grid;

    public Map(int chunkRectWidthX, int chunkRectWidthZ)
    {
        this.chunkRectWidthX = chunkRectWidthX;
        this.chunkRectWidthZ = chunkRectWidthZ;
        grid = new Chunk[chunkRectWidthX, chunkRectWidthZ];
    }

    /// <summary>
    /// creates every chunk of the grid, centred on the player's chunk
    /// </summary>
    public void InitializeGridChunks(int playerChunkX, int playerChunkZ)
    {
        SetRect(playerChunkX - (chunkRectWidthX >> 1), playerChunkZ - (chunkRectWidthZ >> 1));
        for (int x = 0; x < chunkRectWidthX; x++)
        {
            for (int z = 0; z < chunkRectWidthZ; z++)
            {
                Chunk chunk = new Chunk();
                chunk.SetPos(chunkRectMinX + x, chunkRectMinZ + z);
                grid[x, z] = chunk;
            }
        }
    }

    /// <summary>
    /// centres the grid on chunk (chunkX, chunkZ), moving and emptying the same chunk objects (they keep their game objects)
    /// </summary>
    public void ResetMapCenter(int chunkX, int chunkZ)
    {
        SetRect(chunkX - (chunkRectWidthX >> 1), chunkZ - (chunkRectWidthZ >> 1));
        for (int x = 0; x < chunkRectWidthX; x++)
        {
            for (int z = 0; z < chunkRectWidthZ; z++)
            {
                Chunk chunk = grid[x, z];
                chunk.Unload();
                chunk.Reset();
                chunk.SetPos(chunkRectMinX + x, chunkRectMinZ + z);
            }
        }
    }

    private void SetRect(int minX, int minZ)
    {
        chunkRectMinX = minX;
        chunkRectMinZ = minZ;
        chunkRectMaxX = minX + chunkRectWidthX;
        chunkRectMaxZ = minZ + chunkRectWidthZ;
        chunkRectMinBlockX = chunkRectMinX << 4;
        chunkRectMaxBlockX = chunkRectMaxX << 4;
        chunkRectMinBlockZ = chunkRectMinZ << 4;
        chunkRectMaxBlockZ = chunkRectMaxZ << 4;
    }

    public int GetChunkRectCenterX()
    {
        return chunkRectMinX + (chunkRectWidthX >> 1);
    }

    public int GetChunkRectCenterZ()
    {
        return chunkRectMinZ + (chunkRectWidthZ >> 1);
    }

    /// <summary>
    /// the chunk at grid cell (localX, localZ)
    /// </summary>
    public Chunk GetRectLocalChunk(int localX, int localZ)
    {
        return grid[localX, localZ];
    }

    public void SetRectLocalChunk(Chunk chunk, int localX, int localZ)
    {
        grid[localX, localZ] = chunk;
    }

    /// <summary>
    /// whether chunk (chunkX, chunkZ) is loaded: inside the rect, and the grid cell holds that chunk
    /// (while the grid scrolls, a cell can briefly hold another one)
    /// </summary>
    public bool IsChunkExist(int chunkX, int chunkZ)
    {
        int localX = chunkX - chunkRectMinX;
        int localZ = chunkZ - chunkRectMinZ;
        if (localX < 0 || localX >= chunkRectWidthX || localZ < 0 || localZ >= chunkRectWidthZ)
        {
            return false;
        }
        Chunk chunk = grid[localX, localZ];
        return chunk != null && chunk.chunkX == chunkX && chunk.chunkZ == chunkZ;
    }

    /// <summary>
    /// chunk (chunkX, chunkZ), or null when it is not loaded
    /// </summary>
    public Chunk GetChunk(int chunkX, int chunkZ)
    {
        if (!IsChunkExist(chunkX, chunkZ))
        {
            return null;
        }
        return grid[chunkX - chunkRectMinX, chunkZ - chunkRectMinZ];
    }

    /// <summary>
    /// whether the block at world (x, y, z) is loaded
    /// </summary>
    public bool IsBlockExist(int x, int y, int z)
    {
        return y >= 0 && y < maxHeight && IsChunkExist(x >> 4, z >> 4);
    }

    /// <summary>
    /// the block at world (x, y, z), or null when it is not loaded
    /// </summary>
    public Block GetBlock(int x, int y, int z)
    {
        if (!IsBlockExist(x, y, z))
        {
            return null;
        }
        return GetChunk(x >> 4, z >> 4).GetBlock(x & 0xf, y, z & 0xf);
    }

    /// <summary>
    /// the block type at world (x, y, z); air where nothing is loaded
    /// </summary>
    public BlockType GetBlockType(int x, int y, int z)
    {
        if (!IsBlockExist(x, y, z))
        {
            return BlockType.Air;
        }
        return GetChunk(x >> 4, z >> 4).GetBlockType(x & 0xf, y, z & 0xf);
    }

    /// <summary>
    /// the block at world (x, y, z) becomes type; ignored where nothing is loaded
    /// </summary>
    public void SetBlockType(int x, int y, int z, BlockType type)
    {
        if (IsBlockExist(x, y, z))
        {
            GetChunk(x >> 4, z >> 4).SetBlockType(x & 0xf, y, z & 0xf, type);
        }
    }

    /// <summary>
    /// the metadata at world (x, y, z); 0 where nothing is loaded
    /// </summary>
    public int GetBlockMetaData(int x, int y, int z)
    {
        if (!IsBlockExist(x, y, z))
        {
            return 0;
        }
        return GetChunk(x >> 4, z >> 4).GetBlockMetaData(x & 0xf, y, z & 0xf);
    }

    /// <summary>
    /// sets the metadata at world (x, y, z); ignored where nothing is loaded
    /// </summary>
    public void SetBlockMetaData(int x, int y, int z, int data)
    {
        if (IsBlockExist(x, y, z))
        {
            GetChunk(x >> 4, z >> 4).SetBlockMetaData(x & 0xf, y, z & 0xf, data);
        }
    }

    /// <summary>
    /// the light level 0..15 at world (x, y, z); full light (15) where nothing is loaded
    /// </summary>
    public byte GetBlockLightValue(int x, int y, int z)
    {
        if (!IsBlockExist(x, y, z))
        {
            return 15;
        }
        return GetChunk(x >> 4, z >> 4).GetLightValue(x & 0xf, y, z & 0xf);
    }

    /// <summary>
    /// the first y above the top block of world column (x, z), where rain and snow land
    /// </summary>
    public int GetPrecipitationHeight(int x, int z)
    {
        for (int y = maxHeight - 1; y >= 0; y--)
        {
            if (GetBlockType(x, y, z) != BlockType.Air)
            {
                return y + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// every chunk of the grid
    /// </summary>
    public List<Chunk> GetAllChunks()
    {
        List<Chunk> chunks = new List<Chunk>();
        for (int x = 0; x < chunkRectWidthX; x++)
        {
            for (int z = 0; z < chunkRectWidthZ; z++)
            {
                chunks.Add(grid[x, z]);
            }
        }
        return chunks;
    }

    /// <summary>
    /// the chunks inside the outer ring, the ones that are shown
    /// </summary>
    public List<Chunk> GetAllVisibleChunks()
    {
        List<Chunk> chunks = new List<Chunk>();
        for (int x = 1; x < chunkRectWidthX - 1; x++)
        {
            for (int z = 1; z < chunkRectWidthZ - 1; z++)
            {
                chunks.Add(grid[x, z]);
            }
        }
        return chunks;
    }

    /// <summary>
    /// the chunks of the boss arena around chunk (0, 0), its ring included
    /// </summary>
    public List<Chunk> GetAllChunksInBossStage()
    {
        throw new System.NotImplementedException("boss stage arena extent (Map.GetAllChunksInBossStage)");
    }

    /// <summary>
    /// the shown chunks of the boss arena
    /// </summary>
    public List<Chunk> GetAllVisibleChunksInBossStage()
    {
        throw new System.NotImplementedException("boss stage arena extent (Map.GetAllVisibleChunksInBossStage)");
    }

    /// <summary>
    /// saves every chunk whose blocks changed
    /// </summary>
    public void SaveDirtChunks()
    {
        for (int x = 0; x < chunkRectWidthX; x++)
        {
            for (int z = 0; z < chunkRectWidthZ; z++)
            {
                Chunk chunk = grid[x, z];
                if (chunk.isBlockDirty)
                {
                    MonoInstance<ChunkProvider>.instance.SaveChunk(chunk, false);
                }
            }
        }
    }

    /// <summary>
    /// rebuilds the meshes of the chunks marked for update (markedUpdate); every LateUpdate
    /// </summary>
    public void GenMesh(World world)
    {
        throw new System.NotImplementedException("re-meshing changed chunks (Map.GenMesh)");
    }

    /// <summary>
    /// the 1 Hz block update (crops, fluids, fire ...)
    /// </summary>
    public void UpdateTick(World world)
    {
        throw new System.NotImplementedException("block updates (Map.UpdateTick)");
    }

    /// <summary>
    /// random block updates, every frame in daytime
    /// </summary>
    public void RandomUpdateTick(World world)
    {
        throw new System.NotImplementedException("random block updates (Map.RandomUpdateTick)");
    }

    /// <summary>
    /// spawns monsters, every frame at night
    /// </summary>
    public void SpawnMonster(World world)
    {
        throw new System.NotImplementedException("spawning monsters (Map.SpawnMonster)");
    }

    /// <summary>
    /// a queue of chunks safe to use from two threads
    /// </summary>
    public class ChunkQueue
    {
        private Queue<Chunk> queue = new Queue<Chunk>();

        public int Count
        {
            get
            {
                lock (queue)
                {
                    return queue.Count;
                }
            }
        }

        public void Enqueue(Chunk chunk)
        {
            lock (queue)
            {
                queue.Enqueue(chunk);
            }
        }

        public Chunk Dequeue()
        {
            lock (queue)
            {
                return queue.Dequeue();
            }
        }

        public void Clear()
        {
            lock (queue)
            {
                queue.Clear();
            }
        }
    }
}

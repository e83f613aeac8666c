using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// the loaded world: a chunkRectWidthX x chunkRectWidthZ grid of recycled chunks around the player, with block access in
/// world coordinates (chunk = block >> 4, local = block &amp; 0xf). The outer ring of the grid is loaded only so that
/// lighting and meshing have neighbours; it is never shown.
/// </summary>
public class Map
{
    /// <summary>
    /// Block addressing always uses &gt;&gt; 4 and &amp; 0xf, so changing these fields does not
    /// change chunk size.
    /// </summary>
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

    // the boss arena reaches this many chunks from chunk (0, 0): 9 x 9 chunks with the ring, 7 x 7 shown
    // (smaller than the 16 x 16 grid; World sets render level 3 in the arena)
    private const int BOSS_STAGE_RADIUS = 4;

    private Chunk[,] grid;

    public Map(int chunkRectWidthX, int chunkRectWidthZ)
    {
        this.chunkRectWidthX = chunkRectWidthX;
        this.chunkRectWidthZ = chunkRectWidthZ;
        // After init or reset, cell [x, z] holds chunk (chunkRectMinX + x, chunkRectMinZ + z).
        // IsChunkExist checks this, since SetRectLocalChunk can break it.
        grid = new Chunk[chunkRectWidthX, chunkRectWidthZ];
    }

    /// <summary>
    /// creates every chunk of the grid, centred on the player's chunk
    /// </summary>
    public void InitializeGridChunks(int playerChunkX, int playerChunkZ)
    {
        // With width 16 and player chunk 0, the rect runs from -8 to 7: one more chunk on the low
        // side.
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
        // An arithmetic shift keeps negatives right: chunk -1 starts at block -16.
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
        // >> 4 floors negatives: block -1 is chunk -1, local -1 & 0xf = 15.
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
        // GetChunk cannot be null here, since IsBlockExist just checked the same chunk.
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
        // An all-air or unloaded column gives 0.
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
        // The ring is skipped: a 16 x 16 grid shows 14 x 14 chunks.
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
        return GetChunksAroundOrigin(BOSS_STAGE_RADIUS);
    }

    /// <summary>
    /// the shown chunks of the boss arena
    /// </summary>
    public List<Chunk> GetAllVisibleChunksInBossStage()
    {
        // Radius 3 gives 7 x 7. Chunks outside the loaded grid are skipped, so the list can be
        // shorter.
        return GetChunksAroundOrigin(BOSS_STAGE_RADIUS - 1);
    }

    // the loaded chunks from (-radius, -radius) to (radius, radius)
    private List<Chunk> GetChunksAroundOrigin(int radius)
    {
        List<Chunk> chunks = new List<Chunk>();
        for (int x = -radius; x <= radius; x++)
        {
            for (int z = -radius; z <= radius; z++)
            {
                Chunk chunk = GetChunk(x, z);
                if (chunk != null)
                {
                    chunks.Add(chunk);
                }
            }
        }
        return chunks;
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
        List<Chunk> chunks = new List<Chunk>();
        for (int x = 1; x < chunkRectWidthX - 1; x++)
        {
            for (int z = 1; z < chunkRectWidthZ - 1; z++)
            {
                Chunk chunk = grid[x, z];
                if (chunk.markedUpdate)
                {
                    // as World re-meshes a chunk: its Unity mesh is out of date until World.Update converts the new buffers
                    chunk.markedUpdate = false;
                    // The flag is cleared before meshing, so a change made meanwhile marks the
                    // chunk again.
                    chunk.chunkGameObject.Reset();
                    chunk.needGenMesh = true;
                    chunks.Add(chunk);
                }
            }
        }
        if (chunks.Count > 0)
        {
            world.meshGenerator.GenerateMeshes(chunks);
            // World.Update converts the new buffers only outside the tutorial and the boss stage: here they are converted now
            while ((world.isTutorial || world.isInBossStage) && chunksNeedToMesh.Count > 0)
            {
                // Count and Dequeue lock separately. This holds as long as nothing else dequeues
                // in between.
                Chunk chunk = chunksNeedToMesh.Dequeue();
                chunk.chunkGameObject.CreateFromChunk(chunk);
            }
        }
    }

    /// <summary>
    /// the 1 Hz block update: flowing water and lava spread from their still sources, one cell a tick
    /// </summary>
    public void UpdateTick(World world)
    {
        // the changes are gathered first and made after, so that fluid moves one cell a tick
        Dictionary<Vector3i, FluidChange> changes = new Dictionary<Vector3i, FluidChange>();
        // Only shown chunks tick. Their fluid reads the ring's blocks at the edges, and changes
        // there are dropped by SetBlockType when not loaded.
        for (int cx = 1; cx < chunkRectWidthX - 1; cx++)
        {
            for (int cz = 1; cz < chunkRectWidthZ - 1; cz++)
            {
                Chunk chunk = grid[cx, cz];
                for (int x = 0; x < 16; x++)
                {
                    for (int z = 0; z < 16; z++)
                    {
                        for (int y = 0; y < chunk.maxPrecipitationHeight; y++)
                        {
                            BlockType type = chunk.GetBlockType(x, y, z);
                            if (type == BlockType.WaterFlow || type == BlockType.WaterStill || type == BlockType.LavaFlow || type == BlockType.LavaStill)
                            {
                                // Map coordinates are world blocks, so no centerAxis shift is
                                // needed here.
                                TickFluid((BlockFluid) Block.blocks[(int) type], (chunk.chunkX << 4) + x, y, (chunk.chunkZ << 4) + z, changes);
                            }
                        }
                    }
                }
            }
        }
        // One entry per cell means each cell changes at most once per tick.
        foreach (KeyValuePair<Vector3i, FluidChange> change in changes)
        {
            Vector3i p = change.Key;
            // Level 0 turns the cell into air, and its metadata is still written as 0.
            SetBlockType(p.x, p.y, p.z, change.Value.level > 0 ? change.Value.type : BlockType.Air);
            SetBlockMetaData(p.x, p.y, p.z, change.Value.level);
            MarkUpdate(p.x, p.z);
        }
    }

    // one fluid cell's step: a flow sinks to the level its neighbours feed it (full under falling fluid, else one less
    // than the highest beside it) and dries up at 0; fluid falls into air below, and on ground spreads one level lower
    // into the air and the lower flows beside it
    private void TickFluid(BlockFluid fluid, int x, int y, int z, Dictionary<Vector3i, FluidChange> changes)
    {
        int level = fluid.GetLevel(this, x, y, z);
        BlockType flow = fluid.FlowType();
        // Only flowing cells can dry up; still sources keep their level.
        if (fluid.type == flow)
        {
            // Fluid above feeds full. Otherwise the best neighbour minus 1 feeds: sides at 5 and 3
            // feed 4, so a level-6 flow sinks to 4.
            int fed = fluid.GetLevel(this, x, y + 1, z) > 0 ? BlockFluid.MAX_LEVEL : 0;
            for (int i = 0; i < 4; i++)
            {
                fed = Mathf.Max(fed, fluid.GetLevel(this, x + Vector3i.Directions[i].x, y, z + Vector3i.Directions[i].z) - 1);
            }
            if (fed < level)
            {
                AddFluidChange(changes, new Vector3i(x, y, z), flow, fed);
                return;
            }
        }
        int below = fluid.GetLevel(this, x, y - 1, z);
        // Falling fills the cell below at full level and spreads nothing sideways this tick.
        if (below == 0)
        {
            AddFluidChange(changes, new Vector3i(x, y - 1, z), flow, BlockFluid.MAX_LEVEL);
            return;
        }
        // Fluid resting on fluid, or at level 1, whose spread would be 0, does not spread.
        if (below > 0 || level <= 1)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            Vector3i side = new Vector3i(x + Vector3i.Directions[i].x, y, z + Vector3i.Directions[i].z);
            int sideLevel = fluid.GetLevel(this, side.x, side.y, side.z);
            // Spreading only raises a side: level 5 writes 4 into sides at 0..3 and leaves sides
            // at 4 or more.
            if (sideLevel >= 0 && sideLevel < level - 1)
            {
                AddFluidChange(changes, side, flow, level - 1);
            }
        }
    }

    // two changes to one cell: the higher level wins
    private static void AddFluidChange(Dictionary<Vector3i, FluidChange> changes, Vector3i position, BlockType type, int level)
    {
        FluidChange old;
        // The order of changes does not matter: 3 then 5 gives 5. A drying change can be overruled
        // by a higher one for the same cell.
        if (!changes.TryGetValue(position, out old) || old.level < level)
        {
            changes[position] = new FluidChange(type, level);
        }
    }

    // the chunk holding world column (x, z) and those beside it that mesh against it get a new mesh
    private void MarkUpdate(int x, int z)
    {
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dz = -1; dz <= 1; dz++)
            {
                // Only at a chunk edge does dx reach a neighbour: x = 16 marks chunks 0 and 1.
                Chunk chunk = GetChunk((x + dx) >> 4, (z + dz) >> 4);
                if (chunk != null)
                {
                    chunk.markedUpdate = true;
                }
            }
        }
    }

    /// <summary>
    /// random block updates, every frame in daytime: one random cell of each shown chunk; a crop there grows a stage
    /// (wheat 0..4, sugar beet 0..2, its metadata)
    /// </summary>
    public void RandomUpdateTick(World world)
    {
        for (int cx = 1; cx < chunkRectWidthX - 1; cx++)
        {
            for (int cz = 1; cz < chunkRectWidthZ - 1; cz++)
            {
                Chunk chunk = grid[cx, cz];
                int x = Random.Range(0, 16);
                int y = Random.Range(0, chunk.maxPrecipitationHeight);
                int z = Random.Range(0, 16);
                BlockType type = chunk.GetBlockType(x, y, z);
                // Any other block has last stage 0 and never changes.
                int lastStage = type == BlockType.Wheat ? 4 : (type == BlockType.Sugarbeet ? 2 : 0);
                int stage = chunk.GetBlockMetaData(x, y, z);
                if (stage < lastStage)
                {
                    chunk.SetBlockMetaData(x, y, z, stage + 1);
                    chunk.markedUpdate = true;
                }
            }
        }
        // Animals are asked to spawn on every call.
        MonoInstance<AnimalCreator>.instance.SpawnAround(world, false);
    }

    /// <summary>
    /// spawns monsters, every frame at night
    /// </summary>
    public void SpawnMonster(World world)
    {
        MonoInstance<AnimalCreator>.instance.SpawnAround(world, true);
    }

    // a fluid cell's new type and level
    private struct FluidChange
    {
        public BlockType type;
        public int level;

        public FluidChange(BlockType type, int level)
        {
            this.type = type;
            this.level = level;
        }
    }

    /// <summary>
    /// a queue of chunks safe to use from two threads
    /// </summary>
    public class ChunkQueue
    {
        /// <summary>
        /// The inner queue is also the lock object. It is private, so no outside code can take the
        /// same lock.
        /// </summary>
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

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// one 16 x 128 x 16 column of blocks: block ids, metadata, light and biomes, the mesh buffers MeshGenerator fills
/// (one set per atlas) and the entities saved in it. Chunks are recycled: Unload, Reset and SetPos move one to new
/// coordinates, on the background thread too, so nothing here touches the Unity API.
/// </summary>
public class Chunk
{
    private const int ATLAS_COUNT = 13;
    private const int HEIGHT = 128;

    public int chunkX;
    public int chunkZ;

    public ChunkGameObject chunkGameObject;

    // the mesh must be (re)built by MeshGenerator
    public bool needGenMesh;

    // the blocks changed since the chunk was loaded or saved
    public bool isBlockDirty;

    // Map.GenMesh is asked to rebuild the mesh
    public bool markedUpdate;

    // indexed (x << 11) | (y << 4) | z
    public byte[] blockIds = new byte[16 * HEIGHT * 16];
    private byte[] metaData = new byte[16 * HEIGHT * 16];
    private byte[] lightValues = new byte[16 * HEIGHT * 16];
    // indexed (x << 4) | z
    private byte[] biomes = new byte[16 * 16];

    // the precipitation height of the highest column (one above its top block), at most 126 so the mesher's y + 1 stays inside
    public int maxPrecipitationHeight;

    // mesh buffers, one per atlas; genTextureIndex is the atlas being written
    public int genTextureIndex;
    public int[] genMeshVerticeIndexList = new int[ATLAS_COUNT];
    public BetterList<Vector3>[] verticeMap = new BetterList<Vector3>[ATLAS_COUNT];
    public BetterList<Vector2>[] uvMap = new BetterList<Vector2>[ATLAS_COUNT];
    public BetterList<Color32>[] colorMap = new BetterList<Color32>[ATLAS_COUNT];
    public BetterList<int>[] indeiceMap = new BetterList<int>[ATLAS_COUNT];

    private List<Entity> entities = new List<Entity>();

    public Chunk()
    {
        for (int i = 0; i < ATLAS_COUNT; i++)
        {
            verticeMap[i] = new BetterList<Vector3>();
            uvMap[i] = new BetterList<Vector2>();
            colorMap[i] = new BetterList<Color32>();
            indeiceMap[i] = new BetterList<int>();
        }
    }

    private static int Index(int x, int y, int z)
    {
        return (x << 11) | (y << 4) | z;
    }

    /// <summary>
    /// the block at local (x, y, z); above or below the column it is air
    /// </summary>
    public Block GetBlock(int x, int y, int z)
    {
        return Block.blocks[(int) GetBlockType(x, y, z)];
    }

    /// <summary>
    /// the block type at local (x, y, z); above or below the column it is air
    /// </summary>
    public BlockType GetBlockType(int x, int y, int z)
    {
        if (y < 0 || y >= HEIGHT)
        {
            return BlockType.Air;
        }
        return (BlockType) blockIds[Index(x, y, z)];
    }

    public void SetBlockType(int x, int y, int z, BlockType type)
    {
        blockIds[Index(x, y, z)] = (byte) type;
        isBlockDirty = true;
        if (type != BlockType.Air && y + 1 > maxPrecipitationHeight)
        {
            maxPrecipitationHeight = Mathf.Min(y + 1, HEIGHT - 2);
        }
    }

    public int GetBlockMetaData(int x, int y, int z)
    {
        return metaData[Index(x, y, z)];
    }

    public void SetBlockMetaData(int x, int y, int z, int data)
    {
        metaData[Index(x, y, z)] = (byte) data;
        isBlockDirty = true;
    }

    /// <summary>
    /// light level 0..15 at local (x, y, z), an index into World.lightValue
    /// </summary>
    public byte GetLightValue(int x, int y, int z)
    {
        return lightValues[Index(x, y, z)];
    }

    /// <summary>
    /// sets the light level 0..15 at local (x, y, z) (LightProcessor)
    /// </summary>
    public void SetLightValue(int x, int y, int z, byte light)
    {
        lightValues[Index(x, y, z)] = light;
    }

    /// <summary>
    /// the biome of local column (x, z), an index into Biome.biomeList
    /// </summary>
    public int GetBiomeAt(int x, int z)
    {
        return biomes[(x << 4) | z];
    }

    /// <summary>
    /// sets the biome of local column (x, z) (terrain generation)
    /// </summary>
    public void SetBiomeAt(int x, int z, int biome)
    {
        biomes[(x << 4) | z] = (byte) biome;
    }

    /// <summary>
    /// empties the mesh buffers before MeshGenerator fills them again
    /// </summary>
    public void ResetGenMeshData()
    {
        genTextureIndex = 0;
        for (int i = 0; i < ATLAS_COUNT; i++)
        {
            genMeshVerticeIndexList[i] = 0;
            verticeMap[i].Clear();
            uvMap[i].Clear();
            colorMap[i].Clear();
            indeiceMap[i].Clear();
        }
    }

    /// <summary>
    /// the entity is saved in this chunk from now on
    /// </summary>
    public void AddEntity(Entity entity)
    {
        entities.Add(entity);
        entity.SetSavedChunk(this);
    }

    /// <summary>
    /// takes the entity off the list; the caller marks it unsaved
    /// </summary>
    public void RemoveEntity(Entity entity)
    {
        entities.Remove(entity);
    }

    /// <summary>
    /// the entities saved in this chunk (ChunkProvider saves them)
    /// </summary>
    public List<Entity> GetEntities()
    {
        return entities;
    }

    /// <summary>
    /// saves the chunk with its entities when its blocks changed (not in the tutorial and the boss stage, never saved), then
    /// lets go of the entities saved in this chunk (they are no longer saved anywhere); their game objects are left alone
    /// </summary>
    public void Unload()
    {
        World world = MonoInstance<World>.instance;
        if (isBlockDirty && !world.isTutorial && !world.isInBossStage)
        {
            MonoInstance<ChunkProvider>.instance.SaveChunk(this, false);
        }
        for (int i = 0; i < entities.Count; i++)
        {
            entities[i].SetUnsaved();
        }
        entities.Clear();
    }

    /// <summary>
    /// clears blocks, metadata, light and biomes and the dirty flags, and asks for a new mesh
    /// </summary>
    public void Reset()
    {
        System.Array.Clear(blockIds, 0, blockIds.Length);
        System.Array.Clear(metaData, 0, metaData.Length);
        System.Array.Clear(lightValues, 0, lightValues.Length);
        System.Array.Clear(biomes, 0, biomes.Length);
        maxPrecipitationHeight = 0;
        isBlockDirty = false;
        markedUpdate = false;
        needGenMesh = true;
        if ((object) chunkGameObject != null)
        {
            // only a flag (the Unity mesh is out of date), safe off the main thread
            chunkGameObject.Reset();
        }
    }

    public void SetPos(int chunkX, int chunkZ)
    {
        this.chunkX = chunkX;
        this.chunkZ = chunkZ;
    }

    // names the chunk's GameObject in the scene
    public override string ToString()
    {
        return "Chunk (" + chunkX + ", " + chunkZ + ")";
    }
}

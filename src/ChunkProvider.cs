using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LibNbt.Tags;

/// <summary>
/// saves chunks (blocks, metadata and the entities saved in them) to the world folder and loads them back;
/// called from the background thread too, so saving and loading never touch the Unity API
/// </summary>
public class ChunkProvider : MonoInstance<ChunkProvider>
{
    /// <summary>
    /// 16 × 128 × 16 = 32768 cells; the block and metadata arrays hold one entry per cell.
    /// </summary>
    private const int BLOCK_COUNT = 16 * 128 * 16;

    // the entity lists of a chunk file, one per pool that re-creates them
    private static readonly string[] ENTITY_LISTS = { "animals", "projectiles", "fallObjects" };

    // Application.persistentDataPath, read on the main thread
    private string dataPath;

    // the entities of loaded chunks, created by their pools in Update on the main thread: list index, saved data
    private List<KeyValuePair<int, NbtCompound>> loadedEntities = new List<KeyValuePair<int, NbtCompound>>();

    protected override void Awake()
    {
        base.Awake();
        // Cached here so the background thread never reads the Unity API.
        dataPath = Application.persistentDataPath;
        // the terrain generator loads a saved chunk instead of generating it
        TerrainGenerator.loadSavedChunk = LoadChunk;
    }

    private void OnDestroy()
    {
        TerrainGenerator.loadSavedChunk = null;
    }

    /// <summary>
    /// needRecycle: the chunk's entities are taken out of the world as well (on entering the boss stage)
    /// </summary>
    public void SaveChunk(Chunk chunk, bool needRecycle)
    {
        NbtCompound root = new NbtCompound("chunk");
        byte[] metaData = new byte[BLOCK_COUNT];
        // For example, i = 2065 = 2048 + 16 + 1 is x 1, y 1, z 1.
        for (int i = 0; i < BLOCK_COUNT; i++)
        {
            // index (x << 11) | (y << 4) | z
            metaData[i] = (byte) chunk.GetBlockMetaData(i >> 11, (i >> 4) & 127, i & 15);
        }
        byte[] biomes = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            // The 256 biomes are one per column, index (x << 4) | z.
            biomes[i] = (byte) chunk.GetBiomeAt(i >> 4, i & 15);
        }
        root.Tags.Add(new NbtByteArray("blocks", chunk.blockIds));
        root.Tags.Add(new NbtByteArray("meta", metaData));
        root.Tags.Add(new NbtByteArray("biomes", biomes));
        root.Tags.Add(new NbtInt("maxHeight", chunk.maxPrecipitationHeight));

        NbtList[] lists = new NbtList[ENTITY_LISTS.Length];
        for (int i = 0; i < lists.Length; i++)
        {
            lists[i] = new NbtList(ENTITY_LISTS[i], null, NbtTagType.TAG_Compound);
            root.Tags.Add(lists[i]);
        }
        // a copy: recycling takes the entity off the chunk's list
        Entity[] entities = chunk.GetEntities().ToArray();
        Entity mount = MonoInstance<World>.instance.player.ridingEntity;
        for (int i = 0; i < entities.Length; i++)
        {
            Entity entity = entities[i];
            // the mount is saved with the player
            NbtCompound data = (object) entity == (object) mount ? null : entity.GetNbtData();
            // The list index must match ENTITY_LISTS and the switch in Update: 0 is animals, 1 is
            // projectiles, anything else is fall objects.
            int list = entity is EntityLiving ? 0 : entity is EntityProjectile ? 1 : 2;
            if (data != null)
            {
                lists[list].Tags.Add(data);
            }
            if (needRecycle)
            {
                // Recycled after its data is taken; the mount is recycled too, even though it is
                // not saved here.
                entity.Recycle(true);
            }
        }
        // The dirty flag is cleared only after the file has been written.
        new NbtFile(root).SaveFile(GetChunkFile(chunk));
        chunk.isBlockDirty = false;
    }

    public void SaveChunks(List<Chunk> chunks, bool needRecycle)
    {
        for (int i = 0; i < chunks.Count; i++)
        {
            SaveChunk(chunks[i], needRecycle);
        }
    }

    /// <summary>
    /// fills the chunk from its save; false when it was never saved, or in the tutorial and the boss stage (never saved).
    /// Its entities are created by their pools on the next frame.
    /// </summary>
    public bool LoadChunk(Chunk chunk)
    {
        World world = MonoInstance<World>.instance;
        string path = GetChunkFile(chunk);
        // Returning false lets the terrain generator build the chunk instead.
        if (world.isTutorial || world.isInBossStage || !File.Exists(path))
        {
            return false;
        }
        NbtFile file = new NbtFile();
        file.LoadFile(path);
        NbtCompound root = file.RootTag;
        // The saved block array is copied into the chunk's own array, starting at index 0.
        root.Get<NbtByteArray>("blocks").Value.CopyTo(chunk.blockIds, 0);
        byte[] metaData = root.Get<NbtByteArray>("meta").Value;
        for (int i = 0; i < BLOCK_COUNT; i++)
        {
            chunk.SetBlockMetaData(i >> 11, (i >> 4) & 127, i & 15, metaData[i]);
        }
        byte[] biomes = root.Get<NbtByteArray>("biomes").Value;
        for (int i = 0; i < 256; i++)
        {
            chunk.SetBiomeAt(i >> 4, i & 15, biomes[i]);
        }
        chunk.maxPrecipitationHeight = root.Get<NbtInt>("maxHeight").Value;
        chunk.isBlockDirty = false;

        // LoadChunk may run on the background thread while Update drains this list on the main
        // thread.
        lock (loadedEntities)
        {
            for (int i = 0; i < ENTITY_LISTS.Length; i++)
            {
                NbtList list = root.Get<NbtList>(ENTITY_LISTS[i]);
                for (int j = 0; j < list.Tags.Count; j++)
                {
                    loadedEntities.Add(new KeyValuePair<int, NbtCompound>(i, list.Get<NbtCompound>(j)));
                }
            }
        }
        return true;
    }

    private void Update()
    {
        KeyValuePair<int, NbtCompound>[] entities;
        lock (loadedEntities)
        {
            // Copied and cleared under the lock; the pools run after it is released, so the loader
            // is never held up by them.
            entities = loadedEntities.ToArray();
            loadedEntities.Clear();
        }
        for (int i = 0; i < entities.Length; i++)
        {
            NbtCompound data = entities[i].Value;
            switch (entities[i].Key)
            {
                case 0:
                    MonoInstance<AnimalCreator>.instance.CreateFromNbt(data);
                    break;
                case 1:
                    MonoInstance<ProjectileFactory>.instance.CreateFromNbt(data);
                    break;
                default:
                    MonoInstance<FallObjectController>.instance.CreateFromNbt(data);
                    break;
            }
        }
    }

    private string GetChunkFile(Chunk chunk)
    {
        // One file per chunk in the world's "chunks" folder; for example chunk (3, -2) is
        // "3_-2.dat".
        return Path.Combine(SaveHelper.GetWorldFolder(dataPath, GlobalData.worldID), "chunks",
            chunk.chunkX + "_" + chunk.chunkZ + ".dat");
    }
}

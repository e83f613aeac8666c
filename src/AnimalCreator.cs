using UnityEngine;
using System.Collections.Generic;
using LibNbt.Tags;

/// <summary>
/// spawns animals (by day) and monsters (at night) around the player, and bosses for the dungeons, and pools them
/// </summary>
public class AnimalCreator : MonoInstance<AnimalCreator>
{
    private const float SPAWN_INTERVAL = 1.0f;       // seconds between two spawns
    private const float SPAWN_MIN_DISTANCE = 16.0f;  // from the player
    private const float SPAWN_MAX_DISTANCE = 32.0f;
    private const float DESPAWN_DISTANCE = 64.0f;    // the wild ones further away are recycled

    // the prefabs of each kind (set by the scene)
    public EntityLiving[] animalPrefabs = new EntityLiving[0];
    public EntityLiving[] monsterPrefabs = new EntityLiving[0];
    public EntityBoss[] bossPrefabs = new EntityBoss[0];

    /// <summary>
    /// the living entities in use, one list per prefab: the animals', the monsters', then the bosses'
    /// </summary>
    public List<EntityLiving>[] usingEntityTable = new List<EntityLiving>[0];
    private List<EntityLiving>[] unusedEntityTable = new List<EntityLiving>[0];
    private List<EntityLiving> prefabs = new List<EntityLiving>();

    /// <summary>
    /// the spawn caps: how many animals (by day) and monsters (at night) may live at once
    /// </summary>
    public int maxAnimalCount = 6;
    public int maxMonsterCount = 4;

    private float nextSpawnTime;
    private float nextDespawnTime;

    protected override void Awake()
    {
        base.Awake();
        // This order fixes the table indices: bosses start at animalPrefabs.Length +
        // monsterPrefabs.Length, as SpawnBoss and SpawnAround assume.
        prefabs.AddRange(animalPrefabs);
        prefabs.AddRange(monsterPrefabs);
        prefabs.AddRange(bossPrefabs);
        // The prefab arrays must be set before Awake; prefabs added later get no lists.
        usingEntityTable = new List<EntityLiving>[prefabs.Count];
        unusedEntityTable = new List<EntityLiving>[prefabs.Count];
        for (int i = 0; i < prefabs.Count; i++)
        {
            usingEntityTable[i] = new List<EntityLiving>();
            unusedEntityTable[i] = new List<EntityLiving>();
        }
    }

    /// <summary>
    /// a larger map holds more creatures: each map size level raises both caps
    /// </summary>
    public void IncreaseMaxCountByMapSize(int mapSizeLevel)
    {
        // Adds on each call. Level 2 from the defaults gives 10 animals and 8 monsters.
        maxAnimalCount += mapSizeLevel * 2;
        maxMonsterCount += mapSizeLevel * 2;
    }

    /// <summary>
    /// an entity of prefab index at position, from the pool when one waits there
    /// </summary>
    public EntityLiving Spawn(int index, Vector3 position)
    {
        EntityLiving entity;
        List<EntityLiving> unused = unusedEntityTable[index];
        if (unused.Count > 0)
        {
            // Taken from the end, so the list never shifts.
            entity = unused[unused.Count - 1];
            unused.RemoveAt(unused.Count - 1);
        }
        else
        {
            entity = (EntityLiving)Instantiate(prefabs[index]);
            entity.transform.parent = transform;
        }
        entity.transform.position = position;
        entity.eulerAngle = new Vector3(0.0f, Random.Range(0.0f, 360.0f), 0.0f);
        entity.gameObject.SetActive(true);
        // Runs for pooled and new entities alike, after placement and activation.
        entity.Reset();
        usingEntityTable[index].Add(entity);
        return entity;
    }

    /// <summary>
    /// back to the pool (EntityLiving.Recycle comes here)
    /// </summary>
    public void Recycle(EntityLiving entity)
    {
        for (int i = 0; i < usingEntityTable.Length; i++)
        {
            // Remove is true only for the list holding the entity. An entity in no list is still
            // deactivated.
            if (usingEntityTable[i].Remove(entity) && i < unusedEntityTable.Length)
            {
                unusedEntityTable[i].Add(entity);
            }
        }
        entity.gameObject.SetActive(false);
    }

    /// <summary>
    /// the world is left: every entity in it goes back to the pool
    /// </summary>
    public void RecycleAllUnused()
    {
        for (int i = 0; i < usingEntityTable.Length; i++)
        {
            for (int j = usingEntityTable[i].Count - 1; j >= 0; j--)
            {
                // Recycle takes the entity out of this list, so the loop runs from the end.
                usingEntityTable[i][j].Recycle(true);
            }
        }
    }

    /// <summary>
    /// the boss of a dungeon: its kind's stats, scaled by the dungeon's ratios, and the dungeon's drops
    /// </summary>
    public EntityBoss SpawnBoss(int monsterID, Vector3 position, List<DungeonItem> dropoutItems, float healthRatio, float damageRatio, float defenseRatio)
    {
        for (int i = 0; i < bossPrefabs.Length; i++)
        {
            if ((int)bossPrefabs[i].animalType == monsterID)
            {
                // Spawn resets the stats first, so that the ratios never compound
                EntityBoss boss = (EntityBoss)Spawn(animalPrefabs.Length + monsterPrefabs.Length + i, position);
                boss.ResetByRatio(healthRatio, damageRatio, defenseRatio);
                boss.dropoutItems = dropoutItems;
                return boss;
            }
        }
        // No boss prefab has this id.
        return null;
    }

    /// <summary>
    /// an entity saved with a chunk, back in the world: the prefab of its saved entity id
    /// </summary>
    public Entity CreateFromNbt(NbtCompound nbt)
    {
        int id = nbt.Get<NbtInt>("id").Value;
        for (int i = 0; i < prefabs.Count; i++)
        {
            if (prefabs[i].entityID == id)
            {
                // Placed at the origin; Create reads the rest from the saved tag.
                EntityLiving entity = Spawn(i, Vector3.zero);
                entity.Create(nbt);
                return entity;
            }
        }
        // No prefab has the saved id, so the entity is not restored.
        return null;
    }

    /// <summary>
    /// a monster at night or an animal by day, on the ground at a random spot around the player, below the cap;
    /// World calls it every frame through Map.SpawnMonster and Map.RandomUpdateTick
    /// </summary>
    public void SpawnAround(World world, bool monster)
    {
        if (Time.time < nextSpawnTime)
        {
            return;
        }
        // Set before the checks, so a capped or failed attempt still waits a full interval.
        nextSpawnTime = Time.time + SPAWN_INTERVAL;

        int first = monster ? animalPrefabs.Length : 0;
        int kinds = monster ? monsterPrefabs.Length : animalPrefabs.Length;
        int count = 0;
        for (int i = first; i < first + kinds; i++)
        {
            count += usingEntityTable[i].Count;
        }
        // With no prefab of the kind there is nothing to pick from.
        if (kinds == 0 || count >= (monster ? maxMonsterCount : maxAnimalCount))
        {
            return;
        }

        float angle = Random.Range(0.0f, Mathf.PI * 2.0f);
        float distance = Random.Range(SPAWN_MIN_DISTANCE, SPAWN_MAX_DISTANCE);
        Vector3 position = world.player.pos + new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * distance;
        int x = MathHelper.FastFloor(position.x) + world.centerAxis.x;
        int z = MathHelper.FastFloor(position.z) + world.centerAxis.z;
        int y = world.map.GetPrecipitationHeight(x, z);
        Block ground = world.map.GetBlock(x, y - 1, z);
        // Above water or an empty column nothing spawns, and there is no retry before the next
        // interval.
        if (ground != null && !ground.IsWater())
        {
            // The integer Random.Range excludes its upper bound, picking first to first + kinds -
            // 1. The position is turned back into entity coordinates and centred on the block.
            Spawn(first + Random.Range(0, kinds), new Vector3(x - world.centerAxis.x + 0.5f, y, z - world.centerAxis.z + 0.5f));
        }
    }

    /// <summary>
    /// once a second: the wild animals and monsters left far behind go back to the pool
    /// </summary>
    private void Update()
    {
        World world = MonoInstance<World>.instance;
        // Nothing despawns before loading or during a boss stage.
        if (!world.isLoaded || world.isInBossStage || Time.time < nextDespawnTime)
        {
            return;
        }
        nextDespawnTime = Time.time + 1.0f;
        // Bosses are never despawned here.
        for (int i = 0; i < animalPrefabs.Length + monsterPrefabs.Length; i++)
        {
            for (int j = usingEntityTable[i].Count - 1; j >= 0; j--)
            {
                EntityLiving entity = usingEntityTable[i][j];
                Vector3 offset = entity.pos - world.player.pos;
                // Horizontal distance only: beyond 64 blocks, a squared length over 4096.
                offset.y = 0.0f;
                // Tamed creatures stay however far away they are.
                if (!entity.isTamed && offset.sqrMagnitude > DESPAWN_DISTANCE * DESPAWN_DISTANCE)
                {
                    entity.Recycle(true);
                }
            }
        }
    }
}

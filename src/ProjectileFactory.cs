using UnityEngine;
using System.Collections.Generic;
using LibNbt.Tags;

/// <summary>
/// creates arrows and magic projectiles, and pools them
/// </summary>
public class ProjectileFactory : MonoInstance<ProjectileFactory>
{
    /// <summary>
    /// one prefab per ProjectileType, indexed by the type
    /// </summary>
    public EntityProjectile[] projectilePrefabs = new EntityProjectile[(int)ProjectileType.Count];

    // the projectiles in the world, and the recycled ones waiting for reuse (one list per type)
    [HideInInspector]
    public List<EntityProjectile> usingProjectiles = new List<EntityProjectile>();
    private List<EntityProjectile>[] unusedProjectiles;

    // served in Update (create requests come from the chunk loader)
    private List<ProjectileCreateRequest> createRequests = new List<ProjectileCreateRequest>();
    private List<EntityProjectile> recycleRequests = new List<EntityProjectile>();

    protected override void Awake()
    {
        base.Awake();
        unusedProjectiles = new List<EntityProjectile>[(int)ProjectileType.Count];
        for (int i = 0; i < unusedProjectiles.Length; i++)
        {
            unusedProjectiles[i] = new List<EntityProjectile>();
        }
    }

    public void Create(ProjectileType type, Vector3 position, Quaternion rotation, Quaternion targetRot, float speed, float damage,
                       Entity.CollideLayer targetLayer, Vector3 sourcePos, int buffLevel = 0)
    {
        EntityProjectile projectile = Take(type);
        projectile.transform.position = position;
        projectile.transform.rotation = rotation;
        projectile.targetRot = targetRot;
        projectile.moveSpeed = speed;
        projectile.damage = damage;
        projectile.targetCollideLayer = targetLayer;
        projectile.sourcePos = sourcePos;
        projectile.buffLevel = buffLevel;
        projectile.Reset();
    }

    /// <summary>
    /// re-creates a projectile saved in a chunk (the chunk loader calls it): the prefab of the saved entity id reads its keys
    /// and queues the request
    /// </summary>
    public void CreateFromNbt(NbtCompound entityCompound)
    {
        int entityID = entityCompound.Get<NbtInt>("id").Value;
        foreach (EntityProjectile prefab in projectilePrefabs)
        {
            if (prefab != null && prefab.entityID == entityID)
            {
                prefab.Create(entityCompound);
                return;
            }
        }
    }

    public void AddCreateRequest(ProjectileCreateRequest request)
    {
        createRequests.Add(request);
    }

    public void AddRecycleRequest(EntityProjectile projectile)
    {
        recycleRequests.Add(projectile);
    }

    /// <summary>
    /// the world is left: every projectile in it goes back to the pool, and the queued requests are dropped
    /// </summary>
    public void RecycleAllUnused()
    {
        for (int i = usingProjectiles.Count - 1; i >= 0; i--)
        {
            usingProjectiles[i].ResetSavedChunk();
            Recycle(usingProjectiles[i]);
        }
        recycleRequests.Clear();
        createRequests.Clear();
    }

    private void Update()
    {
        for (int i = 0; i < recycleRequests.Count; i++)
        {
            Recycle(recycleRequests[i]);
        }
        recycleRequests.Clear();

        Vector3i centerAxis = MonoInstance<World>.instance.centerAxis;
        foreach (ProjectileCreateRequest r in createRequests)
        {
            // positions were saved relative to the centre axis of that time
            Vector3 offset = new Vector3(r.savedCenterAxis.x - centerAxis.x, 0, r.savedCenterAxis.z - centerAxis.z);
            Create(r.type, r.position + offset, r.rotation, r.rotation, r.speed, r.damage, r.targetLayer, r.sourcePos + offset, r.buffLevel);
        }
        createRequests.Clear();
    }

    private EntityProjectile Take(ProjectileType type)
    {
        List<EntityProjectile> unused = unusedProjectiles[(int)type];
        EntityProjectile projectile;
        if (unused.Count > 0)
        {
            projectile = unused[unused.Count - 1];
            unused.RemoveAt(unused.Count - 1);
            projectile.gameObject.SetActive(true);
        }
        else
        {
            projectile = (EntityProjectile)Instantiate(projectilePrefabs[(int)type]);
            projectile.transform.parent = transform;
        }
        usingProjectiles.Add(projectile);
        return projectile;
    }

    // a projectile already back in the pool is left alone, so one recycled twice is recycled once
    private void Recycle(EntityProjectile projectile)
    {
        if (!usingProjectiles.Remove(projectile))
        {
            return;
        }
        projectile.gameObject.SetActive(false);
        projectile.OnPostRecycle();
        unusedProjectiles[(int)projectile.projectileType].Add(projectile);
    }
}

using UnityEngine;

/// <summary>
/// creates arrows and magic projectiles, and pools them
/// </summary>
public class ProjectileFactory : MonoInstance<ProjectileFactory>
{
    public void Create(ProjectileType type, Vector3 position, Quaternion rotation, Quaternion targetRot, float speed, float damage,
                       Entity.CollideLayer targetLayer, Vector3 sourcePos, int buffLevel = 0)
    {
        throw new System.NotImplementedException("spawning projectiles (ProjectileFactory.Create)");
    }

    public void AddCreateRequest(ProjectileCreateRequest request)
    {
        throw new System.NotImplementedException("spawning projectiles (ProjectileFactory.AddCreateRequest)");
    }

    public void AddRecycleRequest(EntityProjectile projectile)
    {
        throw new System.NotImplementedException("pooling projectiles (ProjectileFactory.AddRecycleRequest)");
    }

    public void RecycleAllUnused()
    {
        throw new System.NotImplementedException("pooling projectiles (ProjectileFactory.RecycleAllUnused)");
    }
}

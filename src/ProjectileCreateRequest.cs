using UnityEngine;

/// <summary>
/// a projectile to create, queued to the ProjectileFactory (used when projectiles are loaded from a chunk)
/// </summary>
public class ProjectileCreateRequest
{
    public ProjectileType type;
    public Vector3 position;
    public Quaternion rotation;
    public float speed;
    public float damage;
    public Entity.CollideLayer targetLayer;
    public Vector3 sourcePos;          // where the shooter stood
    public Vector3i savedCenterAxis;   // World.centerAxis when the position was saved
    public int buffLevel;

    public ProjectileCreateRequest(ProjectileType type, Vector3 position, Quaternion rotation, float speed, float damage,
                                   Entity.CollideLayer targetLayer, Vector3 sourcePos, Vector3i savedCenterAxis, int buffLevel = 0)
    {
        this.type = type;
        this.position = position;
        this.rotation = rotation;
        this.speed = speed;
        this.damage = damage;
        this.targetLayer = targetLayer;
        this.sourcePos = sourcePos;
        this.savedCenterAxis = savedCenterAxis;
        this.buffLevel = buffLevel;
    }
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// collision queries against blocks and entities, and ray casts from the camera
/// </summary>
public static class PhysicsHelper
{
    /// <summary>
    /// what a ray cast hit: a block (id) or an entity
    /// </summary>
    public struct BlockEntityUnion
    {
        public int id;          // block id, when a block was hit
        public Entity entity;   // the entity hit, null for a block

        public bool IsBlock()
        {
            return entity == null;
        }
    }

    public struct RayHitInfo
    {
        public Vector3 point;       // where the ray hit, world space
        public AABB hitAABB;        // the box that was hit
        public BlockEntityUnion blockEntityUnion;
    }

    public struct CollideInfo
    {
        public AABB aabb;           // the box collided with
        public BlockEntityUnion blockEntityUnion;
    }

    /// <summary>
    /// block boxes (air walls included) and boxes of the entities the layer collides with, inside box; self excluded.
    /// The two flags are always (false, true) in the code; ignoreLiquid is read as in RayCast.
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBs(Entity self, AABB box, bool ignoreEntities, bool ignoreLiquid, Entity.CollideLayer layer)
    {
        throw new System.NotImplementedException("collision queries (PhysicsHelper.GetCollidingAABBs)");
    }

    /// <summary>
    /// the entities whose boxes intersect box, self excluded
    /// </summary>
    public static List<CollideInfo> GetCollidingEntities(Entity self, AABB box)
    {
        throw new System.NotImplementedException("collision queries (PhysicsHelper.GetCollidingEntities)");
    }

    /// <summary>
    /// block boxes inside box, air walls left out
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBIgnoreAirWall(Entity self, AABB box)
    {
        throw new System.NotImplementedException("collision queries (PhysicsHelper.GetCollidingAABBIgnoreAirWall)");
    }

    /// <summary>
    /// block boxes (air walls reported with their id) and boxes of the entities of targetLayer, inside box
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBsByProjectile(EntityProjectile self, AABB box, Entity.CollideLayer targetLayer)
    {
        throw new System.NotImplementedException("collision queries (PhysicsHelper.GetCollidingAABBsByProjectile)");
    }

    /// <summary>
    /// casts against blocks only, up to blockDistance
    /// </summary>
    public static bool RayCast(Ray ray, out RayHitInfo hitInfo, float blockDistance, bool ignoreLiquid)
    {
        throw new System.NotImplementedException("ray casts (PhysicsHelper.RayCast)");
    }

    /// <summary>
    /// casts against blocks up to blockDistance and entities up to entityDistance.
    /// ignoreLiquid is false only for the tools that must hit water (bucket, water lily).
    /// </summary>
    public static bool RayCast(Ray ray, out RayHitInfo hitInfo, float blockDistance, float entityDistance, bool ignoreEntities = false, bool ignoreLiquid = true)
    {
        throw new System.NotImplementedException("ray casts (PhysicsHelper.RayCast)");
    }
}

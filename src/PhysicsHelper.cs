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
        List<CollideInfo> result = GetBlockAABBs(box, ignoreLiquid, true);
        if (!ignoreEntities)
        {
            foreach (Entity entity in GetLiveEntities())
            {
                // self.collideLayer is read, so self must not be null when entities are included.
                if (entity != self && CollidesWith(self.collideLayer, entity.collideLayer)
                    && (layer == Entity.CollideLayer.All || entity.collideLayer == layer))
                {
                    AddEntity(result, entity, box);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// the entities whose boxes intersect box, self excluded
    /// </summary>
    public static List<CollideInfo> GetCollidingEntities(Entity self, AABB box)
    {
        List<CollideInfo> result = new List<CollideInfo>();
        foreach (Entity entity in GetLiveEntities())
        {
            if (entity != self)
            {
                AddEntity(result, entity, box);
            }
        }
        return result;
    }

    /// <summary>
    /// block boxes inside box, air walls left out
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBIgnoreAirWall(Entity self, AABB box)
    {
        return GetBlockAABBs(box, true, false);
    }

    /// <summary>
    /// block boxes (air walls reported with their id) and boxes of the entities of targetLayer, inside box
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBsByProjectile(EntityProjectile self, AABB box, Entity.CollideLayer targetLayer)
    {
        List<CollideInfo> result = GetBlockAABBs(box, true, true);
        foreach (Entity entity in GetLiveEntities())
        {
            if (entity != self && (targetLayer == Entity.CollideLayer.All || entity.collideLayer == targetLayer))
            {
                AddEntity(result, entity, box);
            }
        }
        return result;
    }

    /// <summary>
    /// casts against blocks only, up to blockDistance
    /// </summary>
    public static bool RayCast(Ray ray, out RayHitInfo hitInfo, float blockDistance, bool ignoreLiquid)
    {
        return RayCast(ray, out hitInfo, blockDistance, 0.0f, true, ignoreLiquid);
    }

    /// <summary>
    /// casts against blocks up to blockDistance and entities up to entityDistance.
    /// ignoreLiquid is false only for the tools that must hit water (bucket, water lily).
    /// </summary>
    public static bool RayCast(Ray ray, out RayHitInfo hitInfo, float blockDistance, float entityDistance, bool ignoreEntities = false, bool ignoreLiquid = true)
    {
        hitInfo = new RayHitInfo();
        Vector3 origin = ray.origin;
        // Normalised so that enter and the RayEnter results are distances, comparable with
        // blockDistance and entityDistance.
        Vector3 dir = ray.direction.normalized;

        // the nearest entity within entityDistance; the player holds the camera and is never hit
        float nearest = float.MaxValue;
        if (!ignoreEntities)
        {
            foreach (Entity entity in GetLiveEntities())
            {
                float t = RayEnter(origin, dir, entity.aabb);
                // RayEnter gives -1 for a miss and 0 when the origin is inside the box, so t >= 0
                // keeps hits that are ahead or around the ray.
                if (entity != World.instance.player && t >= 0.0f && t <= entityDistance && t < nearest)
                {
                    nearest = t;
                    hitInfo.hitAABB = entity.aabb;
                    hitInfo.blockEntityUnion.entity = entity;
                }
            }
        }

        // walk the cells along the ray (Amanatides & Woo) until a block stops it, or the entity is nearer
        int x = MathHelper.FastFloor(origin.x);
        int y = MathHelper.FastFloor(origin.y);
        int z = MathHelper.FastFloor(origin.z);
        int stepX = dir.x > 0.0f ? 1 : -1;
        int stepY = dir.y > 0.0f ? 1 : -1;
        int stepZ = dir.z > 0.0f ? 1 : -1;
        // The ray length needed to cross one cell on an axis. With dir.x = 0.5 that is 2. An axis
        // with no direction gets MaxValue and never steps.
        float deltaX = dir.x != 0.0f ? Mathf.Abs(1.0f / dir.x) : float.MaxValue;
        float deltaY = dir.y != 0.0f ? Mathf.Abs(1.0f / dir.y) : float.MaxValue;
        float deltaZ = dir.z != 0.0f ? Mathf.Abs(1.0f / dir.z) : float.MaxValue;
        // The distance to the first cell boundary. With origin.x = 2.3 and dir.x = 0.5 it is 0.7 *
        // 2 = 1.4 going up, or 0.3 * 2 = 0.6 going down.
        float maxX = dir.x != 0.0f ? (stepX > 0 ? x + 1 - origin.x : origin.x - x) * deltaX : float.MaxValue;
        float maxY = dir.y != 0.0f ? (stepY > 0 ? y + 1 - origin.y : origin.y - y) * deltaY : float.MaxValue;
        float maxZ = dir.z != 0.0f ? (stepZ > 0 ? z + 1 - origin.z : origin.z - z) * deltaZ : float.MaxValue;
        float enter = 0.0f;
        Map map = World.instance.map;
        Vector3i centerAxis = World.instance.centerAxis;
        // The walk stops past blockDistance, or once it passes where the entity is entered, so a
        // block behind that entity is never reported. The origin's own cell is tested first, at
        // enter 0.
        while (enter <= blockDistance && enter < nearest)
        {
            Block block = map.GetBlock(x + centerAxis.x, y, z + centerAxis.z);
            if (block != null && StopsRay(block, ignoreLiquid))
            {
                // The point where the ray enters the cell. It is the origin itself when the ray
                // starts inside the block.
                hitInfo.point = origin + dir * enter;
                hitInfo.hitAABB = AABB.NewAABB(x, y, z, x + 1, y + 1, z + 1);
                hitInfo.blockEntityUnion.id = block.blockID;
                hitInfo.blockEntityUnion.entity = null;
                return true;
            }
            // x steps only when strictly nearest. A tie between x and y steps y, and a tie
            // involving z steps z.
            if (maxX < maxY && maxX < maxZ)
            {
                x += stepX;
                enter = maxX;
                maxX += deltaX;
            }
            else if (maxY < maxZ)
            {
                y += stepY;
                enter = maxY;
                maxY += deltaY;
            }
            else
            {
                z += stepZ;
                enter = maxZ;
                maxZ += deltaZ;
            }
        }

        // The entity is reported only when the walk found no block before it.
        if (hitInfo.blockEntityUnion.entity != null)
        {
            hitInfo.point = origin + dir * nearest;
            return true;
        }
        return false;
    }

    /// <summary>
    /// the entities that take part in collisions: the animals and monsters in use, and the player
    /// </summary>
    private static List<Entity> GetLiveEntities()
    {
        // A new list is built on each call, so callers may change it without touching
        // AnimalCreator's tables.
        List<Entity> entities = new List<Entity>();
        AnimalCreator creator = MonoInstance<AnimalCreator>.instance;
        if (creator != null)
        {
            foreach (List<EntityLiving> kind in creator.usingEntityTable)
            {
                entities.AddRange(kind);
            }
        }
        if (World.instance.player != null)
        {
            entities.Add(World.instance.player);
        }
        return entities;
    }

    /// <summary>
    /// whether an entity of layer self is stopped by an entity of layer other (the rules beside Entity.CollideLayer)
    /// </summary>
    private static bool CollidesWith(Entity.CollideLayer self, Entity.CollideLayer other)
    {
        // The rules are not symmetric. A player is stopped by animals, but an animal is not
        // stopped by the player. Two players, or two animals, never block each other.
        switch (self)
        {
        case Entity.CollideLayer.All:
            return true;
        case Entity.CollideLayer.Player:
            return other != Entity.CollideLayer.Player;
        case Entity.CollideLayer.Animal:
            return other != Entity.CollideLayer.Animal && other != Entity.CollideLayer.Player;
        default:
            // fall objects and projectiles only collide with blocks
            return false;
        }
    }

    private static void AddEntity(List<CollideInfo> result, Entity entity, AABB box)
    {
        AABB other = entity.aabb;
        // Strict comparisons, so boxes that only share a face do not count as colliding.
        if (other.MaxX > box.MinX && other.MinX < box.MaxX && other.MaxY > box.MinY && other.MinY < box.MaxY
            && other.MaxZ > box.MinZ && other.MinZ < box.MaxZ)
        {
            CollideInfo info = new CollideInfo();
            info.aabb = other;
            info.blockEntityUnion.entity = entity;
            result.Add(info);
        }
    }

    /// <summary>
    /// the full-cell boxes (world space) of the solid blocks in the cells box touches, liquids too unless ignoreLiquid
    /// </summary>
    private static List<CollideInfo> GetBlockAABBs(AABB box, bool ignoreLiquid, bool withAirWall)
    {
        List<CollideInfo> result = new List<CollideInfo>();
        Map map = World.instance.map;
        Vector3i centerAxis = World.instance.centerAxis;
        // Both ends of each range are inclusive, so every cell the box reaches on each axis is
        // visited.
        for (int x = MathHelper.FastFloor(box.MinX); x <= MathHelper.FastFloor(box.MaxX); x++)
        {
            for (int z = MathHelper.FastFloor(box.MinZ); z <= MathHelper.FastFloor(box.MaxZ); z++)
            {
                for (int y = MathHelper.FastFloor(box.MinY); y <= MathHelper.FastFloor(box.MaxY); y++)
                {
                    Block block = map.GetBlock(x + centerAxis.x, y, z + centerAxis.z);
                    // A block is kept when it is solid, or when it is liquid and liquids are not
                    // ignored. When withAirWall is false, Block.airWall is dropped by reference.
                    if (block == null || !(IsSolid(block) || (!ignoreLiquid && IsLiquid(block))) || (!withAirWall && block == Block.airWall))
                    {
                        continue;
                    }
                    CollideInfo info = new CollideInfo();
                    // Shaped blocks such as stairs, doors and fences collide as a whole cube.
                    info.aabb = AABB.NewAABB(x, y, z, x + 1, y + 1, z + 1);
                    info.blockEntityUnion.id = block.blockID;
                    result.Add(info);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// full cubes, air walls and the shaped blocks that stand in the way (each taken as a full cell)
    /// </summary>
    private static bool IsSolid(Block block)
    {
        if (block.RenderAsNormalBlock())
        {
            return true;
        }
        switch (block.type)
        {
        case BlockType.AirWall:
        case BlockType.Glass:
        case BlockType.Fence:
        case BlockType.FenceGate:
        case BlockType.WoodDoor:
        case BlockType.WoodDoorTop:
        case BlockType.IronDoor:
        case BlockType.IronDoorTop:
        case BlockType.Stairs:
        case BlockType.Table:
        case BlockType.Chair:
        case BlockType.BedHead:
        case BlockType.BedFeet:
        case BlockType.Furinature6:
        case BlockType.Furinature7:
        case BlockType.Furinature8:
        case BlockType.Furinature9:
            return true;
        default:
            return false;
        }
    }

    private static bool IsLiquid(Block block)
    {
        return block.IsWater() || block.type == BlockType.LavaFlow || block.type == BlockType.LavaStill;
    }

    /// <summary>
    /// a ray stops at any block but air and air walls; at water and lava only when liquids are not ignored
    /// </summary>
    private static bool StopsRay(Block block, bool ignoreLiquid)
    {
        return block.type != BlockType.Air && block != Block.airWall && !(ignoreLiquid && IsLiquid(block));
    }

    /// <summary>
    /// how far along the ray (unit direction) it enters box; 0 from inside, -1 when it misses
    /// </summary>
    private static float RayEnter(Vector3 origin, Vector3 dir, AABB box)
    {
        // near starts at 0, so a box wholly behind the origin ends with far < near and misses.
        // Example: origin x = 0, dir +x, box from 2 to 3 gives near = 2.
        float near = 0.0f;
        float far = float.MaxValue;
        if (Slab(origin.x, dir.x, box.MinX, box.MaxX, ref near, ref far)
            && Slab(origin.y, dir.y, box.MinY, box.MaxY, ref near, ref far)
            && Slab(origin.z, dir.z, box.MinZ, box.MaxZ, ref near, ref far))
        {
            return near;
        }
        return -1.0f;
    }

    private static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
    {
        // A ray parallel to this slab either lies inside it or misses. near and far are left as
        // they were.
        if (dir == 0.0f)
        {
            return origin >= min && origin <= max;
        }
        // When dir is negative, t1 and t2 come out swapped, and the Min and Max below put them
        // back in order.
        float t1 = (min - origin) / dir;
        float t2 = (max - origin) / dir;
        near = Mathf.Max(near, Mathf.Min(t1, t2));
        far = Mathf.Min(far, Mathf.Max(t1, t2));
        return near <= far;
    }
}

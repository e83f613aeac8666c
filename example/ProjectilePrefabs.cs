/*
 * Builds one projectile prefab per listed type under prefabs and registers it in the
 * ProjectileFactory's prefab array at that type's index, then builds the dropped-item prefab for
 * the FallObjectController. Projectile sets the shared fields and does the registration; Magic
 * builds on it by turning off gravity, capping the range at 40 and adding glow and trail
 * particles. The entity id is ProjectileEntityID plus the enum value.
 */
using UnityEngine;

public static partial class SceneBuilder
{
    // entity ids written in the chunk saves: 100 + the projectile type
    public const int ProjectileEntityID = 100;

    /// <summary>
    /// the arrow, the magic bolts and the dragon's fireball, one prefab per type, and the dropped item
    /// </summary>
    static partial void BuildProjectilePrefabs(GameObject root, GameObject prefabs)
    {
        var factory = root.GetComponentInChildren<ProjectileFactory>();
        // A 0.2 cube.
        var arrow = Projectile<EntityArrow>(factory, prefabs, ProjectileType.Arrow, 0.2f);
        arrow.id = 258;   // Item.arrow: picked up again as an arrow
        // Gravity makes the arrow fall along its arc, unlike the magic bolts.
        arrow.isGravity = true;

        Magic<EntityMagic>(factory, prefabs, ProjectileType.Fireball, 0.4f, SimpleEffectType.FireExploration);
        Magic<EntityMagic>(factory, prefabs, ProjectileType.IceLance, 0.4f, SimpleEffectType.IceExploration);
        Magic<EntityMagic>(factory, prefabs, ProjectileType.Arcana, 0.4f, SimpleEffectType.ArcanaExploration);
        Magic<EntityMagic>(factory, prefabs, ProjectileType.Poison, 0.4f, SimpleEffectType.Smoke);
        Magic<EntityMagic>(factory, prefabs, ProjectileType.Vampire, 0.4f, SimpleEffectType.Smoke);
        Magic<EntityMagic>(factory, prefabs, ProjectileType.HagMagic, 0.4f, SimpleEffectType.Smoke);
        Magic<EntityMagic>(factory, prefabs, ProjectileType.WandMagic, 0.3f, SimpleEffectType.ArcanaExploration);
        // Uses its own projectile class and a 1.0 cube, larger than the 0.3 to 0.4 bolts.
        Magic<EntityDragonFireBall>(factory, prefabs, ProjectileType.DragonFireBall, 1.0f, SimpleEffectType.FireExploration);

        var item = Add<EntityFallItem>(prefabs, "FallItem");
        item.collideLayer = Entity.CollideLayer.FallObject;
        item.isGravity = true;
        // A 0.25 cube.
        item.length = item.Width = item.Height = 0.25f;
        item.animRoot = Add<MeshRenderer>(item.gameObject, "AnimRoot").transform;
        root.GetComponentInChildren<FallObjectController>().fallItemPrefab = item;
    }

    private static T Projectile<T>(ProjectileFactory factory, GameObject prefabs, ProjectileType type, float size) where T : EntityProjectile
    {
        var projectile = Add<T>(prefabs, type.ToString());
        projectile.projectileType = type;
        // For example, a type with value 3 gets id 103.
        projectile.entityID = ProjectileEntityID + (int)type;
        projectile.collideLayer = Entity.CollideLayer.Projectile;
        projectile.length = projectile.Width = projectile.Height = size;
        // This writes into the factory's existing array, so that array must already have a slot
        // for each type built here.
        factory.projectilePrefabs[(int)type] = projectile;
        return projectile;
    }

    // a bolt flying straight, with its glow, its trail and its burst on hitting, gone after 40 blocks
    private static void Magic<T>(ProjectileFactory factory, GameObject prefabs, ProjectileType type, float size, SimpleEffectType burst) where T : EntityMagic
    {
        var magic = Projectile<T>(factory, prefabs, type, size);
        magic.isGravity = false;
        magic.maxDistance = 40f;
        magic.explorationEffect = burst;
        // The particle system on the bolt itself gives its glow; the trail is a separate child
        // system.
        magic.gameObject.AddComponent<ParticleSystem>();
        magic.trailPariticle = Add<ParticleSystem>(magic.gameObject, "Trail");
    }
}

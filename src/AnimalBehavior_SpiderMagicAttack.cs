using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: the spider's ranged silk magic, a poison projectile at the player, timed as an attack
/// </summary>
public class AnimalBehavior_SpiderMagicAttack : AnimalBehavior_AttackTarget
{
    private const float PROJECTILE_SPEED = 10.0f;

    private readonly Transform spawnPosition;   // where the projectile starts
    private readonly float radius;   // how near the target must be

    public AnimalBehavior_SpiderMagicAttack(BevNode parent, Transform spawnPosition, float radius, float hitTime, float attackDuration, float cooltime)
        : base(parent, Player, Vector3.zero, hitTime, attackDuration, cooltime)
    {
        this.spawnPosition = spawnPosition;
        this.radius = radius;
    }

    protected override EntityAttackType AttackType
    {
        get { return EntityAttackType.Projectile; }
    }

    protected override bool CanStart(EntityLiving owner)
    {
        return !owner.IsCoolingDown && IsAlive(target) && (target.pos - owner.pos).sqrMagnitude <= radius * radius;
    }

    // fired at the middle of the player
    protected override void Strike(EntityLiving owner)
    {
        Quaternion aim = Quaternion.LookRotation(target.aabb.center - spawnPosition.position);
        MonoInstance<ProjectileFactory>.instance.Create(ProjectileType.Poison, spawnPosition.position, aim, aim, PROJECTILE_SPEED,
                                                        owner.damage, Entity.CollideLayer.Player, owner.pos);
    }
}

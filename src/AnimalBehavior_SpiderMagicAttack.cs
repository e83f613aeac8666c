using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: the spider's ranged silk magic, a poison projectile at the player
/// </summary>
public class AnimalBehavior_SpiderMagicAttack : AnimalBehavior_Base
{
    private const float PROJECTILE_SPEED = 10.0f;

    private readonly Transform spawnPosition;   // where the projectile starts
    private readonly float radius;   // how near the target must be
    private readonly float hitTime;   // seconds into the cast when the projectile is fired
    private readonly float attackDuration;   // length of the cast animation
    private readonly float cooltime;   // pause after a cast

    private bool casting;
    private bool hasFired;
    private float castTime;

    public AnimalBehavior_SpiderMagicAttack(BevNode parent, Transform spawnPosition, float radius, float hitTime, float attackDuration, float cooltime)
        : base(parent)
    {
        this.spawnPosition = spawnPosition;
        this.radius = radius;
        this.hitTime = hitTime;
        this.attackDuration = attackDuration;
        this.cooltime = cooltime;
    }

    protected override bool DoEvaluate(object input)
    {
        EntityLiving owner = (EntityLiving)input;
        return casting || !owner.IsCoolingDown && IsAlive(Player) && (Player.pos - owner.pos).sqrMagnitude <= radius * radius;
    }

    protected override void DoEnter(object input)
    {
        EntityLiving owner = (EntityLiving)input;
        casting = true;
        hasFired = false;
        castTime = 0.0f;
        owner.attackType = EntityAttackType.Projectile;
        owner.animationName = "cast";
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        EntityLiving owner = (EntityLiving)input;
        owner.StopMove();
        owner.FaceTo(Player.pos - owner.pos);
        castTime += Time.deltaTime;
        if (!hasFired && castTime >= hitTime)
        {
            // aimed at the middle of the player
            hasFired = true;
            Quaternion aim = Quaternion.LookRotation(Player.aabb.center - spawnPosition.position);
            MonoInstance<ProjectileFactory>.instance.Create(ProjectileType.Poison, spawnPosition.position, aim, aim, PROJECTILE_SPEED,
                                                            owner.damage, Entity.CollideLayer.Player, owner.pos);
        }
        if (castTime < attackDuration)
        {
            return BevRunningStatus.k_BRS_Executing;
        }
        owner.StartCoolDown(cooltime);
        return BevRunningStatus.k_BRS_Finish;
    }

    protected override void DoExit(object input, BevRunningStatus exitStatus)
    {
        casting = false;
        ((EntityLiving)input).attackType = EntityAttackType.None;
    }
}

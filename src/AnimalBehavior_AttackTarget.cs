using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: melee attack on the target when it is within range of the owner's box
/// </summary>
public class AnimalBehavior_AttackTarget : AnimalBehavior_Base
{
    protected readonly Entity target;   // the entity attacked, the player
    private readonly Vector3 range;   // how far the owner's box reaches: x/z horizontally, y vertically
    private readonly float hitTime;   // seconds into the attack when the blow lands
    private readonly float attackDuration;   // length of the attack animation
    private readonly float cooltime;   // pause after an attack

    private bool attacking;
    private bool hasHit;
    private float attackTime;

    public AnimalBehavior_AttackTarget(BevNode parent, Entity target, Vector3 range, float hitTime, float attackDuration, float cooltime)
        : base(parent)
    {
        this.target = target;
        this.range = range;
        this.hitTime = hitTime;
        this.attackDuration = attackDuration;
        this.cooltime = cooltime;
    }

    /// <summary>
    /// the kind of attack, shown on the owner while it lasts
    /// </summary>
    protected virtual EntityAttackType AttackType
    {
        get { return EntityAttackType.Normal; }
    }

    /// <summary>
    /// the blow, at hitTime: it lands if the target is still in reach
    /// </summary>
    protected virtual void Strike(EntityLiving owner)
    {
        if (InReach(owner, target, range))
        {
            target.OnDamage(DamageType.Entity, owner.damage);
        }
    }

    /// <summary>
    /// whether an attack may begin: the target alive and in reach, the pause over
    /// </summary>
    protected virtual bool CanStart(EntityLiving owner)
    {
        return !owner.IsCoolingDown && IsAlive(target) && InReach(owner, target, range);
    }

    protected override bool DoEvaluate(object input)
    {
        // an attack begun is played to its end
        return attacking || CanStart((EntityLiving)input);
    }

    protected override void DoEnter(object input)
    {
        EntityLiving owner = (EntityLiving)input;
        attacking = true;
        hasHit = false;
        attackTime = 0.0f;
        owner.attackType = AttackType;
        owner.animationName = AttackType == EntityAttackType.Projectile ? "cast" : "attack";
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        EntityLiving owner = (EntityLiving)input;
        owner.StopMove();
        owner.FaceTo(target.pos - owner.pos);
        attackTime += Time.deltaTime;
        if (!hasHit && attackTime >= hitTime)
        {
            hasHit = true;
            Strike(owner);
        }
        if (attackTime < attackDuration)
        {
            return BevRunningStatus.k_BRS_Executing;
        }
        owner.StartCoolDown(cooltime);
        return BevRunningStatus.k_BRS_Finish;
    }

    protected override void DoExit(object input, BevRunningStatus exitStatus)
    {
        attacking = false;
        ((EntityLiving)input).attackType = EntityAttackType.None;
    }
}

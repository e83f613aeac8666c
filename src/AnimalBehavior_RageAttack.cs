using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: attack with a longer reach while the owner is enraged, just hurt by the target
/// </summary>
public class AnimalBehavior_RageAttack : AnimalBehavior_AttackTarget
{
    private const float RAGE_TIME = 3.0f;   // seconds of rage after a hurt

    public AnimalBehavior_RageAttack(BevNode parent, Entity target, Vector3 range, float hitTime, float attackDuration, float cooltime)
        : base(parent, target, range, hitTime, attackDuration, cooltime)
    {
    }

    protected override EntityAttackType AttackType
    {
        get { return EntityAttackType.Rage; }
    }

    protected override bool CanStart(EntityLiving owner)
    {
        return owner.IsHurtWithin(RAGE_TIME) && owner.attacker == target && base.CanStart(owner);
    }
}

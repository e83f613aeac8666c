using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: attack with a longer reach while the owner is enraged
/// </summary>
public class AnimalBehavior_RageAttack : BevNodeTerminal
{
    private readonly Entity target;   // the entity attacked, the player
    private readonly Vector3 range;   // how far the owner's box reaches: x/z horizontally, y vertically
    private readonly float hitTime;   // seconds into the attack when the blow lands
    private readonly float attackDuration;   // length of the attack animation
    private readonly float cooltime;   // pause after an attack

    public AnimalBehavior_RageAttack(BevNode parent, Entity target, Vector3 range, float hitTime, float attackDuration, float cooltime)
        : base(parent)
    {
        this.target = target;
        this.range = range;
        this.hitTime = hitTime;
        this.attackDuration = attackDuration;
        this.cooltime = cooltime;
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: rage attack (AnimalBehavior_RageAttack)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: rage attack (AnimalBehavior_RageAttack)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: rage attack (AnimalBehavior_RageAttack)");
    }
}

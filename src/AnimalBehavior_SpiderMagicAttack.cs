using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: the spider's ranged silk magic
/// </summary>
public class AnimalBehavior_SpiderMagicAttack : BevNodeTerminal
{
    private readonly Transform spawnPosition;   // where the projectile starts
    private readonly float radius;   // how near the target must be
    private readonly float hitTime;   // seconds into the cast when the projectile is fired
    private readonly float attackDuration;   // length of the cast animation
    private readonly float cooltime;   // pause after a cast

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
        throw new System.NotImplementedException("AI behaviour: spider magic attack (AnimalBehavior_SpiderMagicAttack)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: spider magic attack (AnimalBehavior_SpiderMagicAttack)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: spider magic attack (AnimalBehavior_SpiderMagicAttack)");
    }
}

using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: walks in a random direction for a while
/// </summary>
public class AnimalBehavior_Wander : AnimalBehavior_Base
{
    private readonly Vector2 durationRange;   // random duration range in seconds
    private Vector3 direction;
    private float timeLeft;

    public AnimalBehavior_Wander(BevNode parent, Vector2 durationRange)
        : base(parent)
    {
        this.durationRange = durationRange;
    }

    protected override void DoEnter(object input)
    {
        direction = RandomDirection();
        timeLeft = Random.Range(durationRange.x, durationRange.y);
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        EntityLiving owner = (EntityLiving)input;
        if (owner.isCollidedHorizontally && owner.isGrounded)
        {
            // a wall too high to step: another way
            direction = RandomDirection();
        }
        Walk(owner, direction, 1.0f);
        timeLeft -= Time.deltaTime;
        return timeLeft > 0.0f ? BevRunningStatus.k_BRS_Executing : BevRunningStatus.k_BRS_Finish;
    }

    protected override void DoExit(object input, BevRunningStatus exitStatus)
    {
        ((EntityLiving)input).StopMove();
    }
}

using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: runs about for a while after being hurt
/// </summary>
public class AnimalBehavior_Panic : AnimalBehavior_Base
{
    public const float PANIC_TIME = 3.0f;     // seconds of panic after a hurt
    private const float TURN_TIME = 1.0f;     // runs this long one way
    private const float SPEED_RATE = 2.0f;

    private Vector3 direction;
    private float turnTimer;

    public AnimalBehavior_Panic(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        return ((EntityLiving)input).IsHurtWithin(PANIC_TIME);
    }

    protected override void DoEnter(object input)
    {
        turnTimer = 0.0f;
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        EntityLiving owner = (EntityLiving)input;
        if (!owner.IsHurtWithin(PANIC_TIME))
        {
            return BevRunningStatus.k_BRS_Finish;
        }
        turnTimer -= Time.deltaTime;
        if (turnTimer <= 0.0f)
        {
            direction = RandomDirection();
            turnTimer = TURN_TIME;
        }
        Walk(owner, direction, SPEED_RATE);
        return BevRunningStatus.k_BRS_Executing;
    }
}

using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: stands still for a while, playing the idle or eating animation
/// </summary>
public class AnimalBehavior_Idle : AnimalBehavior_Base
{
    public enum IdleAnimationType
    {
        Idle,
        Eat
    }

    private readonly Vector2 durationRange;   // random duration range in seconds
    private readonly IdleAnimationType animationType;   // which animation to play
    private float timeLeft;

    public AnimalBehavior_Idle(BevNode parent, Vector2 durationRange, IdleAnimationType animationType)
        : base(parent)
    {
        this.durationRange = durationRange;
        this.animationType = animationType;
    }

    protected override void DoEnter(object input)
    {
        timeLeft = Random.Range(durationRange.x, durationRange.y);
        ((EntityLiving)input).animationName = animationType == IdleAnimationType.Eat ? "eat" : "idle";
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        ((EntityLiving)input).StopMove();
        timeLeft -= Time.deltaTime;
        return timeLeft > 0.0f ? BevRunningStatus.k_BRS_Executing : BevRunningStatus.k_BRS_Finish;
    }
}

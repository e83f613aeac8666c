using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: stands still for a while, playing the idle or eating animation
/// </summary>
public class AnimalBehavior_Idle : BevNodeTerminal
{
    public enum IdleAnimationType
    {
        Idle,
        Eat
    }

    private readonly Vector2 durationRange;   // random duration range in seconds
    private readonly IdleAnimationType animationType;   // which animation to play

    public AnimalBehavior_Idle(BevNode parent, Vector2 durationRange, IdleAnimationType animationType)
        : base(parent)
    {
        this.durationRange = durationRange;
        this.animationType = animationType;
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: idling (AnimalBehavior_Idle)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: idling (AnimalBehavior_Idle)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: idling (AnimalBehavior_Idle)");
    }
}

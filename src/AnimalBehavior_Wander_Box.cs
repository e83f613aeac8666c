using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: the box monster's wandering
/// </summary>
public class AnimalBehavior_Wander_Box : BevNodeTerminal
{
    private readonly Vector2 durationRange;   // random duration range in seconds

    public AnimalBehavior_Wander_Box(BevNode parent, Vector2 durationRange)
        : base(parent)
    {
        this.durationRange = durationRange;
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster wandering (AnimalBehavior_Wander_Box)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster wandering (AnimalBehavior_Wander_Box)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster wandering (AnimalBehavior_Wander_Box)");
    }
}

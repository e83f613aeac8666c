using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: walks in a random direction for a while
/// </summary>
public class AnimalBehavior_Wander : BevNodeTerminal
{
    private readonly Vector2 durationRange;   // random duration range in seconds

    public AnimalBehavior_Wander(BevNode parent, Vector2 durationRange)
        : base(parent)
    {
        this.durationRange = durationRange;
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: wandering (AnimalBehavior_Wander)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: wandering (AnimalBehavior_Wander)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: wandering (AnimalBehavior_Wander)");
    }
}

using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: free flight
/// </summary>
public class AnimalBehavior_Fly : BevNodeTerminal
{
    private readonly FlyType flyType;   // flapping or gliding
    private readonly Vector2 durationRange;   // random range, read as seconds of flight (a guess)
    private readonly Vector2 heightRange;     // random range, read as a height change (a guess)

    public AnimalBehavior_Fly(BevNode parent, FlyType flyType, Vector2 durationRange, Vector2 heightRange)
        : base(parent)
    {
        this.flyType = flyType;
        this.durationRange = durationRange;
        this.heightRange = heightRange;
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: flying (AnimalBehavior_Fly)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: flying (AnimalBehavior_Fly)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: flying (AnimalBehavior_Fly)");
    }
}

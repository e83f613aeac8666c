using BehaviorTree;

/// <summary>
/// AI behaviour: flees from the threat for one leg; the loop selector above repeats it
/// </summary>
public class AnimalBehavior_Escape : BevNodeTerminal
{
    public AnimalBehavior_Escape(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: fleeing (AnimalBehavior_Escape)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: fleeing (AnimalBehavior_Escape)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: fleeing (AnimalBehavior_Escape)");
    }
}

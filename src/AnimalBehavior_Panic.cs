using BehaviorTree;

/// <summary>
/// AI behaviour: runs about for a while after being hurt
/// </summary>
public class AnimalBehavior_Panic : BevNodeTerminal
{
    public AnimalBehavior_Panic(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: panic (AnimalBehavior_Panic)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: panic (AnimalBehavior_Panic)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: panic (AnimalBehavior_Panic)");
    }
}

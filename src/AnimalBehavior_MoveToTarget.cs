using BehaviorTree;

/// <summary>
/// AI behaviour: walks towards the target
/// </summary>
public class AnimalBehavior_MoveToTarget : BevNodeTerminal
{
    private readonly Entity target;   // null: the owner's current target

    public AnimalBehavior_MoveToTarget(BevNode parent, Entity target)
        : base(parent)
    {
        this.target = target;
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: moving to the target (AnimalBehavior_MoveToTarget)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: moving to the target (AnimalBehavior_MoveToTarget)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: moving to the target (AnimalBehavior_MoveToTarget)");
    }
}

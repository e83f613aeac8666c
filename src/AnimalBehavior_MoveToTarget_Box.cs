using BehaviorTree;

/// <summary>
/// AI behaviour: the box monster's approach to the target
/// </summary>
public class AnimalBehavior_MoveToTarget_Box : BevNodeTerminal
{
    private readonly Entity target;   // null: the owner's current target

    public AnimalBehavior_MoveToTarget_Box(BevNode parent, Entity target)
        : base(parent)
    {
        this.target = target;
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster moving to the target (AnimalBehavior_MoveToTarget_Box)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster moving to the target (AnimalBehavior_MoveToTarget_Box)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster moving to the target (AnimalBehavior_MoveToTarget_Box)");
    }
}

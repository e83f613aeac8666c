using BehaviorTree;

/// <summary>
/// AI behaviour: the box monster's way of dealing with daylight
/// </summary>
public class AnimalBehavior_EscapeForSunLight_Box : BevNodeTerminal
{
    public AnimalBehavior_EscapeForSunLight_Box(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster escaping sunlight (AnimalBehavior_EscapeForSunLight_Box)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster escaping sunlight (AnimalBehavior_EscapeForSunLight_Box)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: the box monster escaping sunlight (AnimalBehavior_EscapeForSunLight_Box)");
    }
}

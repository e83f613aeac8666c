using BehaviorTree;

/// <summary>
/// AI behaviour: seeks shade from the daylight
/// </summary>
public class AnimalBehavior_EscapeForSunLight : BevNodeTerminal
{
    public AnimalBehavior_EscapeForSunLight(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: escaping sunlight (AnimalBehavior_EscapeForSunLight)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: escaping sunlight (AnimalBehavior_EscapeForSunLight)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: escaping sunlight (AnimalBehavior_EscapeForSunLight)");
    }
}

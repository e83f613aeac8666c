using BehaviorTree;

/// <summary>
/// AI behaviour: waits out the pause after an attack
/// </summary>
public class AnimalBehavior_CoolDown : BevNodeTerminal
{
    public AnimalBehavior_CoolDown(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        throw new System.NotImplementedException("AI behaviour: attack cool-down (AnimalBehavior_CoolDown)");
    }

    protected override void DoEnter(object input)
    {
        throw new System.NotImplementedException("AI behaviour: attack cool-down (AnimalBehavior_CoolDown)");
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        throw new System.NotImplementedException("AI behaviour: attack cool-down (AnimalBehavior_CoolDown)");
    }
}

using BehaviorTree;

/// <summary>
/// AI behaviour: the box monster's approach to the target, by hops
/// </summary>
public class AnimalBehavior_MoveToTarget_Box : AnimalBehavior_MoveToTarget
{
    public AnimalBehavior_MoveToTarget_Box(BevNode parent, Entity target)
        : base(parent, target)
    {
        hop = true;
    }
}

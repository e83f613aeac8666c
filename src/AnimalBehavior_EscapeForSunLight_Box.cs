using BehaviorTree;

/// <summary>
/// AI behaviour: the box monster going into the shade, by hops
/// </summary>
public class AnimalBehavior_EscapeForSunLight_Box : AnimalBehavior_EscapeForSunLight
{
    public AnimalBehavior_EscapeForSunLight_Box(BevNode parent)
        : base(parent)
    {
        hop = true;
    }
}

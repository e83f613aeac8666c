using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: the box monster's wandering, by hops
/// </summary>
public class AnimalBehavior_Wander_Box : AnimalBehavior_Wander
{
    public AnimalBehavior_Wander_Box(BevNode parent, Vector2 durationRange)
        : base(parent, durationRange)
    {
        hop = true;
    }
}

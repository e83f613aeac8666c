using UnityEngine;
using BehaviorTree;

/// <summary>
/// base of the AI behaviours: the tree is ticked with its owner, an EntityLiving, as input
/// </summary>
public abstract class AnimalBehavior_Base : BevNodeTerminal
{
    protected bool hop;   // moves by hopping (the box monster) instead of walking

    public AnimalBehavior_Base(BevNode parent)
        : base(parent)
    {
    }

    protected static EntityPlayer Player
    {
        get { return MonoInstance<World>.instance.player; }
    }

    /// <summary>
    /// walks, or hops, along direction at rate times the owner's speed
    /// </summary>
    protected void Walk(EntityLiving owner, Vector3 direction, float rate)
    {
        owner.Walk(direction, rate);
        // A rate above 1 plays "run"; exactly 1 plays "walk".
        owner.animationName = rate > 1.0f ? "run" : "walk";
        // Jumps again on every grounded frame, so a hopper moves in a chain of jumps.
        if (hop && owner.isGrounded)
        {
            owner.velocity.y = owner.jumpSpeed;
        }
    }

    /// <summary>
    /// a random level direction
    /// </summary>
    protected static Vector3 RandomDirection()
    {
        float angle = Random.Range(0.0f, Mathf.PI * 2.0f);
        return new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
    }

    /// <summary>
    /// whether target's box touches the owner's box grown by range (x and z on each side, y up and down)
    /// </summary>
    protected static bool InReach(Entity owner, Entity target, Vector3 range)
    {
        AABB a = owner.aabb;
        AABB b = target.aabb;
        // Inclusive on every axis, so boxes that only touch at a face count as in reach. With
        // range (1, 0, 1), the target may be up to 1 away sideways but must overlap vertically.
        return b.MaxX >= a.MinX - range.x && b.MinX <= a.MaxX + range.x
            && b.MaxY >= a.MinY - range.y && b.MinY <= a.MaxY + range.y
            && b.MaxZ >= a.MinZ - range.z && b.MinZ <= a.MaxZ + range.z;
    }

    protected static bool IsAlive(Entity target)
    {
        EntityPlayer player = target as EntityPlayer;
        // Null is never alive; among non-null targets, only a player can count as dead.
        return target != null && (player == null || !player.IsDead);
    }
}

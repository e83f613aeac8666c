/*
 * Builds the cow's behavior tree: panic, a loop selector holding escape, and then a weighted
 * wander-or-idle choice, all added under bevRoot in that order. Its favor particle is a pooled
 * Love effect.
 */
using BehaviorTree;
using UnityEngine;

/// <summary>
/// Cow entity logic
/// </summary>
public class EntityCow : EntityLiving
{
    protected override void AddExtraBevTreeNode()
    {
        // add panic node
        BevNode panicNode = new AnimalBehavior_Panic(bevRoot);
        bevRoot.AddChildNode(panicNode);

        // Escape is parented to this loop selector, not to bevRoot.
        BevNodeLoopSelector loopSelector = new BevNodeLoopSelector(bevRoot,3, true);
        bevRoot.AddChildNode(loopSelector);

        // add escape node
        BevNode escapeNode = new AnimalBehavior_Escape(loopSelector);
        loopSelector.AddChildNode(escapeNode);

        // add normal behavior
        BevNodeWeightedRandomSelector weightedRandomNode = new BevNodeWeightedRandomSelector(bevRoot);
        bevRoot.AddChildNode(weightedRandomNode);
        BevNode wanderNode = new AnimalBehavior_Wander(weightedRandomNode, new Vector2(3.0f, 6.0f));
        // Wander weighs 2 against idle's 1; the cow has no eat node.
        weightedRandomNode.AddChildNode(wanderNode, 2.0f);

        //idle
        BevNode idleNode = new AnimalBehavior_Idle(weightedRandomNode, new Vector2(2.0f, 4.0f), AnimalBehavior_Idle.IdleAnimationType.Idle);
        weightedRandomNode.AddChildNode(idleNode, 1.0f);
    }

    protected override void SpawnFavorParticle()
    {
        MonoInstance<SimpleEffectPool>.instance.CreateSimple(SimpleEffectType.Love, particleSpawnPos);
    }
}

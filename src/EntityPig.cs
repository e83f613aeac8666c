/*
 * Sets up pig behaviour: panic, an escape loop and a weighted wander-or-idle selector go under
 * bevRoot in that order. The favor particle is the Love effect at particleSpawnPos.
 */
using UnityEngine;
using BehaviorTree;

public class EntityPig : EntityLiving
{
    protected override void AddExtraBevTreeNode()
    {
        //恐惧
        BevNode fearNode = new AnimalBehavior_Panic(bevRoot);
        bevRoot.AddChildNode(fearNode);
        //逃跑
        BevNodeLoopSelector escapeLoop = new BevNodeLoopSelector(bevRoot, 3, true);
        bevRoot.AddChildNode(escapeLoop);
        BevNode escape = new AnimalBehavior_Escape(escapeLoop);
        escapeLoop.AddChildNode(escape);

        //基本行走和待机
        BevNodeWeightedRandomSelector wanderOrIdle = new BevNodeWeightedRandomSelector(bevRoot);
        bevRoot.AddChildNode(wanderOrIdle);
        BevNode wander = new AnimalBehavior_Wander(wanderOrIdle, new Vector2(3f, 6f));
        // Wander carries weight 2 against idle's 1.
        wanderOrIdle.AddChildNode(wander, 2f);
        BevNode idle = new AnimalBehavior_Idle(wanderOrIdle, new Vector2(2f, 4f), AnimalBehavior_Idle.IdleAnimationType.Idle);
        wanderOrIdle.AddChildNode(idle, 1f);
    }

    protected override void SpawnFavorParticle()
    {
        MonoInstance<SimpleEffectPool>.instance.CreateSimple(SimpleEffectType.Love, particleSpawnPos);
    }
}

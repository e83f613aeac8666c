/*
 * Sets up EntityTigger's behaviour: rage attack, panic, attacking the player, attack cooldown,
 * moving to the target and a weighted wander-or-idle selector are added under bevRoot in that
 * order. Unlike the mummy and snowman, it has no sunlight node. SpawnFavorParticle spawns the
 * Annoying effect at particleSpawnPos.
 */
using UnityEngine;
using BehaviorTree;

public class EntityTigger : EntityLiving
{
    protected override void AddExtraBevTreeNode()
    {
        //怒不可揭
        BevNode node = new AnimalBehavior_RageAttack(bevRoot, MonoInstance<World>.instance.player, new Vector3(2, 6, 2), hitTime, attackDuration, cooltime);
        bevRoot.AddChildNode(node);

        //恐惧
        BevNode fearNode = new AnimalBehavior_Panic(bevRoot);
        bevRoot.AddChildNode(fearNode);

        //攻击玩家
        BevNode attackTarget = new AnimalBehavior_AttackTarget(bevRoot, MonoInstance<World>.instance.player, new Vector3(1f, 6f, 1f), hitTime, attackDuration, cooltime);
        // The player-attack node is given (1, 6, 1) as its third argument, where the mummy's gets
        // (1, 4.5, 1).
        bevRoot.AddChildNode(attackTarget);
        //攻击CD
        BevNode cooldown = new AnimalBehavior_CoolDown(bevRoot);
        bevRoot.AddChildNode(cooldown);
        //移动到目标
        BevNode moveTo = new AnimalBehavior_MoveToTarget(bevRoot, null);
        bevRoot.AddChildNode(moveTo);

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
        MonoInstance<SimpleEffectPool>.instance.CreateSimple(SimpleEffectType.Annoying, particleSpawnPos);
    }
}

/// <summary>
/// Builds the box monster's behavior tree by adding a rage attack, panic, sunlight escape, attack,
/// cool down, move-to-target and a weighted wander-or-idle selector under bevRoot, in that order.
/// Both attack nodes take World.instance.player at build time, together with the shared hitTime,
/// attackDuration and cooltime.
/// </summary>
public class EntityBoxMonster : EntityLiving
{
    protected override void AddExtraBevTreeNode()
    {
        //add rage attack
        var rgAttackNode = new AnimalBehavior_RageAttack(bevRoot, World.instance.player, new UnityEngine.Vector3(0.5f, 6.5f, 0.5f), hitTime, attackDuration, cooltime);
        // The rage attack gets a slightly larger vector, 0.5, 6.5, 0.5, than the plain attack's
        // 0.4, 6.0, 0.4.
        bevRoot.AddChildNode(rgAttackNode);

        //add panic node
        BehaviorTree.BevNode panicNode = new AnimalBehavior_Panic(bevRoot);
        bevRoot.AddChildNode(panicNode);

		//add escapeLight node
		bevRoot.AddChildNode(new AnimalBehavior_EscapeForSunLight_Box(bevRoot));

		//add attack node
		BehaviorTree.BevNode attackNode = new AnimalBehavior_AttackTarget(bevRoot, World.instance.player, new UnityEngine.Vector3(0.4f, 6.0f, 0.4f), hitTime, attackDuration, cooltime);
		bevRoot.AddChildNode(attackNode);

        //add cool down
        BehaviorTree.BevNode cdNode = new AnimalBehavior_CoolDown(bevRoot);
        bevRoot.AddChildNode(cdNode);

		//add moveToTarget node
		BehaviorTree.BevNode mtNode = new AnimalBehavior_MoveToTarget_Box(bevRoot, null);
		// This move-to-target node is given a null target.
		bevRoot.AddChildNode(mtNode);


        //add normal behavior
        BehaviorTree.BevNodeWeightedRandomSelector weightedRandomNode = new BehaviorTree.BevNodeWeightedRandomSelector(bevRoot);
        bevRoot.AddChildNode(weightedRandomNode);

        // wander
        BehaviorTree.BevNode wanderNode = new AnimalBehavior_Wander_Box(weightedRandomNode,new UnityEngine.Vector2(3.0f, 6.0f));
        // Wander carries weight 2 against idle's 1.
        weightedRandomNode.AddChildNode(wanderNode, 2.0f);

        // idle
        BehaviorTree.BevNode idleNode = new AnimalBehavior_Idle(weightedRandomNode, new UnityEngine.Vector2(2.0f, 4.0f), AnimalBehavior_Idle.IdleAnimationType.Idle);
        weightedRandomNode.AddChildNode(idleNode, 1.0f);
    }
}

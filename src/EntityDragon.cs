using BehaviorTree;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Dragon entity logic
/// </summary>
public class EntityDragon : EntityBoss
{
    public Transform magicSpawnPosition;

    protected override void AddExtraBevTreeNode()
    {
        // add the flying root node
        BevNodeLoopSelector flyNode = new BevNodeLoopSelector(bevRoot,3, true);
        // A loop selector is added before the weighted fly node.
        bevRoot.AddChildNode(flyNode);

        // add default behavior
        BevNodeWeightedRandomSelector randomNode = new BevNodeWeightedRandomSelector(bevRoot);
        bevRoot.AddChildNode(randomNode);

        // add fly node
        BevNode normalFlyNode = new AnimalBehavior_Fly(randomNode, FlyType.Fly, new Vector2(0, 3f), new Vector2(0,3f));
        randomNode.AddChildNode(normalFlyNode, 2.0f);
    }

    public override void DropItems()
    {
        if(World.instance.bossDungeonInfo != null
           && World.instance.bossDungeonInfo.coinRewards > 0)
        {
            // The reward is saved to disk at once, not at scene end.
            GlobalData.coins += World.instance.bossDungeonInfo.coinRewards;
            MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMoney();
            GlobalDataFile.SaveData();
        }
    }

    /// <summary>
    /// No collision is done, so grounded, collision and fall-damage state is never updated for the
    /// dragon.
    /// </summary>
    public override void MoveEntity(float x, float y, float z)
    {           
       //boss can go through any block
       aabb.Offset(x, y, z);
       nextPosition = aabb.getPos();

		//push entity away, entities have higher weight than dragon should not be pushed away..
		PushEntity(x, y, z);
    }

    protected override void StartInternal()
    {
        base.StartInternal();
        // Cleared after the base method, which always turns gravity on.
        isGravity = false;
    }
}

/*
 * Checks entity movement and ray casts on one small stone map built once and shared by every test,
 * without a started game. Each test gets a new class instance whose constructor installs the
 * static World and AnimalCreator as the MonoInstance singletons, points the world at the map,
 * marks it loaded and empties the entity table, so tests that fill that table do not leak.
 * Entities are bare EntityLiving objects made by Spawn and moved by EngineLoop.Step in 0.05 s
 * frames; every test destroys its entities. The block layout in BuildMap places each feature in
 * its own row, so every walk and ray meets only the blocks meant for it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Entity's physics (Entity.Update, MoveEntity) and PhysicsHelper's ray casts on a small stone map:
/// a floor at y 64, a step platform, a two-high wall, and two rows for the rays
/// </summary>
public class PhysicsTests
{
    /// <summary>
    /// static, so the map is built once for all the tests; none of them changes it
    /// </summary>
    private static readonly Map map = BuildMap();
    private static readonly World world = TestGame.Inactive<World>();
    private static readonly AnimalCreator creator = TestGame.Inactive<AnimalCreator>();

    private static Map BuildMap()
    {
        Map m = TestGame.SmallMap();
        for (int z = 7; z < 10; z++)
        {
            // the wall at x 6 fills y 65 and 66, two blocks, higher than the step height of 1.0
            // that Spawn gives
            m.SetBlockType(6, 65, z, BlockType.Stone);   // wall, two high
            m.SetBlockType(6, 66, z, BlockType.Stone);
            for (int x = 10; x < 18; x++)
            {
                // a one-block platform over x 10 to 17, top face at y 66
                m.SetBlockType(x, 65, z, BlockType.Stone);   // step platform
            }
        }
        // row z 20 for the rays: water at x 10 and stones at x 12 and 14; row z 24 has one stone
        // at x 12 behind where a cow will stand
        m.SetBlockType(10, 66, 20, BlockType.Water);
        m.SetBlockType(12, 66, 20, BlockType.Stone);
        m.SetBlockType(14, 66, 20, BlockType.Stone);
        m.SetBlockType(12, 66, 24, BlockType.Stone);
        // a cactus ahead on x and on z, and a stone ahead with a cactus behind
        m.SetBlockType(26, 65, 2, BlockType.Cactus);
        m.SetBlockType(22, 65, 6, BlockType.Cactus);
        m.SetBlockType(26, 65, 10, BlockType.Stone);
        m.SetBlockType(24, 65, 10, BlockType.Cactus);
        return m;
    }

    public PhysicsTests()
    {
        MonoInstance<World>.instance = world;
        MonoInstance<AnimalCreator>.instance = creator;
        world.map = map;
        world.isLoaded = true;
        // an empty table: no entities collide or are hit until a test lists them
        creator.usingEntityTable = new List<EntityLiving>[0];
    }

    private static EntityLiving Spawn(float x, float y, float z)
    {
        GameObject go = new GameObject("entity");
        go.transform.position = new Vector3(x, y, z);
        EntityLiving entity = go.AddComponent<EntityLiving>();
        // a box 0.8 wide and long, so the entity's sides stand 0.4 from its centre
        entity.Width = 0.8f;
        entity.length = 0.8f;
        entity.Height = 1.6f;
        entity.StepHeight = 1.0f;
        entity.canAutoSwing = true;
        entity.collideLayer = Entity.CollideLayer.Animal;
        return entity;
    }

    private static void Walk(Entity entity, float speedX, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // set every frame, so the horizontal speed is kept up whatever the step did to it
            entity.velocity.x = speedX;
            EngineLoop.Step(0.05f);
        }
        // destroyed here, so a walking test leaves no entity behind
        Object.Destroy(entity.gameObject);
    }

    [Fact]
    public void EntityFallsOntoTheGroundAndStands()
    {
        EntityLiving entity = Spawn(4.5f, 68.0f, 3.5f);
        Walk(entity, 0.0f, 40);
        // after 40 frames (2 s) from y 68 the entity rests on the floor top at 65
        Assert.Equal(65.0f, entity.pos.y, 3);
        Assert.True(entity.isGrounded);
    }

    [Fact]
    public void EntityStepsUpOneBlock()
    {
        EntityLiving entity = Spawn(8.5f, 65.0f, 8.5f);
        Walk(entity, 3.0f, 40);
        // at 3 per second for 2 s it goes past the platform edge at x 10 and stands on its top at
        // y 66
        Assert.True(entity.pos.x > 10.5f);
        Assert.Equal(66.0f, entity.pos.y, 3);
    }

    [Fact]
    public void EntityStopsAgainstAWallTooHighToStep()
    {
        EntityLiving entity = Spawn(9.5f, 65.0f, 8.5f);
        Walk(entity, -3.0f, 30);
        // 7.4 is the wall's east face at x 7 plus half the 0.8 width
        Assert.Equal(7.4f, entity.pos.x, 3);
        Assert.Equal(65.0f, entity.pos.y, 3);
        Assert.True(entity.isCollidedHorizontally);
    }

    [Fact]
    public void ACactusAheadStingsAndOneBehindDoesNot()
    {
        var walks = new (Vector3 from, Vector3 velocity, bool stung)[]
        {
            (new Vector3(24.5f, 65.0f, 2.5f), new Vector3(3.0f, 0.0f, 0.0f), true),
            (new Vector3(22.5f, 65.0f, 3.5f), new Vector3(0.0f, 0.0f, 3.0f), true),
            (new Vector3(25.5f, 65.0f, 10.5f), new Vector3(3.0f, 0.0f, 0.0f), false),
        };
        foreach (var walk in walks)
        {
            EntityLiving entity = Spawn(walk.from.x, walk.from.y, walk.from.z);
            // step height 0, so no walk can climb onto the block it meets
            entity.StepHeight = 0.0f;
            entity.health = entity.maxHealth = 100;
            for (int i = 0; i < 30; i++)
            {
                entity.velocity.x = walk.velocity.x;
                entity.velocity.z = walk.velocity.z;
                EngineLoop.Step(0.05f);
            }
            Assert.True(entity.isCollidedHorizontally);
            // only the walks that meet a cactus ahead lose health
            Assert.Equal(walk.stung, entity.health < 100);
            Object.Destroy(entity.gameObject);
        }
    }

    [Fact]
    public void LeavingWaterForAnUnloadedCellEndsTheSwim()
    {
        EntityLiving entity = Spawn(10.5f, 66.0f, 20.5f);
        // one frame in the water cell at (10, 66, 20) sets the on-water flag
        EngineLoop.Step(0.05f);
        Assert.True(entity.isOnWater);
        // y 130 is the cell the test's name calls unloaded
        entity.Transport(new Vector3(10.5f, 130.0f, 20.5f));
        EngineLoop.Step(0.05f);
        Assert.False(entity.isOnWater);
        Assert.False(entity.isInWater);
        Object.Destroy(entity.gameObject);
    }

    [Fact]
    public void AnimalsPassAnimalsButThePlayerLayerIsStopped()
    {
        EntityLiving cow = Spawn(20.5f, 65.0f, 12.5f);
        EntityLiving other = Spawn(21.5f, 65.0f, 12.5f);
        cow.aabb = AABB.NewAABB(20.1f, 65.0f, 12.1f, 20.9f, 66.6f, 12.9f);
        other.aabb = cow.aabb.copy().Offset(1.0f, 0.0f, 0.0f);
        creator.usingEntityTable = new[] { new List<EntityLiving> { cow, other } };
        AABB sweep = cow.aabb.AddCoord(0.5f, 0.0f, 0.0f);
        // while the cow is on the Animal layer no entity box comes back from the query
        Assert.DoesNotContain(PhysicsHelper.GetCollidingAABBs(cow, sweep, false, true, Entity.CollideLayer.All), c => c.blockEntityUnion.entity != null);
        cow.collideLayer = Entity.CollideLayer.Player;
        // on the Player layer the same query returns the other animal's box
        Assert.Contains(PhysicsHelper.GetCollidingAABBs(cow, sweep, false, true, Entity.CollideLayer.All), c => c.blockEntityUnion.entity == other);
        Object.Destroy(cow.gameObject);
        Object.Destroy(other.gameObject);
    }

    [Fact]
    public void RayHitsTheFirstSolidBlockThroughWater()
    {
        PhysicsHelper.RayHitInfo hit;
        // the last argument lets the ray go through the water at x 10; it stops on the stone face
        // at x 12, 3.5 from the start
        Assert.True(PhysicsHelper.RayCast(new Ray(new Vector3(8.5f, 66.5f, 20.5f), Vector3.right), out hit, 8.0f, true));
        Assert.True(hit.blockEntityUnion.IsBlock());
        Assert.Equal((int)BlockType.Stone, hit.blockEntityUnion.id);
        Assert.Equal(new Vector3(12.0f, 66.5f, 20.5f), hit.point);
        // hitAABB is the whole block box, x 12 to 13, y 66 to 67, z 20 to 21
        Assert.Equal(12.0f, hit.hitAABB.MinX);
        Assert.Equal(67.0f, hit.hitAABB.MaxY);
        Assert.Equal(21.0f, hit.hitAABB.MaxZ);
        // to the left the row is empty from x 8.5 down to 0.5, so nothing is hit within 8
        Assert.False(PhysicsHelper.RayCast(new Ray(new Vector3(8.5f, 66.5f, 20.5f), Vector3.left), out hit, 8.0f, true));
    }

    [Fact]
    public void RayStopsAtWaterWhenLiquidsAreNotIgnored()
    {
        PhysicsHelper.RayHitInfo hit;
        Ray ray = new Ray(new Vector3(8.5f, 66.5f, 20.5f), Vector3.right);
        // with liquids not ignored, the water block's face at x 10 is the first hit
        Assert.True(PhysicsHelper.RayCast(ray, out hit, 8.0f, 4.0f, false, false));
        Assert.Equal((int)BlockType.Water, hit.blockEntityUnion.id);
        Assert.Equal(10.0f, hit.point.x, 4);
    }

    [Fact]
    public void RayHitsAnEntityInFrontOfABlockWithinTheEntityDistance()
    {
        EntityLiving cow = Spawn(10.5f, 65.0f, 24.5f);
        cow.aabb = AABB.NewAABB(10.1f, 65.0f, 24.1f, 10.9f, 66.6f, 24.9f);
        creator.usingEntityTable = new[] { new List<EntityLiving> { cow } };
        PhysicsHelper.RayHitInfo hit;
        // the cow's face at 10.1 is 1.6 from the start, within the entity distance of 4, and
        // nearer than the stone at 12
        Assert.True(PhysicsHelper.RayCast(new Ray(new Vector3(8.5f, 66.5f, 24.5f), Vector3.right), out hit, 8.0f, 4.0f, false, true));
        Assert.False(hit.blockEntityUnion.IsBlock());
        Assert.Same(cow, hit.blockEntityUnion.entity);
        Assert.Same(cow.aabb, hit.hitAABB);
        Assert.Equal(10.1f, hit.point.x, 4);
        // from farther than the entity distance the block behind is hit
        Assert.True(PhysicsHelper.RayCast(new Ray(new Vector3(5.5f, 66.5f, 24.5f), Vector3.right), out hit, 8.0f, 4.0f));
        Assert.True(hit.blockEntityUnion.IsBlock());
        Assert.Equal(12.0f, hit.point.x, 4);
        Object.Destroy(cow.gameObject);
    }
}

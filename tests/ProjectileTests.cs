/*
 * Each test launches or drops something on a shared strip, runs the game frame by frame, and
 * checks where it ended, what it hit and what went back to the pools. The first constructor call
 * carves the strip around the player's start and keeps its corner in the static origin. Every
 * constructor then empties the ProjectileFactory and FallObjectController pools and returns the
 * player to the strip's start. Shoot and Fly wrap ProjectileFactory, Cow and Remove handle a
 * frozen target, and At turns strip offsets into local positions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// arrows, magic bolts, the dragon's fireball and dropped stacks in a started game, on a strip cleared east of
/// where the player stood: a stone floor, open air above it, a wall 12 blocks east
/// </summary>
public class ProjectileTests : IClassFixture<TestGame>
{
    /// <summary>
    /// the wall fills x offset 12 for y 0 to 4, so a bolt or arrow flying east stops with its box's
    /// MaxX at origin.x + 12, as two tests assert.
    /// </summary>
    private const int WALL = 12;

    private static Vector3i origin;   // the cell at the player's feet at the strip's start, local coordinates
    /// <summary>
    /// static, so it is shared by every instance xUnit creates (one per test); built lets only the
    /// first constructor call build the strip.
    /// </summary>
    private static bool built;

    private readonly TestGame game;
    private readonly ProjectileFactory factory = MonoInstance<ProjectileFactory>.instance;

    public ProjectileTests(TestGame game)
    {
        this.game = game;
        if (!built)
        {
            built = true;
            // the strip starts one block into the player's chunk and stays in it: walking it moves no chunk grid
            origin = (Vector3i)game.Player.pos;
            // clearing the low four bits rounds down to the chunk's first x, and one is added: x
            // 37 gives 32 + 1 = 33, and x -5 gives -16 + 1 = -15, since the mask also floors
            // negatives.
            origin.x = (origin.x & ~15) + 1;
            // a stone floor one layer below the feet, from two blocks west to two past the wall
            // and three blocks either side in z.
            Fill(-2, -1, -3, WALL + 2, -1, 3, BlockType.Stone);
            // clears y 0 to 6 over the same area, so terrain cannot block a flight or bury the
            // wall.
            Fill(-2, 0, -3, WALL + 2, 6, 3, BlockType.Air);
            // must come after the air fill, which would otherwise erase it; its top at y 4 leaves
            // two layers of air above it.
            Fill(WALL, 0, -3, WALL, 4, 3, BlockType.Stone);
        }
        // nothing left in flight or lying about from another test
        factory.RecycleAllUnused();
        MonoInstance<FallObjectController>.instance.RecycleAllUnused();
        game.Player.Transport(At(0.5f, 0, 0.5f));
        game.Run(0.5f);
    }

    private void Fill(int x0, int y0, int z0, int x1, int y1, int z1, BlockType type)
    {
        // the map takes block coordinates with centerAxis added in x and z, while y is used as it
        // is.
        Vector3i axis = game.world.centerAxis;
        for (int x = x0; x <= x1; x++)
        {
            for (int y = y0; y <= y1; y++)
            {
                for (int z = z0; z <= z1; z++)
                {
                    game.world.map.SetBlockType(origin.x + x + axis.x, origin.y + y, origin.z + z + axis.z, type);
                }
            }
        }
    }

    private static Vector3 At(float x, float y, float z)
    {
        return new Vector3(origin.x + x, origin.y + y, origin.z + z);
    }

    // shot as the bow and the magic button shoot: through ProjectileFactory.Create
    private EntityProjectile Shoot(ProjectileType type, Vector3 from, Vector3 direction, Entity.CollideLayer target)
    {
        Quaternion rotation = Quaternion.LookRotation(direction);
        factory.Create(type, from, rotation, rotation, 20f, 4f, target, game.Player.pos, 1);
        // takes the newest entry, relying on Create appending the projectile to usingProjectiles.
        return factory.usingProjectiles[factory.usingProjectiles.Count - 1];
    }

    // a cow (the first animal prefab) standing still on the strip: started, then its behaviours stopped
    private EntityLiving Cow(float x)
    {
        // on the strip's centre line z 0.5, the same line the shots fly along.
        EntityLiving cow = MonoInstance<AnimalCreator>.instance.Spawn(0, At(x, 0, 0.5f));
        cow.eulerAngle = Vector3.zero;
        game.Run(Program.FrameTime);
        cow.enabled = false;
        return cow;
    }

    private static void Remove(EntityLiving cow)
    {
        cow.enabled = true;
        // the cow is re-enabled either way, but Recycle runs only while its game object is still
        // active.
        if (cow.gameObject.activeSelf)
        {
            cow.Recycle(true);
        }
    }

    // runs frames until the projectile is back in the pool (at most two seconds); its heights on the way
    private List<float> Fly(EntityProjectile projectile)
    {
        List<float> heights = new List<float>();
        // at most 60 frames; the loop also ends on the first frame the projectile is no longer in
        // usingProjectiles.
        for (int i = 0; i < 60 && factory.usingProjectiles.Contains(projectile); i++)
        {
            // read before each frame, so the first entry is the launch height.
            heights.Add(projectile.pos.y);
            game.Run(Program.FrameTime);
        }
        return heights;
    }

    [Fact]
    public void ArrowFliesOnAFallingArcAndHurtsAnAnimal()
    {
        EntityLiving cow = Cow(8.5f);
        float health = cow.health;
        EntityProjectile arrow = Shoot(ProjectileType.Arrow, At(1.5f, 1.4f, 0.5f), Vector3.right, Entity.CollideLayer.Animal);
        List<float> heights = Fly(arrow);
        Remove(cow);

        Assert.False(arrow.gameObject.activeSelf);
        Assert.True(cow.health < health);
        // each frame it falls further than the frame before
        Assert.True(heights[heights.Count - 1] - heights[heights.Count - 2] < heights[2] - heights[1]);
        Assert.True(heights[2] < heights[1]);
    }

    [Fact]
    public void ArrowSticksInABlockAndThePlayerWalkingUpPicksItBack()
    {
        int arrows = game.world.itemPackage.GetItemCount(Item.arrow.id);
        // launched at 1.8 and run for 1.5 s, it must still be in the world afterwards, stuck in
        // the wall.
        EntityProjectile arrow = Shoot(ProjectileType.Arrow, At(1.5f, 1.8f, 0.5f), Vector3.right, Entity.CollideLayer.Animal);
        game.Run(1.5f);
        Assert.True(arrow.gameObject.activeSelf);
        Assert.Equal(origin.x + WALL, arrow.aabb.MaxX, 2);

        // steps the player east 0.2 blocks a frame up to x 11, one short of the wall, stopping
        // early once the arrow is gone.
        for (float x = 1.5f; x < WALL - 1 && arrow.gameObject.activeSelf; x += 0.2f)
        {
            game.Player.Transport(At(x, 0, 0.5f));
            game.Run(Program.FrameTime);
        }
        game.Run(1);
        Assert.False(arrow.gameObject.activeSelf);
        Assert.Equal(arrows + 1, game.world.itemPackage.GetItemCount(Item.arrow.id));
    }

    [Fact]
    public void MagicBoltFliesStraightHurtsAnAnimalAndBurstsOnABlock()
    {
        EntityLiving cow = Cow(8.5f);
        float health = cow.health;
        EntityProjectile fireball = Shoot(ProjectileType.Fireball, At(1.5f, 0.8f, 0.5f), Vector3.right, Entity.CollideLayer.Animal);
        List<float> heights = Fly(fireball);
        bool burning = cow.buffController.HasBuff(BuffType.Burning);
        Remove(cow);
        Assert.True(cow.health < health && burning);
        // every recorded height equals the launch height to three decimals, so the bolt never
        // drops.
        Assert.All(heights, y => Assert.Equal(origin.y + 0.8f, y, 3));

        // with no cow in its path the ice lance reaches the wall and stops against its face.
        EntityProjectile ice = Shoot(ProjectileType.IceLance, At(1.5f, 0.8f, 0.5f), Vector3.right, Entity.CollideLayer.Animal);
        Fly(ice);
        Assert.False(ice.gameObject.activeSelf);
        Assert.Equal(origin.x + WALL, ice.aabb.MaxX, 2);
    }

    [Fact]
    public void PoisonBoltHittingThePlayerShowsTheScreenEffect()
    {
        float health = game.Player.health;
        EntityProjectile poison = Shoot(ProjectileType.Poison, At(6.5f, 0.8f, 0.5f), Vector3.left, Entity.CollideLayer.Player);
        Fly(poison);
        UISprite effect = MonoInstance<GameSceneController>.instance.uiGainMagic.imgEffect;
        Assert.True(game.Player.health < health);
        Assert.True(effect.enabled);
        Assert.Equal("Poison", effect.spriteName);
    }

    [Fact]
    public void DragonFireBallBurstsOnABlockAndHurtsThePlayerWithinFourBlocks()
    {
        // the player stands at 8.5 and the fireball falls at 10.5, so it bursts on the floor 2
        // blocks away, inside the four-block range.
        game.Player.Transport(At(WALL - 3.5f, 0, 0.5f));
        float health = game.Player.health;
        Shoot(ProjectileType.DragonFireBall, At(WALL - 1.5f, 3.5f, 0.5f), Vector3.down, Entity.CollideLayer.Player);
        game.Run(1);
        Assert.Equal(health - 2, game.Player.health, 3);
    }

    [Fact]
    public void DroppedStackFallsToTheGroundAndIsCollectedWhenThePlayerComesNear()
    {
        FallObjectController controller = MonoInstance<FallObjectController>.instance;
        int count = game.world.itemPackage.GetItemCount(Item.wool.id);
        controller.CreateFallObject(At(6.5f, 3.5f, 0.5f), Item.wool.id, 3, -1, false);
        EntityFallObject stack = controller.usingObjects[controller.usingObjects.Count - 1];
        game.Run(2);
        // the stack rests at origin.y, the top of the stone floor laid one layer below.
        Assert.Equal(origin.y, stack.pos.y, 3);
        Assert.True(stack.isGrounded);

        game.Player.Transport(At(5.0f, 0, 0.5f));
        game.Run(1);
        Assert.False(stack.gameObject.activeSelf);
        Assert.Equal(count + 3, game.world.itemPackage.GetItemCount(Item.wool.id));
    }

    [Fact]
    public void ProjectileRecycledTwiceIsRecycledOnce()
    {
        EntityProjectile arrow = Shoot(ProjectileType.Arrow, At(1.5f, 1.8f, 0.5f), Vector3.right, Entity.CollideLayer.Animal);
        // a second Recycle must not put the arrow in the pool twice, or the next two Creates could
        // hand back one object for both shots.
        arrow.Recycle(true);
        arrow.Recycle(true);
        game.Run(Program.FrameTime);
        EntityProjectile first = Shoot(ProjectileType.Arrow, At(1.5f, 1.8f, 0.5f), Vector3.right, Entity.CollideLayer.Animal);
        EntityProjectile second = Shoot(ProjectileType.Arrow, At(1.5f, 1.8f, 1.5f), Vector3.right, Entity.CollideLayer.Animal);
        Assert.NotSame(first, second);
    }

    [Fact]
    public void ArrowLeavingTheLoadedMapIsRecycled()
    {
        Map map = game.world.map;
        // the map's last block z, turned into local coordinates by taking off centerAxis.z.
        float edge = map.chunkRectMaxBlockZ - game.world.centerAxis.z;
        // at height 120, above the strip and the terrain, 3 blocks before the edge, flying along
        // +z.
        EntityProjectile arrow = Shoot(ProjectileType.Arrow, new Vector3(origin.x + 0.5f, 120, edge - 3), Vector3.forward, Entity.CollideLayer.Animal);
        Fly(arrow);
        Assert.False(arrow.gameObject.activeSelf);
        // it must have got within a block of the edge, and the distance check keeps a recycle far
        // from the player from passing the test.
        Assert.True(arrow.pos.z > edge - 1 && arrow.GetDistanceFromPlayer() < 128);
    }
}

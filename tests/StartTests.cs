/*
 * All the tests share one default TestGame: world 1, not the tutorial, in a fresh temporary
 * folder. Each test therefore starts from whatever state the others left, such as a moved grid, a
 * changed clock or a respawned player. Together they check loading and meshing, the day clock,
 * saving on pause, chunk streaming as the player moves east, and a far block kept across a
 * respawn.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// a new world started through the host's scene, then walked across chunk borders
/// </summary>
public class StartTests : IClassFixture<TestGame>
{
    private readonly TestGame game;
    private readonly World world;
    private readonly Map map;

    public StartTests(TestGame game)
    {
        this.game = game;
        world = game.world;
        map = world.map;
    }

    [Fact]
    public void ANewWorldLoadsAroundTheGroundedPlayerAndSavesOnPause()
    {
        Assert.True(world.isLoaded);
        Assert.False(MonoInstance<GameSceneController>.instance.progressBar.gameObject.activeSelf);
        foreach (Chunk chunk in map.GetAllVisibleChunks())
        {
            // the chunk's name becomes the failure message.
            Assert.True(chunk.chunkGameObject.hasConvertToUnityMesh, chunk.ToString());
        }
        int ticks = world.timeTicks;
        game.Run(2.1f);
        // 2.1 rather than 2 seconds are run, and either two or three ticks are accepted.
        Assert.InRange(world.timeTicks, ticks + 2, ticks + 3);
        // a world whose spawn is in a lake sinks the player to its bed first
        for (int frame = 0; frame < 300 && !game.Player.isGrounded; frame++)
        {
            EngineLoop.Step(Program.FrameTime);
        }
        Assert.True(game.Player.isGrounded);

        EngineLoop.SendApplicationPause(true);
        // the save goes to a folder named "world" plus the world id, inside the game's data path.
        string folder = Path.Combine(game.dataPath, "world" + GlobalData.worldID);
        Assert.True(File.Exists(Path.Combine(folder, "world.dat")));
        Assert.True(File.Exists(Path.Combine(folder, "player.dat")));
    }

    [Fact]
    public void TheClockTurnsToNightAndBackToDay()
    {
        DayNightCycleController cycle = MonoInstance<DayNightCycleController>.instance;
        int day = cycle.totalTicksPerDay;
        // with a day of length D: 1.25 D is a quarter into the second day and not night, 1.75 D is
        // night, and SetToDayTime turns 1.75 D into 2 D.
        cycle.SetTime(day + day / 4);
        Assert.False(cycle.IsAtNight());
        cycle.SetTime(day + day * 3 / 4);
        Assert.True(cycle.IsAtNight());
        Assert.Equal(2 * day, cycle.SetToDayTime(day + day * 3 / 4));
    }

    [Fact]
    public void WalkingAcrossChunkBordersMovesTheGridAndMeshesTheNewChunks()
    {
        int startMinX = map.chunkRectMinX;
        int errors = EngineLoop.errors.Count;
        for (int step = 1; step <= 3; step++)
        {
            // one chunk east, standing on the ground there
            Vector3 pos = game.Player.pos + new Vector3(16, 0, 0);
            // the height is looked up in map coordinates (local plus centerAxis), while Transport
            // takes the local position.
            pos.y = map.GetPrecipitationHeight(MathHelper.FastFloor(pos.x) + world.centerAxis.x, MathHelper.FastFloor(pos.z) + world.centerAxis.z);
            game.Player.Transport(pos);
            // up to 600 frames per step, until the rect's west edge has moved one chunk per step
            // and the background thread is idle.
            for (int frame = 0; frame < 600 && (map.chunkRectMinX != startMinX + step || world.IsBackgroundThreadWorking); frame++)
            {
                EngineLoop.Step(Program.FrameTime);
            }
        }
        game.Run(3);
        Assert.Equal(startMinX + 3, map.chunkRectMinX);
        // the second column from the east edge, halfway along z.
        Chunk newest = map.GetRectLocalChunk(map.chunkRectWidthX - 2, map.chunkRectWidthZ / 2);
        Assert.Equal(map.chunkRectMaxX - 2, newest.chunkX);
        Assert.True(newest.chunkGameObject.hasConvertToUnityMesh);
        // a solid block at height 1 shows the chunk holds generated terrain.
        Assert.NotEqual(BlockType.Air, newest.GetBlockType(8, 1, 8));
        Assert.Equal(errors, EngineLoop.errors.Count);
    }

    [Fact]
    public void ABlockPlacedFarAwayIsKeptAcrossARespawnThatMovesTheWholeGrid()
    {
        // twenty chunks east of the spawn, a block on the ground
        Vector3 spawn = world.worldPlayerSpawnPosition;
        // 320 blocks is twenty chunks of 16.
        Vector3i b = new Vector3i(MathHelper.FastFloor(spawn.x) + 320, 0, MathHelper.FastFloor(spawn.z));
        world.TransportPlayer(new Vector3(b.x + 0.5f, 120f, b.z + 0.5f));
        Program.RunUntilLoaded(world);
        b.y = map.GetPrecipitationHeight(b.x, b.z);
        map.SetBlockType(b.x, b.y, b.z, BlockType.RedBrick);
        // the player dies there and taps Respawn, then goes back
        game.Player.health = 0f;
        GameSceneController scene = MonoInstance<GameSceneController>.instance;
        scene.ShowRevive();
        EventDelegate.Execute(scene.uiRevive.btRespawn.onClick);
        Program.RunUntilLoaded(world);
        // >> 4 floors to the chunk index, negatives included; that chunk is unloaded after the
        // respawn, so the brick can only come back from saved data.
        Assert.False(map.IsChunkExist(b.x >> 4, b.z >> 4));
        world.TransportPlayer(new Vector3(b.x + 0.5f, b.y + 1f, b.z + 0.5f));
        Program.RunUntilLoaded(world);
        Assert.Equal(BlockType.RedBrick, map.GetBlockType(b.x, b.y, b.z));
    }
}

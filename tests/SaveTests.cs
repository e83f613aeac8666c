/*
 * SavedWorldFixture plays one world in a temporary folder and changes a block, the player, the
 * items, the skills and the time. It saves by sending a pause and a resume before the game is
 * disposed. It then starts the tutorial on the same folder and finally reopens the world, keeping
 * that game alive until Dispose. The values recorded along the way let SaveTests compare the saved
 * world with the reopened one and the tutorial, and xUnit shares the one fixture with all four
 * tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// one world played, changed, saved by pausing and started again in a fresh scene; the tests read the two
/// </summary>
public class SavedWorldFixture : IDisposable
{
    public const int WorldID = 7;
    /// <summary>
    /// a fresh folder for each fixture, used by all three games; the Guid in "N" format has no
    /// hyphens.
    /// </summary>
    public readonly string dataPath = Path.Combine(Path.GetTempPath(), "voxel-save-" + Guid.NewGuid().ToString("N"));
    public readonly TestGame reopened;
    public readonly int seed;
    public readonly Vector3 playerPosition;
    public readonly Vector3i changedBlock;
    public readonly int timeTicks;
    public readonly byte[] untouchedChunk;
    public readonly int untouchedX;
    public readonly int untouchedZ;
    public readonly Vector3 tutorialPlayer;
    public readonly Vector3 tutorialSpawn;
    public readonly int tutorialArrows;
    public readonly int tutorialPortals;

    public SavedWorldFixture()
    {
        using (TestGame game = TestGame.Start(WorldID, false, dataPath))
        {
            World world = game.world;
            Map map = world.map;
            seed = GlobalData.seed;
            // a block placed on top of the column under the player, and the player moved a few blocks
            Vector3 position = game.Player.pos + world.centerAxis;
            int x = MathHelper.FastFloor(position.x) + 3;
            int z = MathHelper.FastFloor(position.z) + 2;
            // precipitation height is one above a column's top block, so the brick goes on top of
            // the column three blocks along x and two along z from the player.
            changedBlock = new Vector3i(x, map.GetPrecipitationHeight(x, z), z);
            map.SetBlockType(changedBlock.x, changedBlock.y, changedBlock.z, BlockType.RedBrick);
            game.Player.pos = new Vector3(game.Player.pos.x + 2, game.Player.pos.y, game.Player.pos.z - 1);
            playerPosition = game.Player.pos + world.centerAxis;
            world.itemPackage.AddItem(Item.arrow.id, 7, -1);
            // level 2 with 5 experience towards 3, a learnt fire magic, some mana spent
            SkillManager skills = game.Player.skillMgr;
            skills.AddExperience(35f);
            skills.magicType = ProjectileType.Fireball;
            skills.MagicLevel = 3;
            skills.magic = 12f;
            // sets the world's ticks and the recorded value in one statement.
            world.timeTicks = timeTicks = 5000;
            // a chunk left as generated is not saved: the reopened world must generate it again from the seed
            Chunk untouched = map.GetAllChunks().Find(c => !c.isBlockDirty);
            untouchedX = untouched.chunkX;
            untouchedZ = untouched.chunkZ;
            // Clone copies the bytes, so the snapshot keeps the generated blocks whatever happens
            // to the chunk later.
            untouchedChunk = (byte[]) untouched.blockIds.Clone();
            // the pause saves the world, and the resume comes before the using block disposes the
            // game.
            EngineLoop.SendApplicationPause(true);
            EngineLoop.SendApplicationPause(false);
        }
        // the tutorial started beside the saved world plays with nothing of it
        using (TestGame tutorial = TestGame.Start(WorldID, true, dataPath))
        {
            tutorialPlayer = tutorial.Player.pos + tutorial.world.centerAxis;
            tutorialSpawn = tutorial.world.worldTutorialPlayerSpawnPosition;
            tutorialArrows = tutorial.world.itemPackage.GetItemCount(Item.arrow.id);
            tutorialPortals = tutorial.world.portalController.portals.Count;
        }
        // stays running for every test and is destroyed only in Dispose.
        reopened = TestGame.Start(WorldID, false, dataPath);
    }

    public void Dispose()
    {
        reopened.Dispose();
    }
}

public class SaveTests : IClassFixture<SavedWorldFixture>
{
    private readonly SavedWorldFixture saved;

    public SaveTests(SavedWorldFixture saved)
    {
        this.saved = saved;
    }

    [Fact]
    public void PausedWorldReopensWithItsBlocksPlayerItemsAndTime()
    {
        World world = saved.reopened.world;
        Vector3i b = saved.changedBlock;
        Assert.Equal(BlockType.RedBrick, world.map.GetBlockType(b.x, b.y, b.z));
        // x and z only, to two decimals; the height is not compared.
        Vector3 position = world.player.pos + world.centerAxis;
        Assert.Equal(saved.playerPosition.x, position.x, 2);
        Assert.Equal(saved.playerPosition.z, position.z, 2);
        Assert.Equal(7, world.itemPackage.GetItemCount(Item.arrow.id));
        // allows up to 10 ticks for the reopened game running after it loads.
        Assert.InRange(world.timeTicks, saved.timeTicks, saved.timeTicks + 10);
        // the HUD shown again names no village that the player never gave
        Assert.Equal("", WorldInfoManager.GetCurWorldInfo(SavedWorldFixture.WorldID).name.ToString());
    }

    [Fact]
    public void TheTutorialLoadsNeitherTheSavedPlayerNorItsPackageNorItsPortals()
    {
        Assert.Equal(saved.tutorialSpawn.x, saved.tutorialPlayer.x, 2);
        Assert.Equal(saved.tutorialSpawn.z, saved.tutorialPlayer.z, 2);
        Assert.Equal(0, saved.tutorialArrows);
        Assert.Equal(0, saved.tutorialPortals);
    }

    [Fact]
    public void ReopenedWorldGivesThePlayerBackItsLevelExperienceMagicAndSkills()
    {
        SkillManager skills = saved.reopened.Player.skillMgr;
        Assert.Equal(2, skills.level);
        Assert.Equal(5f, skills.experience);
        // accepts the saved 12 or up to 7 more.
        Assert.InRange(skills.magic, 12f, 19f);
        Assert.Equal(ProjectileType.Fireball, skills.magicType);
        Assert.Equal(3, skills.MagicLevel);
        Assert.Equal("2", NewUIPlayerStatus._instance.expValue.text);
    }

    [Fact]
    public void ReopenedWorldKeepsItsSeedSoUnsavedChunksComeBackTheSame()
    {
        Assert.Equal(saved.seed, GlobalData.seed);
        Chunk chunk = saved.reopened.world.map.GetChunk(saved.untouchedX, saved.untouchedZ);
        // Assert.Equal compares the two arrays element by element.
        Assert.Equal(saved.untouchedChunk, chunk.blockIds);
    }
}

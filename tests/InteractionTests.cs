/*
 * Drives a shared, already started game the way a finger would, by setting the mouse at the screen
 * centre and stepping frames, then checks the map, the package and the HUD. xUnit builds a new
 * instance for every test while the one TestGame is shared, so the constructor resets the scene
 * before each test: it revives, deselects, clears a 9 by 9 room on a stone floor and stands the
 * player in its middle facing +z. The offsets that Fill, Get, X and Z take are relative to the
 * player's current cell, so they stay valid only while the player keeps to that cell. Tests that
 * change shared state (the entity table, magic or gain types) put it back themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// taps and holds on the screen centre through InputHandler and the hand states, in a started game,
/// in an empty room above the terrain (the player stands on a stone floor, facing +z)
/// </summary>
public class InteractionTests : IClassFixture<TestGame>
{
    /// <summary>
    /// the floor layer sits at this y; the player stands one above it, at F + 1
    /// </summary>
    private const int F = 110;   // the floor
    private readonly TestGame game;
    private readonly World world;
    private readonly NewUIPlaying hud;

    public InteractionTests(TestGame game)
    {
        this.game = game;
        world = game.world;
        // the HUD is read from the scene controller, not from the fixture
        hud = MonoInstance<GameSceneController>.instance.uiPlaying;
        EntityPlayer player = game.Player;
        // a death in an earlier test leaves the revive screen up, so the revive button is pressed
        // first
        if (player.IsDead)
        {
            EventDelegate.Execute(MonoInstance<GameSceneController>.instance.uiRevive.btRevive.onClick);
        }
        // -1 empties the hand, so each test starts bare-handed until Hold picks something
        hud.SetSelect(-1);
        // the air box is cleared first and the floor laid after it, so the stone layer at F
        // overwrites the air at F
        Fill(-4, F, -4, 4, F + 5, 4, BlockType.Air);
        Fill(-4, F, -4, 4, F, 4, BlockType.Stone);
        // moves the player to the centre of its cell one block above the floor, so that X(0), Z(0)
        // is the cell the player stands in
        player.Transport(new Vector3(Mathf.Floor(player.pos.x) + 0.5f, F + 1, Mathf.Floor(player.pos.z) + 0.5f));
        player.OnRespawn();
        Look(0f);
        // gives the landing and the HUD a few frames to settle before the test acts
        game.Run(0.3f);
    }

    // a box of blocks, relative to the player's cell
    private void Fill(int x0, int y0, int z0, int x1, int y1, int z1, BlockType type)
    {
        // the bounds are inclusive on both ends, so Fill(0, F, 2, 0, F, 2, t) sets exactly one
        // block
        for (int x = x0; x <= x1; x++)
            for (int y = y0; y <= y1; y++)
                for (int z = z0; z <= z1; z++)
                    world.map.SetBlockType(X(x), y, Z(z), type);
    }

    private BlockType Get(int x, int y, int z)
    {
        return world.map.GetBlockType(X(x), y, Z(z));
    }

    private int X(int x)
    {
        // the map is indexed from the player's floored position plus world.centerAxis, while
        // entity boxes use the player's position as it is; X(0) is the player's own column in map
        // terms
        return MathHelper.FastFloor(game.Player.pos.x) + world.centerAxis.x + x;
    }

    private int Z(int z)
    {
        return MathHelper.FastFloor(game.Player.pos.z) + world.centerAxis.z + z;
    }

    // faces +z, pitch degrees down (a hold keeps the camera controller's pitch, 0)
    private void Look(float pitch)
    {
        // resets the body's yaw, so a test that turned the player earlier starts facing +z again
        game.Player.SetRotation(Quaternion.identity);
        // pitch tilts only the camera; the tap rays run along the camera, so this sets where a tap
        // lands
        Camera.main.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
    }

    // count of id in the first hotbar slot, selected, the slot let go (so that it is not dropped)
    private ItemPackageEntry Hold(int id, int count)
    {
        // clears every stack of id, then adds exactly count, so the entry that is returned holds
        // count and no more
        ItemPackage package = world.itemPackage;
        package.RemoveItem(id, package.GetItemCount(id));
        package.AddItem(id, count, -1);
        package.itemEntrys[0] = package.itemEntrys[package.AddItemIndex(id)];
        // deselecting first makes SetSelect(0) a fresh selection; selecting the slot that is
        // already selected counts as pressing it again, which starts a drop
        hud.SetSelect(-1);
        hud.SetSelect(0);
        world.CancelDropItem();
        // the same entry the game changes, so later asserts on its count or durability see what a
        // tap used
        return package.itemEntrys[0];
    }

    // the finger on the screen centre, or off
    private static void Touch(bool down)
    {
        // integer halves of the screen size, the point the view rays go through
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetMouseButton(0, down);
        // one frame, so the press or release is seen before any longer run
        EngineLoop.Step(Program.FrameTime);
    }

    private void Press(float seconds)
    {
        Touch(true);
        game.Run(seconds);
        Touch(false);
    }

    private void Tap()
    {
        // a press with no time between: a down frame, then an up frame
        Press(0f);
    }

    // a stack of id lies in the world
    private static bool Dropped(int id, int count)
    {
        // matches on both id and count, so a stack of 3 does not match a check for 1
        return MonoInstance<FallObjectController>.instance.usingObjects.Exists(o => o.id == id && o.count == count);
    }

    private static bool Launched(ProjectileType type)
    {
        return MonoInstance<ProjectileFactory>.instance.usingProjectiles.Exists(p => p.projectileType == type);
    }

    [Fact]
    public void TapWithABlockPlacesItOnTheFaceHit()
    {
        // a stone 2 ahead at head height; the level ray from the player hits its -z face, so the
        // new block goes one cell nearer, at z 1
        world.map.SetBlockType(X(0), F + 2, Z(2), BlockType.Stone);
        ItemPackageEntry dirt = Hold((int)BlockType.Dirt, 5);
        // the placed-blocks counter is read before the tap, so the check holds whatever earlier
        // tests left in it
        string key = "BLOCKS" + GlobalData.worldID;
        int placed = PlayerPrefs.GetInt(key, 0);
        Tap();
        Assert.Equal(BlockType.Dirt, Get(0, F + 2, 1));
        Assert.Equal(4, dirt.count);
        Assert.Equal(placed + 1, PlayerPrefs.GetInt(key, 0));
    }

    [Fact]
    public void NothingIsPlacedWhereThePlayerStands()
    {
        ItemPackageEntry dirt = Hold((int)BlockType.Dirt, 5);
        // 90 degrees looks straight down at the floor below the player; the cell above that face
        // is the player's own, so placing is refused and the stack stays at 5
        Look(90f);
        Tap();
        Assert.Equal(BlockType.Air, Get(0, F + 1, 0));
        Assert.Equal(5, dirt.count);
    }
    [Fact]
    public void TapTakesATorchOff()
    {
        // a torch where the stone would be: the tap takes it off instead of placing the dirt
        world.map.SetBlockType(X(0), F + 2, Z(2), BlockType.Torch);
        Hold((int)BlockType.Dirt, 5);
        Tap();
        Assert.Equal(BlockType.Air, Get(0, F + 2, 2));
        Assert.True(Dropped((int)BlockType.Torch, 1));
    }

    [Fact]
    public void HoldingOnABlockDigsItAndTheToolWears()
    {
        world.map.SetBlockType(X(0), F + 2, Z(2), BlockType.Stone);
        ItemPackageEntry pickaxe = Hold(Item.darkIronPickaxe.id, 1);
        int durability = pickaxe.durability;
        // the finger is held for two half-second runs, so the digging effect can be checked
        // halfway through the dig
        Touch(true);
        game.Run(0.5f);
        Assert.True(MonoInstance<GameSceneController>.instance.diggingProgress.IsPlaying());
        game.Run(0.5f);
        Touch(false);
        Assert.Equal(BlockType.Air, Get(0, F + 2, 2));
        // one block dug costs one point of durability
        Assert.Equal(durability - 1, pickaxe.durability);
        Assert.True(Dropped((int)BlockType.Stone, 1));
    }

    [Fact]
    public void TheRightToolDigsFaster()
    {
        world.map.SetBlockType(X(0), F + 2, Z(2), BlockType.Stone);
        // 1.2 s is too short for the bare hand, then too short with the sword, but long enough
        // with the pickaxe
        Press(1.2f);   // the bare hand: 0.9 s of digging
        Assert.Equal(BlockType.Stone, Get(0, F + 2, 2));
        Hold(Item.woodSword.id, 1);
        Press(1.2f);
        Assert.Equal(BlockType.Stone, Get(0, F + 2, 2));
        Hold(Item.darkIronPickaxe.id, 1);
        Press(1.2f);
        Assert.Equal(BlockType.Air, Get(0, F + 2, 2));
        // the stone is set back, and with the hand emptied 3.5 s is long enough to dig it
        world.map.SetBlockType(X(0), F + 2, Z(2), BlockType.Stone);
        hud.SetSelect(-1);
        Press(3.5f);
        Assert.Equal(BlockType.Air, Get(0, F + 2, 2));
    }

    [Fact]
    public void TapOnAnAnimalHurtsIt()
    {
        // a bare cow object, disabled so nothing moves it, with its box set by hand below
        GameObject go = new GameObject("cow");
        EntityCow cow = go.AddComponent<EntityCow>();
        cow.enabled = false;   // no behaviours: it stands still
        cow.health = cow.maxHealth = 10;
        Vector3 p = game.Player.pos;
        // the box stands in the cell 2 ahead of the player, from F + 1 up to F + 2.4; it uses
        // player coordinates, without centerAxis
        cow.aabb = AABB.NewAABB(Mathf.Floor(p.x) + 0.1f, F + 1, Mathf.Floor(p.z) + 2.1f, Mathf.Floor(p.x) + 0.9f, F + 2.4f, Mathf.Floor(p.z) + 2.9f);
        AnimalCreator creator = MonoInstance<AnimalCreator>.instance;
        // the ray casts look for entities in this table, so the cow is made the only listed entity
        creator.usingEntityTable = new[] { new List<EntityLiving> { cow } };
        try
        {
            Hold(Item.woodSword.id, 1);
            // 20 degrees down aims the ray into the cow's body, not over it
            Look(20f);
            Tap();
            Assert.True(cow.health < 10);
        }
        finally
        {
            // in finally, so a failed assert still clears the shared table and removes the cow for
            // later tests
            creator.usingEntityTable = new List<EntityLiving>[0];
            Object.Destroy(go);
        }
    }

    [Fact]
    public void TheBucketFillsFromWaterAndPoursItAndALilyFloatsOnWater()
    {
        // the floor block 2 ahead becomes water, its top level with the rest of the floor
        Fill(0, F, 2, 0, F, 2, BlockType.Water);
        Hold(Item.emptyBucket.id, 1);
        // tan 38.66 degrees is 0.8, so over the 2 cells to the centre of the water the ray falls
        // 1.6, down to the floor top; 28.5 degrees reaches the same drop 3 cells ahead and 58
        // degrees 1 ahead
        Look(38.66f);   // on the water, 2 ahead
        Tap();
        // filling swaps the held item for the water bucket, as the id in the hand shows
        Assert.Equal(Item.waterBucket.id, world.handHolder.currentHoldItemId);
        Look(28.5f);    // on the floor, 3 ahead
        Tap();
        // the water is poured into the cell above the floor face that was hit
        Assert.Equal(BlockType.Water, Get(0, F + 1, 3));
        Assert.Equal(Item.emptyBucket.id, world.handHolder.currentHoldItemId);

        Hold((int)BlockType.WaterLily, 2);
        Look(38.66f);
        Tap();
        // on water the lily takes the cell above the water block, at F + 1
        Assert.Equal(BlockType.WaterLily, Get(0, F + 1, 2));
    }

    [Fact]
    public void ALilyIsNotPlacedOnStone()
    {
        ItemPackageEntry lily = Hold((int)BlockType.WaterLily, 2);
        Look(58f);   // on the floor, 1 ahead
        Tap();
        // the same aim as pouring water, but on stone: no lily, and both items are kept
        Assert.Equal(BlockType.Air, Get(0, F + 1, 1));
        Assert.Equal(2, lily.count);
    }

    [Fact]
    public void AVineIsDrawnOnTheWallItIsPlacedAgainst()
    {
        world.map.SetBlockType(X(0), F + 2, Z(2), BlockType.Stone);
        Hold((int)BlockType.Vine, 1);
        Tap();
        Assert.Equal(BlockType.Vine, Get(0, F + 2, 1));
        // the metadata records which side of the cell the vine hangs on, here 1 for the +z side
        Assert.Equal(1, world.map.GetBlockMetaData(X(0), F + 2, Z(1)));   // the side at +z, where the wall is
    }

    [Fact]
    public void AGreenLandmarkMovesTheSpawnAndTheCompassPointsAtItWhileHeld()
    {
        Hold(Item.indicator.id, 1);
        Look(58f);
        Tap();
        // the new spawn is the centre of the cell above the tapped floor, in map coordinates, 1
        // ahead of the player
        Assert.Equal(X(0) + 0.5f, world.worldPlayerSpawnPosition.x, 2);
        Assert.Equal(Z(1) + 0.5f, world.worldPlayerSpawnPosition.z, 2);
        // the landmark is used up when placed
        Assert.Equal(0, world.itemPackage.GetItemCount(Item.indicator.id));

        GameObject compass = MonoInstance<IndicatorManager>.instance.compass.gameObject;
        Transform green = MonoInstance<IndicatorManager>.instance.compass.markers[(int)IndicatorManager.Type.Green];
        Hold(Item.compass.id, 1);
        // one short run so the compass and its markers update after the compass is taken
        game.Run(0.1f);
        Assert.True(compass.activeSelf);
        Assert.True(green.gameObject.activeSelf);
        Assert.Equal(0f, green.localRotation.eulerAngles.z, 1);    // straight ahead
        // a 90-degree turn to the right moves the green marker from 0 to 90 degrees on the dial
        game.Player.SetRotation(Quaternion.Euler(0f, 90f, 0f));
        game.Run(0.1f);
        Assert.Equal(90f, green.localRotation.eulerAngles.z, 1);   // turned right: on the left of the dial
        hud.SetSelect(-1);
        // the compass shows only while it is held
        Assert.False(compass.activeSelf);
    }

    [Fact]
    public void HoldingFoodEatsItAndMilkLeavesABottle()
    {
        HungerManager hunger = game.Player.hungerMgr;
        // 5 of 20, so the eaten bread cannot overfill
        hunger.foodLevel = 5;
        ItemPackageEntry bread = Hold((int)ItemType.MianBao, 2);
        // holding 2 s eats one bread; food ends at 9 or 10
        Press(2f);
        Assert.InRange(hunger.foodLevel, 9, 10);
        Assert.Equal(1, bread.count);
        Hold(Item.milkBottle.id, 1);
        Press(2f);
        // drinking the milk leaves an empty bottle in the hand
        Assert.Equal(Item.emptyBottle.id, world.handHolder.currentHoldItemId);
    }

    [Fact]
    public void TheBowShootsOnlyWithArrows()
    {
        ItemPackage package = world.itemPackage;
        Hold(Item.bow.id, 1);
        package.RemoveItem(Item.arrow.id, package.GetItemCount(Item.arrow.id));
        Press(1f);
        Assert.False(Launched(ProjectileType.Arrow));
        package.AddItem(Item.arrow.id, 3, -1);
        Press(1f);
        Assert.True(Launched(ProjectileType.Arrow));
        // one shot uses one of the 3 arrows
        Assert.Equal(2, package.GetItemCount(Item.arrow.id));
    }

    [Fact]
    public void TheMagicButtonsCastWhatIsLearned()
    {
        SkillManager skills = game.Player.skillMgr;
        skills.magicType = ProjectileType.None;
        EventDelegate.Execute(hud.btShoot.onClick);
        // with no magic learned the button only shows the not-learned message from the string
        // table
        Assert.Equal(GlobalStringManager.dict["error_not_learn"], MonoInstance<GameSceneController>.instance.uiMessage.txtMessage.text);
        skills.magicType = ProjectileType.Fireball;
        skills.MagicCost = 2f;
        skills.magic = 20f;
        EventDelegate.Execute(hud.btShoot.onClick);
        // 20 less the cost of 2
        Assert.Equal(18f, skills.magic);
        Assert.True(Launched(ProjectileType.Fireball));
        // put back so later tests in the shared game start with no magic
        skills.magicType = ProjectileType.None;
    }

    [Fact]
    public void AGainCastsAgainOnlyAfterItsCoolTime()
    {
        SkillManager skills = game.Player.skillMgr;
        skills.gainType = GainType.Defence;
        skills.GainCoolTime = 1f;
        skills.GainCost = 2f;
        skills.magic = 10f;
        EventDelegate.Execute(hud.btGain.onClick);
        // the second click falls within the 1 s cool time, so only one cost of 2 is paid: 10 to 8
        EventDelegate.Execute(hud.btGain.onClick);
        Assert.Equal(8f, skills.magic);
        game.Run(1.1f);
        // magic is read again after the run because it may have grown meanwhile, so the check is
        // against that value less 2
        float magic = skills.magic;
        EventDelegate.Execute(hud.btGain.onClick);
        Assert.Equal(magic - 2f, skills.magic, 3);
        skills.gainType = GainType.None;
    }

    [Fact]
    public void KeepingTheSlotPressedDropsTheStack()
    {
        ItemPackageEntry dirt = Hold((int)BlockType.Dirt, 3);
        // selecting the selected slot again counts as pressing it, which starts the drop timer
        hud.SetSelect(0);   // the selected slot pressed again, and held
        game.Run(1.3f);
        Assert.True(hud.dropPercentageMask.enabled);
        // at 1.3 s the drop mask is part filled, between 0.4 and 0.7
        Assert.InRange(hud.dropPercentageMask.fillAmount, 0.4f, 0.7f);
        game.Run(1.2f);
        Assert.Equal(0, dirt.count);
        // after 2.5 s in all the whole stack of 3 lies in the world and the entry is empty
        Assert.True(Dropped((int)BlockType.Dirt, 3));
    }
}

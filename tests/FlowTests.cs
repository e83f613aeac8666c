/*
 * Exercises the game's screens and world flow through one shared started game, mostly by running
 * the buttons' onClick lists with EventDelegate.Execute and checking the widgets afterwards. The
 * FlowTests constructor respawns the player and deselects the hotbar before every test, because
 * the fixture's game keeps whatever earlier tests changed. PutInSlot puts an item entry in a
 * hotbar slot. Press aims the camera by pitch and holds a click at the screen centre.
 * TutorialFlowTests starts its own game inside a using block, so that game is disposed at the end,
 * and it borrows both helpers.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// the game's flow around the world, in one started game: the HUD, the package screen, sleep, the dungeon and back,
/// the indicators' save
/// </summary>
public class FlowTests : IClassFixture<TestGame>
{
    private readonly TestGame game;
    private readonly World world;
    private readonly GameSceneController scene;
    private readonly NewUIPlaying hud;

    public FlowTests(TestGame game)
    {
        this.game = game;
        world = game.world;
        scene = MonoInstance<GameSceneController>.instance;
        hud = scene.uiPlaying;
        game.Player.OnRespawn();
        // -1 selects no hotbar slot.
        hud.SetSelect(-1);
    }

    // the finger on the screen centre for that long, the view pitch degrees down
    internal static void Press(float pitch, float seconds)
    {
        // Pitch 0 looks level, and 90 looks straight down.
        Camera.main.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetMouseButton(0, true);
        Program.RunSeconds(seconds);
        // The extra frame keeps the button down for at least one frame even when seconds is 0,
        // before the release frame.
        EngineLoop.Step(Program.FrameTime);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(Program.FrameTime);
    }

    // the store entry of id (one more of it) in that hotbar slot
    internal static ItemPackageEntry PutInSlot(int slot, int id)
    {
        ItemPackage package = MonoInstance<World>.instance.itemPackage;
        package.AddItem(id, 1, -1);
        return package.itemEntrys[slot] = package.itemEntrys[package.AddItemIndex(id)];
    }

    [Fact]
    public void TheHudShowsTheHotbarMoneyMagicCoolDownAndTheVillageName()
    {
        // Half durability should give a half-full bar. For example, 30 of 60 gives 0.5.
        ItemPackageEntry sword = PutInSlot(0, Item.woodSword.id);
        sword.durability = sword.maxDurability / 2;
        ItemPackageEntry stone = PutInSlot(1, (int)BlockType.Stone);
        GlobalData.coins = 42;
        SkillManager skills = game.Player.skillMgr;
        skills.magicType = ProjectileType.Fireball;
        // A cooldown of 10 with magic 10; the shot below starts it.
        skills.MagicCoolTime = 10f;
        skills.magic = 10f;
        EventDelegate.Execute(hud.btShoot.onClick);
        // Typed straight into the HUD input; it must also reach the current world's info.
        hud.uiInput.value = "Oak Hill";

        // the HUD comes back from the package screen
        EventDelegate.Execute(hud.btPackage.onClick);
        scene.uiPackage.HideUIPackage();
        Assert.Equal("item_" + sword.id, hud.itemEntrys[0].imgBt.spriteName);
        Assert.Equal(sword.count.ToString(), hud.itemEntrys[0].txtNum.text);
        Assert.Equal((float)sword.durability / sword.maxDurability, hud.itemEntrys[0].durabilityBar.fillAmount, 3);
        Assert.True(hud.itemEntrys[0].durabilityBar.enabled);
        // Stone has no durability, so it has no bar.
        Assert.False(hud.itemEntrys[1].durabilityBar.enabled);
        Assert.Equal(stone.count.ToString(), hud.itemEntrys[1].txtNum.text);
        Assert.Equal("42", hud.txtCoin.text);
        Assert.False(hud.btShoot.isEnabled);
        Assert.True(hud.btShootMask.enabled);
        // Right after the shot, 0.9 to 1 of the cooldown is still left.
        Assert.InRange(hud.btShootMask.fillAmount, 0.9f, 1f);
        Assert.Equal("Oak Hill", hud.uiInput.value);
        Assert.Equal("Oak Hill", WorldInfoManager.GetCurWorldInfo(GlobalData.worldID).name.ToString());
        // Switched off again because the other tests share this game.
        skills.magicType = ProjectileType.None;
        skills.MagicCoolTime = 0f;
    }

    [Fact]
    public void ThePackageScreenSwitchesTabsAndEveryThirdOpeningShowsAnAd()
    {
        NewUIPackage package = scene.uiPackage;
        // The counters are zeroed so counting starts here: openings 1 and 2 show no ad, and
        // opening 3 does.
        NewUIPlaying.ADNumbers = 0;
        HomeKey.handAd = false;
        for (int i = 1; i <= 3; i++)
        {
            // Each round closes first, so every opening starts from the HUD and hides it.
            EventDelegate.Execute(package.imgClose.GetComponent<UIButton>().onClick);
            Assert.True(hud.gameObject.activeSelf);
            EventDelegate.Execute(hud.btPackage.onClick);
            Assert.False(hud.gameObject.activeSelf);
            Assert.Equal("bg_inventory", package.background.spriteName);
            Assert.Equal(i == 3, HomeKey.handAd);
        }
        // the inventory lists the stone with its count; the tab buttons switch tabs
        var inventory = (NewUITabPackage)package.uiTabHolder.tabs[1];
        string stone = "item_" + (int)BlockType.Stone;
        Assert.Equal(world.itemPackage.GetItemCount((int)BlockType.Stone).ToString(),
            inventory.entries.Find(e => e.gameObject.activeSelf && e.imgBt.spriteName == stone).txtNum.text);
        EventDelegate.Execute(package.uiTabHolder.btTabs[2].onClick);
        Assert.Equal("bg_crafting", package.background.spriteName);
        Assert.False(inventory.gameObject.activeSelf);
        Assert.True(package.uiTabCrafting.gameObject.activeSelf);

        package.HideUIPackage();
        // The first mount-group button opens the package screen on the mount tab; hiding the
        // screen turns both off.
        EventDelegate.Execute(hud.btMountGroup[0].onClick);
        Assert.Equal("bg_mount", package.background.spriteName);
        Assert.True(package.uiTabMount.gameObject.activeSelf);
        package.HideUIPackage();
        Assert.False(package.gameObject.activeSelf);
        Assert.False(package.uiTabMount.gameObject.activeSelf);

        package.ShowCrafting();
        Assert.Equal("bg_crafting", package.background.spriteName);
        Assert.True(package.uiTabCrafting.isInCraftingTable);
        package.HideUIPackage();
    }

    [Fact]
    public void PauseHidesTheHudUntilResumed()
    {
        EventDelegate.Execute(hud.btPause.GetComponent<UIButton>().onClick);
        Assert.False(hud.gameObject.activeSelf);
        Assert.True(scene.uiPause.gameObject.activeSelf);
        EventDelegate.Execute(scene.uiPause.btResume.onClick);
        Assert.False(scene.uiPause.gameObject.activeSelf);
        Assert.True(hud.gameObject.activeSelf);
    }

    [Fact]
    public void ABedAtNightSkipsToMorningBehindTheFade()
    {
        // on a stone floor high in the air, facing a bed
        Map map = world.map;
        // The map column under the player: its floored position plus centerAxis.
        int x = MathHelper.FastFloor(game.Player.pos.x) + world.centerAxis.x;
        int z = MathHelper.FastFloor(game.Player.pos.z) + world.centerAxis.z;
        // Fills a 5 by 5 by 3 box round that column. The x offset is i % 5 - 2, the z offset is i
        // / 5 % 5 - 2, and the height is 110 + i / 25. The first 25 blocks (y 110) are stone and
        // the rest are air. For example, i = 27 is air at (x, 111, z - 2).
        for (int i = 0; i < 75; i++)
        {
            map.SetBlockType(x + i % 5 - 2, 110 + i / 25, z + i / 5 % 5 - 2, i < 25 ? BlockType.Stone : BlockType.Air);
        }
        // The bed's foot is one block ahead in +z, the way SetRotation(identity) turns the player.
        map.SetBlockType(x, 111, z + 1, BlockType.BedFeet);
        game.Player.Transport(new Vector3(x - world.centerAxis.x + 0.5f, 111, z - world.centerAxis.z + 0.5f));
        game.Player.SetRotation(Quaternion.identity);
        game.Run(0.3f);
        world.timeTicks = 900;
        MonoInstance<DayNightCycleController>.instance.ForceSetTime(900);

        // A tap looking 58 degrees down reaches the bed. Time jumps past 900 to a light sky, and
        // the black mask covers the jump for about a second.
        Press(58f, 0f);
        Assert.True(world.timeTicks > 900);
        Assert.False(MonoInstance<DayNightCycleController>.instance.IsSkyDark());
        Assert.True(scene.blackMask.enabled);
        game.Run(1.1f);
        Assert.False(scene.blackMask.enabled);
    }

    [Fact]
    public void SleepIsRefusedByDayInTheDungeonAndWhenHurt()
    {
        var cycle = MonoInstance<DayNightCycleController>.instance;
        world.timeTicks = 300;
        cycle.ForceSetTime(300);
        world.SkipNight();
        Assert.Equal(GlobalStringManager.dict["error_sleep_day"], scene.uiMessage.txtMessage.text);

        world.timeTicks = 900;
        cycle.ForceSetTime(900);
        // The flag is set only round the call, so it doesn't carry into the later steps.
        world.isInBossStage = true;
        world.SkipNight();
        world.isInBossStage = false;
        Assert.Equal(GlobalStringManager.dict["error_sleep_dungeon"], scene.uiMessage.txtMessage.text);

        game.Player.OnDamage(DamageType.Entity, 1f);
        world.SkipNight();
        Assert.Equal(GlobalStringManager.dict["error_sleep_hurt"], scene.uiMessage.txtMessage.text);
        Assert.True(scene.uiMessage.gameObject.activeSelf);
        // The tick is still 900, so none of the refusals skipped any time.
        Assert.Equal(900, world.timeTicks);
    }

    [Fact]
    public void ThePortalLeadsToADungeonAndItsExitPortalBackHome()
    {
        Map map = world.map;
        Vector3i portal = world.portalController.portals[0];
        // Portal positions are map coordinates, so centerAxis is taken off to stand the player on
        // top of it.
        game.Player.Transport(new Vector3(portal.x + 0.5f - world.centerAxis.x, portal.y + 1, portal.z + 0.5f - world.centerAxis.z));
        game.Run(0.3f);
        scene.uiPortal.Hide();
        Press(90f, 0f);
        Assert.True(scene.uiPortal.gameObject.activeSelf);

        // the dragon's dungeon wants 3 of item 31 too: without them it is not entered; the spider's costs 10 stone
        int stone = world.itemPackage.GetItemCount((int)BlockType.Stone);
        Assert.False(hud.bossHealthFore.enabled);
        EventDelegate.Execute(scene.uiPortal.btEntries[1].onClick);
        Assert.True(scene.uiPortal.gameObject.activeSelf);
        Assert.Equal(stone, world.itemPackage.GetItemCount((int)BlockType.Stone));
        Assert.False(scene.uiPortal.btEntries[2].gameObject.activeSelf);
        EventDelegate.Execute(scene.uiPortal.btEntries[0].onClick);
        Assert.Equal(stone - 10, world.itemPackage.GetItemCount((int)BlockType.Stone));
        Program.RunUntilLoaded(world);
        Assert.True(world.isInBossStage);
        // The arena's exit portal is at (8, ARENA_HEIGHT, 8).
        Assert.Equal(BlockType.PortalBoss, map.GetBlockType(8, MyTerrainGenMethod.ARENA_HEIGHT, 8));
        Assert.Equal(AnimalType.spider, world.boss.animalType);
        Assert.True(hud.bossHealthFore.enabled);
        Assert.Equal(1f, hud.bossHealthFore.fillAmount);

        // the exit portal under the player's feet
        game.Run(0.5f);
        // Looking straight down at the exit unloads the arena. After the reload the home portal is
        // back and the player is at the spawn in x.
        Press(90f, 0f);
        Assert.False(world.isLoaded);
        Program.RunUntilLoaded(world);
        Assert.False(world.isInBossStage);
        Assert.False(hud.bossHealthFore.enabled);
        Assert.Equal(BlockType.Portal, map.GetBlockType(portal.x, portal.y, portal.z));
        Assert.Equal(world.worldPlayerSpawnPosition.x, game.Player.pos.x + world.centerAxis.x, 2);
        // the world's portal was saved on the way in
        world.portalController.portals.Clear();
        // Clearing the list and loading from the save must give back the same first portal.
        SaveHelper.LoadTileEntities(new ItemConverterController(), world.portalController);
        Assert.Equal(portal, world.portalController.portals[0]);
    }

    [Fact]
    public void IndicatorsSavedWithTheWorldComeBackWhereTheyWere()
    {
        IndicatorManager indicators = MonoInstance<IndicatorManager>.instance;
        Indicator red = indicators.indicatorList[(int)IndicatorManager.Type.Red];
        Indicator blue = indicators.indicatorList[(int)IndicatorManager.Type.Blue];
        // Red gets a position and axis and blue is turned off before the save. Red is then changed
        // so the load has something to restore.
        indicators.Register(IndicatorManager.Type.Red, new Vector2(12.5f, -3.5f), new Vector2i(512, -1024));
        blue.isActived = false;
        SaveHelper.SaveWorldData(world);
        red.isActived = false;
        red.SetPosition(Vector2.zero, Vector2i.Zero);

        SaveHelper.LoadWorldData(world);
        Assert.True(red.isActived);
        Assert.Equal(new Vector2(12.5f, -3.5f), red.position);
        Assert.Equal(512, red.centerAxis.x);
        Assert.Equal(-1024, red.centerAxis.z);
        Assert.False(blue.isActived);
    }
}

/// <summary>
/// the tutorial: its own small world, the HUD without the parts it hides, the skip button, the steps it notices
/// </summary>
public class TutorialFlowTests
{
    [Fact]
    public void TheTutorialHidesHudPartsShowsSkipAndNoticesEatingAndPloughing()
    {
        // A separate small game for the tutorial, disposed when the using block ends.
        using (TestGame game = TestGame.Start(3, true, null))
        {
            World world = game.world;
            NewUIPlaying hud = MonoInstance<GameSceneController>.instance.uiPlaying;
            TutorialManager tutorial = MonoInstance<TutorialManager>.instance;
            Assert.Equal(6, world.mapSize);
            Assert.Equal(SaveHelper.TUTORIAL_SEED, GlobalData.seed);
            // None of these HUD parts show during the tutorial, but the skip button does.
            Assert.False(hud.objPlayerStatus.activeSelf || hud.shortPackage.activeSelf || hud.money.activeSelf
                || hud.buttons.activeSelf || hud.btPause.activeSelf);
            Assert.True(tutorial.btSkip.activeSelf);

            // the package screen hides the skip button, closing it brings back the tutorial's HUD
            NewUIPackage package = MonoInstance<GameSceneController>.instance.uiPackage;
            EventDelegate.Execute(hud.btPackage.onClick);
            Assert.False(tutorial.btSkip.activeSelf);
            package.HideUIPackage();
            Assert.True(tutorial.btSkip.activeSelf);
            Assert.True(hud.gameObject.activeSelf);
            Assert.False(hud.shortPackage.activeSelf);

            // eat bread, then plough the grass underfoot with the hoe
            FlowTests.PutInSlot(0, (int)ItemType.MianBao);
            hud.SetSelect(0);
            world.CancelDropItem();
            FlowTests.Press(0f, 2f);
            Assert.True(tutorial.IsEated);

            FlowTests.PutInSlot(1, Item.woodHoe.id);
            hud.SetSelect(1);
            world.CancelDropItem();
            // The block under the feet in map coordinates (position plus centerAxis, one lower,
            // floored) is made grass so that the hoe, looking straight down, ploughs it.
            Vector3 feet = game.Player.pos + new Vector3(world.centerAxis.x, -1f, world.centerAxis.z);
            world.map.SetBlockType(MathHelper.FastFloor(feet.x), MathHelper.FastFloor(feet.y), MathHelper.FastFloor(feet.z), BlockType.GrassLand);
            FlowTests.Press(90f, 0f);
            Assert.True(tutorial.IsPloughed);
        }
    }
}

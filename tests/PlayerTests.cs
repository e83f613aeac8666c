/*
 * Checks the player in the shared started game: walking and turning from the axis and mouse input,
 * jumping, swimming, damage, hunger, buffs and the status bars. Stand is the reset most tests call
 * first: it revives the player if dead, clears an 11 by 11 room nine blocks high on a stone floor,
 * faces the player +z and checks that the player stands on the floor after 0.6 s. The offsets that
 * Fill takes are from the player's column at the moment of the call. The experience test calls no
 * Stand and relies only on differences from the current level.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// the player in a started game: moving with the stick and the view, damage and death, hunger, buffs, the status bars
/// </summary>
public class PlayerTests : IClassFixture<TestGame>
{
    private const int Floor = 110;   // the test arena floats above the terrain
    private readonly TestGame game;
    private readonly EntityPlayer player;

    public PlayerTests(TestGame game)
    {
        this.game = game;
        player = game.Player;
    }

    // sets a box of blocks, world coordinates relative to the player's column
    private void Fill(int x0, int y0, int z0, int x1, int y1, int z1, BlockType type)
    {
        // the column is worked out once, before any block changes, in map coordinates with
        // centerAxis added
        int cx = MathHelper.FastFloor(player.pos.x) + game.world.centerAxis.x;
        int cz = MathHelper.FastFloor(player.pos.z) + game.world.centerAxis.z;
        for (int x = x0; x <= x1; x++)
            for (int y = y0; y <= y1; y++)
                for (int z = z0; z <= z1; z++)
                    game.world.map.SetBlockType(cx + x, y, cz + z, type);
    }

    // a revived player standing in an empty room on a stone floor, facing +z
    private void Stand()
    {
        if (player.IsDead)
        {
            // a death in an earlier test leaves the revive screen up; its button brings the player
            // back
            EventDelegate.Execute(MonoInstance<GameSceneController>.instance.uiRevive.btRevive.onClick);
        }
        // air first, then the stone floor over the bottom layer of that box
        Fill(-5, Floor, -5, 5, Floor + 8, 5, BlockType.Air);
        Fill(-5, Floor, -5, 5, Floor, 5, BlockType.Stone);
        var p = player.pos;
        // the rotation is reset before the move, so every walk starts along +z
        player.SetRotation(Quaternion.identity);
        player.Transport(new Vector3(Mathf.Floor(p.x) + 0.5f, Floor + 1, Mathf.Floor(p.z) + 0.5f));
        player.OnRespawn();
        game.Run(0.6f);
        // confirms the landing: feet on the floor top, one above the floor layer
        Assert.Equal(Floor + 1, player.pos.y, 2);
    }

    private void Drop(float height)
    {
        // respawned first, then lifted height blocks and given 1.5 s to fall and land
        player.OnRespawn();
        player.Transport(player.pos + new Vector3(0, height, 0));
        game.Run(1.5f);
    }

    [Fact]
    public void WalksTurnsJumpsAndSwimsWithTheStickAndTheView()
    {
        Stand();
        Vector3 start = player.pos;
        Input.SetAxis("Vertical", 1f);
        game.Run(0.5f);
        Input.SetAxis("Vertical", 0f);
        // half a second at full forward input covers between 1 and 2 blocks along +z
        Assert.InRange(player.pos.z - start.z, 1f, 2f);

        // drag the view a quarter turn to the right, then walk on: along +x now
        Input.mousePosition = new Vector3(600, 300, 0);
        Input.SetMouseButton(0, true);
        game.Run(0.1f);
        // a 450-pixel drag to the right with the finger down turns the view a quarter turn
        Input.mousePosition = new Vector3(1050, 300, 0);
        game.Run(0.1f);
        Input.SetMouseButton(0, false);
        start = player.pos;
        Input.SetAxis("Vertical", 1f);
        game.Run(0.5f);
        Input.SetAxis("Vertical", 0f);
        Assert.InRange(player.pos.x - start.x, 1f, 2f);
        // after the turn forward is +x, and z barely changes
        Assert.InRange(player.pos.z - start.z, -0.1f, 0.1f);

        // a tap on the jump button
        EventDelegate.Execute(MonoInstance<GameSceneController>.instance.uiPlaying.objBtJump.GetComponent<UIButton>().onClick);
        game.Run(0.2f);
        // 0.2 s after the tap the player is more than half a block up
        Assert.True(player.pos.y > Floor + 1.5f);
        game.Run(1f);
        Assert.Equal(Floor + 1, player.pos.y, 2);

        // a walled pool: the player sinks, then swims up holding the jump key
        Stand();
        // a stone ring of 5 by 5 with 3 by 3 water inside, from Floor + 1 to Floor + 4, so the
        // player stands in the middle of the pool
        Fill(-2, Floor + 1, -2, 2, Floor + 4, 2, BlockType.Stone);
        Fill(-1, Floor + 1, -1, 1, Floor + 4, 1, BlockType.Water);
        game.Run(1f);
        Assert.True(player.isInWater);
        float bottom = player.pos.y;
        // holding space for 0.5 s lifts the player more than half a block from where it settled
        Input.SetKey(KeyCode.Space, true);
        game.Run(0.5f);
        Input.SetKey(KeyCode.Space, false);
        Assert.True(player.pos.y > bottom + 0.5f);
    }

    [Fact]
    public void FallsCactiAndWaterHurtAndDeathShowsTheReviveScreen()
    {
        Stand();
        Drop(8);
        // an 8-block fall takes 20 health down to 15 and starts the hurt state
        Assert.Equal(15f, player.health);
        Assert.True(player.IsInHurtState);

        // the floor block under the player becomes a cactus, which the short drop lands on
        Fill(0, Floor, 0, 0, Floor, 0, BlockType.Cactus);
        Drop(0.5f);
        Assert.True(player.health < 20f);

        Stand();
        Fill(-2, Floor + 1, -2, 2, Floor + 4, 2, BlockType.Stone);
        Fill(-1, Floor + 1, -1, 1, Floor + 4, 1, BlockType.Water);
        // with only 1 oxygen the player runs out under water within the 3 s and starts losing
        // health
        player.oxygen = 1f;
        game.Run(3f);
        Assert.True(player.health < 20f);
        Assert.True(NewUIPlayerStatus._instance.oxygenLevel.enabled);

        Stand();
        // 25 damage is more than the full 20 health
        player.OnDamage(DamageType.Entity, 25f);
        Assert.True(player.IsDead);
        NewUIRevive revive = MonoInstance<GameSceneController>.instance.uiRevive;
        Assert.True(revive.gameObject.activeSelf);
        EventDelegate.Execute(revive.btRevive.onClick);
        // reviving restores all 20 and hides the screen
        Assert.Equal(20f, player.health);
        Assert.False(revive.gameObject.activeSelf);
    }

    [Fact]
    public void GrowsHungryWithActionsAndTimeAndStarves()
    {
        Stand();
        HungerManager hunger = player.hungerMgr;
        // zero saturation, so exhaustion goes straight to the food level
        hunger.saturationLevel = 0f;
        hunger.exhaustion = 0f;
        for (int i = 0; i < 41; i++)
        {
            // 41 attacks with the value 1 take one food point off
            player.OnActionComplete(PlayerAction.Attack, 1f);
        }
        Assert.Equal(19, hunger.foodLevel);
        // just under the next point; one second of time pushes it over, 19 to 18
        hunger.exhaustion = 3.99f;
        game.Run(1f);
        Assert.Equal(18, hunger.foodLevel);

        hunger.foodLevel = 0;
        player.health = 1f;
        // with no food and 1 health, starvation kills within 4.5 s
        game.Run(4.5f);
        Assert.True(player.IsDead);
    }

    [Fact]
    public void HealAndDefenceBuffsRunTheirCourse()
    {
        Stand();
        SkillManager skills = player.skillMgr;
        skills.gainType = GainType.Heal;
        skills.GainAddition = 2f;
        skills.GainDuration = 2f;
        skills.GainCost = 5f;
        skills.magic = 20f;
        // 20 down to 10, so the heal has room
        player.OnDamage(DamageType.Entity, 10f);
        EventDelegate.Execute(MonoInstance<GameSceneController>.instance.uiPlaying.btGain.onClick);
        // the gain costs 5: 20 to 15
        Assert.Equal(15f, skills.magic, 1);
        game.Run(3f);
        // 3 s covers the 2 s buff; health lands between 13.5 and 14.5 and the buff is gone
        Assert.InRange(player.health, 13.5f, 14.5f);
        Assert.Equal(GainType.None, player.buffMgr.buffType);

        // one more second before the defence gain, so the cast is not turned down for cool time
        game.Run(1f);
        skills.gainType = GainType.Defence;
        skills.GainAddition = 0.5f;
        EventDelegate.Execute(MonoInstance<GameSceneController>.instance.uiPlaying.btGain.onClick);
        game.Run(0.1f);
        // the defence bar shows the 0.5 addition
        Assert.Equal(0.5f, NewUIPlayerStatus._instance.defenseLevel.fillAmount);
        game.Run(2f);
        Assert.Equal(GainType.None, player.buffMgr.buffType);
        Assert.Equal(0f, NewUIPlayerStatus._instance.defenseLevel.fillAmount);
        skills.gainType = GainType.None;
    }

    [Fact]
    public void DefenceBuffLowersFrozenDamage()
    {
        Stand();
        // 0.75 defence for 10 s, long enough to cover the single hit
        player.buffMgr.SetBuff(GainType.Defence, 0.75f, 10f);
        player.OnDamage(DamageType.Entity | DamageType.Frozen, 4f);
        // the buff is removed before the asserts, so a failing check leaves no defence for later
        // tests
        player.buffMgr.SetBuff(GainType.None, 0f, 0f);
        // 4 damage less 0.75 of it is 1, so 20 goes to 19
        Assert.Equal(19f, player.health);
    }

    [Fact]
    public void StatusBarsFollowHealthFoodMagicExperienceAndOxygen()
    {
        Stand();
        NewUIPlayerStatus status = NewUIPlayerStatus._instance;
        player.OnDamage(DamageType.Entity, 5f);
        // each bar is value over 20: 15 health fills 0.75
        Assert.Equal(15 / 20f, status.healthLevel.fillAmount);
        player.hungerMgr.foodLevel = 5;
        // from 5, the recovery of 5 brings food to 10, half the bar
        player.hungerMgr.OnRecovery(5, 2f);
        Assert.Equal(10 / 20f, status.foodLevel.fillAmount);
        player.skillMgr.magic = 20f;
        Assert.True(player.skillMgr.UseMagic(10f));
        Assert.Equal(10 / 20f, status.magicValue.fillAmount, 2);
        game.Run(2f);
        // magic grows from 10 to 11 over the 2 s
        Assert.Equal(11 / 20f, status.magicValue.fillAmount, 2);
        player.OnActionComplete(PlayerAction.Dig, 1f);
        // the experience bar is experience over the amount needed for the next level
        Assert.Equal(player.skillMgr.experience / player.skillMgr.ExperienceToNextLevel, status.expLevel.fillAmount);
        // with oxygen at 4 the oxygen bar shows; 2 s later it is hidden again
        player.oxygen = 4f;
        game.Run(0.1f);
        Assert.True(status.oxygenLevel.enabled);
        game.Run(2f);
        Assert.False(status.oxygenLevel.enabled);
    }

    [Fact]
    public void ExperienceReachesTheNextLevel()
    {
        SkillManager skills = player.skillMgr;
        int level = skills.level;
        // what is left to reach the next level from wherever earlier tests put experience
        float need = skills.ExperienceToNextLevel - skills.experience;
        // 0.5 short of the level, so it stays the same
        player.OnActionComplete(PlayerAction.Attack, need - 0.5f);
        Assert.Equal(level, skills.level);
        player.OnActionComplete(PlayerAction.Attack, 1f);
        Assert.Equal(level + 1, skills.level);
        // the 1 given was 0.5 more than needed, and that 0.5 carries into the new level
        Assert.Equal(0.5f, skills.experience, 3);
        // the experience label shows the new level number
        Assert.Equal((level + 1).ToString(), NewUIPlayerStatus._instance.expValue.text);
    }
}

/*
 * Drives creatures through stepped frames and checks what their behaviour trees and the game's
 * creature jobs do. CreatureTests has no started game: a static map is shared by the class, the
 * constructor seeds Random and points the singletons at fresh objects, Make builds entities with
 * fixed stats, Run steps the engine in 0.05-second frames, and Dispose destroys what Make built.
 * CreatureGameTests shares one started TestGame and lays a stone floor around the player before
 * every test. It then acts through input: Hold puts an item in hotbar slot 0, and Tap clicks the
 * screen centre, which the camera pitch aims at a creature placed ahead.
 */
using System.Collections.Generic;
using BehaviorTree;
using UnityEngine;
using Xunit;

/// <summary>
/// animals and monsters with their own behaviour trees, on a small walled stone map (floor at y 64, a roof over
/// x 20..27, z 4..11 at y 67) with the player standing on it, no game around
/// </summary>
public class CreatureTests : System.IDisposable
{
    /// <summary>
    /// Static, so the map is built once and shared by every test in the class; whatever a test does
    /// to its blocks stays for the tests after it.
    /// </summary>
    private static readonly Map map = BuildMap();
    /// <summary>
    /// A new World for each test instance; the constructor makes it the singleton and gives it the
    /// shared map.
    /// </summary>
    private readonly World world = TestGame.Inactive<World>();
    private readonly EntityPlayer player;
    /// <summary>
    /// Every GameObject that Make creates, so Dispose can destroy them all.
    /// </summary>
    private readonly List<GameObject> made = new List<GameObject>();

    private static Map BuildMap()
    {
        Map m = TestGame.SmallMap();
        // Since && binds tighter than ||, the condition covers two cases. At y 65 and 66 it places
        // a block wherever x or z is 0 or 31 (x % 31 == 0 only for those in 0..31), giving a wall
        // two high round the edge. At y 67 it places the roof over x 20..27 and z 4..11. For
        // example, (31, 65, 5) and (20, 67, 4) become stone, while (10, 67, 10) is left as it was.
        for (int x = 0; x < 32; x++)
            for (int z = 0; z < 32; z++)
                for (int y = 65; y <= 67; y++)
                    if (y < 67 && (x % 31 == 0 || z % 31 == 0) || y == 67 && x >= 20 && x < 28 && z >= 4 && z < 12)
                        m.SetBlockType(x, y, z, BlockType.Stone);
        return m;
    }

    public CreatureTests()
    {
        // A fixed seed, so wandering and the weighted picks come out the same on every run.
        Random.InitState(7);
        // Each test rebinds these singletons to its own objects, replacing those an earlier test
        // left behind.
        MonoInstance<World>.instance = world;
        world.map = map;
        world.isLoaded = true;
        MonoInstance<AnimalCreator>.instance = TestGame.Inactive<AnimalCreator>();
        MonoInstance<TimeManager>.instance = TestGame.Inactive<TimeManager>();
        MonoInstance<DayNightCycleController>.instance = TestGame.Inactive<DayNightCycleController>();   // tick 0: day
        // Make gives any EntityLiving the Animal layer, so the Player layer is set after it.
        player = Make<EntityPlayer>(16.5f, 24.5f, 0.6f, 0.6f, 1.8f, 3.0f);
        player.collideLayer = Entity.CollideLayer.Player;
        world.player = player;
    }

    public void Dispose()
    {
        // Only the GameObjects go; the static map keeps its blocks, and the next constructor
        // rebinds the singletons.
        made.ForEach(Object.Destroy);
    }

    /// <summary>
    /// Puts T on a new GameObject at y 65, just above the floor, with the given size and speed and
    /// a step height of 1. A living entity also gets the Animal layer, 20 health and fixed combat
    /// stats. The tests' numbers rest on these: damage 3 is the 3-point drop that the mummy test
    /// expects per hit.
    /// </summary>
    private T Make<T>(float x, float z, float width, float length, float height, float speed) where T : Entity
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, 65.0f, z);
        made.Add(go);
        T entity = go.AddComponent<T>();
        entity.Width = width;
        entity.length = length;
        entity.Height = height;
        entity.moveSpeed = speed;
        entity.StepHeight = 1.0f;
        EntityLiving living = entity as EntityLiving;
        if (living != null)
        {
            living.collideLayer = Entity.CollideLayer.Animal;
            living.health = living.maxHealth = 20;
            living.damage = 3.0f;
            living.hitTime = 0.3f;
            living.attackDuration = 0.6f;
            living.cooltime = 1.5f;
        }
        return entity;
    }

    /// <summary>
    /// Steps in 0.05-second frames and updates TimeManager after each one. Because t is summed in
    /// float, the frame count can differ by one from seconds / 0.05. Run(1.0f) gives about 20
    /// frames, and Run(0.05f) gives exactly one.
    /// </summary>
    private void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            EngineLoop.Step(0.05f);
            MonoInstance<TimeManager>.instance.UpdateTime();
        }
    }

    /// <summary>
    /// Only the ground-plane part counts, so falling doesn't: a velocity of (3, -1, 4) gives 5.
    /// </summary>
    private static float Speed(Entity entity)
    {
        return new Vector2(entity.velocity.x, entity.velocity.z).magnitude;
    }

    [Fact]
    public void PassiveAnimalsWanderIdleAndEat()
    {
        EntityAlpaca alpaca = Make<EntityAlpaca>(10.5f, 10.5f, 0.9f, 1.3f, 1.8f, 1.5f);
        HashSet<string> shown = new HashSet<string>();
        Vector3 start = alpaca.pos;
        // One second at a time, for at most 120 seconds, until three different animation names
        // have been seen.
        for (int i = 0; i < 120 && shown.Count < 3; i++)
        {
            Run(1.0f);
            shown.Add(alpaca.animationName);
        }
        // This requires walk, idle and eat all to be in shown. Because the loop stops at three
        // names, the first three the alpaca shows must be exactly these.
        Assert.Subset(shown, new HashSet<string> { "walk", "idle", "eat" });
        Assert.True((alpaca.pos - start).magnitude > 2.0f);
    }

    [Fact]
    public void AHitAnimalPanicsThenFleesFromThePlayer()
    {
        // The cow stands 3 blocks from the player along z (21.5 against 24.5).
        EntityCow cow = Make<EntityCow>(16.5f, 21.5f, 0.9f, 1.4f, 1.4f, 1.5f);
        Run(0.1f);
        cow.OnDamage(DamageType.Entity, 1.0f);
        Run(0.5f);
        // 3.0 is twice the cow's speed of 1.5.
        Assert.Equal(3.0f, Speed(cow), 2);   // panic: twice its speed
        // Moving the hurt time three seconds back lets the panic end. The cow is then put 6 blocks
        // from the player, where 2.25 is 1.5 times its speed.
        cow.lastHurtTime -= 3.0f;
        cow.Transport(new Vector3(16.5f, 65.0f, 18.5f));
        Run(0.1f);
        Assert.Equal(2.25f, Speed(cow), 2);   // then legs away from the player
        // A positive dot product with the vector from the player to the cow means the cow is
        // moving away from the player.
        Assert.True(Vector3.Dot(cow.velocity, cow.pos - player.pos) > 0.0f);
        Run(5.0f);
        Assert.True((cow.pos - player.pos).magnitude > 10.0f);
    }

    [Fact]
    public void AtNightAMonsterChasesAndAttacksThePlayerThenCoolsDown()
    {
        MonoInstance<DayNightCycleController>.instance.SetTime(900);
        EntityMummy mummy = Make<EntityMummy>(16.5f, 14.5f, 0.6f, 0.6f, 1.9f, 2.5f);
        // The mummy starts 10 blocks off. Frames run one at a time, for at most five seconds,
        // until the first hit lands.
        for (int i = 0; i < 100 && player.health == EntityPlayer.MAX_HEALTH; i++)
        {
            Run(0.05f);
        }
        // Exactly one hit at Make's damage of 3.
        Assert.Equal(EntityPlayer.MAX_HEALTH - 3.0f, player.health);
        Assert.True((mummy.pos - player.pos).magnitude < 2.5f);
        // 0.4 seconds later the mummy is still; a second hit follows within two more seconds, 6
        // down in all.
        Run(0.4f);
        Assert.True(mummy.IsCoolingDown);
        Assert.Equal(0.0f, Speed(mummy));
        Run(2.0f);
        Assert.Equal(EntityPlayer.MAX_HEALTH - 6.0f, player.health);
    }

    [Fact]
    public void ByDayTheMummySnowmanAndBoxMonsterSeekShade()
    {
        // All three monsters start a few blocks short of the roof in x. The player is sent to the
        // far corner.
        EntityLiving[] monsters = { Make<EntityMummy>(13.5f, 6.5f, 0.6f, 0.6f, 1.9f, 2.5f),
            Make<EntitySnowMan>(15.5f, 9.5f, 0.7f, 0.7f, 1.9f, 2.0f), Make<EntityBoxMonster>(14.5f, 4.5f, 0.9f, 0.9f, 0.9f, 2.5f) };
        player.Transport(new Vector3(3.5f, 65.0f, 28.5f));
        bool[] shaded = new bool[3];
        // 160 frames make eight seconds. The |= keeps a monster marked once it has been under the
        // roof, even if it leaves again.
        for (int i = 0; i < 160; i++)
        {
            Run(0.05f);
            for (int m = 0; m < 3; m++)
            {
                Vector3 p = monsters[m].pos;
                shaded[m] |= p.x >= 20.0f && p.x < 28.0f && p.z >= 4.0f && p.z < 12.0f;   // under the roof
            }
        }
        Assert.Equal(new[] { true, true, true }, shaded);
    }

    [Fact]
    public void FireBurnsOverTimeAndIceSlows()
    {
        EntityCow cow = Make<EntityCow>(10.5f, 10.5f, 0.9f, 1.4f, 1.4f, 1.5f);
        Run(0.1f);
        // The burning hit carries 0 damage, so the 4 points lost over 4.5 seconds come only from
        // burning, in whole points.
        cow.OnDamage(DamageType.Entity | DamageType.Burning, 0.0f, 1);
        Run(4.5f);
        Assert.Equal(16.0f, cow.health);   // 1 a second
        cow.OnDamage(DamageType.Entity | DamageType.Frozen, 0.0f, 0);
        Run(0.5f);
        // A frozen hit panics the cow at 1.5, half the 3.0 of a plain panic.
        Assert.Equal(1.5f, Speed(cow), 2);   // panic at half speed
        Run(5.0f);
        // From 16, ending at 14 or 15 allows only one or two more points over five seconds.
        Assert.InRange(cow.health, 14.0f, 15.0f);   // the burning is over
    }

    // the rules

    [Fact]
    public void RageComesBeforePanicBeforeAttackBeforeWander()
    {
        // The tiger is 1.5 blocks from the player. Each case starts from Reset, so one cause is
        // tested at a time: none, a hit, a fall, and then the player far away.
        EntityTigger tiger = Make<EntityTigger>(16.5f, 23.0f, 0.9f, 0.9f, 1.2f, 3.5f);
        Run(0.1f);
        Assert.Equal(EntityAttackType.Normal, tiger.attackType);   // the player in reach
        tiger.Reset();
        tiger.OnDamage(DamageType.Entity, 1.0f);
        Run(0.05f);
        Assert.Equal(EntityAttackType.Rage, tiger.attackType);   // hurt by the player in reach
        tiger.Reset();
        tiger.OnDamage(DamageType.Fall, 1.0f);
        Run(0.05f);
        Assert.Equal(EntityAttackType.None, tiger.attackType);   // hurt otherwise: panic
        // Panic doubles the tiger's speed of 3.5.
        Assert.Equal(7.0f, Speed(tiger), 2);
        tiger.Reset();
        // About 23 blocks from the tiger.
        player.Transport(new Vector3(3.5f, 65.0f, 3.5f));
        Run(0.05f);
        Assert.Equal(EntityAttackType.None, tiger.attackType);   // nobody near: wander or idle
        // No faster than its own 3.5, which rules out the doubled panic speed.
        Assert.True(Speed(tiger) <= 3.5f);
    }

    [Fact]
    public void TheWeightedSelectorPicksByWeightAmongThoseThatMayRun()
    {
        EntityCow owner = TestGame.Inactive<EntityCow>();
        BevNodeWeightedRandomSelector selector = new BevNodeWeightedRandomSelector(null);
        // The weights are 3, 100 and 1, but the panic child can't run on an unhurt cow. Only the
        // two idles are left, so eat wins 1 in 3 + 1, a quarter of the time. Over 4000 rounds that
        // gives about 1000, with 900 to 1100 allowing for chance.
        selector.AddChildNode(new AnimalBehavior_Idle(selector, Vector2.zero, AnimalBehavior_Idle.IdleAnimationType.Idle), 3.0f);
        selector.AddChildNode(new AnimalBehavior_Panic(selector), 100.0f);   // not hurt: never
        selector.AddChildNode(new AnimalBehavior_Idle(selector, Vector2.zero, AnimalBehavior_Idle.IdleAnimationType.Eat), 1.0f);
        int eats = 0;
        for (int i = 0; i < 4000; i++)
        {
            Assert.True(selector.Evaluate(owner));
            // Each round must finish within its single tick, so no child runs on into the next
            // round.
            Assert.Equal(BevRunningStatus.k_BRS_Finish, selector.Tick(owner, null));
            eats += owner.animationName == "eat" ? 1 : 0;
        }
        Assert.InRange(eats, 900, 1100);
    }

    [Fact]
    public void DefenceReducesDamage()
    {
        EntityCow cow = TestGame.Inactive<EntityCow>();
        cow.health = 10.0f;
        // With no defence, 4 fall damage takes exactly 4: 10 becomes 6.
        cow.OnDamage(DamageType.Fall, 4.0f);
        Assert.Equal(6.0f, cow.health, 4);
        // With defence 10, the same 4 damage takes 2.4 (6 becomes 3.6), a cut of 40 percent.
        cow.defense = 10.0f;
        cow.OnDamage(DamageType.Fall, 4.0f);
        Assert.Equal(3.6f, cow.health, 4);
    }
}

/// <summary>
/// the creature jobs in a started game, on a stone floor above the terrain (the player faces +z, creatures put ahead)
/// </summary>
public class CreatureGameTests : IClassFixture<TestGame>
{
    /// <summary>
    /// The player stands at F + 1, and the cleared air goes up to F + 5.
    /// </summary>
    private const int F = 110;   // the floor
    private readonly TestGame game;
    private readonly World world;
    private readonly EntityPlayer player;
    /// <summary>
    /// A field initialiser, run after the class fixture has started the game, so this is that
    /// game's creator.
    /// </summary>
    private readonly AnimalCreator creator = MonoInstance<AnimalCreator>.instance;

    /// <summary>
    /// Before every test, the player dismounts and unused creatures are recycled. The 17 by 17
    /// columns round the player are set to stone at F and air above it. The player is then put on
    /// that floor, respawned and turned to face +z.
    /// </summary>
    public CreatureGameTests(TestGame game)
    {
        this.game = game;
        world = game.world;
        player = game.Player;
        world.player.Dismount();
        creator.RecycleAllUnused();
        Vector3 p = player.pos;
        // Map indices are the floored player position plus centerAxis. For example, a player at x
        // 3.7 with a centerAxis.x of 512 works on map columns 507 to 523.
        for (int x = -8; x <= 8; x++)
            for (int z = -8; z <= 8; z++)
                for (int y = F; y < F + 6; y++)
                    world.map.SetBlockType(MathHelper.FastFloor(p.x) + world.centerAxis.x + x, y, MathHelper.FastFloor(p.z) + world.centerAxis.z + z, y == F ? BlockType.Stone : BlockType.Air);
        // Floor + 0.5 puts the player at the centre of its block, one above the floor.
        player.Transport(new Vector3(Mathf.Floor(p.x) + 0.5f, F + 1, Mathf.Floor(p.z) + 0.5f));
        player.OnRespawn();
        player.SetRotation(Quaternion.identity);
        Camera.main.transform.localRotation = Quaternion.Euler(20f, 0f, 0f);   // on a creature 2.5 ahead
        game.Run(0.3f);
    }

    // a creature of that prefab, dist ahead of the player on the floor, asleep (so it stays) when wanted
    private EntityLiving Place(int kind, float dist, bool asleep)
    {
        // Dist along +z, the way the constructor turned the player.
        EntityLiving entity = creator.Spawn(kind, player.pos + new Vector3(0, 0, dist));
        game.Run(0.1f);
        if (asleep)
        {
            entity.buffController.SetBuff(BuffType.Sleep, 20);
        }
        return entity;
    }

    /// <summary>
    /// Leaves exactly count of id: all of it is removed, count is added, and the id's entry is
    /// copied into slot 0, which is then selected. For example, Hold(wheat, 5) with 9 wheat leaves
    /// 5.
    /// </summary>
    private void Hold(int id, int count)
    {
        ItemPackage package = world.itemPackage;
        package.RemoveItem(id, package.GetItemCount(id));
        package.AddItem(id, count, -1);
        package.itemEntrys[0] = package.itemEntrys[package.AddItemIndex(id)];
        MonoInstance<GameSceneController>.instance.uiPlaying.SetSelect(0);
        world.CancelDropItem();
    }

    private void Tap()
    {
        // One frame with the button down and one with it up; the pitch set in the constructor
        // decides what is hit.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(Program.FrameTime);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(Program.FrameTime);
    }

    private void SetTime(int ticks)
    {
        // World and day-night cycle are given the same tick so they agree.
        world.timeTicks = ticks;
        MonoInstance<DayNightCycleController>.instance.SetTime(ticks);
    }

    /// <summary>
    /// Counts in-use creatures in tables first to first + kinds - 1 that are within 33 blocks of
    /// the player on the ground plane. For example, Count(6, 4) reads tables 6 to 9.
    /// </summary>
    private int Count(int first, int kinds)
    {
        int count = 0;
        for (int i = first; i < first + kinds; i++)
        {
            foreach (EntityLiving e in creator.usingEntityTable[i])
            {
                Vector3 d = e.pos - player.pos;
                count += new Vector2(d.x, d.z).magnitude < 33f ? 1 : 0;
            }
        }
        return count;
    }

    [Fact]
    public void MonstersComeAtNightAndAnimalsByDay()
    {
        SetTime(900);
        creator.RecycleAllUnused();
        game.Run(8f);
        // Tables 6 to 9 count as monsters and 0 to 5 as animals, each capped by the creator's
        // maximum.
        Assert.InRange(Count(6, 4), 1, creator.maxMonsterCount);
        Assert.Equal(0, Count(0, 6));
        SetTime(1500);
        game.Run(8f);
        Assert.InRange(Count(0, 6), 1, creator.maxAnimalCount);
    }

    [Fact]
    public void AnAnimalFedItsFoodIsTamedThenRiddenAndLeft()
    {
        EntityLiving cow = Place(0, 2.5f, true);
        Hold((int)BlockType.Wheat, 5);
        // Two taps feed the cow without taming it; the third tames and saddles it. That leaves 5 -
        // 3 = 2 wheat, one used per tap.
        Tap();
        Tap();
        Assert.False(cow.isTamed);
        Assert.NotEmpty(MonoInstance<SimpleEffectPool>.instance.playingEffects);   // love
        Tap();
        Assert.True(cow.isTamed && cow.saddle.enabled);
        Assert.Equal(2, world.itemPackage.GetItemCount((int)BlockType.Wheat));
        NewUITabMount tab = MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount;
        tab.OnSelectMount(0);
        Assert.Equal("cow", tab.txtMounts[0].text);   // the mount tab lists it, selected
        Assert.True(tab.imgSelected[0].enabled && world.tamedEntityManager.selectedEntity == 0);
        Tap();
        Assert.True(player.isRiding);
        Assert.Same(cow, player.ridingEntity);
        float z = cow.pos.z;
        // One second of forward input must carry the cow over a block along +z, with the rider's
        // feet at the top of the cow's box.
        Input.SetAxis("Vertical", 1f);   // the stick forward
        game.Run(1f);
        Input.SetAxis("Vertical", 0f);
        Assert.True(cow.pos.z > z + 1f);
        Assert.Equal(cow.aabb.MaxY, player.pos.y, 1);
        // The second mount button toggles riding. It first dismounts; then, with the cow 3 blocks
        // away, it calls the cow back within 2 and mounts; then it dismounts again.
        List<EventDelegate> mountButton = MonoInstance<GameSceneController>.instance.uiPlaying.btMountGroup[1].onClick;
        EventDelegate.Execute(mountButton);
        Assert.False(player.isRiding);
        cow.Transport(cow.pos + new Vector3(3f, 0f, 0f));
        EventDelegate.Execute(mountButton);   // called back and ridden
        Assert.True(player.isRiding && (cow.pos - player.pos).magnitude < 2f);
        EventDelegate.Execute(mountButton);
        Assert.False(player.isRiding);
    }

    [Fact]
    public void ACowIsMilkedAndAnAlpacaShornOnceADay()
    {
        NewUIMessage message = MonoInstance<GameSceneController>.instance.uiMessage;
        EntityLiving cow = Place(0, 2.5f, true);
        Hold(Item.emptyBottle.id, 2);
        Tap();
        Assert.Equal(1, world.itemPackage.GetItemCount(Item.milkBottle.id));
        // One bottle is held again so the second tap has a bottle; the cow refuses it.
        Hold(Item.emptyBottle.id, 1);
        Tap();
        Assert.Equal(GlobalStringManager.dict["error_cow_not_ready"], message.txtMessage.text);
        // The cow goes before the alpaca takes the same spot 2.5 ahead.
        cow.Recycle(true);
        EntityLiving alpaca = Place(2, 2.5f, true);
        Hold(Item.shears.id, 1);
        Tap();
        // Shearing stamps the current tick. A second try at once is refused; moving the stamp a
        // whole day back allows another.
        Assert.Equal(world.timeTicks, alpaca.lastTimeTick);
        Tap();
        Assert.Equal(GlobalStringManager.dict["error_sheep_not_ready"], message.txtMessage.text);
        alpaca.lastTimeTick -= MonoInstance<DayNightCycleController>.instance.totalTicksPerDay;
        Tap();
        Assert.Equal(world.timeTicks, alpaca.lastTimeTick);
    }

    [Fact]
    public void HypnosisPutsTheAnimalsNearToSleep()
    {
        // Two creatures of kind 1, both awake, at 3 and 7.5 ahead.
        EntityLiving near = Place(1, 3f, false);
        EntityLiving far = Place(1, 7.5f, false);
        SkillManager skills = player.skillMgr;
        skills.gainType = GainType.Hypnosis;
        skills.GainAddition = 5f;
        skills.GainCost = 0f;
        skills.GainLevel = 1;
        EventDelegate.Execute(MonoInstance<GameSceneController>.instance.uiPlaying.btGain.onClick);
        game.Run(1f);
        Assert.True(near.buffController.IsSleeping);
        Assert.Equal("sleep", near.animationName);
        Assert.Equal(Vector3.zero, new Vector3(near.velocity.x, 0, near.velocity.z));
        Assert.False(far.buffController.IsSleeping);
    }

    [Fact]
    public void ABossSpawnedForADungeonFightsAndItsDeathPaysItsRewards()
    {
        // Every dungeon in turn: its consumables are added first, and the stage is run until
        // loaded.
        foreach (DungeonInfo dungeon in DataReader.dungeons)
        {
            int coins = GlobalData.coins;
            dungeon.consumableItems.ForEach(item => world.itemPackage.AddItem(item.id, item.count, -1));
            world.EnterBossStage(new DungeonPortalInfo { dungeonInfo = dungeon }, 0);
            Program.RunUntilLoaded(world);
            EntityBoss boss = world.boss;
            Assert.Equal(dungeon.monsterID, (int)boss.animalType);
            Assert.Equal(boss.maxHealth, boss.health);
            Vector3 start = boss.pos;
            float health = player.health;
            game.Run(6f);
            Assert.True(player.health < health || (boss.pos - start).magnitude > 3f);   // hurts the player or flies
            // One hit of 100000 must kill the boss and empty its bar.
            boss.OnDamage(DamageType.Entity, 100000f);
            Assert.True(boss.IsDead);
            Assert.Equal(0f, MonoInstance<GameSceneController>.instance.uiPlaying.bossHealthFore.fillAmount);
            // The dragon pays coins against the count taken before entering. Any other boss must
            // drop every drop-out item of the dungeon with the same id and count.
            if (boss is EntityDragon)
            {
                Assert.Equal(coins + dungeon.coinRewards, GlobalData.coins);   // the dragon pays coins
            }
            else
            {
                List<EntityFallObject> drops = MonoInstance<FallObjectController>.instance.usingObjects;
                Assert.All(dungeon.dropoutItems, item => Assert.Contains(drops, d => d.id == item.id && d.count == item.count));
            }
            // Respawned before the next dungeon is entered.
            player.OnRespawn();
        }
        world.RespawnPlayer();   // back from the dungeon
        Program.RunUntilLoaded(world);
    }
}

using UnityEngine;

/// <summary>
/// the player entity. Not an EntityLiving: the code tells the two apart.
/// </summary>
public class EntityPlayer : Entity
{
    public const float MAX_HEALTH = 20f;
    private const float HURT_STATE_TIME = 5f;         // recently hurt for this long
    private const float INVINCIBLE_TIME = 0.5f;       // no new damage this soon after a hit
    private const float DRAWING_SPEED_REDUCE = 0.5f;  // walking while the bow is drawn
    private const float CLIMB_SPEED = 2f;             // up and down a ladder
    private const float OXYGEN_REGAIN = 5f;           // oxygen per second out of water
    private const float DROWN_DAMAGE = 2f;            // each second without oxygen

    public HandHolder handHolder;

    [HideInInspector]
    public SkillManager skillMgr;
    [HideInInspector]
    public HungerManager hungerMgr;
    [HideInInspector]
    public EntityPlayerBuffController buffMgr;

    [HideInInspector]
    public bool isRiding;
    [HideInInspector]
    public EntityLiving ridingEntity;   // the mount, while riding

    public float health = MAX_HEALTH;
    public float damage = 1f;           // the bare hand's blow
    public float oxygen;                // seconds of breath left under water

    /// <summary>
    /// Starting far in the past keeps both IsInHurtState and the invincibility window false until
    /// the first hit. OnRespawn resets it the same way.
    /// </summary>
    private float lastHurtTime = -1000f;
    /// <summary>
    /// -1 makes the next frame push the defense level to the HUD, whatever it is.
    /// </summary>
    private int shownDefense = -1;
    private NewUIPlayerStatus shownStatus;

    public bool IsDead
    {
        get { return health <= 0f; }
    }

    /// <summary>
    /// recently hurt (sleeping is refused then)
    /// </summary>
    public bool IsInHurtState
    {
        get { return MonoInstance<TimeManager>.instance.time - lastHurtTime < HURT_STATE_TIME; }
    }

    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        skillMgr = new SkillManager();
        hungerMgr = new HungerManager(this);
        buffMgr = new EntityPlayerBuffController(this);
        oxygen = skillMgr.MaxOxygenLevel;
    }

    protected override void UpdateInternal()
    {
        // the player is saved with the player data, never into a chunk, so no UpdateSavedChunk here
        pushVelocity = Vector3.zero;
        buffMgr.Update();
        if (shownStatus != NewUIPlayerStatus._instance)
        {
            // the HUD has started: show every value once
            shownStatus = NewUIPlayerStatus._instance;
            RefreshStatus();
            // RefreshStatus does not send the defense level, so it is forced here and sent below
            // in the same frame.
            shownDefense = -1;
        }
        // IceDefense is turned into whole HUD steps by truncation: 0.26 * 20 = 5.2 shows as 5.
        int defense = (int)(buffMgr.IceDefense * 20f);
        if (defense != shownDefense && NewUIPlayerStatus._instance != null)
        {
            shownDefense = defense;
            NewUIPlayerStatus._instance.SetDefenseLevel(defense);
        }
        // A dead player still gets buffs and HUD updates above, but no ladder, water, hunger,
        // skill or breath handling.
        if (IsDead)
        {
            return;
        }

        float dt = Time.deltaTime;
        // pos is relative to the world centre, so x and z are shifted by centerAxis to reach the
        // map's block coordinates. y is not shifted.
        int posX = MathHelper.FastFloor(pos.x) + World.instance.centerAxis.x;
        int posZ = MathHelper.FastFloor(pos.z) + World.instance.centerAxis.z;
        int posY = MathHelper.FastFloor(pos.y);
        // A block outside the loaded area never counts as a ladder.
        isInLadder = World.instance.map.IsBlockExist(posX, posY, posZ) && World.instance.map.GetBlockType(posX, posY, posZ) == BlockType.Ladder;
        // On a ladder the fall speed is capped at CLIMB_SPEED (2), and pushing into it sets the
        // upward speed to 2.
        if (isInLadder)
        {
            // climb while pushing against the ladder, else slide down slowly
            velocity.y = isCollidedHorizontally ? CLIMB_SPEED : Mathf.Max(velocity.y, -CLIMB_SPEED);
        }
        else if (isOnWater || isInWater)
        {
            // water holds the fall back
            velocity.y = Mathf.Max(velocity.y, -swimSpeed * WATER_SPEED_REDUCE);
        }

        // This is the horizontal distance covered this frame. Velocity (3, 0, 4) at dt 0.02 walks
        // 5 * 0.02 = 0.1. It is counted as Swing under water, else as Move.
        float walked = new Vector2(velocity.x, velocity.z).magnitude * dt;
        if (walked > 0f)
        {
            OnActionComplete(isInWater ? PlayerAction.Swing : PlayerAction.Move, walked);
        }
        hungerMgr.Update(dt);
        skillMgr.Update(dt);

        // breath: runs out under water, then drowning hurts each second
        float lastOxygen = oxygen;
        if (isInWater)
        {
            oxygen -= dt;
            // Breath may reach -1 before the first hit, so drowning starts one second after the
            // oxygen runs out. Resetting to 0 then repeats DROWN_DAMAGE every further second.
            if (oxygen <= -1f)
            {
                oxygen = 0f;
                OnDamage(DamageType.Drown, DROWN_DAMAGE);
            }
        }
        else
        {
            oxygen = Mathf.Min(oxygen + OXYGEN_REGAIN * dt, skillMgr.MaxOxygenLevel);
        }
        // The HUD changes only when the whole-second level changes: 3.4 and 3.2 both show 4.
        if (OxygenLevel(oxygen) != OxygenLevel(lastOxygen))
        {
            SetOxygenStatus();
        }
    }

    /// <summary>
    /// Rounds up, so 0.1 s of breath still shows 1, and clamps below 0 so the -1..0 drowning range
    /// shows 0.
    /// </summary>
    private static int OxygenLevel(float oxygen)
    {
        return (int)System.Math.Ceiling(Mathf.Max(oxygen, 0f));
    }

    private void SetOxygenStatus()
    {
        if (NewUIPlayerStatus._instance != null)
        {
            NewUIPlayerStatus._instance.SetOxygen(OxygenLevel(oxygen));
        }
    }

    /// <summary>
    /// pushes every value to the status bars
    /// </summary>
    public void RefreshStatus()
    {
        SetHealthStatus();
        // This also restarts the hunger manager's starve timer.
        hungerMgr.Init();
        skillMgr.RefreshExperience();
        skillMgr.RefreshMagic();
        SetOxygenStatus();
    }

    private void SetHealthStatus()
    {
        if (NewUIPlayerStatus._instance != null)
        {
            NewUIPlayerStatus._instance.SetHealthLevel((int)System.Math.Ceiling(health));
        }
    }

    /// <summary>
    /// walks along direction (x right, z forward of the view, length up to 1) at moveSpeed
    /// </summary>
    public void Move(Vector3 direction)
    {
        if (IsDead)
        {
            return;
        }
        float speed = moveSpeed;
        // The bow and water reductions multiply: drawing in water gives moveSpeed * 0.5 *
        // WATER_SPEED_REDUCE.
        if (handHolder.state.NeedReduceSpeed())
        {
            speed *= DRAWING_SPEED_REDUCE;
        }
        if (isInWater)
        {
            speed *= WATER_SPEED_REDUCE;
        }
        Vector3 forward = Camera.main.transform.forward;
        // The camera axes are flattened and normalized, so looking up or down neither slows
        // walking nor moves vertically. Looking straight down leaves no horizontal forward, and z
        // input then does nothing.
        forward.y = 0f;
        Vector3 right = Camera.main.transform.right;
        right.y = 0f;
        Vector3 move = (right.normalized * direction.x + forward.normalized * direction.z) * speed;
        // velocity.y is left alone, so jumping and falling carry on while walking.
        velocity.x = move.x;
        velocity.z = move.z;
    }

    /// <summary>
    /// jumps from the ground, swims up in water, climbs on a ladder
    /// </summary>
    public void Jump()
    {
        if (IsDead)
        {
            return;
        }
        // && binds before ||: in water, on the surface while not grounded, or on a ladder. These
        // rise at swimSpeed and count no Jump action.
        if (isInWater || isOnWater && !isGrounded || isInLadder)
        {
            velocity.y = swimSpeed;
        }
        else if (isGrounded)
        {
            velocity.y = jumpSpeed;
            // Clearing isGrounded keeps a second call before the ground check from jumping or
            // counting again. JoyStick calls this every frame while the key is held.
            isGrounded = false;
            OnActionComplete(PlayerAction.Jump, 1f);
        }
    }

    /// <summary>
    /// rebuilds the box around the current position, after the player was moved directly
    /// </summary>
    public void ResetAABB()
    {
        aabb.MinY = pos.y;
        aabb.MaxY = pos.y + Height;
        RefreshAABB();
    }

    public void SetRotation(Quaternion rotation)
    {
        transform.rotation = rotation;
    }

    /// <summary>
    /// stops walking (the HUD is being hidden)
    /// </summary>
    public void StopMove()
    {
        velocity.x = 0.0f;
        velocity.z = 0.0f;
    }

    /// <summary>
    /// the damage of the player's blow with what is held
    /// </summary>
    public float GetDamage()
    {
        return damage + handHolder.state.GetAdditionDamage();
    }

    /// <summary>
    /// bookkeeping after an action: tool wear, hunger, experience
    /// </summary>
    public void OnActionComplete(PlayerAction action, float amount)
    {
        // Only attacking and digging wear the tool. Magic attacks also give experience, and every
        // action exhausts.
        if (action == PlayerAction.Attack || action == PlayerAction.Dig)
        {
            handHolder.ReduceToolDurability();
        }
        if (action == PlayerAction.Attack || action == PlayerAction.Dig || action == PlayerAction.MagicAttack)
        {
            skillMgr.AddExperience(amount);
        }
        hungerMgr.AddExhaustion(action, amount);
    }

    public override void OnDamage(DamageType damageType, float amount)
    {
        float time = MonoInstance<TimeManager>.instance.time;
        // Within 0.5 s of the last hit, all damage is dropped, drowning and starving included.
        if (IsDead || time - lastHurtTime < INVINCIBLE_TIME)
        {
            return;
        }
        // DamageType is tested as flags: any type with the Frozen bit is cut by IceDefense. 2
        // damage at 0.25 defense becomes 1.5. A hit cut to 0 still starts the invincibility
        // window.
        if ((damageType & DamageType.Frozen) != 0)
        {
            amount *= 1f - buffMgr.IceDefense;
        }
        lastHurtTime = time;
        // Clamped at 0, so IsDead is exactly health == 0 after a lethal hit.
        health = Mathf.Max(health - amount, 0f);
        SetHealthStatus();
        OnActionComplete(PlayerAction.Hurt, amount);
        if (IsDead)
        {
            // as World does for a player saved dead
            MonoInstance<GameSceneController>.instance.ShowRevive();
            OnStartDie();
        }
    }

    public void OnRecovery(float amount)
    {
        // A dead player is healed only through OnRespawn.
        if (IsDead)
        {
            return;
        }
        health = Mathf.Min(health + amount, MAX_HEALTH);
        SetHealthStatus();
    }

    public void OnStartDie()
    {
        StopMove();
        handHolder.state.InterruptCurrentAction();
    }

    public void OnRespawn()
    {
        health = MAX_HEALTH;
        lastHurtTime = -1000f;
        velocity = Vector3.zero;
        // The new manager starts at food 20 and saturation 5 and drops the old exhaustion.
        // RefreshStatus below shows it.
        hungerMgr = new HungerManager(this);   // a full stomach
        oxygen = skillMgr.MaxOxygenLevel;
        RefreshStatus();
    }

    /// <summary>
    /// rides a tamed animal (EntityLiving moves it by the rider's velocity and keeps the rider on its back);
    /// userAction: the player chose it (false when a saved ride is restored: World does the rest)
    /// </summary>
    public void Mount(EntityLiving entity, bool userAction = true)
    {
        isRiding = true;
        ridingEntity = entity;
        velocity = Vector3.zero;
        // The rider is placed on top of the mount's box.
        Transport(new Vector3(entity.pos.x, entity.aabb.MaxY, entity.pos.z));
        // A restored ride skips the summon registration and the saddle.
        if (userAction)
        {
            MonoInstance<World>.instance.tamedEntityManager.SetSummonedEntity(entity);
            if (entity.saddle != null)
            {
                entity.saddle.enabled = true;
            }
        }
        MonoInstance<GameSceneController>.instance.uiPlaying.SetMountButton(NewUIPlaying.MountState.Dismount);
    }

    /// <summary>
    /// gets off the mount, which goes its own ways again; nothing happens when not riding
    /// </summary>
    public void Dismount()
    {
        if (isRiding)
        {
            isRiding = false;
            ridingEntity.StopMove();
            MonoInstance<GameSceneController>.instance.uiPlaying.SetMountButton(NewUIPlaying.MountState.Summon);
        }
        // Cleared even when not riding.
        ridingEntity = null;
    }
}
